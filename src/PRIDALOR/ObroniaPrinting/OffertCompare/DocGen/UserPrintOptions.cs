/*
 * Print settings for the offer comparison, together with the German UI names shown for them.
 * UserPrintOptions keeps every setting as a public d_ field with a default, and CopyFrom transfers
 * all of them from another instance. The static GetUINameForEnumValue overloads turn each option
 * enum into its display text, and IsPortrait derives the orientation from the paper choice. The
 * nested PageNumberingOptions keeps a mode enum next to a number for the first page and for the
 * page count. Its setters pair -1 with automatic mode and -2 with an omitted count, while its
 * constructor starts both numbers at -2.
 */
using System;
using System.Drawing;
using System.Windows.Media;

using PRIDALOR.ObroniaPrinting;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    /// <summary> Definition der Druckoptionen
    /// </summary>
    public class UserPrintOptions
    {
        /// <summary>
        /// eRegular is 0, so a new options object uses regular width.
        /// </summary>
        public enum FontWidthKind
        {
            eRegular = 0,
            eNarrow = 1
        }
        /// <summary>
        /// No explicit values, so e_A5_hoch is 0; d_papSizeOri is initialised to e_A4_hoch
        /// regardless.
        /// </summary>
        public enum PaperSizeAndOrient
        {
            e_A5_hoch,
            e_A5_quer,
            e_A4_hoch,
            e_A4_quer,
            e_A3_hoch,
            e_A3_quer,
            e_A2_hoch,
            e_A2_quer,
            e_A1_hoch,
            e_A1_quer,
            e_A0_hoch,
            e_A0_quer,
            e_Custom
        }
        /// <summary>
        /// eSmall is 0 and is the default for both body font size fields.
        /// </summary>
        public enum FontSizeGrp
        {
            eSmall = 0,
            eLarge = 1
        }
        /// <summary>
        /// eLay01OffertenHoriz is 0 and is therefore the default layout.
        /// </summary>
        public enum MainLayoutOption
        {
            eLay01OffertenHoriz = 0,
            eLay02OffertenVertic = 1
        }

        public class PageNumberingOptions
        {
            public enum DocFirstPageNumberE
            {
                eAuto,
                eManuell
            }

            public enum DocPagesCountE
            {
                eAuto,
                eManuell,
                eKeine
            }

            /// <summary>
            /// Both start at their first member, eAuto.
            /// </summary>
            public DocFirstPageNumberE d_docFirstPageNumberE;
            public DocPagesCountE d_docPagesCountE;

            //Accessor FirstPageNumber
            public int IDocFirstPageNumber { get; set; }

            //Accessor PagesCount
            public int IDocPagesCount { get; set; }

            /// <summary>
            /// Starts both numbers at -2 while the modes stay eAuto; ResetDefaults gives the -1
            /// values that the other automatic setters use.
            /// </summary>
            public PageNumberingOptions()
            {
                this.IDocFirstPageNumber = -2;
                this.IDocPagesCount = -2;
            }


            /// <summary>
            /// Puts both settings into automatic mode with -1. This is the only shown way to return
            /// the first page number to automatic.
            /// </summary>
            public void ResetDefaults()
            {
                this.d_docFirstPageNumberE = DocFirstPageNumberE.eAuto;
                this.d_docPagesCountE = DocPagesCountE.eAuto;
                this.IDocFirstPageNumber = -1;
                this.IDocPagesCount = -1;
            }
            public void SetFirstPageNumber(int iFirstPgNum)
            {
                // Values below 1 are ignored and leave mode and number as they were: 0 or -5
                // change nothing, while 3 sets eManuell with 3.
                if (iFirstPgNum >= 1)
                {
                    this.d_docFirstPageNumberE = DocFirstPageNumberE.eManuell;
                    this.IDocFirstPageNumber = iFirstPgNum;
                }
            }

            //simulierter Editor-Dialog braucht kalr Verhalten (-1: Auto)
            public void SetAutoPagesCount()
            {
                this.d_docPagesCountE = DocPagesCountE.eAuto;
                this.IDocPagesCount = -1;
            }
            public void SetPagesCount(int iPagesCnt)
            {
                // Same rule as SetFirstPageNumber: only counts of 1 or more switch to eManuell.
                if (iPagesCnt >= 1)
                {
                    this.d_docPagesCountE = DocPagesCountE.eManuell;
                    this.IDocPagesCount = iPagesCnt;
                }
            }
            //simulierter Editor-Dialog braucht kaler verhalten (-2: Empty)
            public void OmitPagesCount()
            {
                this.d_docPagesCountE = DocPagesCountE.eKeine;
                this.IDocPagesCount = -2;
            }
        }

        public static string GetUINameForEnumValue(FontWidthKind eT, bool paddSpaces)
        {
            // Starts empty, so a value outside the enum, such as a cast integer, yields an empty
            // name.
            string resS = "";
            switch (eT)
            {
                case FontWidthKind.eNarrow:
                    resS = "Schmal";
                    break;

                case FontWidthKind.eRegular:
                    resS = "Normal";
                    break;
            }

            // When paddSpaces is false, trailing spaces are removed; an empty result stays empty.
            if (!paddSpaces)
            {
                resS = resS.TrimEnd(' ');
            }

            return resS;
        }
        public static string GetUINameForEnumValue(PaperSizeAndOrient eT, bool paddSpaces)
        {
            // Each A size gets a portrait (hoch) and a landscape (quer) name, and e_Custom gets
            // its own label; an unknown value returns an empty string.
            string resS = "";
            switch (eT)
            {
                case PaperSizeAndOrient.e_A0_hoch:
                    resS = "A0, hoch";
                    break;
                case PaperSizeAndOrient.e_A0_quer:
                    resS = "A0, quer";
                    break;
                case PaperSizeAndOrient.e_A1_hoch:
                    resS = "A1, hoch";
                    break;
                case PaperSizeAndOrient.e_A1_quer:
                    resS = "A1, quer";
                    break;
                case PaperSizeAndOrient.e_A2_hoch:
                    resS = "A2, hoch";
                    break;
                case PaperSizeAndOrient.e_A2_quer:
                    resS = "A2, quer";
                    break;
                case PaperSizeAndOrient.e_A3_hoch:
                    resS = "A3, hoch";
                    break;
                case PaperSizeAndOrient.e_A3_quer:
                    resS = "A3, quer";
                    break;
                case PaperSizeAndOrient.e_A4_hoch:
                    resS = "A4, hoch";
                    break;
                case PaperSizeAndOrient.e_A4_quer:
                    resS = "A4, quer";
                    break;
                case PaperSizeAndOrient.e_A5_hoch:
                    resS = "A5, hoch";
                    break;
                case PaperSizeAndOrient.e_A5_quer:
                    resS = "A5, quer";
                    break;
                case PaperSizeAndOrient.e_Custom:
                    resS = "Benutzerdefiniert";
                    break;
            }

            if (!paddSpaces)
            {
                resS = resS.TrimEnd(' ');
            }

            return resS;
        }




        public static string GetUINameForEnumValue(FontSizeGrp eT, bool paddSpaces)
        {
            string resS = "";
            switch (eT)
            {
                case FontSizeGrp.eSmall:
                    resS = "Klein";
                    break;

                case FontSizeGrp.eLarge:
                    resS = "Gross";
                    break;
            }

            if (!paddSpaces)
            {
                resS = resS.TrimEnd(' ');
            }

            return resS;
        }
        public static string GetUINameForEnumValue(MainLayoutOption eT, bool paddSpaces)
        {
            string resS = "";
            switch (eT)
            {
                case MainLayoutOption.eLay01OffertenHoriz:
                    resS = "Offerten Nebeneinander";
                    break;
                case MainLayoutOption.eLay02OffertenVertic:
                    resS = "Offerten Untereinander";
                    break;
            }

            if (!paddSpaces)
            {
                resS = resS.TrimEnd(' ');
            }

            return resS;
        }



        /// <summary>
        /// These d_ fields hold the actual settings, and CopyFrom copies each one.
        /// </summary>
        public FontWidthKind d_FontWidthKind;
        public PaperSizeAndOrient d_papSizeOri = PaperSizeAndOrient.e_A4_hoch;
        public FontSizeGrp d_bodyTextFontSizeGrp;
        public FontSizeGrp d_bodyNumberFontSizeGrp;

        /// <summary>
        /// NaN means no custom size has been set; any arithmetic with NaN also gives NaN.
        /// </summary>
        public double d_customPaperHmm = double.NaN;
        public double d_customPaperWmm = double.NaN;

        /// <summary>
        /// Margins are in millimetres, each 10 mm by default.
        /// </summary>
        public double d_margLmm = 10.0;
        public double d_margTmm = 10.0;
        public double d_margRmm = 10.0;
        public double d_margBmm = 10.0;

        public MainLayoutOption d_layOutOpt;
        public bool d_maximizeSpacePerOffertIf = false;


        /// <summary>
        /// MinValue is the initial value before a print time is set.
        /// </summary>
        public DateTime d_printDateTime = DateTime.MinValue;

        /// <summary>
        /// Created with the options object, so it is not null on a fresh instance.
        /// </summary>
        public PageNumberingOptions d_pageNumberingOpts = new PageNumberingOptions();

        /// <summary>
        /// Not initialised here, so it holds the default value of its type.
        /// </summary>
        public PRIDALOR.ObroniaPrinting.DocGen.DocHeaderFrameKindE d_headerFrameKind;
        public System.Windows.Media.Color d_headerBkgColor = System.Windows.Media.Colors.LightGray;
        public System.Windows.Media.Color d_headerTxtColor = System.Windows.Media.Colors.Black;
        public System.Windows.Media.Color d_headerTxt2Color = System.Windows.Media.Colors.Black;
        public System.Windows.Media.Color d_headerFrmColor = System.Windows.Media.Colors.Gray;

        public bool d_useSuchtitel = true;

        public bool d_printDoubleWidth = true;
        public bool d_printUserCommentAsKonditionLine = true;
        public bool d_beginKonditionenOnNewPage = false;
        public bool d_hideAusschreibung = true;

        public bool d_printLowHighKeyMarkerLegende = true;
        public bool d_lowHighKeyMarkerLegendeOnNewPage = true;
        public bool d_printTextDiffLegend = true;
        public bool d_textDiffLegendOnNewPage = true;
        public bool d_printTextDiffStats = true;
        public bool d_textDiffStatsdOnNewPage = false;

        /// <summary>
        /// Both colours are opaque, with alpha 255.
        /// </summary>
        public System.Windows.Media.Color d_diffProzLowKeyColor = System.Windows.Media.Color.FromArgb(255, 222, 255, 222);
        public System.Windows.Media.Color d_diffProzHighKeyColor = System.Windows.Media.Color.FromArgb(255, 250, 160, 160);

        /// <summary>
        /// Default thresholds are 7 and 16; d_applyLowKeyHighKeyMarkers below starts as false.
        /// </summary>
        public decimal d_diffProzLowKey = 7.0m;
        public decimal d_diffProzHighKey = 16.0m;

        public bool d_applyLowKeyHighKeyMarkers = false;
        /// <summary>  Kopiert die Werte mit den Namen "d_..." aus srcOpts in diese Instanz
        /// </summary>
        public void CopyFrom(UserPrintOptions srcOpts)
        {
            // Copies every d_ field one at a time. A field added to the class must also be added
            // here, or it keeps the target's own value.
            this.d_layOutOpt = srcOpts.d_layOutOpt;
            this.d_FontWidthKind = srcOpts.d_FontWidthKind;
            this.d_papSizeOri = srcOpts.d_papSizeOri;
            this.d_bodyTextFontSizeGrp = srcOpts.d_bodyTextFontSizeGrp;
            this.d_bodyNumberFontSizeGrp = srcOpts.d_bodyNumberFontSizeGrp;

            this.d_customPaperHmm = srcOpts.d_customPaperHmm;
            this.d_customPaperWmm = srcOpts.d_customPaperWmm;

            this.d_margLmm = srcOpts.d_margLmm;
            this.d_margTmm = srcOpts.d_margTmm;
            this.d_margRmm = srcOpts.d_margRmm;
            this.d_margBmm = srcOpts.d_margBmm;
            this.d_maximizeSpacePerOffertIf = srcOpts.d_maximizeSpacePerOffertIf;

            this.d_printDateTime = srcOpts.d_printDateTime;

            this.d_headerBkgColor = srcOpts.d_headerBkgColor;
            this.d_headerTxtColor = srcOpts.d_headerTxtColor;
            this.d_headerTxt2Color = srcOpts.d_headerTxt2Color;
            this.d_headerFrmColor = srcOpts.d_headerFrmColor;
            this.d_headerFrameKind = srcOpts.d_headerFrameKind;

            // PageNumberingOptions is a class, so after this assignment both instances share one
            // object and a change made through one shows in the other. The colours, DateTime and
            // decimals above are value types and are copied.
            this.d_pageNumberingOpts = srcOpts.d_pageNumberingOpts;

            this.d_useSuchtitel = srcOpts.d_useSuchtitel;
            this.d_printDoubleWidth = srcOpts.d_printDoubleWidth;
            this.d_applyLowKeyHighKeyMarkers = srcOpts.d_applyLowKeyHighKeyMarkers;

            this.d_printUserCommentAsKonditionLine = srcOpts.d_printUserCommentAsKonditionLine;
            this.d_beginKonditionenOnNewPage = srcOpts.d_beginKonditionenOnNewPage;
            this.d_hideAusschreibung = srcOpts.d_hideAusschreibung;


            this.d_printTextDiffLegend = srcOpts.d_printTextDiffLegend;
            this.d_textDiffLegendOnNewPage = srcOpts.d_textDiffLegendOnNewPage;

            this.d_printTextDiffStats = srcOpts.d_printTextDiffStats;
            this.d_textDiffStatsdOnNewPage = srcOpts.d_textDiffStatsdOnNewPage;

            this.d_diffProzLowKey = srcOpts.d_diffProzLowKey;
            this.d_diffProzHighKey = srcOpts.d_diffProzHighKey;
            this.d_diffProzLowKeyColor = srcOpts.d_diffProzLowKeyColor;
            this.d_diffProzHighKeyColor = srcOpts.d_diffProzHighKeyColor;

            this.d_printLowHighKeyMarkerLegende = srcOpts.d_printLowHighKeyMarkerLegende;
            this.d_lowHighKeyMarkerLegendeOnNewPage = srcOpts.d_lowHighKeyMarkerLegendeOnNewPage;

        }

        /// <summary>
        /// Returns true for every hoch size and for e_Custom. Every quer size and any unlisted
        /// value reach default and give false.
        /// </summary>
        public static bool IsPortrait(PaperSizeAndOrient papOrient)
        {
            bool resB = false;
            switch (papOrient)
            {
                default:
                    {
                        break;
                    }
                case PaperSizeAndOrient.e_A5_hoch:
                case PaperSizeAndOrient.e_A4_hoch:
                case PaperSizeAndOrient.e_A3_hoch:
                case PaperSizeAndOrient.e_A2_hoch:
                case PaperSizeAndOrient.e_A1_hoch:
                case PaperSizeAndOrient.e_A0_hoch:
                    {
                        resB = true;
                        break;
                    }
                // e_Custom counts as portrait without looking at d_customPaperWmm or
                // d_customPaperHmm, because this static method sees only the enum.
                case PaperSizeAndOrient.e_Custom:
                    {
                        resB = true;
                        break;
                    }
            }

            return resB;
        }
    }
}
