/*
 * Applies edits to an Aspose.Words table with a fixed row layout: row 0 is the title, row 1 the
 * column headers, row 2 brutto, rows 3 to count−2 the condition entries and the last row netto.
 * Each action derives from ModifyActionBase and stores which of these areas it targets. In Modify
 * it selects those rows through GetAreaRows, then changes fonts, column header texts or one label
 * cell in place on the table's runs. d_actionList gathers such actions as base-class references. A
 * table with fewer than four rows yields no rows, so every action leaves it unchanged.
 */
using Aspose.Words;
using Aspose.Words.Tables;
using PRIDALOR.ObroniaPrinting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALOR.ObroniaPrinting
{
    public class KondsTabModifyOpts
    {
        public enum RowArea { eNotSet, eRowTitle, eRowColHeader, eRowBrutto, eRowsKondEntry, eRowNetto }
      

        public abstract class ModifyActionBase
        {
            

            /// <summary>
            /// Set by each subclass constructor; if it is left at eNotSet, GetAreaRows selects
            /// nothing.
            /// </summary>
            protected RowArea d_rowArea;

            public abstract void Modify(ref Table modTab);

            /// <summary>
            /// Returns the rows of d_rowArea in table order. For a table with 6 rows: title is row
            /// 0, header row 1, brutto row 2, entries rows 3 and 4 (the first loop runs i = 0..1),
            /// and netto row 5. With exactly 4 rows the entry list is empty and row 3 is netto;
            /// with fewer than 4 rows the result is empty.
            /// </summary>
            protected List<Row> GetAreaRows(RowCollection modRows)
            {
                List<Row> lstRows = new List<Row>();

                int rowC = modRows.Count;
                if (rowC >= 4)
			    {
                    List<int> iconditionRowIndices = new List<int>();

                    for (int i = 0; i < rowC - 4; i++)
				    {
					    iconditionRowIndices.Add(3 + i);
				    }

                    int iLast = rowC - 1;
				    
                    for (int i = 0; i < rowC; i++)
				    {
					    Row row = modRows[i];

                        bool add = false;
                        if (d_rowArea == RowArea.eRowTitle)
                        {
                            if (i == 0)
                            {
                                add = true;
                            }
                        }
                        if (d_rowArea == RowArea.eRowColHeader)
                        {
                            if (i == 1)
                            {
                                add = true;
                            }
                        }
                        if (d_rowArea == RowArea.eRowBrutto)
                        {
                            if (i == 2)
                            {
                                add = true;
                            }
                        }
                        if (d_rowArea == RowArea.eRowsKondEntry)
                        {
                            if (iconditionRowIndices.Contains(i))
                            {
                                add = true;
                            }
                        }
                        if (d_rowArea == RowArea.eRowNetto)
                        {
                            if (i == iLast)
                            {
                                add = true;
                            }
                        }
					    
                        if (add)
                        {
					        lstRows.Add(row);
                        }
				    }
                }
                
                return lstRows;
            }

            /// <summary>
            /// Replaces only the text of the first run of the first paragraph and keeps that run's
            /// formatting. Later runs keep their text, so runs 'Net' and 'to' set to 'Sum' read
            /// 'Sumto'. A cell without runs is left as is.
            /// </summary>
            protected void ModifyCellTextFirstParaFirstRun(Cell theCell, string sT)
            {
                if (theCell.FirstParagraph != null 
                    && theCell.FirstParagraph.Runs != null 
                    && theCell.FirstParagraph.Runs.Count >= 1
                    )
                {
                    Run r = theCell.FirstParagraph.Runs[0];
                    r.Text = sT;
                }
            }

            /// <summary>
            /// Works like the first-run variant but on the last run, so earlier runs stay: runs
            /// 'Summe ' and 'Brutto' set to 'Netto' read 'Summe Netto'.
            /// </summary>
            protected void ModifyCellTextFirstParaLastRun(Cell theCell, string sT)
            {
                if (theCell.FirstParagraph != null
                    && theCell.FirstParagraph.Runs != null
                    && theCell.FirstParagraph.Runs.Count >= 1
                    && theCell.FirstParagraph.Runs.Count >= 1
                    )
                {
                    Run r = theCell.FirstParagraph.Runs[theCell.FirstParagraph.Runs.Count - 1];
                    r.Text = sT;
                }
            }
        }

        public class FontModifyAction : ModifyActionBase
        {
            /// <summary>
            /// An empty name, a size of 0 or less, or a null bold value leaves that font property
            /// unchanged.
            /// </summary>
            public string d_sFontName = "";
            public double d_iFontSize = 0;
            public bool? d_bold = null;

            public FontModifyAction(RowArea area, string sFontName, double iFontSize, bool? bold)
            {
                d_rowArea = area;
                d_sFontName = sFontName;
                d_iFontSize = iFontSize;
                d_bold = bold;
            }

            public override void Modify(ref Aspose.Words.Tables.Table trgTab)
            {
                ModifyRows(trgTab);
            }

            private void ModifyRows(Table trgTab)
            {
                List<Row> lstRowsToMod = GetAreaRows(trgTab.Rows);
                // Every run in every paragraph of every cell in the selected rows gets the same
                // settings.
                foreach (Row rowMod in lstRowsToMod)
                {
                    foreach (Cell cell in rowMod.Cells)
                    {
                        foreach (Paragraph p in cell.Paragraphs)
                        {
                            foreach (Run run in p.Runs)
                            {
                                if (!string.IsNullOrEmpty(d_sFontName))
                                {
                                    run.Font.Name = d_sFontName;
                                }

                                if (d_iFontSize > 0)
                                {
                                    run.Font.Size = d_iFontSize;
                                }

                                if (d_bold.HasValue)
                                {
                                    run.Font.Bold = d_bold.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        public class ColHeaderTextModifyAction : ModifyActionBase
        {
            public Dictionary<int, string> d_dict = new Dictionary<int, string>();

            /// <summary>
            /// The given dictionary itself is kept, not copied, so changes made to it after
            /// construction show up in later Modify calls.
            /// </summary>
            public ColHeaderTextModifyAction(Dictionary<int, string> dictColIdx2HdText)
            {
                d_rowArea = RowArea.eRowColHeader;
                d_dict = dictColIdx2HdText;
            }

            public override void Modify(ref Aspose.Words.Tables.Table modTab)
            {
                ModifyHeadersText(modTab);
            }

            private void ModifyHeadersText(Table trgTab)
            {
                List<Row> lstRows = GetAreaRows(trgTab.Rows);
                // This is row 1 when the table has at least four rows; otherwise it is null and
                // nothing is changed.
                Row headerRow = lstRows.FirstOrDefault();

                if (headerRow != null)
                {
                    foreach (int colIdx in d_dict.Keys)
                    {
                        string sHeaderTxt = d_dict[colIdx];

                        // Column indices at or beyond the header row's cell count are skipped.
                        if (colIdx < headerRow.Cells.Count)
                        {
                            Cell colHeaderCell = headerRow.Cells[colIdx];
                            ModifyCellTextFirstParaFirstRun(colHeaderCell, sHeaderTxt);
                        }
                    }
                }
            }
        }

        public class CellTextModifyAction : ModifyActionBase
        {
            public enum eTargetCell { eNotSet, eTitle, eLabelBrutto, eLabelNetto}

            private readonly eTargetCell d_eTrg = eTargetCell.eNotSet;
            private readonly string d_modText = "";

            /// <summary>
            /// The target decides both row and column: title is row 0 cell 0, the brutto label is
            /// row 2 cell 1, and the netto label is the last row's cell 1. eNotSet leaves d_rowArea
            /// unset, so Modify changes nothing.
            /// </summary>
            public CellTextModifyAction(eTargetCell eTrg, string sT)
            {
                d_eTrg = eTrg;
                d_modText = sT;

                switch (eTrg)
                {
                    case eTargetCell.eTitle:
                        d_rowArea = RowArea.eRowTitle;
                        break;
                    case eTargetCell.eLabelBrutto:
                        d_rowArea = RowArea.eRowBrutto;
                        break;
                    case eTargetCell.eLabelNetto:
                        d_rowArea = RowArea.eRowNetto;
                        break;
                }
            }

            
            public override void Modify(ref Aspose.Words.Tables.Table modTab)
            {
                ModifyCellLabelText(modTab);
            }

            private void ModifyCellLabelText(Table trgTab)
            {
                List<Row> lstRows = GetAreaRows(trgTab.Rows);
                // Despite its name, this holds whichever single row the target's area selects.
                Row headerRow = lstRows.FirstOrDefault();

                if (headerRow != null)
                {
                    int targetColIdx = -1;
                    switch (d_eTrg)
                    {
                        case eTargetCell.eTitle:
                            targetColIdx = 0;
                            break;
                        case eTargetCell.eLabelBrutto:
                            targetColIdx = 1;
                            break;
                        case eTargetCell.eLabelNetto:
                            targetColIdx = 1;
                            break;
                    }

                    // Rows with fewer cells than the target column are left unchanged.
                    if (targetColIdx >= 0 && targetColIdx < headerRow.Cells.Count)
                    {
                        Cell theCell = headerRow.Cells[targetColIdx];
                        ModifyCellTextFirstParaLastRun(theCell, d_modText);
                    }
                }
            }
        }

        public KondsTabModifyOpts()
        {
        }

        /// <summary>
        /// Starts empty and holds actions of any ModifyActionBase subclass.
        /// </summary>
        public List<ModifyActionBase> d_actionList = new List<ModifyActionBase>();
    }
}
