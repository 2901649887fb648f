/*
 * Holds the print choices a user makes for this document kind: paper size and orientation,
 * margins, header frame kind and colours, print date and sort flag. InternalConfig.Init reads
 * d_papSizeOri to pick the paper size and orientation, GetUINameForEnumValue turns that choice
 * into a display label, and CopyFrom copies every setting except the print date from another
 * instance.
 */
using System;
using System.Windows.Media;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocGen
{
    /// <summary>
    /// Don't implement functionality in this class, especially no file read
    /// or write. This class must not rely on any other source code.
    /// </summary>
    public class UserPrintOptions
    {
        public PaperSizeAndOrient d_papSizeOri = PaperSizeAndOrient.e_A4_hoch;
        
        public double d_margLmm = 10, d_margTmm = 10, d_margRmm = 10, d_margBmm = 10;

        public DocHeaderFrameKindE d_frameKind;

        /// <summary>
        /// Set once, when the instance is created.
        /// </summary>
        public DateTime d_thePrintDate = DateTime.Now;
        public bool d_printSorted = true;

        /// <summary>
        /// These are WPF colours from System.Windows.Media, not the System.Drawing colours used by
        /// InternalConfig.
        /// </summary>
        public Color d_headerBkgColor = Colors.LightGray;
        public Color d_headerTxtColor = Colors.Black;
        public Color d_headerFrmColor = Colors.Gray;


        /// <summary>
        /// InternalConfig.Init maps each hoch value to portrait and each quer value to landscape.
        /// </summary>
        public enum PaperSizeAndOrient
        {
            e_A4_hoch,
            e_A4_quer,
            e_A3_hoch,
            e_A3_quer
        }

        public static string GetUINameForEnumValue(PaperSizeAndOrient eT, bool paddSpaces)
        {
            // A value outside the four cases yields an empty label.
            string sRet = "";
            switch (eT)
            {
                case PaperSizeAndOrient.e_A3_hoch:
                    sRet = "A3, hoch";
                    break;
                case PaperSizeAndOrient.e_A3_quer:
                    sRet = "A3, quer";
                    break;
                case PaperSizeAndOrient.e_A4_hoch:
                    sRet = "A4, hoch";
                    break;
                case PaperSizeAndOrient.e_A4_quer:
                    sRet = "A4, quer";
                    break;
            }

            if (!paddSpaces)
                sRet = sRet.TrimEnd(new char[] { ' ' });
            return sRet;
        }

        public void CopyFrom(UserPrintOptions srcOpts)
        {
            d_papSizeOri = srcOpts.d_papSizeOri;

            d_margLmm = srcOpts.d_margLmm;
            d_margTmm = srcOpts.d_margTmm;
            d_margRmm = srcOpts.d_margRmm;
            d_margBmm = srcOpts.d_margBmm;

            d_printSorted = srcOpts.d_printSorted;

            d_headerBkgColor = srcOpts.d_headerBkgColor;
            d_headerTxtColor = srcOpts.d_headerTxtColor;
            d_headerFrmColor = srcOpts.d_headerFrmColor;

            d_frameKind = srcOpts.d_frameKind;
        }
    }
}
