/*
 * Builds the printed log as an Aspose.Words document with one section: a header with a title block
 * and the column heads, a footer with the config text, and a table with one row per log entry.
 * Build stores the data and options in fields that the helpers read, so the helpers run only
 * inside Build, and a later Build replaces those fields. Header colors come from fixed
 * InternalConfig values, not from the user options.
 */
#region using ...
using System.Collections.Generic;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Tables;
using PRIDALOR.ObroniaPrinting.DocGen;
using PRIDALOR.ObroniaPrinting.D5_Logging.DocPrint;
using eElemContext = PRIDALOR.ObroniaPrinting.D5_Logging.DocPrint.LayoutFactory.eElemContext;
using eColumnContext = PRIDALOR.ObroniaPrinting.D5_Logging.DocPrint.LayoutFactory.eColumnContext;
using eFormatContext = PRIDALOR.ObroniaPrinting.D5_Logging.DocPrint.LayoutFactory.eFormatContext;
#endregion

namespace PRIDALOR.ObroniaPrinting.D5_Logging.DocGen
{
    /// <summary>
    /// Erzeugt den Ausdruck des Protokolls (D5LogPrintData) mit Layout01
    /// </summary>
    public class D5LogDocGenerator
    {
        #region Data

        /// <summary>
        /// Border line width in millimetres for every cell.
        /// </summary>
        const double cLineWmm = 0.1;

        Document d_aDoc;
        DocumentBuilder d_aDocBld;
        InternalConfig d_config;
        UserPrintOptions d_opts;
        Layout01 d_fact;
        D5LogPrintData d_pD;
        #endregion

        #region ctor()

        /// <summary>
        /// Sets the Aspose.Words license from the named file before any document is built.
        /// </summary>
        public D5LogDocGenerator()
        {
            Aspose.Words.License lic = new Aspose.Words.License();
            lic.SetLicense("PRIDALORLib8.lic");
        }
        #endregion

        #region Build()

        public ObroniaGenDoc Build(D5LogPrintData pD, UserPrintOptions opts)
        {
            d_pD = pD;
            d_opts = opts;
            d_config = new InternalConfig();
            d_config.Init(d_opts);

            d_aDoc = new Document();
            // EnsureMinimum gives the document its first section, used below as sec01.
            d_aDoc.EnsureMinimum();
            d_aDocBld = new DocumentBuilder(d_aDoc);
            d_aDoc.BuiltInDocumentProperties.Author = PrintConfig.d_docAuthorName;
            d_aDoc.BuiltInDocumentProperties.NameOfApplication = PrintConfig.d_docNameOfApplication;
            d_aDoc.BuiltInDocumentProperties.Company = PrintConfig.d_docCompany;

            d_fact = new Layout01(d_aDoc, d_aDocBld, d_config, d_opts);

            Section sec01 = d_aDoc.Sections[0];
            List<string> sTitleLines = GetDocHeaderLines();
            AddSectionHeader(sec01, sTitleLines);
            AddSectionFooter(sec01);
            AddLogEntries(sec01);

            ObroniaGenDoc genDoc = new ObroniaGenDoc(d_aDoc, ObroniaGenDoc.eDocT.eLogFile);
            // The print name is the first title line, or the footer text when there is none.
            genDoc.DocPrintName = (sTitleLines.Count > 0) ? sTitleLines[0] : d_config.d_sFtText1;
            genDoc.d_configUsed = d_config;
            return genDoc;
        }
        #endregion

        #region Header / Footer

        /// <summary>
        /// Header texts ordered by role (title, sub-left 1, sub-left 2), not by element order. The
        /// list is empty without a DocHeader.
        /// </summary>
        List<string> GetDocHeaderLines()
        {
            var ret = new List<string>();
            if (d_pD.DocHeader != null)
            {
                foreach (PrintDataElement.Role eRole in new[] { PrintDataElement.Role.eDocTitle, PrintDataElement.Role.eDocSubLeft1, PrintDataElement.Role.eDocSubLeft2 })
                {
                    foreach (PrintDataElement pE in d_pD.DocHeader.ItsElems)
                    {
                        if (pE.ItsRole == eRole)
                            ret.Add(pE.SData);
                    }
                }
            }
            return ret;
        }

