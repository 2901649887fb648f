/*
 * Builds the conditions section of the offer comparison as one Aspose.Words table.
 * GenerateKondData may first write a caption row from the first condition header line. It then
 * adds column headers, a gross total row, one row per condition entry and a net total row, plus a
 * user comment row when that option is enabled. Last, it hands the table to EndCurMainTable.
 * Condition lines and totals are read from the d_pD field, while pD is passed on to the row
 * helpers.
 */
using System;
using System.Collections.Generic;


using System.Linq;
using System.Security.Cryptography;

using System.Windows;

using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;

using System.CodeDom.Compiler;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;


namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    public partial class OffertCmpDocGeneratorLay02: OffertCmpDocGeneratorBase, IDisposable
    {
        /// <summary>
        /// eIgnoreList filters lines by role: an empty list keeps every line, otherwise any line
        /// whose role is listed is skipped. Listing eAreaKondHeader drops the caption row, and
        /// listing eAreaKondEntry leaves only the total rows. Only the user comment row receives
        /// ignoreEmptyLabelTextlines; all other rows get false.
        /// </summary>
        private void GenerateKondData(Section sec, OffertCmpPrintData pD, List<PrintDataLine.Role> eIgnoreList, List<int> skipOffIDList, bool ignoreEmptyLabelTextlines)
        {
            Table kondMainTable = GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTableKond);

            foreach (PrintDataLine pDL in d_pD.KondData.DataLines)
            {
                if (eIgnoreList.Count == 0 || (eIgnoreList.Count >= 1 && !eIgnoreList.Contains(pDL.ItsRole)))
                {
                    if (pDL.ItsRole == PrintDataLine.Role.eAreaKondHeader)
                    {
                        string hdrLabelText, hdrLeftText, hdrRightText;
                        this.ExtractLabelSubTexts(pDL, out hdrLabelText, out hdrLeftText, out hdrRightText);

                        Row crntRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, kondMainTable, sec.PageSetup);
                        // A heading row in Word is repeated at the top of each page the table
                        // spans, so the caption stays visible across page breaks.
                        crntRow.RowFormat.HeadingFormat = true;

                        BaseLayoutFactory.TextLineFmt fmt = new BaseLayoutFactory.TextLineFmt(hdrLabelText);
                        Cell aCell;
                        Paragraph aPara;
                        Run aRun;
                        AddCellParaRunText(Layout02Factory.eLay02ElemContext.eBodyMainTableKond, fmt, false /*isStyle0*/, crntRow, sec.PageSetup, Layout02Factory.eLay02ColumnContext.eLabel, BaseLayoutFactory.eFormatContext.eNotSet, out aCell, out aPara, out aRun, false);

                        // Only the first non-ignored header line becomes a caption; any later
                        // header lines are never printed.
                        break;

                    }
                }
            }

            // 4. Anlegen der Tabellen-Hdr: Wird benötigt, um FOOTER-FORMATIERUNG ANZUWENDEUN
            AddBodyTableColumnHeaders(sec, kondMainTable, pD, BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD);

            Row keyrow;
            {
                Row row = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, kondMainTable, sec.PageSetup);        // die erste darf nicht kopfzeile sein, da in der eine MergeCell beinhaltet ist

                // The gross total row is always written first, whatever the ignore list holds,
                // because it is not taken from KondData.
                GenerateKondDataLine(Layout02Factory.eLay02ElemContext.eBodyMainTableKond, pD, d_pD.TotalBrutto, skipOffIDList, false, PrintDataLine.Role.eTotalBrutto, sec, kondMainTable, row);

                foreach (PrintDataLine pDL in d_pD.KondData.DataLines)
                {

                    if (eIgnoreList.Count == 0 || (eIgnoreList.Count >= 1 && !eIgnoreList.Contains(pDL.ItsRole)))
                    {
                        if (pDL.ItsRole == PrintDataLine.Role.eAreaKondEntry)
                        {
                            // Each entry is appended below the previous row, so the printed order
                            // follows the order of DataLines.
                            keyrow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, kondMainTable, sec.PageSetup);
                            GenerateKondDataLine(Layout02Factory.eLay02ElemContext.eBodyMainTableKond, pD, pDL, skipOffIDList, false, PrintDataLine.Role.eAreaKondEntry, sec, kondMainTable, keyrow);
                        }
                    }
                }

                {
                    Row row2 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, kondMainTable, sec.PageSetup);        // die Sonderzeile durch TOTAL darf nicht kopfzeile sein, da in der eine MergeCell beinhaltet ist

                    // The net total row is also written regardless of the ignore list, after all
                    // entries.
                    GenerateKondDataLine(Layout02Factory.eLay02ElemContext.eBodyMainTableKond, pD, d_pD.TotalNetto, skipOffIDList, false, PrintDataLine.Role.eTotalNetto, sec, kondMainTable, row2);
                }

                if (PrintUserCommentAsKonditionLine())
                {
                    // Find returns the first matching comment line or null, so at most one comment
                    // row is added.
                    PrintDataLine pDL = d_pD.UserComment.DataLines.Find(p => p.ItsRole == PrintDataLine.Role.eOffertUserCommentEntry);
                    if (pDL != null)
                    {
                        Row row3 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, kondMainTable, sec.PageSetup);
                        GenerateKondDataLine(Layout02Factory.eLay02ElemContext.eBodyMainTableKond, pD, pDL, skipOffIDList, ignoreEmptyLabelTextlines, PrintDataLine.Role.eOffertUserCommentEntry, sec, kondMainTable, row3);
                    }
                }
            
                // This runs only after every row has been appended, so the table handed over
                // already holds its caption, headers, totals and comment row.
                EndCurMainTable(sec, kondMainTable, BaseLayoutFactory.eElemContext.eBodyMainTableKond);
            
            }
        }
    }
}
