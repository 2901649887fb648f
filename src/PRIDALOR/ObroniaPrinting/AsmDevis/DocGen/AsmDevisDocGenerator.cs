/*
 * Builds the measurement certificate as an Aspose.Words document. Build stores the print data and
 * options in fields, converts the header colors and creates the Layout01 factory. It then fills
 * section one with a header (title block plus column heads), a footer and the measurement table,
 * and adds a stage-legend section only when the legend has lines. The helpers read the fields
 * Build sets, so they run only inside it, and a second Build replaces every field.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Tables;
using PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint;
using PRIDALOR.ObroniaPrinting.DocGen;
using ATools = PRIDALOR.ObroniaPrinting.DocPrint.ATools;
using eElemContext = PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint.LayoutFactory.eElemContext;
using eColumnContext = PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint.LayoutFactory.eColumnContext;
using eFormatContext = PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint.LayoutFactory.eFormatContext;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocGen
{
  //////////////////////////////////////////////////////////////////////////
  // Erzeugt die Massurkunde (AsmDevisPrintData) mit Layout01: Ausmasszeilen, danach die Etappen-Legende
  public class AsmDevisDocGenerator
  {
    /// <summary>
    /// Line width in millimetres for all cell borders and for the header frame.
    /// </summary>
    private const double cLineWmm = 0.1;

    /// <summary>
    /// Column order of the measurement table. s_mainColTitles must hold the same count in the same
    /// order, since AddSectionHeaderFooter pairs them by index (11 columns, 11 titles).
    /// </summary>
    private static readonly eColumnContext[] s_mainCols = {
      eColumnContext.eLabelAsmNo, eColumnContext.eDataEtappeNo,
      eColumnContext.eDataEtappeStatusVer, eColumnContext.eDataEtappeStatusUnv, eColumnContext.eDataEtappeStatusInaktiv,
      eColumnContext.eDataPosNum, eColumnContext.eDataTmgKey, eColumnContext.eDataDesc,
      eColumnContext.eDataFormel, eColumnContext.eDataMenge, eColumnContext.eDataBetrag };
    private static readonly string[] s_mainColTitles = {
      "Nr.", "Etappe", "verr.", "unverr.", "inaktiv", "Pos.-Nr.", "Teilmenge", "Beschreibung", "Formel", "Menge", "Betrag" };

    /// <summary>
    /// Legend columns, paired by index with s_legendColTitles (4 each).
    /// </summary>
    private static readonly eColumnContext[] s_legendCols = {
      eColumnContext.eLegendeEtappeNo, eColumnContext.eLegendeEtappeStatus, eColumnContext.eLegendeEtappeDatum, eColumnContext.eLegendeEtappeDesc };
    private static readonly string[] s_legendColTitles = { "Etappe", "Status", "Datum", "Beschreibung" };

    private Document d_aDoc;
    private DocumentBuilder d_aDocBld;
    private InternalConfig d_config;
    private UserPrintOptions d_opts;
    private Layout01 d_fact;
    private AsmDevisPrintData d_pD;

    private Color d_headerBkgCol;
    private Color d_headerTxtCol;
    private Color d_headerFrmCol;

    /// <summary>
    /// Sets the Aspose.Words license from the named file before any document is built.
    /// </summary>
    public AsmDevisDocGenerator()
    {
      Aspose.Words.License lic = new Aspose.Words.License();
      lic.SetLicense("PRIDALORLib8.lic");
    }

    //////////////////////////////////////////////////////////////////////////
    public ObroniaGenDoc Build(AsmDevisPrintData pD, UserPrintOptions opts)
    {
      d_pD = pD;
      d_opts = opts;
      d_config = new InternalConfig();
      d_config.Init(d_opts);

      // Each option color is rebuilt from its A, R, G and B parts as a System.Drawing.Color, the
      // type that the cells, runs and borders here take.
      d_headerBkgCol = Color.FromArgb(d_opts.d_headerBkgColor.A, d_opts.d_headerBkgColor.R, d_opts.d_headerBkgColor.G, d_opts.d_headerBkgColor.B);
      d_headerTxtCol = Color.FromArgb(d_opts.d_headerTxtColor.A, d_opts.d_headerTxtColor.R, d_opts.d_headerTxtColor.G, d_opts.d_headerTxtColor.B);
      d_headerFrmCol = Color.FromArgb(d_opts.d_headerFrmColor.A, d_opts.d_headerFrmColor.R, d_opts.d_headerFrmColor.G, d_opts.d_headerFrmColor.B);

      // EnsureMinimum gives the new document one section with a body, so Sections[0] below exists.
      d_aDoc = new Document();
      d_aDoc.EnsureMinimum();
      d_aDocBld = new DocumentBuilder(d_aDoc);
      d_aDoc.BuiltInDocumentProperties.Author = PrintConfig.d_docAuthorName;
      d_aDoc.BuiltInDocumentProperties.NameOfApplication = PrintConfig.d_docNameOfApplication;
      d_aDoc.BuiltInDocumentProperties.Company = PrintConfig.d_docCompany;

      d_fact = new Layout01(d_aDoc, d_aDocBld, d_config, d_opts);

      // Title lines are read once and reused for both sections' headers and for the print name.
      List<string> sTitleLines = GetDocHeaderLines();

      Section sec01 = d_aDoc.Sections[0];
      AddSectionHeaderFooter(sec01, sTitleLines, eElemContext.eSecHeaderPartSECMain, s_mainCols, s_mainColTitles);
      AddTable(sec01, eElemContext.eBodyMainTable, d_pD.AsmEntries, s_mainCols);

      // The legend section is created only when it has lines, which avoids a section that would
      // hold only a header and footer.
      if (d_pD.EtappenLegendEntries.DataLines.Count > 0)
      {
        Section secLeg = d_fact.AddNextSection();
        AddSectionHeaderFooter(secLeg, sTitleLines, eElemContext.eSecHeaderPartSECEtapLegende, s_legendCols, s_legendColTitles);
        AddTable(secLeg, eElemContext.eBodyEtapLegendeTable, d_pD.EtappenLegendEntries, s_legendCols);
      }

      ObroniaGenDoc genDoc = new ObroniaGenDoc(d_aDoc, ObroniaGenDoc.eDocT.eAsmDevis);
      // The print name is the first title line. With no title lines it falls back to the footer
      // text from the config.
      genDoc.DocPrintName = (sTitleLines.Count > 0) ? sTitleLines[0] : d_config.d_sFtText1;
      genDoc.d_configUsed = d_config;
      return genDoc;
    }

    //////////////////////////////////////////////////////////////////////////
    private List<string> GetDocHeaderLines()
    {
      // Collects header texts by role rather than by element order: title elements first, then
      // sub-left 1, then sub-left 2, and several elements with one role all go in. Example:
      // elements [sub1 "B", title "A"] give ["A", "B"]. Without a DocHeader the list is empty.
      List<string> sLines = new List<string>();
      if (d_pD.DocHeader != null)
      {
        foreach (PrintDataElement.Role eRole in new[] { PrintDataElement.Role.eDocTitle, PrintDataElement.Role.eDocSubLeft1, PrintDataElement.Role.eDocSubLeft2 })
        {
          foreach (PrintDataElement pE in d_pD.DocHeader.ItsElems)
          {
            if (pE.ItsRole == eRole)
              sLines.Add(pE.SData);
          }
        }
      }
      return sLines;
    }

    //////////////////////////////////////////////////////////////////////////
    // Kopf: DOC-Teil (Titel | Seite/Datum) und SEC-Teil (Spaltenköpfe der Tabelle der Section); Fuss: Text
    private void AddSectionHeaderFooter(Section sec, List<string> sTitleLines, eElemContext eSecCtx, eColumnContext[] cols, string[] colTitles)
    {
      // Each call creates a fresh header and footer for the given section. The page-info and date
      // helpers need the section index to find this header.
      HeaderFooter secHd = d_fact.GetNewHeaderFooter(HeaderFooterType.HeaderPrimary);
      sec.HeadersFooters.Add(secHd);
      int secIdx = d_aDoc.Sections.IndexOf(sec);

      eElemContext eCtx = eElemContext.eSecHeaderPartDOC;
      Table docTab = d_fact.GetNewTable(eCtx);
      secHd.AppendChild(docTab);
      Row docRow = d_fact.AddRow(eCtx, docTab, sec.PageSetup);

      // Three cells from left to right: title lines, labels for page and date, and an empty data
      // cell whose paragraph is kept for the line break.
      AddCellRuns(eCtx, docRow, eColumnContext.eHeaderColL, eFormatContext.eText, sTitleLines, sec.PageSetup, d_headerFrmCol, d_headerBkgCol, d_headerTxtCol);
      AddCellRuns(eCtx, docRow, eColumnContext.eHeaderColRLabel, eFormatContext.eText, new List<string> { d_config.d_sFtLabelSeite, "Datum" }, sec.PageSetup, d_headerFrmCol, d_headerBkgCol, d_headerTxtCol);
      Paragraph dataPara = AddCellRuns(eCtx, docRow, eColumnContext.eHeaderColRData, eFormatContext.eNotSet, null, sec.PageSetup, d_headerFrmCol, d_headerBkgCol, d_headerTxtCol);

      // These three calls work on the data cell in turn, one at LayoutFactory.CellPosEnd and one
      // at CellPosStart, so reordering them changes where the page info, line break and date end
      // up.
      d_fact.PrintThePagesInfoToCell(secIdx, HeaderFooterType.HeaderPrimary, 0, 0, 2, LayoutFactory.CellPosEnd, d_headerTxtCol);
      d_fact.AddNewLine(dataPara, eCtx, eColumnContext.eHeaderColRData, eFormatContext.eNotSet);
      d_fact.PrintThePrintDateToCell(secIdx, HeaderFooterType.HeaderPrimary, 0, 0, 2, LayoutFactory.CellPosStart, d_headerTxtCol);

      // The double-line kind draws only top and bottom lines, with no left or right border.
      switch (d_opts.d_frameKind)
      {
        case DocHeaderFrameKindE.eSingleLTRB:
          ATools.DrawTableBorders(docTab, LineStyle.Single, LineStyle.Single, LineStyle.Single, LineStyle.Single, cLineWmm, d_headerFrmCol);
          break;
        case DocHeaderFrameKindE.eDoubleLinesTB:
          ATools.DrawTableBorders(docTab, LineStyle.None, LineStyle.ThinThickMediumGap, LineStyle.None, LineStyle.ThickThinMediumGap, cLineWmm, d_headerFrmCol);
          break;
      }

      secHd.AppendChild(d_fact.GetDistanceHolderEmptyParagraph(2.0, false));

      // Column heads use the main-table background in the main section and the legend background
      // otherwise.
      Color secBkgCol = (eSecCtx == eElemContext.eSecHeaderPartSECMain) ? InternalConfig.ColorBackgroundBodyTableHeaderRows : InternalConfig.ColorBackgroundBodyTableEtappenLegendeHeaderRows;
      Table secTab = d_fact.GetNewTable(eSecCtx);
      secHd.AppendChild(secTab);
      Row secRow = d_fact.AddRow(eSecCtx, secTab, sec.PageSetup);
      // One header cell per column, titled by the same index in colTitles. Color.Empty as text
      // color leaves the run colors as the factory sets them.
      for (int i = 0; i < cols.Length; i++)
        AddCellRuns(eSecCtx, secRow, cols[i], eFormatContext.eText, new List<string> { colTitles[i] }, sec.PageSetup, InternalConfig.ColorBorderSecHeader, secBkgCol, Color.Empty);

      HeaderFooter secFt = d_fact.GetNewHeaderFooter(HeaderFooterType.FooterPrimary);
      sec.HeadersFooters.Add(secFt);
      Paragraph ftPara = d_fact.GetNewParagraph(eElemContext.eSecFooter);
      secFt.AppendChild(ftPara);
      d_fact.AddRun(d_config.d_sFtText1, eElemContext.eSecFooter, ftPara, eColumnContext.eFullSize, eFormatContext.eText);
    }

    //////////////////////////////////////////////////////////////////////////
    private void AddTable(Section sec, eElemContext eCtx, AsmDevisEntryLinesPrintData lines, eColumnContext[] cols)
    {
      // Returns without a table when there are no lines, so the section keeps only its header and
      // footer.
      if (lines.DataLines.Count == 0)
        return; // keine Tabelle ohne Zeilen

      Table tab = d_fact.GetNewTable(eCtx);
      sec.Body.AppendChild(tab);

      // One row per data line and one cell per listed column, so every row has the same cell count
      // as the header row.
      foreach (PrintDataLine pLn in lines.DataLines)
      {
        Row row = d_fact.AddRow(eCtx, tab, sec.PageSetup);
        foreach (eColumnContext eCol in cols)
        {
          List<string> sTList = new List<string>();
          // No role maps to this column, so the line label's number is its only text.
          if (eCol == eColumnContext.eLabelAsmNo)
            sTList.Add(pLn.ItsLabel.sNo);
          // Elements go to the column that GetColumn gives for their role. Roles mapped to eNotSet
          // match no column here and are not printed. A cell with no matching element gets an
          // empty list.
          foreach (PrintDataElement pE in pLn.ItsElems)
          {
            if (GetColumn(pE.ItsRole) == eCol)
              sTList.Add(pE.SData);
          }
          // Only the position-number column uses the Devis position-number format.
          eFormatContext eFmt = (eCol == eColumnContext.eDataPosNum) ? eFormatContext.eDevisPosNum : eFormatContext.eText;
          AddCellRuns(eCtx, row, eCol, eFmt, sTList, sec.PageSetup, InternalConfig.ColorBorderBodyDataText, Color.Empty, Color.Empty);
        }
      }
    }

    //////////////////////////////////////////////////////////////////////////
    private static eColumnContext GetColumn(PrintDataElement.Role eRole)
    {
      // Maps data and legend roles to their columns. Every other role, header roles included,
      // gives eNotSet.
      switch (eRole)
      {
        case PrintDataElement.Role.eDataTextEtappeNo: return eColumnContext.eDataEtappeNo;
        case PrintDataElement.Role.eDataTextEtappeStatusVer: return eColumnContext.eDataEtappeStatusVer;
        case PrintDataElement.Role.eDataTextEtappeStatusUnv: return eColumnContext.eDataEtappeStatusUnv;
        case PrintDataElement.Role.eDataTextEtappeStatusInaktiv: return eColumnContext.eDataEtappeStatusInaktiv;
        case PrintDataElement.Role.eDataTextPosNum: return eColumnContext.eDataPosNum;
        case PrintDataElement.Role.eDataTextPosTmgKey: return eColumnContext.eDataTmgKey;
        case PrintDataElement.Role.eDataTextDesc: return eColumnContext.eDataDesc;
        case PrintDataElement.Role.eDataTextFormel: return eColumnContext.eDataFormel;
        case PrintDataElement.Role.eDataTextMenge: return eColumnContext.eDataMenge;
        case PrintDataElement.Role.eDataTextBetrag: return eColumnContext.eDataBetrag;
        case PrintDataElement.Role.eLegendEtpNo: return eColumnContext.eLegendeEtappeNo;
        case PrintDataElement.Role.eLegendEptStatus: return eColumnContext.eLegendeEtappeStatus;
        case PrintDataElement.Role.eLegendEtpDatum: return eColumnContext.eLegendeEtappeDatum;
        case PrintDataElement.Role.eLegendEptDesc: return eColumnContext.eLegendeEtappeDesc;
      }
      return eColumnContext.eNotSet;
    }

    //////////////////////////////////////////////////////////////////////////
    private Paragraph AddCellRuns(eElemContext eCtx, Row row, eColumnContext eColCtx, eFormatContext eFmtCtx, List<string> sTList, PageSetup pgSetup, Color bordCol, Color bkgCol, Color txtCol)
    {
      // Color.Empty for background or text means keep what the factory sets.
      Cell cell = d_fact.AddCell(eCtx, row, eColCtx, pgSetup, LineStyle.Single, cLineWmm, bordCol);
      if (!bkgCol.IsEmpty)
        cell.CellFormat.Shading.BackgroundPatternColor = bkgCol;

      Paragraph para = d_fact.AddPara(eCtx, cell, eColCtx, eFmtCtx);
      List<Run> runs;
      // A single text goes through AddRun. Null, empty or longer lists go through AddRunList.
      if (sTList != null && sTList.Count == 1)
        runs = new List<Run> { d_fact.AddRun(sTList[0], eCtx, para, eColCtx, eFmtCtx, false, true) };
      else
        runs = d_fact.AddRunList(sTList, eCtx, para, eColCtx, eFmtCtx, false, true);

      if (!txtCol.IsEmpty)
      {
        // Null runs in the list are skipped when coloring.
        foreach (Run r in runs)
        {
          if (r != null)
            r.Font.Color = txtCol;
        }
      }
      return para;
    }
  }
}
