/*
 * Computes column widths for Aspose.Words tables in printed documents. HeaderDocPartTableCellWs
 * gives a document header two fixed right columns in millimetres and a left column that takes a
 * share of the rest of the page's print area. MainTableCellWs keeps the label column and its three
 * sub-columns in millimetres, set by Init. From these it derives the data column, tab stops and
 * the remaining key sub-column, with 1.5 mm of extra label width in header and footer contexts.
 * Results named PNTS are in points, converted with ConvertUtil.MillimeterToPoint.
 */
using Aspose.Words;

namespace PRIDALOR.ObroniaPrinting.D5_Logging.DocPrint
{
  public class HeaderDocPartTableCellWs
  {
    #region ReCalc Labels and Data
    public static readonly double d_colPartDocRightLabelMM = 20; // 'Fax-Nr: '
    public static readonly double d_colPartDocRightDataMM = 25; // '123456'

    // eigentlich wird das Feld von seiner Umgebung bestimmt und mit 100% aufgefüllt
    public static readonly double d_colPartDocLeftPROZREST = 100; // 'Dies ist der fast endlose...'

    /// <summary>
    /// The print-area width minus both right columns, scaled by d_colPartDocLeftPROZREST percent,
    /// which at 100 is the whole rest.
    /// </summary>
    public double ColHdDocLeftPNTS(PageSetup secPgSetup) { return ColHdDocPNTS(secPgSetup, d_colPartDocLeftPROZREST); }

    public double ColHdDocRightLabelPNTS(PageSetup secPgSetup)
    {
      return Aspose.Words.ConvertUtil.MillimeterToPoint(d_colPartDocRightLabelMM);
    }

    public double ColHdDocRightDataPNTS(PageSetup secPgSetup)
    {
      return Aspose.Words.ConvertUtil.MillimeterToPoint(d_colPartDocRightDataMM);
    }

    /// <summary>
    /// The right columns take 20 + 25 = 45 mm, about 127.6 pt; with a 453.5 pt print area at 100
    /// percent the left column gets about 325.9 pt.
    /// </summary>
    private double ColHdDocPNTS(PageSetup secPgSetup, double prozRest)
    {
      double fullAreaWPnts = PRIDALOR.ObroniaPrinting.DocPrint.ATools.CalcPrintAreaWPnts(secPgSetup);
      double fixSizesPnts = ColHdDocRightLabelPNTS(secPgSetup) + ColHdDocRightDataPNTS(secPgSetup);
      double maxColPnts = (fullAreaWPnts - fixSizesPnts) * (prozRest / 100d);
      return maxColPnts;
    }
    #endregion ReCalc Labels and Data
  }

  public class HeaderSecPartTableCellsWs
  {
      public HeaderSecPartTableCellsWs()
      {
      }
  }

  public class MainTableCellWs
  {
    #region ctor
    public MainTableCellWs() { Init(); }

    /// <summary>
    /// The constructor runs this, replacing the -1 defaults with an 80 mm label column and 12, 12
    /// and 21 mm sub-columns; the cached tab stops are not reset here.
    /// </summary>
    public void Init()
    {
      d_colLabelMM = 80;
      // Format: b-12.b-12.b-21
      d_subColLabelNoMM = 12;
      d_subColLabelTextMM = 12;
      d_subColLabelPosNumMM = 21;
    }
    #endregion ctor

    #region ReCalc Labels and Data

    #region RestWidth
    /// <summary>
    /// The data column is the print area minus the label column, so this sum equals the print-area
    /// width.
    /// </summary>
    public double AllColsFullSize(PageSetup secPgSetup)
    {
      double fullAreaWPnts = PRIDALOR.ObroniaPrinting.DocPrint.ATools.CalcPrintAreaWPnts(secPgSetup);
      double curSize = ConvertUtil.MillimeterToPoint(d_colLabelMM) + ColDataTextPNTS(secPgSetup);
      return curSize;
    }

    /// <summary>
    /// With the 80 mm label column, about 226.8 pt, and a 453.5 pt print area the data text gets
    /// about 226.7 pt; a print area narrower than the label gives a negative width.
    /// </summary>
    public double RestAreaWForDataTextPNTS(PageSetup secPgSetup)
    {
      double fullAreaWPnts = PRIDALOR.ObroniaPrinting.DocPrint.ATools.CalcPrintAreaWPnts(secPgSetup);
      double reduceToPnts = fullAreaWPnts - ConvertUtil.MillimeterToPoint(d_colLabelMM);
      return reduceToPnts;
    }

