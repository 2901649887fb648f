/*
 * Holds the millimetre widths of the main table's label column and its sub-columns, and turns them
 * into point widths that fill the printable width of a section. Every width field starts at -1 and
 * gets its real value only from Init, so Init must run with the section's PageSetup before any
 * getter or width calculation. The point methods take the printable width from
 * ATools.CalcPrintAreaWPnts and convert millimetres with ConvertUtil.MillimeterToPoint (1 mm ≈
 * 2.835 pt). Subtracting the fixed widths from the print area leaves the rest for the free text
 * column.
 */
using Aspose.Words;
using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint
{
    /// <summary>
    //================================================================================
    /// <summary>
    /// Klasse 28.01.2014 wird von überall verwendet was mit relativer Breiten-Ermittlung zu tun hat.
    /// <para />
    /// Hier werden alle "magische" WS (Defines-Ws) für die Haupttabelle im DOC zentral definiert. 
    /// (Festlegung von/fest ist: die Labelspalte muß als "speziell zugewiesen" mit Breiten-WS zugewiesen 
    /// werden da Daten überlaufen können, der Rest kommmt dann in die 'Restcolumn' so daß die ins Ganze passt).
    /// <summary>
    /// <list type="bullet">
    /// <item><description>LABEL Spalte die LABEL mit d_colLabelMM</description></item>
    /// <item><description>RC    Spalte die Rel.Breite=variabel via CalcCellWithContent($data)/ReportTable.cs//RcW-2.0pnts Workaround</description></item>
    /// </list>
    /// </summary>
    //================================================================================
    public class MainTableCellWs
    {
        //----------------------------------WshVars-----------------------

        private const double d_colLabelWorkaroundDeltaMM = 1.5;

        /// <summary>
        /// Header and footer contexts get the label width plus the 1.5 mm delta, e.g. 12 + 1.5 =
        /// 13.5 mm, while the body main table gets the bare 12 mm. Any other context falls through
        /// the switch and returns 0.
        /// </summary>
        public double ColLabelMM(LayoutFactory.eElemContext eCtx)            
        { 
            double colLabelMM = 0;

            switch (eCtx)
            {
                case LayoutFactory.eElemContext.eSecHeaderPartDOC:
                case LayoutFactory.eElemContext.eSecHeaderPartSECMain:
                case LayoutFactory.eElemContext.eSecHeaderPartSECEtapLegende:
                case LayoutFactory.eElemContext.eSecFooter:

                    colLabelMM = d_colLabelMM + d_colLabelWorkaroundDeltaMM;
                    break;
      
                case LayoutFactory.eElemContext.eBodyMainTable:
                    colLabelMM = d_colLabelMM;
                    break;
            }
            return colLabelMM;
        }
        /// <summary>
        /// These getters return the raw fields, so a call before Init yields -1.
        /// </summary>
        public double SecHeaderRowHeightMM()
        {
            return d_secHeaderRowHeightMM;
        }
        public double SubColLabelNoMM()
        {
            return d_subColLabelNoMM;
        }
        public double SubColLabelEtappeNoMM()
        {
            return d_subColLabelEtappeNoMM;
        }
        public double SubColLabelEtappeStatusVerMM()
        {
            return d_subColLabelEtappeStatusVerMM;
        }
        public double SubColLabelEtappeStatusUnvMM()
        {
            return d_subColLabelEtappeStatusUnvMM;
        }
        public double SubColLabelEtappeStatusInaktivMM()
        {
            return d_subColLabelEtappeStatusInaktivMM;
        }
        public double SubColLabelPosNumMM()
        {
            return d_subColLabelPosNumMM;
        }
        public double SubColLabelPosTmgKeyMM()
        {
            return d_subColLabelPosTmgKeyMM;
        }
        public double SubColLabelFormelMM()
        {
            return d_subColLabelFormelMM;
        }
        public double SubColLabelMengeMM()
        {
            return d_subColLabelMengeMM;
        }
        public double SubColLabelBetragMM()
        {
            return d_subColLabelBetragMM;
        }

        public double SubColLablePosNumLeftTabStop01MM(LayoutFactory.eElemContext eCtx)
        {
            // This value is worked out again on every call: 21 mm × 3/17 ≈ 3.71 mm after Init.
            double ws = SubColLabelPosNumMM(); double div=(3.0/17.0);
            return ws * div;
        }      
        public double SubColLabelPosNumRightTabStop01MM(LayoutFactory.eElemContext eCtx)
        {
            // The result is cached in the field, and Init never resets that field. A call before
            // Init computes -1 × 7.6/17 ≈ -0.45, which is still negative, so the value is worked
            // out again on the next call. After Init it stays at 21 × 7.6/17 ≈ 9.39 mm.
            if (d_subColLabelPosNumTabStop01 <0.0)
            {
                double ws = SubColLabelPosNumMM(); double div= (7.6 / 17.0);
                d_subColLabelPosNumTabStop01 = ws * div;
            }
            
            return d_subColLabelPosNumTabStop01;
        }
        public double SubColLablePosNumLeftTabStop02MM(LayoutFactory.eElemContext eCtx)
        {
            // This uses the same lazy caching as tab stop 01: after Init, 21 × 8/17 ≈ 9.88 mm is
            // stored once and returned from then on.
            if (d_subColLabelPosNumTabStop02 < 0.0)
            {
                double ws = SubColLabelPosNumMM(); double div = (8.0 / 17.0);
                d_subColLabelPosNumTabStop02 = ws * div;
            }
            return d_subColLabelPosNumTabStop02;
        }
        //----------------------------------WshVars-----------------------
        public static readonly double d_subColLablePosNumLeftTabStop01MM = 4; //ab@@@00
        public static readonly double d_subColLablePosNumLeftTabStop02MM = 8; //ab@@@04

        //----------------------------------WshVars-----------------------

        private double d_colLabelMM = -1 ;

        /// <summary>
        /// A value of -1 marks a width that Init has not set yet.
        /// </summary>
        private double d_subColLabelNoMM = -1;

        private double d_subColLabelEtappeNoMM = -1;
        private double d_subColLabelEtappeStatusVerMM = -1;
        private double d_subColLabelEtappeStatusUnvMM = -1;
        private double d_subColLabelEtappeStatusInaktivMM = -1;


        private double d_subColLabelPosNumMM = -1;

        /// <summary>
        /// A negative value here means that the tab stop has not been computed yet.
        /// </summary>
        private double d_subColLabelPosNumTabStop01 = -1;
        private double d_subColLabelPosNumTabStop02 = -1;
    
        private double d_subColLabelPosTmgKeyMM = -1;

        private double d_subColLabelFormelMM = -1;

        private double d_subColLabelMengeMM = -1;
        private double d_subColLabelBetragMM = -1;

        private double d_secHeaderRowHeightMM = -1;

        public MainTableCellWs()
        {
        }
        /// <summary>
        /// Widths that do not depend on the page are set without conditions. Only the TMG-key and
        /// Formel widths depend on the paper size and orientation.
        /// </summary>
        public void Init(PageSetup secPgSetup)
        {
            d_colLabelMM = 12;

            d_subColLabelNoMM = 12;

            d_subColLabelEtappeNoMM = 6;
            d_subColLabelEtappeStatusVerMM = 4;
            d_subColLabelEtappeStatusUnvMM = 4;
            d_subColLabelEtappeStatusInaktivMM = 4;

            d_subColLabelPosNumMM = 21;

            // darf nicht kleiner sein als 19mm, sonst stimmt checklibelle bei pos nicht mehr ueberein => nicht dreckisch

            d_subColLabelMengeMM =16;
            d_subColLabelBetragMM = 16;

            // Each of these checks is independent, and at most one of them matches. For a paper
            // size other than A4 or A3, the TMG-key and Formel widths keep -1, or whatever an
            // earlier Init call left in them. The pairs are 24/26 mm for A4 portrait, 50/40 mm for
            // A4 landscape and A3 portrait, and 90/60 mm for A3 landscape.
            if (secPgSetup.PaperSize == PaperSize.A4 && secPgSetup.Orientation == Orientation.Portrait)
            {
                d_subColLabelPosTmgKeyMM = 24;
            }
            if (secPgSetup.PaperSize == PaperSize.A4 && secPgSetup.Orientation != Orientation.Portrait)
            {
                 d_subColLabelPosTmgKeyMM = 50;
            }

            if (secPgSetup.PaperSize == PaperSize.A3 && secPgSetup.Orientation == Orientation.Portrait)
            {
                d_subColLabelPosTmgKeyMM = 50;
            }
            if (secPgSetup.PaperSize == PaperSize.A3 && secPgSetup.Orientation != Orientation.Portrait)
            {
                d_subColLabelPosTmgKeyMM = 90;
            }

            if (secPgSetup.PaperSize == PaperSize.A4 && secPgSetup.Orientation == Orientation.Portrait)
            {
                d_subColLabelFormelMM = 26;
            }
            if (secPgSetup.PaperSize == PaperSize.A4 && secPgSetup.Orientation != Orientation.Portrait)
            {
                d_subColLabelFormelMM = 40;
            }

            if (secPgSetup.PaperSize == PaperSize.A3 && secPgSetup.Orientation == Orientation.Portrait)
            {
                d_subColLabelFormelMM = 40;
            }
            if (secPgSetup.PaperSize == PaperSize.A3 && secPgSetup.Orientation != Orientation.Portrait)
            {
                d_subColLabelFormelMM = 60;
            }

            // The section header row height is set to the same value for every paper size.
            d_secHeaderRowHeightMM = 10;
        }
        /// <summary>
        /// The result is the label width plus ColDataTextPNTS, which is the print area minus that
        /// same label width. The sum therefore comes back to the print area itself, up to
        /// floating-point rounding.
        /// </summary>
        public double AllColsFullSize(PageSetup secPgSetup) //old old old  ColWidthColumnSpecialPnts 
        {
            double parea=ATools.CalcPrintAreaWPnts(secPgSetup);

            // LAB+RC(Main)+RC(Labels left)bzw.RC(Data-Labels right) OK
            double ctwold = Aspose.Words.ConvertUtil.MillimeterToPoint(d_colLabelMM) + ColDataTextPNTS(secPgSetup);
            return ctwold;
        }
        public double RestAreaWForDataTextPNTS(PageSetup secPgSetup)
        {
            double parea = ATools.CalcPrintAreaWPnts(secPgSetup);

            // This uses the bare label width without the workaround delta that ColLabelMM adds for
            // header and footer contexts.
            double rw = parea - (Aspose.Words.ConvertUtil.MillimeterToPoint(d_colLabelMM));
            return rw;
        }
        public double ColDataTextPNTS(PageSetup secPgSetup)
        {
            double ws = ((RestAreaWForDataTextPNTS(secPgSetup)));
            return ws;
        }

        /// <summary> //alles ab der LAB mit der W in PTS
        /// /31.01.2014
        /// </summary>
        /// <returns></returns>
        public double SubColLabelDescPNTS(PageSetup secPgSetup)
        {
            // The sum leaves out d_subColLabelNoMM. For A4 portrait it is 6+4+4+4+21+24+26+16+16 =
            // 121 mm ≈ 343 pt. For A4 landscape and A3 portrait it is 161 mm, and for A3 landscape
            // 221 mm.
            double calcSz_COLDAT_A=    d_subColLabelEtappeNoMM + d_subColLabelEtappeStatusVerMM + d_subColLabelEtappeStatusUnvMM + d_subColLabelEtappeStatusInaktivMM +  // 1.column main label d_subColLabelNoMM 
                                       d_subColLabelPosNumMM + 
                                       d_subColLabelPosTmgKeyMM +
                                       d_subColLabelFormelMM +
                                       d_subColLabelMengeMM + 
                                       d_subColLabelBetragMM;

            double calcSz_COLDAT_A_PNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(calcSz_COLDAT_A);

            // The description column gets what remains after the label column and the fixed
            // sub-columns are taken off: print area − 34.0 pt − 343 pt for A4 portrait. Nothing
            // clamps the value, so a print area narrower than the fixed widths gives a negative
            // result.
            double wdata = ColDataTextPNTS(secPgSetup) - calcSz_COLDAT_A_PNTS;

            return wdata;
        }
    }
}