        void AddSectionHeader(Section sec, List<string> sTitleLines)
        {
            HeaderFooter secHd = d_fact.GetNewHeaderFooter(HeaderFooterType.HeaderPrimary);
            sec.HeadersFooters.Add(secHd);
            // Index of the section, passed to the page-info and date helpers to locate this
            // header.
            int secIdx = d_aDoc.Sections.IndexOf(sec);

            // DOC-Teil: Titel | Seite/Datum
            eElemContext eCtx = eElemContext.eSecHeaderPartDOC;
            Table docTab = d_fact.GetNewTable(eCtx);
            secHd.AppendChild(docTab);
            Row docRow = d_fact.AddRow(eCtx, docTab, sec.PageSetup);

            AddCellRuns(eCtx, docRow, eColumnContext.eHeaderColL, eFormatContext.eText, sTitleLines, sec.PageSetup, InternalConfig.ColorBorderDocHeader, InternalConfig.ColorBackgroundDocHeader);
            AddCellRuns(eCtx, docRow, eColumnContext.eHeaderColRLabel, eFormatContext.eText, new List<string> { d_config.d_sFtLabelSeite, "Datum" }, sec.PageSetup, InternalConfig.ColorBorderDocHeader, InternalConfig.ColorBackgroundDocHeader);
            // The data cell starts empty. Its paragraph is kept so a line break can go between the
            // page info and the print date.
            Paragraph dataPara = AddCellRuns(eCtx, docRow, eColumnContext.eHeaderColRData, eFormatContext.eNotSet, null, sec.PageSetup, InternalConfig.ColorBorderDocHeader, InternalConfig.ColorBackgroundDocHeader);

            // These calls work in turn on the data cell, one at LayoutFactory.CellPosEnd and one
            // at CellPosStart, so their order shapes the cell.
            d_fact.PrintThePagesInfoToCell(secIdx, HeaderFooterType.HeaderPrimary, 0, 0, 2, LayoutFactory.CellPosEnd);
            d_fact.AddNewLine(dataPara, eCtx, eColumnContext.eHeaderColRData, eFormatContext.eNotSet);
            d_fact.PrintThePrintDateToCell(secIdx, HeaderFooterType.HeaderPrimary, 0, 0, 2, LayoutFactory.CellPosStart);

            // Spacer paragraph between the title table and the column heads.
            secHd.AppendChild(d_fact.GetDistanceHolderEmptyParagraph(2.0, false));

            // SEC-Teil: Spaltenköpfe der Protokoll-Tabelle
            eCtx = eElemContext.eSecHeaderPartSEC;
            Table secTab = d_fact.GetNewTable(eCtx);
            secHd.AppendChild(secTab);
            Row secRow = d_fact.AddRow(eCtx, secTab, sec.PageSetup);
            // Column heads go through the same AddRowCells as the data rows, so header and body
            // cells share their columns and order.
            AddRowCells(eCtx, secRow, sec.PageSetup, "Nr.", "Art", "Pos.-Nr.", "Teilmenge", new List<string> { "Meldung" },
                InternalConfig.ColorBorderSecHeader, InternalConfig.ColorBackgroundBodyTableHeaderRows);
        }

        void AddSectionFooter(Section sec)
        {
            HeaderFooter secFt = d_fact.GetNewHeaderFooter(HeaderFooterType.FooterPrimary);
            sec.HeadersFooters.Add(secFt);
            Paragraph ftPara = d_fact.GetNewParagraph(eElemContext.eSecFooter);
            secFt.AppendChild(ftPara);
            d_fact.AddRun(d_config.d_sFtText1, eElemContext.eSecFooter, ftPara, eColumnContext.eFullSize, eFormatContext.eText);
        }
        #endregion