    public double ColDataTextPNTS(PageSetup secPgSetup)
    {
      double textDataPNTS = RestAreaWForDataTextPNTS(secPgSetup);
      return textDataPNTS;
    }
    #endregion RestWidth

    #region Label Col
    private double d_colLabelMM = -1;
    /// <summary>
    /// Header and footer contexts get 81.5 mm after Init, the body table 80 mm; any other context
    /// gives 0.
    /// </summary>
    public double ColLabelMM(LayoutFactory.eElemContext eCtx)
    {
      double rv = 0;
      switch (eCtx)
      {
        case LayoutFactory.eElemContext.eSecHeaderPartDOC:
        case LayoutFactory.eElemContext.eSecHeaderPartSEC:
        case LayoutFactory.eElemContext.eSecFooter:
          rv = d_colLabelMM + d_colLabelWorkaroundDeltaMM; break;
        case LayoutFactory.eElemContext.eBodyMainTable:
          rv = d_colLabelMM; break;
      }
      return rv;
    }
    #endregion Label Col

    #region Label SubCols
    private const double d_colLabelWorkaroundDeltaMM = 1.5;
    private double d_subColLabelNoMM = -1;
    private double d_subColLabelTextMM = -1;
    private double d_subColLabelPosNumMM = -1;
    private double d_subColLabelPosNumTabStop01 = -1;
    private double d_subColLabelPosNumTabStop02 = -1;
    public static readonly double d_subColLablePosNumLeftTabStop01MM = 4; // 8 genau: ...ersten Spalte  -> 3
    public static readonly double d_subColLablePosNumLeftTabStop02MM = 8; // 8 genau: ...zweiten Splate -> 4

    public double SubColLabelNoMM() { return d_subColLabelNoMM; }

    public double SubColLabelTextMM() { return d_subColLabelTextMM; }

    public double SubColLabelPosNumMM() { return d_subColLabelPosNumMM; }

    /// <summary>
    /// Computed on each call as 3/17 of the sub-column, 21 × 3/17 ≈ 3.71 mm after Init.
    /// </summary>
    public double SubColLablePosNumLeftTabStop01MM(LayoutFactory.eElemContext eCtx)
    {
      double textColMM = SubColLabelPosNumMM();
      double rv = textColMM * (3d / 17);
      return rv;
    }

    /// <summary>
    /// Computed on the first call and kept, -1 meaning not yet computed; 21 mm times the factor
    /// gives about 9.39 mm.
    /// </summary>
    public double SubColLabelPosNumRightTabStop01MM(LayoutFactory.eElemContext eCtx)
    {
      if (d_subColLabelPosNumTabStop01 < 0)
      {
        double textColMM = SubColLabelPosNumMM();
        double rv = textColMM * 0.44705882352941173;
        d_subColLabelPosNumTabStop01 = rv;
      }
      return d_subColLabelPosNumTabStop01;
    }

    /// <summary>
    /// Cached like the right tab stop: 21 × 8/17 ≈ 9.88 mm.
    /// </summary>
    public double SubColLablePosNumLeftTabStop02MM(LayoutFactory.eElemContext eCtx)
    {
      if (d_subColLabelPosNumTabStop02 < 0)
      {
        double textColMM = SubColLabelPosNumMM();
        double rv = textColMM * (8d / 17);
        d_subColLabelPosNumTabStop02 = rv;
      }
      return d_subColLabelPosNumTabStop02;
    }

    /// <summary>
    /// What the label column leaves after the three sub-columns: 80 − (12 + 21 + 12) = 35 mm in the
    /// body, 36.5 mm in header and footer, and −45 mm for an unlisted context.
    /// </summary>
    public double SubColLabelTmgKeyMM(LayoutFactory.eElemContext eCtx)
    {
      double rv = ColLabelMM(eCtx) - (SubColLabelNoMM() + SubColLabelPosNumMM() + SubColLabelTextMM());
      return rv;
    }
    #endregion Label SubCols
    #endregion ReCalc Labels and Data
  } // eoc MainTableCellWs
} // eon
