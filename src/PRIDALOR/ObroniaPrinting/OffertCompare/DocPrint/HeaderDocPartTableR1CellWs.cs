using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{
    public class HeaderDocPartTableR1CellWs
    {
        /// <summary>  Mit Offset </summary>
        public double ColHdDocLeftPNTS(PageSetup secPgSetup)
        {
            // Left column takes 40 % of the print width that remains after both fixed right
            // columns.
            return ColHdDocPNTS(secPgSetup, d_colPartDocLeftPROZREST);
        }

        /// <summary>  Mit Offset </summary>
        public double ColHdDocMidPNTS(PageSetup secPgSetup)
        {
            return ColHdDocPNTS(secPgSetup, d_colPartDocMidPROZREST);
        }

        /// <summary> Mit Offset </summary>
        public double ColHdDocRightLabelPNTS(PageSetup secPgSetup)
        {
            //Alles schön eins-1-1: besser wäre d_colPartDocRightLabelMM, kann aber wg der überlappung mit der restlich/mittleren Tabelle keinen sinn
            return ConvertUtil.MillimeterToPoint(d_colPartDocRightLabelMM);
        }

        /// <summary>  Mit Offset </summary>
        public double ColHdDocRightDataPNTS(PageSetup secPgSetup)
        {
            //Alles schön eins-1-1: besser wäre d_colPartDocRightDataMM, kann aber wg der überlappung mit der restlich/mittleren Tabelle keinen sinn
            return ConvertUtil.MillimeterToPoint(d_colPartDocRightDataMM);
        }



        public static readonly double d_colPartDocRightLabelMM = 20.0;
        public static readonly double d_colPartDocRightDataMM = 25.0;

        /// <summary>
        /// 40 + 60 = 100, so the left and middle columns fill exactly the width left by the right
        /// columns.
        /// </summary>
        public static readonly double d_colPartDocLeftPROZREST = 40;
        public static readonly double d_colPartDocMidPROZREST = 60;



        /// <summary> Bestimmung des resultierenden Werte in Punkt </summary>
        /// <param name="secPgSetup"></param>
        /// <param name="prozRest"></param>
        /// <returns></returns>
        private double ColHdDocPNTS(PageSetup secPgSetup, double prozRest)
        {
            double dPapOutNetWidthPNTS = ATools.CalcPrintAreaWPnts(secPgSetup);

            // The right columns are fixed in millimetres and are subtracted before the percentage
            // split.
            double dTmpRight = ColHdDocRightLabelPNTS(secPgSetup) + ColHdDocRightDataPNTS(secPgSetup);
            // Example: 500 pt print width minus 45 mm (about 127.56 pt) leaves 372.44 pt. Left
            // gets 40 % = 148.98 pt and middle gets 60 % = 223.46 pt.
            double resW = (dPapOutNetWidthPNTS - dTmpRight) * (prozRest/100.0);

            return resW;
        }
    }
}
