/*
 * Builds an eight-row legend of price types and appends it to the end of a Word document with
 * Aspose.Words. BuildDocElements creates the table and must run before AppendPrint. AppendPrint
 * adds a spacer paragraph and the table to the last section and fills every cell with a new
 * paragraph: the price-type description in column 0, and in column 3 a sample price formatted for
 * that type letter by PriceTypeToPrintNumSpec and BuildSumString. Unlike the two quantity legends,
 * it sets no page break on the spacer.
 */
using System;
using System.Drawing;

using Aspose.Words;
using Aspose.Words.Tables;

using static PRIDALOR.LIB.DartusToolBox02;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    public class PreisartLegendePrintBlock : LegendePrintBlock, IPrintableBlock
        // Stellt Block Preisartlegende dar

    {
        /// <summary>
        /// Null until BuildDocElements runs; AppendPrint reads it without a check.
        /// </summary>
        Table d_tab = null;
        /// <summary>
        /// One price converter per block, passed to PriceTypeToPrintNumSpec for each row so the
        /// sample is formatted as that price type would be.
        /// </summary>
        CRBPriceTypeConverter d_preisConverter = new CRBPriceTypeConverter();

        public PreisartLegendePrintBlock()
        {

        }

        public void BuildDocElements(Document aDoc)
        // Vorbereitungen und Bauen der Bestandteile fuer diesen Block
        {
            // 8 rows: one heading row plus seven price types, matching switch cases 0 to 7. The
            // two colours passed here differ from those of the quantity legends.
            d_tab = BuildTableLegende(aDoc,
                8,
                true,
                System.Drawing.Color.LightYellow,
                System.Drawing.Color.LightGray);
        }

        public void AppendPrint(
            Aspose.Words.Document aDoc,
            Aspose.Words.DocumentBuilder aDocBld,
            AppendPrintParams aParams)
        {
            // The legend always goes to the end of the document's last section.
            Section sec = aDoc.Sections[aDoc.Sections.Count - 1];
            Body body = sec.Body;

            Paragraph p = new Paragraph(aDoc);
            // Spacer before the table. This block sets no PageBreakBefore on it, so whether the
            // legend starts a new page depends only on ATools' formatting and on the content
            // before it.
            ATools.FormatAsDistanceHolderEmptyParagraph(ref p, 2.0d, false);
            body.ChildNodes.Add(p);
            body.ChildNodes.Add(d_tab);

            for (int iRow = 0; iRow < d_tab.Rows.Count; ++iRow)
            {
                Row ro20 = d_tab.Rows[iRow];

                // Column 0 text. The tab after each letter meets the 8 mm tab stop, so the
                // descriptions line up.
                string sStatus = "";
                switch (iRow)
                {
                    case 0:
                        sStatus = "Legende Preisarten";
                        break;
                    case 1:
                        sStatus = "A - 	Ausmass (Nach abgerechneten Mengen / Einheitspreise)";
                        break;
                    case 2:
                        sStatus = "F - 	Festpreis, festgelegt durch Planer";
                        break;
                    case 3:
                        sStatus = "G - 	Globalpreis";
                        break;
                    case 4:
                        sStatus = "K - 	Kostenlos, Gratis";
                        break;
                    case 5:
                        sStatus = "N - 	Nicht offeriert";
                        break;
                    case 6:
                        sStatus = "P - 	Pauschal";
                        break;
                    case 7:
                        sStatus = "R - 	Regiepreis";
                        break;
                    default:
                        break;
                }

                for (int iCol = 0; iCol < ro20.Cells.Count; ++iCol)
                {
                    Cell c20 = d_tab.Rows[iRow].Cells[iCol];
                    // Each cell gets a newly created paragraph appended, and that cell's content
                    // goes into it.
                    Paragraph p2b = new Paragraph(aDoc);
                    c20.ChildNodes.Add(p2b);
                    // KeepWithNext on each cell paragraph asks Word to keep the legend rows
                    // together across pages.
                    p2b.ParagraphFormat.KeepWithNext = true;

                    if (iCol == 0)
                    {
                        if (iRow == 0)
                        {
                            p2b.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            Run rd = new Aspose.Words.Run(aDoc, sStatus);
                            ApplyFontNameAndSize(rd, false);
                            rd.Font.Bold = true;
                            rd.Font.Underline = Underline.Single;
                            p2b.ChildNodes.Add(rd);

                            // make first line of legend a heading
                            if (d_legendsToTOC)
                            {
                                // Outline level comes from the inherited d_legendsToTOCLevel and
                                // is set only when d_legendsToTOC is on.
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
                            // Hanging indent of 8.0 matches the 8 mm tab stop, so wrapped
                            // description lines start under the first text after the letter.
                            ApplyHangingIndentInTablePara(body.ParentSection, p2b, 8.0);
                            p2b.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            Run rd = new Aspose.Words.Run(aDoc, sStatus);
                            ApplyFontNameAndSize(rd, false);
                            p2b.ChildNodes.Add(rd);
                        }
                    }

                    // Column 3 holds the sample price. Row 0, and any row past 7, leave aSpec
                    // null, so column 3 stays empty there.
                    if (iCol == 3)
                    {
                        PrintNumberSpec aSpec = null;

                        if (iRow == 1)
                        {
                            // The same 999.99 is passed for all three amounts in every row. Only
                            // the letter changes, so any difference in printed output comes from
                            // how the helper and converter treat that letter.
                            aSpec = PriceTypeToPrintNumSpec(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                999.99m,
                                999.99m,
                                'A',
                                d_preisConverter);
                        }

                        if (iRow == 2)
                        {
                            aSpec = PriceTypeToPrintNumSpec(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                999.99m,
                                999.99m,
                                'F',
                                d_preisConverter);
                        }

                        if (iRow == 3)
                        {
                            aSpec = PriceTypeToPrintNumSpec(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                999.99m,
                                999.99m,
                                'G',
                                d_preisConverter);
                        }

                        if (iRow == 4)
                        {
                            aSpec = PriceTypeToPrintNumSpec(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                999.99m,
                                999.99m,
                                'K',
                                d_preisConverter);
                        }

                        if (iRow == 5)
                        {
                            aSpec = PriceTypeToPrintNumSpec(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                999.99m,
                                999.99m,
                                'N',
                                d_preisConverter);
                        }

                        if (iRow == 6)
                        {
                            aSpec = PriceTypeToPrintNumSpec(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                999.99m,
                                999.99m,
                                'P',
                                d_preisConverter);
                        }

                        if (iRow == 7)
                        {
                            aSpec = PriceTypeToPrintNumSpec(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                999.99m,
                                999.99m,
                                'R',
                                d_preisConverter);
                        }

                        // Skips the heading row, which has no spec.
                        if (aSpec != null)
                        {
                            // now build word compatible produce to print:
                            string produce = BuildSumString(p2b, c20, ConfiguredPrintBlock.PrintContext.eLegende, aSpec);

                            // True only when the spec's main part is a price; passed on to
                            // ApplyFontNameAndSize.
                            bool bEuroSignMainPart = aSpec.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePriceMainPart;

                            p2b.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            // The formatted sample is added as one run after the paragraph's
                            // existing content.
                            Run r = new Aspose.Words.Run(aDoc, produce);
                            ApplyFontNameAndSize(r, bEuroSignMainPart);
                            p2b.ChildNodes.Add(r);
                        }
                    }
                }
            }
        }
    }
}
