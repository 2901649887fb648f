/*
 * Builds the repeating column-header row for one of four tables in the body of the layout-02
 * offer-comparison document, chosen by the element context the caller passes. The generic element
 * context is first mapped to a layout-02 part context, then screened against a fixed set of header
 * contexts; any other context, or a null section or table, leaves the table untouched. For a
 * matching body table, one row is requested from the layout factory d_fact02 and flagged as a
 * heading row. That row is then filled column by column through AddCellParaRunText, which hands
 * back the new cell, paragraph and run so the method can shade the cell and set the paragraph
 * alignment afterwards. Every header cell shares one border style, one border width, one border
 * colour and one background colour, all fixed before the branches.
 */
using System;
using System.Linq;
using System.Drawing;

using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;


using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Lists;
using Aspose.Words.Tables;


namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    // Klasse Generierung Offertevergleich > Der Dokumentgenerator 
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable // Layout 02 Umlaufvorlage
    {
         // - ELEMENT-Ebene > Table > Layout02Factory : Column und Row (HeaderColumn und HeaderRow/TableFooter) Erstellen

        // - Header-"Title" oder Body-Tableheader als "Row" hinzufügen
        //   (z.B. falls es Kopfzeilen für eine Tabelle im Dokument nach einem Seitenumbruch wiederholt werden sollen)
        // ACHTUNG: diese Funktion sollte prinzipell nur für "Header" aufgerufen werden >: "AddHeader<Type>Row" !!!    
        private void AddBodyTableColumnHeaders(Section sec, Aspose.Words.Tables.Table tab, OffertCmpPrintData pD,  BaseLayoutFactory.eElemContext eElemCtx)
        {
            // The layout-02 part context is resolved once from the generic element context and
            // handed unchanged to every AddCellParaRunText call below, so all columns of a header
            // row are formatted under the same derived context.
            Layout02Factory.eLay02ElemContext eLayPartContext;
            // FindDerivedContext fills eLayPartContext through its out parameter. It runs before
            // the null check on sec and tab, so the lookup happens even when the method then adds
            // nothing.
            Layout02Factory.FindDerivedContext(eElemCtx, out eLayPartContext);

            // Both objects are required: the section supplies the PageSetup that is passed to row
            // and cell creation, and the table is the target for the new row. If either is null
            // the method ends without adding anything, and the context filter just inside limits
            // the work to the header contexts.
            if ((sec != null) && (tab != null))
            {
                // nur für Header relevante Elem.Ctx.:
                if ((eElemCtx == BaseLayoutFactory.eElemContext.eSecHeaderPartSEC) ||
                    (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD) ||                    
                    (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTablePosHEAD) ||
                    (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD) ||
                    (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableUserCommentHEAD))
                {
                    // Factory-Calc './mm-Cm-Werte:
                    double dA4LineW = d_fact02.cSingleLineWmm * 2;
                    // The border width computed just above is twice d_fact02.cSingleLineWmm (for
                    // example 0.25 gives 0.5). It and the background colour chosen here stay fixed
                    // for the whole call and are reused for every header cell in every branch, so
                    // header cells never mix widths or shades.
                    Color colRowBkg;
                    if (eElemCtx == BaseLayoutFactory.eElemContext.eSecHeaderPartSEC)
                    {
                        // For the section-header context the colour is rebuilt from the four
                        // components of d_opts.d_headerBkgColor, copying alpha, red, green and
                        // blue unchanged, so this shade follows the options object rather than the
                        // internal configuration.
                        colRowBkg = Color.FromArgb
                        (d_opts.d_headerBkgColor.A,
                          d_opts.d_headerBkgColor.R,
                          d_opts.d_headerBkgColor.G,
                          d_opts.d_headerBkgColor.B);
                    }
                    else
                    {  // dyn. Header
                        // All four body table header contexts take their background from
                        // InternalConfig instead, so changing d_headerBkgColor in the options does
                        // not recolour these body table header cells.
                        colRowBkg = InternalConfig.ColorBackgroundBodyTableHeaderRows;
                    }

                    // Address table header: three columns labelled with company, street, and
                    // postal code with place, each bound to its own eAdress column context. No
                    // alignment is set in this branch.
                    if (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD)
                    {
                        // The loop runs exactly once with iRow 0, so one header row is produced;
                        // the check on iRow inside is therefore always true and every column below
                        // is added to that single row.
                        for (int iRow = 0; iRow < 1; iRow++)
                        {
                            // AddRow receives the element context, the target table and the
                            // section's page setup, and returns the row that all following cells
                            // are added to; every cell call below uses this rowHdr.
                            Row rowHdr = d_fact02.AddRow(eElemCtx, tab, sec.PageSetup);
                            // HeadingFormat marks the row as a heading row, which Word repeats at
                            // the top of each page the table runs onto. Word repeats heading rows
                            // only while they form the first rows of the table, so this header has
                            // to be built before any data rows are added.
                            rowHdr.RowFormat.HeadingFormat = true;

                            if (iRow == 0)
                            {
                                // 1.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColFF =
                                    new BaseLayoutFactory.TextLineFmt("Firma");
                                Aspose.Words.Tables.Cell cellColFF;
                                Aspose.Words.Paragraph paraColFF;
                                Aspose.Words.Run runParaColFF;
                                // AddCellParaRunText creates a cell holding a paragraph and a run
                                // with the label text and returns all three through out
                                // parameters. The column context eAdressFirma tells it which
                                // column this cell is; the border arguments (single line,
                                // dA4LineW, ColorBorderSecHeader) are identical for every header
                                // cell in this method.
                                AddCellParaRunText(eLayPartContext, tlColFF, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eAdressFirma,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColFF, out paraColFF, out runParaColFF,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                // Shading can only be set after the call, because the cell exists
                                // only once the helper returns it. The null guard means a column
                                // for which no cell comes back is simply left unshaded instead of
                                // throwing.
                                if (cellColFF != null)
                                {   // Offerte/Section:
                                    cellColFF.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 2.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColText =
                                    new BaseLayoutFactory.TextLineFmt("Strasse");
                                Aspose.Words.Tables.Cell cellColText;
                                Aspose.Words.Paragraph paraColText;
                                Aspose.Words.Run runParaColText;
                                // Second address column with the street label under
                                // eAdressStrasse; as in the first column the paragraph keeps
                                // whatever alignment the helper gave it.
                                AddCellParaRunText(eLayPartContext, tlColText, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eAdressStrasse,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColText, out paraColText, out runParaColText,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColText != null)
                                {   // Offerte/Section:
                                    cellColText.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 3.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColMenge =
                                    new BaseLayoutFactory.TextLineFmt("Postleizahl und Ort");
                                Aspose.Words.Tables.Cell cellColMenge;
                                Aspose.Words.Paragraph paraColMenge;
                                Aspose.Words.Run runParaColMenge;
                                // The variables named cellColMenge, paraColMenge and
                                // runParaColMenge here hold the postal code and place label,
                                // placed under the eAdressPLZOrt column context; the names are
                                // only local to this block.
                                AddCellParaRunText(eLayPartContext, tlColMenge, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eAdressPLZOrt,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColMenge, out paraColMenge, out runParaColMenge,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);

                                // Same null-guarded shading as the two columns before, so all
                                // three address header cells end up with colRowBkg.
                                if (cellColMenge != null)
                                {   // Offerte/Section:
                                    cellColMenge.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }
                            } // Ende: if (...1ste Zeile:
                        } // Ende: for (...
                    }

                    // Position table header: nine columns, from the chapter/position label through
                    // text, quantity, unit price, amount, difference amount, difference
                    // percentage, rank and offer rank, each mapped to its own eLabel or
                    // eOfferteCol column context.
                    if (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTablePosHEAD)
                    {   // Offerte Pos.:
                        for (int iRow = 0; iRow < 1; iRow++)
                        {
                            // As in every branch, a fresh row is created for this context, so a
                            // single call adds exactly one header row to tab whichever header
                            // context was given.
                            Row rowHdr = d_fact02.AddRow(eElemCtx,  // neue zwengs "eigenartiger" Layout-Gruppierung nötig & sinnvoll
                                                         tab,
                                                         sec.PageSetup);
                            // Flagged as heading so the position header repeats on each page the
                            // position table spans, provided the row is at the top of the table.
                            rowHdr.RowFormat.HeadingFormat = true;

                            if (iRow == 0)
                            {
                                // 1.Spalte ("schmal"):                                
                                BaseLayoutFactory.TextLineFmt tlColKap =
                                    new BaseLayoutFactory.TextLineFmt("Kap./Pos.");
                                Aspose.Words.Tables.Cell cellColKap;
                                Aspose.Words.Paragraph paraColKap;
                                Aspose.Words.Run runParaColKap;
                                // First position column under eLabelPosNum with the
                                // chapter/position label; like the text column it keeps the
                                // helper's alignment, unlike the numeric columns further right.
                                AddCellParaRunText(eLayPartContext, tlColKap, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eLabelPosNum,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColKap, out paraColKap, out runParaColKap,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                // Shading follows the same pattern as in the address branch:
                                // applied only when a cell was returned.
                                if (cellColKap != null)
                                {   // Offerte/Section:
                                    cellColKap.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 2.Spalte ("breit"):
                                BaseLayoutFactory.TextLineFmt tlColText =
                                    new BaseLayoutFactory.TextLineFmt("Text / Offerte");
                                Aspose.Words.Tables.Cell cellColText;
                                Aspose.Words.Paragraph paraColText;
                                Aspose.Words.Run runParaColText;
                                // The text column uses eLabelPosTextOrOffName and the text / offer
                                // label; no alignment override is applied, so it stays as the
                                // helper formats it.
                                AddCellParaRunText(eLayPartContext, tlColText, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eLabelPosTextOrOffName,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColText, out paraColText, out runParaColText,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColText != null)
                                {   // Offerte/Section:
                                    // Background for the text header cell, again only when a cell
                                    // came back.
                                    cellColText.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 3.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColMenge =
                                    new BaseLayoutFactory.TextLineFmt("Menge");
                                Aspose.Words.Tables.Cell cellColMenge;
                                Aspose.Words.Paragraph paraColMenge;
                                Aspose.Words.Run runParaColMenge;
                                // From this column on the position header uses the eOfferteCol
                                // contexts 01 to 07 in order; the conditions branch further down
                                // uses the same seven contexts in the same order, so both tables
                                // line up on one column scheme.
                                AddCellParaRunText(eLayPartContext, tlColMenge, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol01Menge,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColMenge, out paraColMenge, out runParaColMenge,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColMenge != null)
                                {   // Offerte/Section:
                                    cellColMenge.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }
                                // Quantity, unit price, amount and both difference headers are
                                // right-aligned. Each alignment is applied only when the helper
                                // returned a paragraph, so a missing paragraph leaves the column
                                // untouched rather than failing.
                                if (paraColMenge != null)
                                {
                                    paraColMenge.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }

                                // 4.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColEP =
                                    new BaseLayoutFactory.TextLineFmt("Einheitspreis");
                                Aspose.Words.Tables.Cell cellColEP;
                                Aspose.Words.Paragraph paraColEP;
                                Aspose.Words.Run runParaColEP;
                                // Unit price column under eOfferteCol02Preis. Here alignment is
                                // set before shading, the reverse of the quantity column; the
                                // order has no effect because one step touches the paragraph and
                                // the other the cell.
                                AddCellParaRunText(eLayPartContext, tlColEP, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol02Preis,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColEP, out paraColEP, out runParaColEP,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColEP != null)
                                {
                                    paraColEP.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColEP != null)
                                {   // Offerte/Section:
                                    cellColEP.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 5.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColGP =
                                    new BaseLayoutFactory.TextLineFmt("Betrag");
                                Aspose.Words.Tables.Cell cellColGP;
                                Aspose.Words.Paragraph paraColGP;
                                Aspose.Words.Run runParaColGP;
                                // Amount column under eOfferteCol03Betrag, right-aligned like the
                                // other money columns.
                                AddCellParaRunText(eLayPartContext, tlColGP, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol03Betrag,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColGP, out paraColGP, out runParaColGP,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColGP != null)
                                {
                                    paraColGP.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColGP != null)
                                {   // Offerte/Section:
                                    cellColGP.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }


                                // 6.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColDiffBetrag =
                                    new BaseLayoutFactory.TextLineFmt("Diff.Betrag");
                                Aspose.Words.Tables.Cell cellColDiffBetrag;
                                Aspose.Words.Paragraph paraColDiffBetrag;
                                Aspose.Words.Run runParaColDiffBetrag;
                                // Difference amount column under eOfferteCol04DiffBetrag; the
                                // conditions header reuses the same label and the same column
                                // context as its seventh column.
                                AddCellParaRunText(eLayPartContext, tlColDiffBetrag, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColDiffBetrag, out paraColDiffBetrag, out runParaColDiffBetrag,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColDiffBetrag != null)
                                {
                                    paraColDiffBetrag.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColDiffBetrag != null)
                                {   // Offerte/Section:
                                    cellColDiffBetrag.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 7.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColDiffProz =
                                    new BaseLayoutFactory.TextLineFmt("Diff.%");
                                Aspose.Words.Tables.Cell cellColDiffProz;
                                Aspose.Words.Paragraph paraColDiffProz;
                                Aspose.Words.Run runParaColDiffProz;
                                // Difference percentage column under eOfferteCol05DiffProz,
                                // right-aligned; the label text, including its percent sign, is
                                // passed through as written.
                                AddCellParaRunText(eLayPartContext, tlColDiffProz, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol05DiffProz,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColDiffProz, out paraColDiffProz, out runParaColDiffProz,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColDiffProz != null)
                                {
                                    paraColDiffProz.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColDiffProz != null)
                                {   // Offerte/Section:
                                    cellColDiffProz.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 8.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColRang =
                                    new BaseLayoutFactory.TextLineFmt("Rang");
                                Aspose.Words.Tables.Cell cellColRang;
                                Aspose.Words.Paragraph paraColRang;
                                Aspose.Words.Run runParaColRang;
                                // Rank column under eOfferteCol06PosRang.
                                AddCellParaRunText(eLayPartContext, tlColRang, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol06PosRang,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColRang, out paraColRang, out runParaColRang,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColRang != null)
                                {
                                    // This is the only header cell in the whole method that is
                                    // centred; all other explicit alignments are left or right.
                                    paraColRang.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                                }
                                if (cellColRang != null)
                                {   // Offerte/Section:
                                    cellColRang.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 9.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColOffRang =
                                    new BaseLayoutFactory.TextLineFmt("Off.Rang");
                                Aspose.Words.Tables.Cell cellColOffRang;
                                Aspose.Words.Paragraph paraColOffRang;
                                Aspose.Words.Run runParaColOffRang;
                                // Offer-rank column under eOfferteCol07OffRang, closing the nine
                                // columns of the position header.
                                AddCellParaRunText(eLayPartContext, tlColOffRang, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol07OffRang,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColOffRang, out paraColOffRang, out runParaColOffRang,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                // The offer-rank label is set left explicitly, while the rank
                                // label beside it is centred; no indent is applied here, unlike
                                // the same column in the conditions header.
                                if (paraColOffRang != null)
                                {
                                    paraColOffRang.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                                }
                                if (cellColOffRang != null)
                                {   // Offerte/Section:
                                    cellColOffRang.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }
                            } // Ende: if (...1ste Zeile:
                        } // Ende: for (...                        
                    } // Ende: if (... eBodyMainTablePosHEAD ...

                    // Conditions table header: ten columns, three condition label columns followed
                    // by the seven eOfferteCol columns. Of those seven, the quantity, unit price
                    // and rank slots carry empty labels, while amount, both differences and offer
                    // rank carry text.
                    if (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD)
                    {   // Offerte Konditionen:
                        for (int iRow = 0; iRow < 1; iRow++)
                        {
                            // Again exactly one row, created for the conditions context and
                            // flagged as heading just below, so this header also repeats across
                            // pages.
                            Row rowHdr = d_fact02.AddRow(eElemCtx,  // neue zwengs "eigenartiger" Layout-Gruppierung nötig & sinnvoll
                                                         tab,
                                                         sec.PageSetup);
                            rowHdr.RowFormat.HeadingFormat = true;

                            if (iRow == 0)
                            {
                                // 1.Spalte ("schmal"):                                
                                BaseLayoutFactory.TextLineFmt tlColKondID =
                                    new BaseLayoutFactory.TextLineFmt("ID");
                                Aspose.Words.Tables.Cell cellColKondID;
                                Aspose.Words.Paragraph paraColKondID;
                                Aspose.Words.Run runParaColKondID;
                                // First conditions column, eLabelKondID, with the ID label; shaded
                                // but not realigned.
                                AddCellParaRunText(eLayPartContext, tlColKondID, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eLabelKondID,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColKondID, out paraColKondID, out runParaColKondID,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColKondID != null)
                                {   // Offerte/Section:
                                    cellColKondID.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 2.Spalte ("breit"):
                                BaseLayoutFactory.TextLineFmt tlColKondStufe =
                                    new BaseLayoutFactory.TextLineFmt("Stufe");
                                Aspose.Words.Tables.Cell cellColKondStufe;
                                Aspose.Words.Paragraph paraColKondStufe;
                                Aspose.Words.Run runParaColKondStufe;
                                // Second conditions column, eLabelKondStufe, with the level label;
                                // shaded but not realigned.
                                AddCellParaRunText(eLayPartContext, tlColKondStufe, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eLabelKondStufe,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColKondStufe, out paraColKondStufe, out runParaColKondStufe,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColKondStufe != null)
                                {   // Offerte/Section:
                                    cellColKondStufe.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 3.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColKondName =
                                    new BaseLayoutFactory.TextLineFmt("Kondition");
                                Aspose.Words.Tables.Cell cellColKondName;
                                Aspose.Words.Paragraph paraColKondName;
                                Aspose.Words.Run runParaColKondName;
                                // Third column uses eLabelKondNameOrOffName and carries the
                                // condition label, the counterpart of the text column in the
                                // position header.
                                AddCellParaRunText(eLayPartContext, tlColKondName, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eLabelKondNameOrOffName,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColKondName, out paraColKondName, out runParaColKondName,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColKondName != null)
                                {   // Offerte/Section:
                                    cellColKondName.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 4.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColKondenEmpty =
                                    new BaseLayoutFactory.TextLineFmt("");  // "leerer" Platzhalter für die Menge-Offerte!
                                Aspose.Words.Tables.Cell cellColKondenEmpty;
                                Aspose.Words.Paragraph paraColKondenEmpty;
                                Aspose.Words.Run runParaColKondenEmpty;
                                // A cell with empty text is still created under
                                // eOfferteCol01Menge, so the quantity slot exists in this row and
                                // every later column keeps the same column context as in the
                                // position header; leaving it out would shift amount, differences
                                // and offer rank one slot to the left.
                                AddCellParaRunText(eLayPartContext, tlColKondenEmpty, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol01Menge,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColKondenEmpty, out paraColKondenEmpty, out runParaColKondenEmpty,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColKondenEmpty != null)
                                {   // Offerte/Section:
                                    cellColKondenEmpty.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }
                                // The empty placeholder still gets right alignment and shading, so
                                // it looks like the filled numeric header cells next to it.
                                if (paraColKondenEmpty != null)
                                {
                                    paraColKondenEmpty.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }

                                // 5.Spalte
                                BaseLayoutFactory.TextLineFmt tlColKondenEmpty2 =
                                    new BaseLayoutFactory.TextLineFmt("");  // "leerer" Platzhalter 
                                Aspose.Words.Tables.Cell cellColKondenEmpty2;
                                Aspose.Words.Paragraph paraColKondenEmpty2;
                                Aspose.Words.Run runParaColKondenEmpty2;
                                // Second empty placeholder, in the unit-price slot
                                // eOfferteCol02Preis, right-aligned and shaded like the first one.
                                AddCellParaRunText(eLayPartContext, tlColKondenEmpty2, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol02Preis,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColKondenEmpty2, out paraColKondenEmpty2, out runParaColKondenEmpty2,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColKondenEmpty2 != null)
                                {
                                    paraColKondenEmpty2.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColKondenEmpty2 != null)
                                {   // Offerte/Section:
                                    cellColKondenEmpty2.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 6.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColKondBetrag =
                                    new BaseLayoutFactory.TextLineFmt("Betrag");
                                Aspose.Words.Tables.Cell cellColKondBetrag;
                                Aspose.Words.Paragraph paraColKondBetrag;
                                Aspose.Words.Run runParaColKondBetrag;
                                // Amount column of the conditions header, with the same label and
                                // eOfferteCol03Betrag context as in the position header.
                                AddCellParaRunText(eLayPartContext, tlColKondBetrag, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol03Betrag,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColKondBetrag, out paraColKondBetrag, out runParaColKondBetrag,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColKondBetrag != null)
                                {
                                    paraColKondBetrag.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColKondBetrag != null)
                                {   // Offerte/Section:
                                    cellColKondBetrag.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 7.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColDiffBetrag =
                                    new BaseLayoutFactory.TextLineFmt("Diff.Betrag");
                                Aspose.Words.Tables.Cell cellColDiffBetrag;
                                Aspose.Words.Paragraph paraColDiffBetrag;
                                Aspose.Words.Run runParaColDiffBetrag;
                                // Difference amount, matching the sixth column of the position
                                // header in label, context and right alignment.
                                AddCellParaRunText(eLayPartContext, tlColDiffBetrag, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColDiffBetrag, out paraColDiffBetrag, out runParaColDiffBetrag,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColDiffBetrag != null)
                                {
                                    paraColDiffBetrag.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColDiffBetrag != null)
                                {   // Offerte/Section:
                                    cellColDiffBetrag.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 8.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColDiffProz =
                                    new BaseLayoutFactory.TextLineFmt("Diff.%");
                                Aspose.Words.Tables.Cell cellColDiffProz;
                                Aspose.Words.Paragraph paraColDiffProz;
                                Aspose.Words.Run runParaColDiffProz;
                                // Difference percentage, matching the seventh column of the
                                // position header in label, context and right alignment.
                                AddCellParaRunText(eLayPartContext, tlColDiffProz, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol05DiffProz,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColDiffProz, out paraColDiffProz, out runParaColDiffProz,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (paraColDiffProz != null)
                                {
                                    paraColDiffProz.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                }
                                if (cellColDiffProz != null)
                                {   // Offerte/Section:
                                    cellColDiffProz.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 9.Spalte:
                                BaseLayoutFactory.TextLineFmt tlColOffEmpty =
                                   new BaseLayoutFactory.TextLineFmt("");  // "leerer" Platzhalter                                
                                Aspose.Words.Tables.Cell cellColOffEmpty;
                                Aspose.Words.Paragraph paraColOffEmpty;
                                Aspose.Words.Run runParaColOffEmpty;
                                // A third empty placeholder fills the eOfferteCol06PosRang slot,
                                // where the position header shows the rank label.
                                AddCellParaRunText(eLayPartContext, tlColOffEmpty, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol06PosRang,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColOffEmpty, out paraColOffEmpty, out runParaColOffEmpty,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);                                
                                // Unlike the centred rank header in the position table, this
                                // placeholder is left-aligned and then given a left indent of 4
                                // through SetLeftIndent; both steps run only when a paragraph came
                                // back.
                                if (paraColOffEmpty != null)
                                {
                                    paraColOffEmpty.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                                    SetLeftIndent(paraColOffEmpty, 4d);
                                }
                                if (cellColOffEmpty != null)
                                {   // Offerte/Section:
                                    cellColOffEmpty.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }

                                // 10.Spalte (Offerte/Section):
                                BaseLayoutFactory.TextLineFmt tlColOffRang =
                                   new BaseLayoutFactory.TextLineFmt("Off.Rang");
                                Aspose.Words.Tables.Cell cellColOffRang;
                                Aspose.Words.Paragraph paraColOffRang;
                                Aspose.Words.Run runParaColOffRang;
                                // Offer rank closes the ten columns, in the same
                                // eOfferteCol07OffRang slot as in the position header.
                                AddCellParaRunText(eLayPartContext, tlColOffRang, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eOfferteCol07OffRang,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColOffRang, out paraColOffRang, out runParaColOffRang,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                // Left-aligned with a left indent of 1 through SetLeftIndent, a
                                // smaller indent than the empty column before it; in the position
                                // header the same column gets no indent at all.
                                if (paraColOffRang != null)
                                {
                                    paraColOffRang.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                                    SetLeftIndent(paraColOffRang, 1d);
                                }
                                if (cellColOffRang != null)
                                {   // Offerte/Section:
                                    cellColOffRang.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }
                            } // Ende: if (...1ste Zeile:
                        } // Ende: for (...                        
                    } // Ende: if (... eBodyMainTableKondHEAD ...

                    // User comment table header: two columns, the offer name under
                    // eUserCommentOfferteName and the comment text under eUserCommentText.
                    if(eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableUserCommentHEAD)
                    {   // Userbemerkung H:
                        for (int iRow = 0; iRow < 1; iRow++)
                        {
                            // Single heading row for the comment table, created and flagged the
                            // same way as in the other branches.
                            Row rowHdr = d_fact02.AddRow(eElemCtx,  // neue zwengs "eigenartiger" Layout-Gruppierung nötig & sinnvoll
                                                         tab,
                                                         sec.PageSetup);
                            rowHdr.RowFormat.HeadingFormat = true;

                            if (iRow == 0)
                            {
                                // 1.Spalte ("schmal"):                                
                                BaseLayoutFactory.TextLineFmt tlColOff =
                                    new BaseLayoutFactory.TextLineFmt("Offerte");
                                Aspose.Words.Tables.Cell cellColOff;
                                Aspose.Words.Paragraph paraColOff;
                                Aspose.Words.Run runParaColOff;
                                // First comment column, labelled with the offer, shaded but left
                                // at the helper's alignment.
                                AddCellParaRunText(eLayPartContext, tlColOff, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eUserCommentOfferteName,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColOff, out paraColOff, out runParaColOff,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColOff != null)
                                {   // Offerte/Section:
                                    cellColOff.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }
                                

                                // 2.Spalte ("breit"):
                                BaseLayoutFactory.TextLineFmt tlColText =
                                    new BaseLayoutFactory.TextLineFmt("Text");
                                Aspose.Words.Tables.Cell cellColText;
                                Aspose.Words.Paragraph paraColText;
                                Aspose.Words.Run runParaColText;
                                // Second comment column for the text, shaded like the first.
                                AddCellParaRunText(eLayPartContext, tlColText, false, rowHdr, sec.PageSetup,
                                                    Layout02Factory.eLay02ColumnContext.eUserCommentText,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out cellColText, out paraColText, out runParaColText,
                                                    LineStyle.Single, dA4LineW,
                                                    InternalConfig.ColorBorderSecHeader);
                                if (cellColText != null)
                                {   // Offerte/Section:
                                    cellColText.CellFormat.Shading.BackgroundPatternColor = colRowBkg;
                                }
                                // Only the text header gets an explicit left alignment; the offer
                                // header beside it keeps the helper's default.
                                if(paraColText != null)
                                {
                                    paraColText.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                                }
                            } // Ende: if (...1ste Zeile:
                        } // Ende: for (...                        
                    }// Ende: eBodyMainTableUserCommentHEAD

                } // Ende: if (...Header-Kontexte)
            }
        }
    }
}
