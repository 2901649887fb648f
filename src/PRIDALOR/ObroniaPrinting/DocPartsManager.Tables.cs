/*
 * Collects table-like data for merge fields, row by row, in two DataTables: one for condition rows
 * and one for chapter totals. Each AddMailMergeSource…RowData call appends a row of D5MMObjString
 * cells after an index column. Before a template is processed, the AutoAdd methods join each data
 * column's cell texts, one line per row, into a single string and register it in the shared source
 * dictionary under a fixed template field name, so that one merge field shows a whole column. The
 * row methods must therefore be called before the AutoAdd methods. The nested TabColumn class
 * offers column-wise reading, insertion and removal on an Aspose table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using PRIDALOR.LIB;
using Aspose.Words;
using Aspose.Words.Tables;
using System.Collections;

namespace PRIDALOR.ObroniaPrinting
{
    public partial class DocPartsManager
    {
        //---------------------------------------------------------------------
        #region D5 kondition table cell sums

        // Each cell text is its string + a line break.

        private System.Data.DataTable d_srcTabKondData = null;
        /// <summary>
        /// Appends one condition row of 12 values: an index column, then 11 text columns in the
        /// order listed below. The table is created on the first call; rows whose kondData is null
        /// or not of usage eEntryKond are ignored.
        /// </summary>
        public bool AddMailMergeSourceKondsRowData(int iPrintRow, PRIDALOR.ObroniaPrinting.DocPrint.KonditionenPrintBlock.KondData kondData)
        {
            bool bColumnMissing = false;
            if (d_srcTabKondData == null)
            {
                //
                // first data array has to be complete
                //
                d_srcTabKondData = new System.Data.DataTable("TabKonds");
            }
            // Columns are defined only while the table has none, that is by the first accepted
            // call. Every later call fills them by position.
            bColumnMissing = (d_srcTabKondData.Columns.Count == 0);
            if ((d_srcTabKondData != null) && (kondData != null) && (kondData.d_eUsg == DocPrint.KonditionenPrintBlock.KondData.Usage.eEntryKond))
            {
                //
                // The first column #0 is a row seek index
                //
                object[] rowVals = new object[12];
                for (int iCol = 0; iCol < rowVals.Length; iCol++)
                {
                    if (iCol == 0)
                    {
                        if (bColumnMissing)
                        {
                            d_srcTabKondData.Columns.Add("MyPK", typeof(int));
                        } // if
                        rowVals[iCol] = iCol;
                    }
                    else
                    {
                        //
                        // Stufe, Bezug, ID, Art, Bezeichnung, Frist, BezugsBetrag, ProzWert, BA, KondBetrag, ZSumme
                        //
                        string sFldName = string.Format("KondCell_Row{0}_Col{1}", iPrintRow, (iCol - 1));
                        // The name just built is both the column name (first call only) and the
                        // cell object's name; e.g. iPrintRow 3 and iCol 1 give KondCell_Row3_Col0.
                        string cellText = null;
                        int iDColIndex = iCol - 1;
                        if (iDColIndex == 0)
                        {
                            cellText = kondData.d_sStufe;
                        }
                        if (iDColIndex == 1)
                        {
                            cellText = kondData.d_sBezug;
                        }
                        if (iDColIndex == 2)
                        {
                            cellText = kondData.d_sID;
                        }
                        if (iDColIndex == 3)
                        {
                            cellText = kondData.d_sArt;
                        }
                        if (iDColIndex == 4)
                        {
                            cellText = kondData.d_sName;
                        }
                        if (iDColIndex == 5)
                        {
                            cellText = kondData.d_psFrist.d_sT;
                        }
                        if (iDColIndex == 6)
                        {
                            if (kondData.d_psNumBasisBetrag != null)
                            {
                                // Amount cells get a leading tab character before the number text;
                                // a missing amount object leaves the cell text null, which becomes
                                // empty below.
                                cellText = string.Format("\t{0}", kondData.d_psNumBasisBetrag.d_sMainNumber);
                            }
                        }
                        if (iDColIndex == 7)
                        {
                            if (kondData.d_psNumBetrag != null)
                            {
                                cellText = string.Format("\t{0}", kondData.d_psNumBetrag.d_sMainNumber);
                            }
                        }
                        if (iDColIndex == 8)
                        {
                            cellText = kondData.d_sCalcType;
                        }
                        if (iDColIndex == 9)
                        {
                            if (kondData.d_psNumKondCalcKondBetrag != null)
                            {
                                cellText = string.Format("\t{0}", kondData.d_psNumKondCalcKondBetrag.d_sMainNumber);
                            }
                        }
                        if (iDColIndex == 10)
                        {
                            if (kondData.d_psNumCalcNettoBetrag != null)
                            {
                                cellText = string.Format("\t{0}", kondData.d_psNumCalcNettoBetrag.d_sMainNumber);
                            }
                        }
                        if (bColumnMissing)
                        {
                            d_srcTabKondData.Columns.Add(sFldName, typeof(D5MMObjString));
                        }
                        // Null texts become empty strings, so every data cell holds a
                        // D5MMObjString and the column extraction finds a value in every row.
                        if (cellText == null)
                        {
                            cellText = "";
                        } // if
                        D5MMObjString dataItemStr = new D5MMObjString(sFldName, cellText);
                        rowVals[iCol] = dataItemStr;
                    } // if
                } // for
                //
                // Add single Kondition row as data row
                //
                d_srcTabKondData.Rows.Add(rowVals);
            } // if
            // The result is false on every path, whether or not a row was added.
            return (false);
        } // AddMailMergeSourceKondsRowData

        #region AutoAdds

        /// <summary>
        /// Turns the accumulated condition table into one source string per column. It adds nothing
        /// while the table is null or has no rows, so the condition field names then stay without a
        /// source.
        /// </summary>
        private void AutoAddKondTableDetailSourceObj()
        {
            // D5 GenerateSrcDataTable may find names in MailMerge template without matching here added source objects. 
            // This function adds frequently used source objects.
            ExtractKondTableColumnsText(d_srcTabKondData);
        }

        // We need to parse each column into one part-table for column wise "Multi-Column" insertions
        private void ExtractKondTableColumnsText(System.Data.DataTable theTab)
        {
            // Column 0, the index, is skipped. For each data column the cell texts of all rows are
            // joined, each followed by an Aspose line break. Example: two rows with Stufe 1 and 2
            // give 1, break, 2, break as the string at list index 0.
            if (theTab != null)
            {
                if ((theTab.Rows != null) && (theTab.Rows.Count != 0))
                {
                    List<string> massTableItems = new List<string>();
                    for (int iCol = 1; iCol < theTab.Columns.Count; iCol++)
                    {
                        StringBuilder concot = new StringBuilder();
                        for (int iRow = 0; iRow < theTab.Rows.Count; iRow++)
                        {
                            System.Data.DataRow dataRow = theTab.Rows[iRow];
                            object[] useRowVals = dataRow.ItemArray;
                            D5MMObjString colStr = useRowVals[iCol] as D5MMObjString;
                            if (colStr != null)
                            {
                                string mmObjItrText = colStr.ItsString;
                                concot.Append(mmObjItrText);
                                concot.Append(ControlChar.LineBreak);
                            } // if
                        }
                        //
                        // Add column as one String
                        //
                        string sNewTableColText = concot.ToString();
                        massTableItems.Add(sNewTableColText);
                    }
                    // Overwrite replaces strings from an earlier run, so the sources always match
                    // the whole table as it stands.
                    AddAsKondCellStrings(massTableItems, true);
                } // if
            } // if
        } // ExtractKondTableColumnsText

        /// <summary>
        /// Maps list positions 0 to 10, which follow the condition columns in order, to fixed
        /// template field names taken from both name classes.
        /// </summary>
        private void AddAsKondCellStrings(List<string> sTColList, bool overwrite)
        {
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_St, 0, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_Be, 1, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_ID, 2, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_Art, 3, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_KondDesc, 4, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5DocTplNames.SKondColSumText_KondFrist, 5, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_KondBezugsBetrags, 6, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_KondProzWerte, 7, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5DocTplNames.SKondColSumText_KondBA, 8, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SKondColSumText_KondKondBetrag, 9, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5DocTplNames.SKondColSumText_KondZwSumme, 10, sTColList, overwrite);
        }

        /// <summary>
        /// Registers sTColList[iColIdx] under sDataName. A null list or an index past its end adds
        /// nothing, so a shorter list leaves the later names without a source.
        /// </summary>
        private void AddColSumStringAsSourceObj(string sDataName, int iColIdx, List<string> sTColList, bool overwrite)
        {
            if ((sTColList != null) && (iColIdx < sTColList.Count))
            {
                string theStr = sTColList[iColIdx];
                AddMailMergeSourceObj(sDataName, theStr, overwrite);
            }
        } // AddColSumStringAsSourceObj
        #endregion //#region AutoAdds
        #endregion //#region D5 kondition table d_srcTabKondData

        #region D5 MasterTotal table cell sums

        // Each cell text is its string + a line break.
        private System.Data.DataTable d_srcTabDocKapTotal = null;
        /// <summary>
        /// Appends one chapter total row: index column, then number text, first title line and the
        /// tab-prefixed amount. Table and columns are created on the first call and named from that
        /// call's iPrintRow as DocKapCell_Row{n}_Col0 to Col2; later calls add rows by position.
        /// Null kapData adds nothing, and the result is false in every case.
        /// </summary>
        public bool AddMailMergeSourceDocKapTotalRowData(int iPrintRow, PRIDALOR.ObroniaPrinting.DocPrint.TotalPrintBlock.KapitelSubTotalData kapData)
        {
            bool bColumnMissing = false;
            if (d_srcTabDocKapTotal == null)
            {
                //
                // first data array has to be complete
                //
                d_srcTabDocKapTotal = new System.Data.DataTable("TabDocKapTotal");
                bColumnMissing = true;
            }
            if ((d_srcTabDocKapTotal != null) && (kapData != null))
            {
                //
                // The first column #0 is a row seek index
                //
                object[] rowVals = new object[4];
                for (int iCol = 0; iCol < rowVals.Length; iCol++)
                {
                    if (iCol == 0)
                    {
                        if (bColumnMissing)
                        {
                            d_srcTabDocKapTotal.Columns.Add("MyPK", typeof(int));
                        } // if
                        rowVals[iCol] = iCol;
                    }
                    else
                    {
                        //
                        // NrText, NameStr, Betrag
                        //
                        string sFldName = string.Format("DocKapCell_Row{0}_Col{1}", iPrintRow, (iCol - 1));
                        // harmonize columns and data
                        int iDColIndex = iCol - 1;
                        string cellText = null;
                        if (iDColIndex == 0)
                        {
                            cellText = kapData.d_sNumRaw;
                        }
                        if (iDColIndex == 1)
                        {
                            // Only the first entry of the text list is printed; an empty list
                            // gives null, which becomes an empty cell.
                            cellText = kapData.d_sTextList.FirstOrDefault();
                        }
                        if (iDColIndex == 2)
                        {
                            cellText = string.Format("\t{0}", kapData.d_psNumBetrag.d_sMainNumber);
                        }
                        if (bColumnMissing)
                        {
                            d_srcTabDocKapTotal.Columns.Add(sFldName, typeof(D5MMObjString));
                        }
                        if (cellText == null)
                        {
                            cellText = "";
                        } // if
                        D5MMObjString dataItemStr = new D5MMObjString(sFldName, cellText);
                        rowVals[iCol] = dataItemStr;
                    } // if
                } // for
                //
                // row done, now to the table
                //
                d_srcTabDocKapTotal.Rows.Add(rowVals);
            } // if
            return (false);
        } // AddMailMergeSourceDocKapTotalRowData

        #region AutoAdds

        /// <summary>
        /// Same column-to-string step as for conditions, feeding the three recap field names;
        /// nothing is added while the table is empty.
        /// </summary>
        private void AutoAddDocKapTotalTableDetailSourceObj()
        {
            // D5 GenerateSrcDataTable may find names in MailMerge template without matching here added source objects. 
            // This function adds frequently used source objects.
            ExtractDocKapTotalTableColumnsText(d_srcTabDocKapTotal);
        }// AutoAddDocKapTotalTableDetailSourceObj 
        // We need to parse each column into one part-table for column wise "Multi-Column" insertions
        private void ExtractDocKapTotalTableColumnsText(System.Data.DataTable theTab)
        {
            if (theTab != null)
            {
                if ((theTab.Rows != null) && (theTab.Rows.Count != 0))
                {
                    List<string> massTableItems = new List<string>();
                    for (int iCol = 1; iCol < theTab.Columns.Count; iCol++)
                    {
                        StringBuilder concot = new StringBuilder();
                        for (int iRow = 0; iRow < theTab.Rows.Count; iRow++)
                        {
                            System.Data.DataRow dataRow = theTab.Rows[iRow];
                            object[] useRowVals = dataRow.ItemArray;
                            D5MMObjString colStr = useRowVals[iCol] as D5MMObjString;
                            if (colStr != null)
                            {
                                string mmObjItrText = colStr.ItsString;
                                concot.Append(mmObjItrText);
                                concot.Append(ControlChar.LineBreak);
                            }                            
                        }
                        //
                        // Add column as one String
                        //
                        string sNewTableColText = concot.ToString();
                        massTableItems.Add(sNewTableColText);
                    }
                    // Each column string ends with a line break, and row order is kept, so all
                    // three recap fields show matching lines.
                    AddAsDocTotalCellStrings(massTableItems, true);
                } // if
            } // if
        } // ExtractDocKapTotalTableColumnsText

        /// <summary>
        /// Positions 0, 1 and 2 are the chapter number, title and amount columns.
        /// </summary>
        private void AddAsDocTotalCellStrings(List<string> sTColList, bool overwrite)
        {
            AddColSumStringAsSourceObj(D5D4DocTplNames.SDocKapTotal_KapNr, 0, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SDocKapTotal_Titel, 1, sTColList, overwrite);
            AddColSumStringAsSourceObj(D5D4DocTplNames.SDocKapTotal_Betrag, 2, sTColList, overwrite);
        }// AddAsDocTotalCellStrings 

        #endregion //#region AutoAdds
        #endregion //#region D5 MasterTotal table d_srcTabDocKapTotal

        #region Table column helper

        /// <summary>
        /// Views one column of an Aspose table, given by its index. It stores no cells and reads
        /// the rows again on each access, so its results follow later edits to the table.
        /// </summary>
        public class TabColumn
        {
            private int mColumnIndex;
            private readonly Table mTable;

            /// <summary>
            /// Private; instances come from FromIndex or InsertColumnBefore. A null table is
            /// rejected, but the index is not checked here.
            /// </summary>
            private TabColumn(Table table, int columnIndex)
            {
                if (table == null)
                {
                    throw new ArgumentException("table");
                } // if
                mTable = table;
                mColumnIndex = columnIndex;
            }

            public static TabColumn FromIndex(Table table, int columnIndex)
            {
                return (new TabColumn(table, columnIndex));
            }

            public Cell[] Cells
            {
                // Copy of the cells at this index, one per row that has such a cell.
                get { return (Cell[])GetColumnCells().ToArray(typeof(Cell)); }
            }

            public int IndexOf(Cell cell)
            {
                return (GetColumnCells().IndexOf(cell));
            }

            /// <summary>
            /// Adds an empty column directly left of this one and returns it, while this object
            /// moves on to track its own cells. Throws when no row has a cell at this index.
            /// </summary>
            public TabColumn InsertColumnBefore()
            {
                Cell[] columnCells = Cells;
                if (columnCells.Length == 0)
                {
                    throw new ArgumentException("Column must not be empty");
                } // if
                //
                // Insert an empty clone in front of each cell
                //
                foreach (Cell cell in columnCells)
                {
                    // Clone(false) copies the cell with its formatting but without content. The
                    // loop walks the array taken before the insertion, so it visits only the
                    // original cells.
                    cell.ParentRow.InsertBefore(cell.Clone(false), cell);
                } // foreach
                TabColumn newColumn = new TabColumn(columnCells[0].ParentRow.ParentTable, mColumnIndex);
                foreach (Cell cell in newColumn.Cells)
                {
                    // EnsureMinimum gives each empty clone the paragraph that a cell needs.
                    cell.EnsureMinimum();
                } // foreach
                // This column's cells moved one place right, so its index follows them: a column
                // at 2 becomes 3, and the new column takes 2.
                mColumnIndex++;
                return (newColumn);
            }

            public void Remove()
            {
                foreach (Cell cell in Cells)
                {
                    cell.Remove();
                } // foreach
            }

            /// <summary>
            /// Joins the plain-text export of every cell from top to bottom, adding no separator
            /// between cells.
            /// </summary>
            public string ToTxt()
            {
                StringBuilder sbText = new StringBuilder();
                foreach (Cell cell in Cells)
                {
                    sbText.Append(cell.ToString(SaveFormat.Text));
                } // foreach
                return (sbText.ToString());
            }

            private ArrayList GetColumnCells()
            {
                ArrayList columnCells = new ArrayList();
                foreach (Row row in mTable.Rows)
                {
                    // Aspose's cell collection returns null for an index past a row's last cell,
                    // so shorter rows are left out instead of causing an error.
                    Cell cell = row.Cells[mColumnIndex];
                    if (cell != null)
                    {
                        columnCells.Add(cell);
                    } // if
                } // foreach
                return (columnCells);
            }
        } // TabColumn

        #endregion //#region Table column helper

    } // partial public class DocPartsManager 
} // namespace PRIDALOR.ObroniaPrinting
