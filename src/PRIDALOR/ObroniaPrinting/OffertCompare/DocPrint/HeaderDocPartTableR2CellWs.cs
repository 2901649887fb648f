/*
 * Splits the printable page width into two header column widths in points, 7 percent on the left
 * and 93 percent on the right. Both public methods pass their share to ColHdDocPNTS, which takes
 * the width from ATools.CalcPrintAreaWPnts and scales it.
 */
using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{
    public class HeaderDocPartTableR2CellWs
    {
        public static readonly double d_colPartDocLeftPROZREST = 7;
        /// <summary>
        /// 100 - 7 = 93, so the two columns always add up to the full printable width.
        /// </summary>
        public static readonly double d_colPartDocRightPROZREST = 100-7;

        /// <summary>  Mit Offset </summary>
        public double ColHdDocLeftPNTS(PageSetup secPgSetup)
        {
            return ColHdDocPNTS(secPgSetup, d_colPartDocLeftPROZREST);
        }

        /// <summary>  Mit Offset </summary>
        public double ColHdDocRightPNTS(PageSetup secPgSetup)
        {
            return ColHdDocPNTS(secPgSetup, d_colPartDocRightPROZREST);
        }



        /// <summary> Bestimmung des resultierenden Werte in Punkt </summary>
        /// <param name="secPgSetup"></param>
        /// <param name="prozAll"></param>
        /// <returns></returns>
        private double ColHdDocPNTS(PageSetup secPgSetup, double prozAll)
        {
            double dPapOutNetWidthPNTS = ATools.CalcPrintAreaWPnts(secPgSetup);

            // For example, a printable width of 500 points gives 500 × 0.07 = 35 for the left
            // column and 500 × 0.93 = 465 for the right.
            double resW = dPapOutNetWidthPNTS * (prozAll/100.0);

            return resW;
        }
    }
}
