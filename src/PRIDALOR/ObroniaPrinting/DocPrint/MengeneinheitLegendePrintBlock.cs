/*
 * Builds a 23-row legend of quantity units and appends it to the end of a Word document with
 * Aspose.Words. BuildDocElements creates the table in d_tab and must run before AppendPrint.
 * AppendPrint adds a spacer paragraph and the table to the last section and decides whether the
 * spacer starts a new page. It then writes a new paragraph into every cell: the unit name in
 * column 0 and its abbreviation in column 3, both as plain text.
 */
using System;

using Aspose.Words;
using Aspose.Words.Tables;

using static PRIDALOR.LIB.DartusToolBox02;

using System.Drawing;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Unlike the quantity-type legend, nothing here goes through number formatting: both printed
    /// columns are fixed strings chosen by row index.
    /// </summary>
    public class MengeneinheitLegendePrintBlock : LegendePrintBlock, IPrintableBlock
        // Stellt Block Mengeneinheitlegende dar

    {
        /// <summary>
        /// Null until BuildDocElements runs; AppendPrint dereferences it without a check.
        /// </summary>
        Table d_tab = null;

        public MengeneinheitLegendePrintBlock()
        {
        }

        public void BuildDocElements(Document aDoc)
        // Vorbereitungen und Bauen der Bestandteile fuer diesen Block
        {
            // 23 rows: one heading row plus 22 units, matching switch cases 0 to 22.
            d_tab = BuildTableLegende(aDoc, 
                23, 
                true, 
                System.Drawing.Color.LightGray, 
                System.Drawing.Color.LightBlue);
        }

        public void AppendPrint(
            Document aDoc, 
            DocumentBuilder aDocBld, 
            AppendPrintParams aParams)
        {
            // The legend always goes to the end of the document's last section.
            Section sec = aDoc.Sections[aDoc.Sections.Count - 1];
            Body body = sec.Body;

            Paragraph p = new Paragraph(aDoc);
            // Spacer placed before the table; the page-break decision below is applied to it.
            ATools.FormatAsDistanceHolderEmptyParagraph(ref p, 2.0d, false);
            body.ChildNodes.Add(p);
            body.ChildNodes.Add(d_tab);

            // Page Break before auch fuer das p
            p.ParagraphFormat.PageBreakBefore = true;


            // also add page break
            p.ParagraphFormat.PageBreakBefore = true;
            // heuristic: if previous section only has like 2 short paragraphs fitting to previous page, we don't need 
            // the additional pagebreak here
            int iParsInPrevSect = sec.Body.Paragraphs.Count;
            int iTablesInPrevSect = sec.Body.Tables.Count;
            // The counts include the spacer and table just added. The break is dropped only when
            // the body holds at most one other paragraph and no other table, for example 2
            // paragraphs and 1 table in total.
            if (iParsInPrevSect <= 2 && iTablesInPrevSect <= 1)
            {
                p.ParagraphFormat.PageBreakBefore = false;
            }

            for (int iRow = 0; iRow < d_tab.Rows.Count; ++iRow)
            {
                Row ro20 = d_tab.Rows[iRow];

                // sStatus1 is the column 0 text and sStatus2 the column 3 abbreviation. Both stay
                // empty for any row past 22, because the switch has no default.
                string sStatus1 = "";
                string sStatus2 = "";

                switch (iRow)
                {
                    case 0:
                        sStatus1 = "Legende Mengeneinheiten";
                        // In the heading row, column 3 receives "ME" as its title, printed without
                        // the bold and underline given to column 0.
                        sStatus2 = "ME";
                        break;
                    case 1:
                        sStatus1 = "Hektoliter";
                        sStatus2 = "hl";
                        break;
                    case 2:
                        sStatus1 = "Kübel (bucket)";
                        sStatus2 = "Kb";
                        break;
                    case 3:
                        sStatus1 = "Kilogramm";
                        sStatus2 = "kg";
                        break;
                    case 4:
                        sStatus1 = "Leistungseinheit";
                        sStatus2 = "LE";
                        break;
                    case 5:
                        sStatus1 = "Liter";
                        // One-letter abbreviations carry a trailing space, so "l " is two
                        // characters long like "hl".
                        sStatus2 = "l ";
                        break;
                    case 6:
                        sStatus1 = "Meter";
                        sStatus2 = "m ";
                        break;
                    case 7:
                        sStatus1 = "Quadratmeter";
                        sStatus2 = "m2";
                        break;
                    case 8:
                        sStatus1 = "Kilojoule";
                        sStatus2 = "kJ";
                        break;
                    case 9:
                        sStatus1 = "Kubikmeter";
                        sStatus2 = "m3";
                        break;
                    case 10:
                        sStatus1 = "Monate";
                        sStatus2 = "Mt";
                        break;
                    case 11:
                        sStatus1 = "Paar";
                        sStatus2 = "Pr";
                        break;
                    case 12:
                        sStatus1 = "Prozent";
                        sStatus2 = "% ";
                        break;
                    case 13:
                        sStatus1 = "part per thousand";
                        sStatus2 = "%o";
                        break;
                    case 14:
                        sStatus1 = "Rolle";
                        sStatus2 = "Ro";
                        break;
                    case 15:
                        sStatus1 = "Sack";
                        sStatus2 = "S ";
                        break;
                    case 16:
                        sStatus1 = "Stück";
                        sStatus2 = "St";
                        break;
                    case 17:
                        sStatus1 = "Global";
                        sStatus2 = "gl";
                        break;
                    case 18:
                        sStatus1 = "Pauschal";
                        sStatus2 = "pl";
                        break;
                    case 19:
                        sStatus1 = "Stunden";
                        sStatus2 = "h ";
                        break;
                    case 20:
                        sStatus1 = "Tag";
                        sStatus2 = "d ";
                        break;
                    case 21:
                        sStatus1 = "Tonne";
                        sStatus2 = "t ";
                        break;
                    case 22:
                        sStatus1 = "Wochen";
                        sStatus2 = "Wo";
                        break;
                }

                for (int iCol = 0; iCol < ro20.Cells.Count; ++iCol)
                {
                    Cell c20 = d_tab.Rows[iRow].Cells[iCol];
                    Paragraph p2b = new Paragraph(aDoc);
                    c20.ChildNodes.Add(p2b);
                    // KeepWithNext on each cell paragraph asks Word to keep the unit rows together
                    // with what follows.
                    p2b.ParagraphFormat.KeepWithNext = true;

                    if (iCol == 0)
                    {
                        if (iRow == 0)
                        {
                            p2b.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            Run rd = new Aspose.Words.Run(aDoc, sStatus1);
                            ApplyFontNameAndSize(rd, false);
                            rd.Font.Bold = true;
                            rd.Font.Underline = Underline.Single;
                            p2b.ChildNodes.Add(rd);

                            // make first line of legend a heading
                            if (d_legendsToTOC)
                            {
                                p2b.ParagraphFormat.OutlineLevel = d_legendsToTOCLevel;
                            }
                        }
                        else
                        {
                            // Distances for better look and feel
                            p2b.ParagraphFormat.TabStops.Add(new TabStop(
                                Aspose.Words.ConvertUtil.MillimeterToPoint(8),
                                TabAlignment.Left,
                                TabLeader.None));
                            // Same 8 mm tab stop and hanging indent as the other legend blocks, so
                            // column 0 text lines up across all legends.
                            ApplyHangingIndentInTablePara(body.ParentSection, p2b, 8.0);
                            p2b.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            Run rd = new Aspose.Words.Run(aDoc, sStatus1);
                            ApplyFontNameAndSize(rd, false);
                            p2b.ChildNodes.Add(rd);
                        }
                    }

                    // Only column 3 gets the abbreviation, in every row including the heading.
                    // Other columns besides 0 keep just their empty paragraph.
                    if (iCol == 3)
                    {
                        Run r = new Aspose.Words.Run(aDoc, sStatus2);
                        ApplyFontNameAndSize(r, false);
                        p2b.ChildNodes.Add(r);
                    }
                }
            }
        }
    }
}