        #region Body

        void AddLogEntries(Section sec)
        {
            // Returns without a table when the log is empty, and the section then has only its
            // header and footer.
            if (d_pD.LogEntries.DataLines.Count == 0)
                return; // keine Tabelle ohne Zeilen

            eElemContext eCtx = eElemContext.eBodyMainTable;
            Table mainTab = d_fact.GetNewTable(eCtx);
            sec.Body.AppendChild(mainTab);

            foreach (PrintDataLine pLn in d_pD.LogEntries.DataLines)
            {
                // Only eDataText elements go to the message column, in element order. FromLog adds
                // the message first and any location text after it.
                var sDataLines = new List<string>();
                foreach (PrintDataElement pE in pLn.ItsElems)
                {
                    if (pE.ItsRole == PrintDataElement.Role.eDataText)
                        sDataLines.Add(pE.SData);
                }

                Row row = d_fact.AddRow(eCtx, mainTab, sec.PageSetup);
                PrintDataLabel pLab = pLn.ItsLabel;
                // Number, type text, position number and partial-quantity key come from the label,
                // and the messages come from the elements. Data rows get no background color.
                AddRowCells(eCtx, row, sec.PageSetup, pLab.sNo, pLab.SEntryDesc, pLab.SPosNum, pLab.SPosTmgKey, sDataLines,
                    InternalConfig.ColorBorderBodyDataText, Color.Empty);
            }
        }

        /// <summary>
        /// Writes five cells in fixed order: number, type, position number, partial-quantity key
        /// and message lines.
        /// </summary>
        void AddRowCells(eElemContext eCtx, Row row, PageSetup pgSetup, string sNo, string sText, string sPosNum, string sTmgKey, List<string> sDataLines, Color bordCol, Color bkgCol)
        {
            AddCellRuns(eCtx, row, eColumnContext.eLabelNo, eFormatContext.eText, new List<string> { sNo }, pgSetup, bordCol, bkgCol);
            AddCellRuns(eCtx, row, eColumnContext.eLabelText, eFormatContext.eText, new List<string> { sText }, pgSetup, bordCol, bkgCol);
            AddCellRuns(eCtx, row, eColumnContext.eLabelPosNum, eFormatContext.eDevisPosNum, new List<string> { sPosNum }, pgSetup, bordCol, bkgCol);
            AddCellRuns(eCtx, row, eColumnContext.eLabelTmgKey, eFormatContext.eText, new List<string> { sTmgKey }, pgSetup, bordCol, bkgCol);
            AddCellRuns(eCtx, row, eColumnContext.eDataText, eFormatContext.eText, sDataLines, pgSetup, bordCol, bkgCol);
        }

        Paragraph AddCellRuns(eElemContext eCtx, Row row, eColumnContext eColCtx, eFormatContext eFmtCtx, List<string> sTList, PageSetup pgSetup, Color bordCol, Color bkgCol)
        {
            // Color.Empty as background leaves the cell shading unchanged.
            Cell cell = d_fact.AddCell(eCtx, row, eColCtx, pgSetup, LineStyle.Single, cLineWmm, bordCol);
            if (!bkgCol.IsEmpty)
                cell.CellFormat.Shading.BackgroundPatternColor = bkgCol;

            Paragraph para = d_fact.AddPara(eCtx, cell, eColCtx, eFmtCtx);
            // A single text goes through AddRun. Null, empty or longer lists go through
            // AddRunList.
            if (sTList != null && sTList.Count == 1)
                d_fact.AddRun(sTList[0], eCtx, para, eColCtx, eFmtCtx, false, true);
            else
                d_fact.AddRunList(sTList, eCtx, para, eColCtx, eFmtCtx, false);
            // Returned so the header can add to its data cell later.
            return para;
        }
        #endregion
    }
}
