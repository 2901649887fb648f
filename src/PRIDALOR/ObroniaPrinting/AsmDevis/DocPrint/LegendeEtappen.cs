using Aspose.Words;
using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint
{
    //================================================================================
    /// <summary>
    /// Klasse 28.01.2014 ab03
    /// wird von überall verwendet was mit relativer Breiten-Ermittlung zu tun hat.
    /// Hier werden alle "magische" WS (Defines-Ws) für die Tab. mit Legende Etappen
    /// zentral definiert. 
    /// (Festlegung von/fest ist: die Labelspalte muß als "speziell zugewiesen" mit Breiten-WS zugewiesen 
    /// werden da Daten überlaufen können, der Rest kommmt dann in die 'Restcolumn' so daß die ins Ganze passt).
    /// <summary>
    /// <list type="bullet">
    /// <item><description>LABEL Spalte die LABEL mit d_colLabelMM</description></item>
    /// <item><description>RC    Spalte die Rel.Breite=variabel via CalcCellWithContent($data)/ReportTable.cs/RcW-2.0pnts Workaround</description></item>
    /// </list>
    /// </summary>
    //================================================================================
    public class LegendeEtappenTableCellWs
    {
        //---------------------------------WshlWsVars-----------------------
        private static double d_colLabelWorkaroundDeltaMM = 1.5;
        /// <summary>
        /// These are static, so Init on any instance changes the widths for every instance. Until
        /// the first Init runs, each is 27 mm.
        /// </summary>
        public  static double d_nummerMM = 27;
        public  static double d_statusMM = 27;
        public  static double d_datumMM = 27;

        public double SubColNummerMM()
        {
            return d_nummerMM;
        }
        public double SubColStatusMM()
        {
            return d_statusMM;
        }
        public double SubColDatumMM()
        {
            return d_datumMM;
        }

        /// <summary>
        /// Every A4 and A3 branch sets the same 22/22/14 mm. Other paper sizes keep the current
        /// static values, which are 27 mm only if no Init has run yet.
        /// </summary>
        public void Init(PageSetup secPgSetup)
        {
            if (secPgSetup.PaperSize == PaperSize.A4 && secPgSetup.Orientation == Orientation.Portrait)
            {
                d_nummerMM = 22;
                d_statusMM = 22;
                d_datumMM = 14;
            }
            if (secPgSetup.PaperSize == PaperSize.A4 && secPgSetup.Orientation != Orientation.Portrait)
            {
                d_nummerMM = 22;
                d_statusMM = 22;
                d_datumMM = 14;
            }
            if (secPgSetup.PaperSize == PaperSize.A3 && secPgSetup.Orientation == Orientation.Portrait)
            {
                d_nummerMM = 22;
                d_statusMM = 22;
                d_datumMM = 14;
            }
            if (secPgSetup.PaperSize == PaperSize.A3 && secPgSetup.Orientation != Orientation.Portrait)
            {
                d_nummerMM = 22;
                d_statusMM = 22;
                d_datumMM = 14;
            }
        }

        /// <summary>
        /// The legend table spans the full print width, in points.
        /// </summary>
        public double AllColsFullSizePNTS(PageSetup secPgSetup)
        {
            double parea = ATools.CalcPrintAreaWPnts(secPgSetup);
            double ctw = parea; //old old old  ColWidthColumnSpecialPnts 
            return ctw;
        }
        public double SubColDescPNTS(PageSetup secPgSetup)
        {
            double parea = ATools.CalcPrintAreaWPnts(secPgSetup);

            // Millimetres are summed first and converted once, because the print area is in
            // points. After Init this is 22 + 22 + 14 = 58 mm, about 164.4 pt. Before Init it is
            // 81 mm, about 229.6 pt.
            double calcSz_COLDAT_A = d_nummerMM + d_statusMM + d_datumMM;

            // The description column takes whatever the three fixed columns leave. It is negative
            // if they exceed the print area.
            double wdata = parea - Aspose.Words.ConvertUtil.MillimeterToPoint(calcSz_COLDAT_A);

            return wdata;
        }
    }
}
