using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PRIDALOR.ObroniaPrinting.OffertCompare;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
using Microsoft.Win32;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable
    { // class OffertCmpDocGenerator
        #region generate document parts : body parts




        /// <summary>
        /// Fills the address table for section sec. It adds at most one area header row, then the
        /// column header row, then one row per offert with company, street and postcode/town cells.
        /// Offerts in skipOffIDList get no cells.
        /// </summary>
        private void GenerateAddressData(Section sec, OffertCmpPrintData pD, List<PrintDataLine.Role> eIgnoreList = null, List<int> skipOffIDList = null, bool ignoreEmptyLabelTextlines = false)
        {
            #region address 
            Table curAddressTable = this.GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTableAddress);
            foreach (PrintDataLine pdl_AdrLine in d_pD.AdrData.DataLines)
            {
                // A null or empty eIgnoreList ignores nothing. Otherwise a line whose role is
                // listed is passed over entirely, even when it is the area header.
                if (eIgnoreList == null || eIgnoreList.Count == 0 || (eIgnoreList.Count >= 1 && !eIgnoreList.Contains(pdl_AdrLine.ItsRole)))
                {
                    if (pdl_AdrLine.ItsRole == PrintDataLine.Role.eAreaAdressHeader)
                    {
                        String headerLine = null;
                        String tagging = null;
                        String yourRef = null;
                        this.ExtractLabelSubTexts(pdl_AdrLine, out headerLine, out tagging, out yourRef);
                        #region section area header

                        // The row is added before the text is checked, so a header line without
                        // header text still leaves one empty row in the table.
                        Row curRow1stAdr = this.AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableAddress, curAddressTable, sec.PageSetup);

                        // Both breaks leave the loop, so only the first area header line is ever
                        // handled and the lines after it are not read.
                        if (headerLine == null)
                            break;

                        BaseLayoutFactory.TextLineFmt tl = new BaseLayoutFactory.TextLineFmt(headerLine);
                        Cell curCell;
                        Paragraph curPara;
                        Run curRun;
                        this.AddCellParaRunText(Layout02Factory.eLay02ElemContext.eBodyMainTableAddress, tl,
                                                false, // metric cm 
                                                curRow1stAdr, // row
                                                sec.PageSetup,
                                                Layout02Factory.eLay02ColumnContext.eFullSize,
                                                BaseLayoutFactory.eFormatContext.eNotSet,
                                                out curCell, out curPara, out curRun, false); // do not set width

                        break; // only one header 
                        #endregion
                    }
                }
            }
            // The column header row goes after the area header row and ahead of all offert rows.
            this.AddBodyTableColumnHeaders(sec, curAddressTable, pD, BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD);
            #region section for adrdata - only first data lines , all other are ignore 
            {
                Dictionary<int, List<Row>> offID_RowDict;
                Dictionary<int, List<PrintDataElement>> offID_PdeDuct;
                this.BuildOffertSortedTableRowDicts(pD, BaseLayoutFactory.eElemContext.eBodyMainTableAddress, null, skipOffIDList, sec, curAddressTable, 1,
                                                           out offID_RowDict, out offID_PdeDuct);

                foreach (PrintDataOffert pdo in pD.SortedOffertList)
                {
                    int offID = pdo.TheOffID;
                    Row curRow1stAdr = null;
                    List<PrintDataElement> pdeList = null;

                    // An offert missing from either dictionary keeps a null row or list and gets
                    // no address cells.
                    if (offID_RowDict.ContainsKey(offID))
                    {
                        List<Row> rowList = offID_RowDict[offID]; // same offert, show always in line 2 of table 
                        curRow1stAdr = rowList.First();
                    }
                    if (offID_PdeDuct.ContainsKey(offID))
                    {
                        pdeList = offID_PdeDuct[offID];
                    }

                    // The skip list is checked here as well as being handed to the row builder
                    // above.
                    bool doCreate = true;
                    if (skipOffIDList != null && skipOffIDList.Contains(offID))
                        doCreate = false;

                    if (doCreate && curRow1stAdr != null && pdeList != null)
                    {
                        int counter = 0;
                        foreach (PrintDataElement pdeAdr in pdeList)
                        {
                            counter++;
                            Layout02Factory.eLay02ColumnContext eColCtxt = Layout02Factory.eLay02ColumnContext.eNotSet;
                            // The column comes from the element's position in pdeList: first
                            // Firma, second Strasse, third PLZ/Ort, and any further element
                            // eNotSet. The counter also counts elements without data, so a missing
                            // element does not shift the ones after it. The header row uses the
                            // same order.
                            if (counter == 1)
                                eColCtxt = Layout02Factory.eLay02ColumnContext.eAdressFirma;
                            if (counter == 2)
                                eColCtxt = Layout02Factory.eLay02ColumnContext.eAdressStrasse;
                            if (counter == 3)
                                eColCtxt = Layout02Factory.eLay02ColumnContext.eAdressPLZOrt;

                            // This uses the same factor as dA4LineW in the column header row, so
                            // data cells and header cells get the same value; e.g. 0.25 gives 0.5.
                            double fontSizeCurLines = this.d_fact02.cSingleLineWmm * 2; // two times single row height

                            if (pdeAdr.ItsRole == PrintDataElement.Role.eDataPresent)
                            {
                                // Text and missing marker are looked up separately; if both exist,
                                // both are written for the same column.
                                PrintDataSubElement adrText = pdeAdr.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.eAdr_Text);
                                PrintDataSubElement adrTextMissing = pdeAdr.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.eAdr_Text_Missing);
                                if (adrText != null)
                                {
                                    BaseLayoutFactory.TextLineFmt tl = new BaseLayoutFactory.TextLineFmt(adrText.SData);
                                    Cell curCell;
                                    Paragraph curPara;
                                    Run curRun;
                                    this.AddCellParaRunText(Layout02Factory.eLay02ElemContext.eBodyMainTableAddress, tl, false, // no border
                                        curRow1stAdr, // row
                                        sec.PageSetup,
                                        eColCtxt,
                                        BaseLayoutFactory.eFormatContext.eNotSet,
                                        out curCell, out curPara, out curRun, LineStyle.Single, fontSizeCurLines, Color.Black);
                                }
                                // A missing address shows a centred orange "---" on the
                                // data-missing background. The formatting is set on the returned
                                // cell, paragraph and run after they are created.
                                if (adrTextMissing != null)
                                {
                                    BaseLayoutFactory.TextLineFmt tl = new BaseLayoutFactory.TextLineFmt("---");
                                    Cell curCell;
                                    Paragraph curPara;
                                    Run curRun;
                                    this.AddCellParaRunText(Layout02Factory.eLay02ElemContext.eBodyMainTableAddress, tl, false, // no border
                                        curRow1stAdr, // row
                                        sec.PageSetup,
                                        eColCtxt,
                                        BaseLayoutFactory.eFormatContext.eNotSet,
                                        out curCell, out curPara, out curRun, LineStyle.Single, fontSizeCurLines, Color.Black);
                                    curCell.CellFormat.Shading.BackgroundPatternColor = InternalConfig.ColorBackgroundDataMissing;
                                    curPara.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                                    curRun.Font.Color = Color.Orange;
                                }
                            }
                        }
                    }
                }
                this.EndCurMainTable(sec, curAddressTable, BaseLayoutFactory.eElemContext.eBodyMainTableAddress); // last page only partly filled -> release         
            }
            #endregion

            #endregion
        }

        #endregion generate document parts : body parts

    } // class OffertCmpDocGenerator
} // namespace 
