using Aspose.Words;
using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint
{
    /// <summary>
    //================================================================================
    /// <summary>
    /// Klasse 28.01.2014 wird von überall verwendet was mit relativer Breiten-Ermittlung zu tun hat.
    /// Hier werden alle "magische" WS (Defines-Ws) für den PrintDoc-Header PART DOC zentral definiert. 
    /// (Festlegung von/fest ist: Label+Rechte-Spalte müssen als "speziell zugewiesen" mit Breiten-WS zugewiesen 
    /// werden da Daten überlaufen können, der Rest kommmt dann in die 'Restcolumn' so daß die ins Ganze passt).
    /// <summary>
    /// <list type="bullet">
    /// <item><description>LINKE  Spalte die Rel.Breite=variabel mit destColPartDocLeftPROZREST (1.Spalte)</description></item>
    /// <item><description>MITTEL Spalte die REL-Breite=variabel= mit destColPartDocLeftPROZREST (2.SpalteColumn)</description></item>
    /// <item><description>RIGHT  Spalte die Label mit destColPartDocRightLabel</description></item>
    /// <item><description>RIGHT2 Spalte die ab destColPartDocRightData MM Daten überläuft=mit W-Festlegung</description></item>
    /// </list>
    /// </summary>
    //================================================================================
    public class HeaderDocPartTableCellWs 
    {
        //----------------------------------REST-----------------------
        public static readonly double d_colPartDocRightLabelMM = 20;
        public static readonly double d_colPartDocRightDataMM = 25;
        public static readonly double d_colPartDocLeftPROZREST = 100;

        /// <summary>
        /// The left column gets d_colPartDocLeftPROZREST percent of what the two fixed right
        /// columns leave. At 100 it takes the whole rest.
        /// </summary>
        public double ColHdDocLeftPNTS(PageSetup secPgSetup)
        {
            return ColHdDocPNTS(secPgSetup, d_colPartDocLeftPROZREST);
        }
        public double ColHdDocRightLabelPNTS(PageSetup secPgSetup)
        {
            // This is a fixed 20 mm (about 56.7 pt) whatever the page setup, so overflowing label
            // text never widens the column.
            double ws = Aspose.Words.ConvertUtil.MillimeterToPoint(d_colPartDocRightLabelMM);
            return ws;
        }
        public double ColHdDocRightDataPNTS(PageSetup secPgSetup)
        {           
            double ws = Aspose.Words.ConvertUtil.MillimeterToPoint(d_colPartDocRightDataMM);
            return ws;
        }

        //------------------------------------------------------
        private double ColHdDocPNTS(PageSetup secPgSetup, double prozRest)
        {
            double parea = ATools.CalcPrintAreaWPnts(secPgSetup);
            double totalLabels_R = ColHdDocRightLabelPNTS(secPgSetup) + ColHdDocRightDataPNTS(secPgSetup);
            // Example: a 481.9 pt print area minus 56.7 + 70.9 pt leaves 354.3 pt at 100 percent.
            // A print area narrower than 45 mm yields a negative width.
            double ws = (parea - totalLabels_R) * (prozRest / 100);
            return ws;
        }
    }
}
