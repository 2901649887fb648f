/*
 * Builds an eleven-row legend table of quantity types and appends it to the end of a Word document
 * with Aspose.Words. BuildDocElements must run first, because it creates the table in d_tab, which
 * is the only state AppendPrint reads. AppendPrint places a spacer paragraph and the table at the
 * end of the last section and decides whether the spacer starts a new page. It then fills each
 * cell with a fresh paragraph: the type description goes in column 0, and most types also get a
 * sample quantity in column 1 and a sample amount in column 4. Those samples are formatted by the
 * inherited number-spec helpers using the quantity-type letter.
 */
using System;
using System.Drawing;

using Aspose.Words;
using Aspose.Words.Tables;

using static PRIDALOR.LIB.DartusToolBox02;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// All legend content comes from hard-coded texts and sample values chosen by row index. No
    /// project data is read.
    /// </summary>
    public class MengenartLegendePrintBlock : LegendePrintBlock, IPrintableBlock
        // Stellt Block Mengenartlegende dar

    {
        /// <summary>
        /// Set by BuildDocElements and read by AppendPrint. It stays null until BuildDocElements
        /// has run, so calling AppendPrint first fails on the first access to d_tab.
        /// </summary>
        Table d_tab = null;

        /// <summary>
        /// One converter of each kind per block instance. Each is passed to the inherited spec
        /// builders together with the quantity-type letter, so sample numbers are formatted as that
        /// type would be.
        /// </summary>
        readonly CRBMengenAngabeConverter d_mengeConverter = new CRBMengenAngabeConverter();
        readonly CRBBetragAngabeConverter d_betragConverter = new CRBBetragAngabeConverter();

        public MengenartLegendePrintBlock()
        {
        }


        public void BuildDocElements(Document aDoc)
        // Vorbereitungen und Bauen der Bestandteile fuer diesen Block
        {
            // Requests 11 rows: one heading row plus one row per letter in the switch in
            // AppendPrint (cases 0 to 10). Changing this count means changing that switch as well.
            d_tab = BuildTableLegende(aDoc, 
                11, 
                true, 
                System.Drawing.Color.LightGray, 
                System.Drawing.Color.LightBlue);
        }

        /// <summary>
        /// Appends to whichever section is last when called, so placement depends on the order in
        /// which the caller appends blocks. aDocBld and aParams are not read here.
        /// </summary>
        public void AppendPrint(
            Aspose.Words.Document aDoc, 
            Aspose.Words.DocumentBuilder aDocBld, 
            AppendPrintParams aParams)
        {
            // The legend always goes to the end of the document's last section.
            Aspose.Words.Section sec = aDoc.Sections[aDoc.Sections.Count - 1];
            Body body = sec.Body;

            // Spacer paragraph formatted by ATools with 2.0 as its size argument. It sits directly
            // before the table, so the page-break decision below is made on it.
            Paragraph p = new Paragraph(aDoc);
            ATools.FormatAsDistanceHolderEmptyParagraph(ref p, 2.0d, false);
            body.ChildNodes.Add(p);
            // The table node from BuildDocElements is inserted directly after the spacer.
            body.ChildNodes.Add(d_tab);

            // Page Break before auch fuer das p
            p.ParagraphFormat.PageBreakBefore = true;

            // also add page break
            p.ParagraphFormat.PageBreakBefore = true;
            // heuristic: if previous section only has like 2 short paragraphs fitting to previous page, we don't need 
            // the additional pagebreak here
            int iParsInPrevSect = sec.Body.Paragraphs.Count;
            int iTablesInPrevSect = sec.Body.Tables.Count;
            // Both counts are taken after the spacer and table were added, so they include them. A
            // body holding one earlier paragraph plus these two nodes counts 2 paragraphs and 1
            // table, so the break is dropped. A third paragraph or a second table keeps the break.
            if (iParsInPrevSect <= 2 && iTablesInPrevSect <= 1)
            {
                p.ParagraphFormat.PageBreakBefore = false;
            }


            // Walks every row the table has. A row past index 10 would get an empty text and no
            // sample numbers.
            for (int iRow = 0; iRow < d_tab.Rows.Count; ++iRow)
            {
                Row ro20 = d_tab.Rows[iRow];

                // Column 0 text for this row. The tab after each letter meets the 8 mm tab stop
                // set below, so every description starts at the same position.
                string sStatus = "";
                switch (iRow)
                {
                    case 0:
                        sStatus = "Legende Mengenarten";
                        break;
                    case 1:
                        sStatus = "A - 	Vorausmass durch Planer";
                        break;
                    case 2:
                        sStatus = "B - 	Festmenge durch Planer";
                        break;
                    case 3:
                        sStatus = "D - 	Vorausmass auf Anweisung Planer, einzurechnen";
                        break;
                    case 4:
                        sStatus = "W - 	Per-Position (Preisanfrage ohne Menge), nicht einzurechnen";
                        break;
                    case 5:
                        sStatus = "J - 	Vorausmass durch Planer, einzurechnen";
                        break;
                    case 6:
                        sStatus = "K - 	Festmenge durch Planer, einzurechnen";
                        break;
                    case 7:
                        sStatus = "M - 	Vorausmass auf Anweisung Planer, einzurechnen";
                        break;
                    case 8:
                        sStatus = "Q - 	Vorausmass durch Planer, nicht einzurechnen";
                        break;
                    case 9:
                        sStatus = "R - 	Festmenge durch Planer, nicht einzurechnen";
                        break;
                    case 10:
                        sStatus = "U - 	Vorausmass auf Anweisung Planer, nicht einzurechnen";
                        break;
                    default:
                        break;
                }

                for (int iCol = 0; iCol < ro20.Cells.Count; ++iCol)
                {
                    // Every cell gets a newly created paragraph appended, and all content for the
                    // cell goes into that paragraph.
                    Cell c20 = d_tab.Rows[iRow].Cells[iCol];
                    Paragraph p2b = new Paragraph(aDoc);
                    c20.ChildNodes.Add(p2b);
                    // KeepWithNext is set on each cell paragraph so Word tries to keep the legend
                    // rows together on one page.
                    p2b.ParagraphFormat.KeepWithNext = true;

                    // Only column 0 gets the text: the heading row is bold and underlined, and the
                    // other rows are indented.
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
                                // The level comes from the inherited d_legendsToTOCLevel and is
                                // applied only when d_legendsToTOC is set.
                                p2b.ParagraphFormat.OutlineLevel = d_legendsToTOCLevel;
                            }
                        }
                        else
                        {
                            // Tab stop at 8 mm (about 22.7 points) matches the 8.0 passed to the
                            // hanging-indent helper. The letter sits left of the tab, and wrapped
                            // description lines start under the first one.
                            p2b.ParagraphFormat.TabStops.Add(new TabStop(
                                Aspose.Words.ConvertUtil.MillimeterToPoint(8),
                                TabAlignment.Left,
                                TabLeader.None));
                            ApplyHangingIndentInTablePara(body.ParentSection, p2b, 8.0);
                            p2b.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            Run rd = new Aspose.Words.Run(aDoc, sStatus);
                            ApplyFontNameAndSize(rd, false);
                            p2b.ChildNodes.Add(rd);
                        }
                    }

                    // Never changed from Left, so every number cell in this legend is
                    // left-aligned.
                    ParagraphAlignment paraAlgn = ParagraphAlignment.Left;
                    // Stays null for column 0, columns 2 and 3, and column 4 in rows D and W.
                    // Those cells keep only their text or an empty paragraph.
                    PrintNumberSpec aSpec = null;
                    string sMengArt = "";

                    // Each row block sets the type letter and picks two specs: a quantity spec in
                    // column 1 with sample 999, and an amount spec in column 4 with sample 999.99
                    // and fill character '0'. The letter lets the helpers apply that type's
                    // formatting.
                    if (iRow == 1)
                    {
                        sMengArt = "A";

                        if (iCol == 1)
                        {
                            // Vorausmass "A"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Vorausmass "A": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    if (iRow == 2)
                    {
                        sMengArt = "B";

                        if (iCol == 1)
                        {
                            // Festmenge "B"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Festmenge "B": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    // Row D gets only a quantity sample, so its column 4 stays empty.
                    if (iRow == 3)
                    {
                        sMengArt = "D";

                        if (iCol == 1)
                        {
                            // Menge "D"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }
                    }

                    // Row W likewise gets only a column 1 spec and no amount.
                    if (iRow == 4)
                    {
                        sMengArt = "W";

                        if (iCol == 1)
                        {
                            // Preisanfrage: Menge "W"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }
                    }

                    if (iRow == 5)
                    {
                        sMengArt = "J";

                        if (iCol == 1)
                        {
                            // Vorausmass "J"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Vorausmass "J": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    if (iRow == 6)
                    {
                        sMengArt = "K";

                        if (iCol == 1)
                        {
                            // Festmenge "K"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Festmenge "K": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    if (iRow == 7)
                    {
                        sMengArt = "M";

                        if (iCol == 1)
                        {
                            // Menge "M"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Menge "M": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    if (iRow == 8)
                    {
                        sMengArt = "Q";

                        if (iCol == 1)
                        {
                            // Vorausmass "Q"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Vorausmass "Q": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    if (iRow == 9)
                    {
                        sMengArt = "R";

                        if (iCol == 1)
                        {
                            // Festmenge "R"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Festmenge "R": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    if (iRow == 10)
                    {
                        sMengArt = "U";

                        if (iCol == 1)
                        {
                            // Menge "U"
                            aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende,
                                999,
                                sMengArt,
                                d_mengeConverter);
                        }

                        if (iCol == 4)
                        {
                            // Menge "U": Betrag
                            aSpec = BetragToPrintNumSpec_IfA18(
                                ConfiguredPrintBlock.PrintContext.eLegende,
                                999.99m,
                                '0',
                                sMengArt,
                                d_betragConverter);
                        }
                    }

                    // now if we have a number specifier: do the printing
                    if (aSpec != null)
                    {
                        // now build word compatible produce to print:
                        string produce = BuildSumString(p2b, c20, ConfiguredPrintBlock.PrintContext.eLegende, aSpec);

                        // Alignment is set again here because the number paragraph never went
                        // through the column 0 branch.
                        p2b.ParagraphFormat.Alignment = paraAlgn;

                        // True only when the spec's main part is a price. ApplyFontNameAndSize
                        // receives this flag along with the run.
                        bool bEuroSignMainPart = aSpec.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePriceMainPart;
                        // The whole string from BuildSumString goes into one run, and that run is
                        // appended after any run already in the paragraph.
                        Run r = new Aspose.Words.Run(aDoc, produce);
                        ApplyFontNameAndSize(r, bEuroSignMainPart);
                        p2b.ChildNodes.Add(r);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the spec for one legend cell from a type letter and a column. It returns null for
        /// columns other than 1 and 4, and for W in column 1. Example: ("A", 4) gives the amount
        /// spec for 999.99 with fill '0', wrapped in "(" and ")" when
        /// CRBApplyParentheses_OnBetrag_ForMengenart("A") returns true.
        /// </summary>
        PrintNumberSpec BuildNumSpecForLegendeLine(
            string sMeArt, 
            int iCol)
        {
            PrintNumberSpec aSpec = null;

            // Menge selber (Ausnahme: W)
            if (sMeArt != "W" && iCol == 1)
            {
                aSpec = MengeToPrintNumSpec_IfA18(ConfiguredPrintBlock.PrintContext.eLegende, 
                    999,
                    sMeArt, 
                    d_mengeConverter);

                // ggf. Klammersetzung
                bool bApplyParen = MengenArtInfo.CRBApplyParentheses_OnMenge_ForMengenart(sMeArt, out string sPref, out string sPost);
                // When MengenArtInfo calls for parentheses, both prefix and suffix are enabled and
                // set to literal round brackets around the quantity.
                if (bApplyParen)
                {
                    aSpec.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.BothPrePostParts;
                    aSpec.d_sPrefix = "(";
                    aSpec.d_sPostfix = ")";
                }
            }

            // Betrag selber
            if (iCol == 4)
            {
                // Column 4 is handled for every letter, W included, unlike column 1.
                aSpec = BetragToPrintNumSpec_IfA18(
                    ConfiguredPrintBlock.PrintContext.eLegende,
                    999.99m,
                    '0',
                    sMeArt, 
                    d_betragConverter);

                // ggf. Klammersetzung
                bool bApplyParen = MengenArtInfo.CRBApplyParentheses_OnBetrag_ForMengenart(sMeArt);
                if (bApplyParen)
                {
                    aSpec.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.BothPrePostParts;
                    aSpec.d_sPrefix = "(";
                    aSpec.d_sPostfix = ")";
                }
            }

            // Null when the column is neither 1 nor 4, or when W is asked for column 1.
            return aSpec;
        }
    }
}
