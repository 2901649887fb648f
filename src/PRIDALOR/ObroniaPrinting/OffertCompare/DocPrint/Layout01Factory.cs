/*
 * Builds the Aspose.Words cells, paragraphs and runs of one printed comparison layout. Width, tab
 * stops, borders, fonts and alignment are chosen from two values: an element context (header,
 * footer, or a kind of main-table row) and a column context (label, offer, or one of their
 * sub-columns). The constructor creates the first section. Init fills the nested MainTableCellWs
 * with the label and tab-stop widths and the number of offer columns that fit across the page, and
 * every width and tab-stop lookup here reads those values. Cells, paragraphs and runs are added in
 * that order. Each step maps this layout's contexts to the base factory's through FindBaseContext,
 * lets the base create the node, then applies layout-specific formatting. Offer widths also depend
 * on MaxOffertsPerGroup and on the user's option to maximize space per offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocGen;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{
    //
    // This class defines the "Positionspreisvergleich-Ausdruck" layout
    // 
    public class Layout01Factory : BaseLayoutFactory
    {
        /// <summary>
        /// Multiplier for the right border of label and offer columns, applied in
        /// FormatCellBorders; with a 0.1 mm line that edge becomes 0.26 mm while the other edges
        /// stay at 0.1 mm.
        /// </summary>
        private const double cFactorLineWBetweenOfferts = 2.6;
        /// <summary>
        /// Width table of this layout: Init fills it, and GetCellWidthPNTS, AddPara and the
        /// MaxOffertColsPerPageW property read it.
        /// </summary>
        private readonly MainTableCellWs d_mainTabCellWs = new MainTableCellWs();
        /// <summary>
        /// Line width in millimetres handed to the base AddCell for every cell this class creates.
        /// </summary>
        public readonly double cSingleLineWmm = 0.1;
       
        /// <summary>
        /// Starts at -1 until set through MaxOffertsPerGroup; ColOffPNTS uses it as the upper bound
        /// of offer columns when space per offer is maximized.
        /// </summary>
        private int d_maxOffertsPerGroup = -1;
        /// <summary>
        /// Keeps the document, builder, configuration, user options and filter information in base
        /// class fields, then creates the first section from the configured paper size and
        /// orientation, in that order, because the section setup reads d_config.
        /// </summary>
        public Layout01Factory(
            Aspose.Words.Document aDoc,
            DocumentBuilder aDocBld,
            InternalConfig config,
            UserPrintOptions pOpts,
            AppliedDataFilterInfo appliedDataFilter)
        {
            //
            d_aDoc = aDoc;
            // Stored before d_config and d_opts are read below, so the base section code has a
            // document and builder to work with.
            d_aDocBld = aDocBld;
            //
            d_config = config;
            d_opts = pOpts;
            d_appliedDataFilter = appliedDataFilter;
            //
            System.Boolean usesCustomSize = (d_config.d_customPaperKind == InternalConfig.CustomPageSizeKind.eInternal);
            // The custom height and width in points are always passed, but the custom-size flag is
            // true only when the configured custom paper kind is eInternal; any other kind passes
            // false.
            AddFirstSection(//
                d_config.d_papSize,
                d_config.d_papOrient,
                d_config.d_customPaperHpnts,
                d_config.d_customPaperWpnts,
                usesCustomSize);

        }
        //
        // Initalise the layout engine for this section
        //
        public override void Init(Aspose.Words.PageSetup secPgSetup)
        {
            // Order matters: InitMinLabelTextW sets the label column width that
            // RestAreaWForOffertsPNTS subtracts inside InitMaxNumOffPerPageW, so swapping the
            // calls would count offer columns against a label width not yet set for this font.
            InitMinLabelTextW(secPgSetup);
            InitMaxNumOffPerPageW(secPgSetup);
        }

        /// <summary>
        /// Sets up label and tab-stop widths from the body text font size. The font counts as
        /// narrow unless the user's font width kind is eRegular, and the double-width print option
        /// selects the wider label column.
        /// </summary>
        private void InitMinLabelTextW(Aspose.Words.PageSetup secPgSetup)
        {
            System.Boolean narrow = true;
            if (d_opts.d_FontWidthKind == UserPrintOptions.FontWidthKind.eRegular)
            {
                narrow = false;
            }
            // Passed as the posTextW60 flag, which switches to the wider label column, e.g. 128 mm
            // instead of 84 mm for a narrow font between 6 and 12 points.
            System.Boolean PosTextW60 = d_opts.d_printDoubleWidth;

            d_mainTabCellWs.SetupForFontSize(d_config.d_bodyTextFontSize, narrow, PosTextW60);
        }

        /// <summary>
        /// Counts the whole offer columns that fit beside the label column. The width left after
        /// the label is divided by a fixed per-offer width, chosen from the body number font size
        /// and the configured body font width kind.
        /// </summary>
        private void InitMaxNumOffPerPageW(Aspose.Words.PageSetup secPgSetup)
        {
            // Starting value only; both branches below overwrite it before it is stored.
            System.Int32 i = d_mainTabCellWs.IMaxOffertColsPerPageW;
            // Print area width minus the label column, in points; depends on the label width that
            // InitMinLabelTextW has just set.
            System.Double restWNeeded = d_mainTabCellWs.RestAreaWForOffertsPNTS(secPgSetup);
            // Reset to NaN so a size or width kind that matches no band below leaves no value from
            // an earlier section behind; number font sizes above 12 points fall in no band.
            d_mainTabCellWs.WNeededPerOffertPNTS = System.Double.NaN;
            // Up to 6 points: 120 pt per offer for a regular font, 90 pt for a narrow one.
            if (d_config.d_bodyNumberFontSize <= 6.0)
            {
                if (d_config.d_BodyFontWidthKind == InternalConfig.FontWidthKind.eRegular)
                {
                    d_mainTabCellWs.WNeededPerOffertPNTS = 120.0;
                }
                if (d_config.d_BodyFontWidthKind == InternalConfig.FontWidthKind.eNarrow)
                {
                    d_mainTabCellWs.WNeededPerOffertPNTS = 90.0;
                }
            }
            // Above 6 and up to 12 points the per-offer widths double, to 240 pt regular and 180
            // pt narrow.
            if ((6.0 < d_config.d_bodyNumberFontSize) &&
                (d_config.d_bodyNumberFontSize <= 12.0))
            {
                if (d_config.d_BodyFontWidthKind == InternalConfig.FontWidthKind.eRegular)
                {
                    d_mainTabCellWs.WNeededPerOffertPNTS = 240.0;
                }
                if (d_config.d_BodyFontWidthKind == InternalConfig.FontWidthKind.eNarrow)
                {
                    d_mainTabCellWs.WNeededPerOffertPNTS = 180.0;
                }
            }

            // When the remaining width is not larger than one offer's width, no offer column fits;
            // an exact match also gives 0, e.g. 180 pt left with 180 pt needed.
            if (restWNeeded <= d_mainTabCellWs.WNeededPerOffertPNTS)
            {
                i = 0;
            }
            else
            {
                // Whole columns only: with 500 pt left and 180 pt per offer, 500 / 180 = 2.78
                // truncates to 2.
                i = (System.Int32) System.Math.Truncate(restWNeeded / d_mainTabCellWs.WNeededPerOffertPNTS);
            }
            // Stored in the width table, where ColOffPNTS divides by it and MaxOffertColsPerPageW
            // reports it.
            d_mainTabCellWs.IMaxOffertColsPerPageW = i;
        }
        //
        //
        //
        public System.Int32 MaxOffertColsPerPageW
        {
            // Offer columns that fit across the page width as computed by the last Init; the width
            // table starts it at 1.
            get { return d_mainTabCellWs.IMaxOffertColsPerPageW;}
        }
        //
        public System.Int32 MaxOffertsPerGroup
        {
            // Read by every offer width calculation in GetCellWidthPNTS, both for whole offers and
            // for their sub-columns.
            get { return d_maxOffertsPerGroup; }
            set {d_maxOffertsPerGroup = value;}
        }
        //
        protected System.Double GetCellWidthPNTS(
            eLay01ElemContext eCtx, 
            eLay01ColumnContext eColCtx, 
            Aspose.Words.PageSetup secPgSetup, 
            System.Int32 curOffertGroupCount)
        {
            // Stays NaN for any element and column combination not handled below, such as the
            // footer, the legend header row, or a header-grid column inside a body element.
            System.Double theWidthPNTS = System.Double.NaN;
            eElemContext eBaseElemCtx;
            eColumnContext eBaseColCtx;
            // Mapped contexts are needed for the document header hand-over and for the label
            // widths, which the width table looks up by base element context; for
            // eSecHeaderPartSEC and the user comment contexts that base element context is
            // eNotSet.
            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);
            //
            // handover to base class
            switch (eCtx)
            {
                case eLay01ElemContext.eSecHeaderPartDOC:
                    {
                        // Document header cells take their width from the base factory, keyed by
                        // the mapped header-grid column.
                        theWidthPNTS = GetCellWidthPNTS(eElemContext.eSecHeaderPartDOC, eBaseColCtx, secPgSetup);
                        break;
                    }
                // The section header and all main-table contexts except the legend header share
                // one set of column widths.
                case eLay01ElemContext.eSecHeaderPartSEC:
                case eLay01ElemContext.eBodyMainTableKondHEAD:
                case eLay01ElemContext.eBodyMainTablePosHEAD:
                case eLay01ElemContext.eBodyMainTableAddressHEAD:
                case eLay01ElemContext.eBodyMainTableUserCommentHEAD:
                case eLay01ElemContext.eBodyMainTableAddress:
                case eLay01ElemContext.eBodyMainTablePos:
                case eLay01ElemContext.eBodyMainTableKond:
                case eLay01ElemContext.eBodyMainTableUserComment:
                case eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                    {
                        switch (eColCtx)
                        {
                            case eLay01ColumnContext.eFullSize:
                                {
                                    // Full-row width: the label column plus one offer column per
                                    // offer in the current group, as traced in AllColsFullSize.
                                    theWidthPNTS = d_mainTabCellWs.AllColsFullSize(secPgSetup, curOffertGroupCount, MaxOffertsPerGroup, d_opts.d_maximizeSpacePerOffertIf);
                                    break;
                                }
                            case eLay01ColumnContext.eLabel:
                                {
                                    // Label widths are kept in millimetres and converted to points
                                    // here, while the offer widths further down already come back
                                    // in points.
                                    theWidthPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(d_mainTabCellWs.ColLabelMM(eBaseElemCtx));
                                    break;
                                }
                            case eLay01ColumnContext.eLabelPosNum:
                                {
                                    // Position number width, which together with the position text
                                    // sub-column fills the label column.
                                    theWidthPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelPosNumMM(eBaseElemCtx));
                                    break;
                                }
                            case eLay01ColumnContext.eLabelPosText:
                                {
                                    theWidthPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelTextMM(eBaseElemCtx));
                                    break;
                                }
                            case eLay01ColumnContext.eLabelKondID:
                                {
                                    theWidthPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelKondIdMM(eBaseElemCtx));
                                    break;
                                }
                            case eLay01ColumnContext.eLabelKondStufe:
                                {
                                    theWidthPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelKondStufeMM(eBaseElemCtx));
                                    break;
                                }
                            case eLay01ColumnContext.eLabelKondName:
                                {
                                    theWidthPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelKondNameMM(eBaseElemCtx));
                                    break;
                                }
                            case eLay01ColumnContext.eOfferte:
                                {
                                    // Offer widths divide the space beside the label column among
                                    // the offer columns; the three sub-columns below take fixed
                                    // shares of 36, 28 and 36 percent of it.
                                    theWidthPNTS = d_mainTabCellWs.ColOffPNTS(secPgSetup, MaxOffertsPerGroup, d_opts.d_maximizeSpacePerOffertIf);
                                    break;
                                }
                            case eLay01ColumnContext.eOfferteCol01:
                                {
                                    // Same offer width as above scaled by the sub-column share;
                                    // each call recomputes the full offer width.
                                    theWidthPNTS = d_mainTabCellWs.OffSubCol01PNTS(secPgSetup, MaxOffertsPerGroup, d_opts.d_maximizeSpacePerOffertIf);
                                    break;
                                }
                            case eLay01ColumnContext.eOfferteCol02:
                                {
                                    theWidthPNTS = d_mainTabCellWs.OffSubCol02PNTS(secPgSetup, MaxOffertsPerGroup, d_opts.d_maximizeSpacePerOffertIf);
                                    break;
                                }
                            case eLay01ColumnContext.eOfferteCol03:
                                {
                                    theWidthPNTS = d_mainTabCellWs.OffSubCol03PNTS(secPgSetup, MaxOffertsPerGroup, d_opts.d_maximizeSpacePerOffertIf);
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                default:
                    break;
            }
            return theWidthPNTS;
        }
        //
        //
        //
        public Aspose.Words.Tables.Cell AddCell(
            eLay01ElemContext eCtx,
            Row trgRow,
            eLay01ColumnContext eColCtx,
            Aspose.Words.PageSetup secPgSetup,
            System.Int32 curOffertGroupCount,
            System.Boolean applyDefaultBorders)
        {
            // Top alignment unless the offer sub-columns of a position row are being added, which
            // are bottom-aligned.
            CellVerticalAlignment vertAlignment = CellVerticalAlignment.Top;
            if (eCtx == eLay01ElemContext.eBodyMainTablePos)
            {
                if ((eColCtx == eLay01ColumnContext.eOfferteCol01) ||
                    (eColCtx == eLay01ColumnContext.eOfferteCol02) ||
                        (eColCtx == eLay01ColumnContext.eOfferteCol03))
                {
                    vertAlignment = CellVerticalAlignment.Bottom;
                }
            }
            // May be NaN for an unhandled context pair; it is passed to the base unchanged.
            System.Double theWidthPNTS = GetCellWidthPNTS(eCtx, eColCtx, secPgSetup, curOffertGroupCount);
            System.Boolean lastInRw = false;
            // Only the left column of the first document header row is flagged to the base as the
            // last cell in its row.
            if (eCtx == eLay01ElemContext.eSecHeaderPartDOC)
            {
                if (eColCtx == eLay01ColumnContext.eHeaderRw1ColL)
                {
                    lastInRw = true;
                }
            }
            // The base builds the cell with the single line width, applying default borders only
            // when the caller asked for them.
            Cell theCell = base.AddCell(trgRow, theWidthPNTS, vertAlignment, applyDefaultBorders, cSingleLineWmm, lastInRw);
            return theCell;
        }
        //
        public Aspose.Words.Tables.Cell AddCell(
            eLay01ElemContext eCtx,
            Row trgRow,
            eLay01ColumnContext eColCtx,
            Aspose.Words.PageSetup secPgSetup,
            System.Int32 curOffertGroupCount,
            LineStyle lnStyle, Double lineWidthMM, Color col)
        {
            // Default borders are switched off here because the borders below are chosen by
            // context instead.
            Cell trgCell = AddCell(eCtx, trgRow, eColCtx, secPgSetup, curOffertGroupCount, false);
            eElemContext eBaseElemCtx;
            eColumnContext eBaseColCtx;
            // Mapped contexts decide which border rules apply and which header column the base
            // rules receive.
            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);
            //
            if (eBaseElemCtx == eElemContext.eSecHeaderPartDOC)
            {
                // Document header cells use the base factory's header border rules, keyed by the
                // mapped header-grid column.
                FormatSecHeaderPartDocCellBorders(trgCell, eBaseColCtx, lnStyle, lineWidthMM, col);
            }
            else
            {
                // All other cells use this layout's rules in FormatCellBorders, which work on the
                // unmapped contexts.
                FormatCellBorders(eCtx, trgCell, eColCtx, lnStyle, lineWidthMM, col);
            }
            return trgCell;
        }
        /// <summary>
        /// Boxes a cell with the given style, width and colour and thickens the right edge of
        /// certain columns; legend cells, header or body, get no borders at all.
        /// </summary>
        protected void FormatCellBorders(eLay01ElemContext eCtx, Cell theCell, eLay01ColumnContext eColCtx, LineStyle lnStyle, Double lineWidthMM, Color col)
        {
            // eBodyMainTableLegendeLowHighKeyMarker(HEAD) cells are not boxed at all
            switch (eCtx)
            {
                case eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarkerHEAD:
                case eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                    {
                        break;
                    }
                default:
                    {
                        // Uniform borders first; the right edge is overwritten afterwards, so this
                        // call must stay before the override or it would reset the thicker edge.
                        PRIDALOR.ObroniaPrinting.DocPrint.ATools.AddBorders(theCell, lnStyle, lineWidthMM, col);

                        switch (eColCtx)
                        {
                            // These columns get a right edge 2.6 times the given width: 0.1 mm
                            // becomes 0.26 mm, about 0.74 pt.
                            case eLay01ColumnContext.eLabel:
                            case eLay01ColumnContext.eLabelPosText:
                            case eLay01ColumnContext.eLabelKondName:
                            case eLay01ColumnContext.eOfferte:
                            case eLay01ColumnContext.eOfferteCol03:
                                {
                                    BorderCollection border = theCell.CellFormat.Borders;
                                    // Aspose border widths are in points, so the scaled millimetre
                                    // width is converted before it is assigned.
                                    border.Right.LineWidth = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                        lineWidthMM*cFactorLineWBetweenOfferts);
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }
            }
        }
        //
        //
        //
        public Aspose.Words.Paragraph AddPara(
            eLay01ElemContext eCtx,
            Cell trgCell,
            eLay01ColumnContext eColCtx,
            eFormatContext eFmtCtx)
        {
            // The base factory creates the paragraph with the mapped contexts; the switch below
            // only adds alignment and tab stops on top of that.
            eElemContext eBaseElemCtx;
            eColumnContext eBaseColCtx;
            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);
            Paragraph newPara = base.AddPara(
                eBaseElemCtx,
                trgCell,
                eBaseColCtx,
                eFmtCtx);

            // Tab stop position in points, reused for every tab stop added in the cases below.
            double leftIntentPNTS;
            switch (eCtx)
            {
                // Heading rows: only the three offer sub-columns change, and only for amounts and
                // percentages, which become right-aligned like the body rows beneath.
                case eLay01ElemContext.eBodyMainTableKondHEAD:
                case eLay01ElemContext.eBodyMainTablePosHEAD:
                case eLay01ElemContext.eBodyMainTableAddressHEAD:
                case eLay01ElemContext.eBodyMainTableUserCommentHEAD:
                    {
                        switch (eColCtx)
                        {
                            // Label and whole-offer heading paragraphs keep the base formatting.
                            case eLay01ColumnContext.eLabel:
                            case eLay01ColumnContext.eOfferte:
                            case eLay01ColumnContext.eLabelPosNum:
                            case eLay01ColumnContext.eLabelPosText:
                            case eLay01ColumnContext.eLabelKondName:
                            case eLay01ColumnContext.eLabelKondStufe:
                            case eLay01ColumnContext.eLabelKondID:
                                {
                                    break;
                                }
                            case eLay01ColumnContext.eOfferteCol01:
                            case eLay01ColumnContext.eOfferteCol02:
                            case eLay01ColumnContext.eOfferteCol03:
                                {
                                    switch (eFmtCtx)
                                    {
                                        case eFormatContext.eNotSet:
                                            {
                                                break;
                                            }
                                        case eFormatContext.eBetrag:
                                        case eFormatContext.eProzent:
                                            {
                                                // Right alignment for amount and percentage
                                                // headings; eNotSet and other format contexts stay
                                                // as the base set them.
                                                newPara.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                                break;
                                            }
                                        default:
                                            break;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                // Body rows: tab stops for amounts and position texts, right alignment for numbers
                // in offer sub-columns.
                case eLay01ElemContext.eBodyMainTableKond:
                case eLay01ElemContext.eBodyMainTablePos:
                case eLay01ElemContext.eBodyMainTableAddress:
                case eLay01ElemContext.eBodyMainTableUserComment:
                case eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                    {
                        switch (eColCtx)
                        {
                            // Label column paragraphs in body rows keep the base formatting.
                            case eLay01ColumnContext.eLabel:
                                {
                                    break;
                                }
                            case eLay01ColumnContext.eOfferte:
                                {
                                    switch (eFmtCtx)
                                    {
                                        case eFormatContext.eNotSet:
                                            {
                                                break;
                                            }
                                        case eFormatContext.eBetrag:
                                            {
                                                // Amounts in a whole offer column get a single left
                                                // tab stop at 10 mm, the same for every font size.
                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(10.0);
                                                newPara.ParagraphFormat.TabStops.Add(new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Left, TabLeader.None));
                                                break;
                                            }
                                        default:
                                            break;
                                    }
                                    break;
                                }
                            case eLay01ColumnContext.eLabelPosNum:
                                {
                                    // Position number paragraphs get one left tab stop taken from
                                    // the width table for the mapped element context.
                                    leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelPosNumLeftTabStop01MM(eBaseElemCtx));
                                    newPara.ParagraphFormat.TabStops.Add(new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Left, TabLeader.None));
                                    break;
                                }
                            case eLay01ColumnContext.eLabelPosText:
                                {
                                    double keepTextW = d_mainTabCellWs.SubColLabelTextMM(eBaseElemCtx);
                                    switch (eFmtCtx)
                                    {
                                        // First data line of the position text: two left tab stops
                                        // from the width table, then a right-aligned one 1 mm
                                        // inside the text sub-column, e.g. at 51 mm for a 52 mm
                                        // text width.
                                        case eFormatContext.eTmgDataPart01:
                                            {
                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                                    d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln01KA));
                                                // Tab stops are added in ascending position from
                                                // left to right; the last one is right-aligned so
                                                // the closing value ends at that stop.
                                                newPara.ParagraphFormat.TabStops.Add(
                                                    new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Left, TabLeader.None));

                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                                    d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln01OGLPSL));
                                                newPara.ParagraphFormat.TabStops.Add(
                                                    new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Left, TabLeader.None));

                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                                    d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln01EA));
                                                newPara.ParagraphFormat.TabStops.Add(
                                                    new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Right, TabLeader.None));
                                                break;
                                            }
                                        // Second data line: three left tab stops from the width
                                        // table and a right-aligned one at the same 1 mm-inside
                                        // position as the first line.
                                        case eFormatContext.eTmgDataPart02:
                                            {
                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                                    d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02Prefix));
                                                newPara.ParagraphFormat.TabStops.Add(
                                                    new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Left, TabLeader.None));

                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                                    d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02ETYP));
                                                newPara.ParagraphFormat.TabStops.Add(
                                                    new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Left, TabLeader.None));

                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                                    d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02VARGRP));
                                                newPara.ParagraphFormat.TabStops.Add(
                                                    new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Left, TabLeader.None));

                                                leftIntentPNTS = Aspose.Words.ConvertUtil.MillimeterToPoint(
                                                    d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02PREISRELVB));
                                                // Right-aligned stop at the end of the text
                                                // sub-column, shared with the first line's last
                                                // stop.
                                                newPara.ParagraphFormat.TabStops.Add(
                                                    new Aspose.Words.TabStop(leftIntentPNTS, TabAlignment.Right, TabLeader.None));

                                                break;
                                            }
                                        default:
                                            break;
                                    }
                                    break;
                                }
                            // Condition sub-columns keep the base formatting.
                            case eLay01ColumnContext.eLabelKondName:
                                {
                                    break;
                                }
                            case eLay01ColumnContext.eLabelKondStufe:
                                {
                                    break;
                                }
                            case eLay01ColumnContext.eLabelKondID:
                                {
                                    break;
                                }
                            // Amounts and percentages in offer sub-columns are right-aligned, the
                            // same as in the heading rows.
                            case eLay01ColumnContext.eOfferteCol01:
                            case eLay01ColumnContext.eOfferteCol02:
                            case eLay01ColumnContext.eOfferteCol03:
                                {
                                    switch (eFmtCtx)
                                    {
                                        case eFormatContext.eNotSet:
                                            {
                                                break;
                                            }
                                        case eFormatContext.eBetrag:
                                        case eFormatContext.eProzent:
                                            {
                                                newPara.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                                break;
                                            }
                                        default:
                                            break;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                // Section header and footer paragraphs keep the base formatting; the document
                // header falls to the default case with the same result.
                case eLay01ElemContext.eSecHeaderPartSEC:
                case eLay01ElemContext.eSecFooter:
                    {
                        break;
                    }
                default:
                    break;
            }
            return newPara;
        }
        //
        //
        //
        public Aspose.Words.Run AddRun(
            System.String sRawText,
            eLay01ElemContext eCtx,
            Aspose.Words.Paragraph trgPara,
            eLay01ColumnContext eColCtx,
            eFormatContext eFmtCtx,
            System.Boolean forceBold,
            Color forceFontCol,
            Color forceBkgCol,
            Double forceFontSize = -1,
            System.Boolean forceUnderline = false)
        {
            // The base creates the run from the raw text and format context; FormatRun then sets
            // the font, with -1 and Color.Empty meaning no override.
            Run newRw = base.AddRun(sRawText, trgPara, eFmtCtx);
            FormatRun(newRw, eCtx, eColCtx, eFmtCtx, forceBold, forceFontCol, forceBkgCol, forceFontSize, forceUnderline);
            return newRw;
        }
        //
        public Aspose.Words.Run AddRun(
            System.String sT,
            eLay01ElemContext eCtx,
            Aspose.Words.Paragraph trgPara,
            eLay01ColumnContext eColCtx,
            eFormatContext eFmtCtx,
            System.Boolean ignoreEmptyString,
            System.Boolean applyEmptyCellHeightWorkaround,
            
            System.Boolean forceBold,
            Color forceFontCol,
            Color forceBkgCol,
            Double forceFontSize,
            System.Boolean forceUnderline
            )
        {
            // Stays null, and the paragraph is left untouched, when the text is null or when it is
            // empty and empty strings are to be ignored.
            Run newRw = null;
            if (sT != null)
            {
                // Empty text is still added as a run whenever ignoreEmptyString is false.
                if ((sT != String.Empty) || (ignoreEmptyString == false))
                {
                    newRw = AddRun(sT, eCtx, trgPara, eColCtx, eFmtCtx, forceBold, forceFontCol, forceBkgCol, forceFontSize, forceUnderline);
                    if (applyEmptyCellHeightWorkaround)
                    {
                        // A whitespace-only run, with the workaround requested, sets the paragraph
                        // line spacing to the small body font size; two spaces qualify, while "x"
                        // or text with any visible character leaves the spacing alone.
                        if (sT.Trim() == String.Empty)
                        {
                            trgPara.ParagraphFormat.LineSpacing = InternalConfig.BodyTextFontSizeSmall;
                        }
                    }
                }
            }
            return newRw;
        }
        //
        //
        //
        private void FormatRun(
            Run r1,
            eLay01ElemContext eCtx,
            eLay01ColumnContext eColCtx,
            eFormatContext eFmtCtx,
            System.Boolean forceBold,
            Color forceFontCol,
            Color forceBkgCol,
            Double forceFontSize,
            System.Boolean forceUnderline)
        {
            // Context formatting comes first and the forced attributes after it, so a forced bold,
            // colour, size or underline always wins over the context defaults.
            switch (eCtx)
            {
                // In both header parts, position and offer sub-columns use the header font at the
                // minimum header size; every other header column uses the configured header size.
                case eLay01ElemContext.eSecHeaderPartDOC:
                case eLay01ElemContext.eSecHeaderPartSEC:
                    {
                        if ((eColCtx == eLay01ColumnContext.eLabelPosNum) ||
                            (eColCtx == eLay01ColumnContext.eLabelPosText) ||
                            (eColCtx == eLay01ColumnContext.eOfferteCol01) ||
                            (eColCtx == eLay01ColumnContext.eOfferteCol02) ||
                            (eColCtx == eLay01ColumnContext.eOfferteCol03))
                        {
                            r1.Font.Name = d_config.d_HdFontName;
                            r1.Font.Size = InternalConfig.HeaderTextFontSizeMin;
                        }
                        else
                        {
                            r1.Font.Name = d_config.d_HdFontName;
                            r1.Font.Size = d_config.d_HdFontSize;
                        }
                        break;
                    }
                // Footer runs take font name and size from the footer configuration.
                case eLay01ElemContext.eSecFooter:
                    {
                        r1.Font.Name = d_config.d_FtFontName;
                        r1.Font.Size = d_config.d_FtFontSize;
                        break;
                    }
                case eLay01ElemContext.eBodyMainTableKondHEAD:
                case eLay01ElemContext.eBodyMainTablePosHEAD:
                case eLay01ElemContext.eBodyMainTableAddressHEAD:
                case eLay01ElemContext.eBodyMainTableUserCommentHEAD:
                case eLay01ElemContext.eBodyMainTableKond:
                case eLay01ElemContext.eBodyMainTablePos:
                case eLay01ElemContext.eBodyMainTableAddress:
                case eLay01ElemContext.eBodyMainTableUserComment:
                case eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarkerHEAD:
                case eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                    {
                        // User comment rows set the body font only in the label and whole-offer
                        // columns; other columns there keep the base font name. Every other body
                        // context sets the body font unconditionally.
                        if (eCtx == eLay01ElemContext.eBodyMainTableUserComment)
                        {
                            if (eColCtx == eLay01ColumnContext.eLabel)
                            {
                                r1.Font.Name = d_config.d_BodyFontName;
                            }
                            if (eColCtx == eLay01ColumnContext.eOfferte)
                            {
                                r1.Font.Name = d_config.d_BodyFontName;
                            }
                        }
                        else
                        {
                            r1.Font.Name = d_config.d_BodyFontName;
                        }
                        // Amounts and percentages use the number font size; plain text and both
                        // data-line parts use the text size. Other format contexts keep the base
                        // size.
                        switch (eFmtCtx)
                        {
                            case eFormatContext.eNotSet:
                                {
                                    r1.Font.Size = d_config.d_bodyTextFontSize;
                                    break;
                                }
                            case eFormatContext.eBetrag:
                            case eFormatContext.eProzent:
                                {
                                    r1.Font.Size = d_config.d_bodyNumberFontSize;
                                    break;
                                }
                            case eFormatContext.eTmgDataPart01:
                            case eFormatContext.eTmgDataPart02:
                                {
                                    r1.Font.Size = d_config.d_bodyTextFontSize;
                                    break;
                                }
                            default:
                                break;
                        }
                        break;
                    }
                default:
                    break;
            }
            // The forced attributes only ever add formatting; false, Color.Empty or a non-positive
            // size leaves the run as formatted above.
            if (forceBold)
            {
                r1.Font.Bold = true;
            }
            // Color.Empty means no override, which is what AddNewLine passes.
            if (forceFontCol.IsEmpty == false)
            {
                r1.Font.Color = forceFontCol;
            }
            if (forceBkgCol.IsEmpty == false)
            {
                r1.Font.Shading.BackgroundPatternColor = forceBkgCol;
            }
            // Only positive sizes apply; the default -1 and also 0 keep the size set above.
            if (forceFontSize > 0)
            {
                r1.Font.Size = forceFontSize;
            }
            if (forceUnderline)
            {
                r1.Font.Underline = Aspose.Words.Underline.Single;
            }

        }
        //
        //
        //
        public void FormatAsMissingDataRun(Layout01Factory.eLay01ElemContext eCtx,
            Layout01Factory.eLay01ColumnContext eColCtx,
            Cell subCell,
            Paragraph subPara,
            Run subRun,
            System.Boolean applyBorder,
            LineStyle lnStyle,
            Double lineWidthMM,
            Color col)
        {
            // Mapped contexts are needed because the border step and the missing-data step both go
            // to the base factory.
            eElemContext eBaseElemCtx;
            eColumnContext eBaseColCtx;
            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);
            if (applyBorder)
            {
                // Borders are drawn through the base rules only when applyBorder is set.
                base.FormatCellBorders(subCell, eBaseElemCtx, eBaseColCtx, lnStyle, lineWidthMM, col);
            }
            // The base then formats the cell, paragraph and run as missing data, whether or not a
            // border was drawn.
            base.FormatAsMissingData(subCell, subPara, subRun);
        }
        //
        public System.Collections.Generic.List<Aspose.Words.Run> AddRunList(
            System.Collections.Generic.List<TextLineFmt> sTFmtList,
            eLay01ElemContext eCtx,
            Aspose.Words.Paragraph trgPara,
            eLay01ColumnContext eColCtx,
            eFormatContext eFmtCtx,
            System.Boolean ignoreEmptyStrings)
        {
            // Collects the created runs in document order, newline runs included; a null list
            // gives an empty list and adds nothing to the paragraph.
            System.Collections.Generic.List<Aspose.Words.Run> retVal = new System.Collections.Generic.List<Run>();
            System.Int32 cTxtLns = 0;
            int cNewLns = 0;
            int hwmLNCount = 0;
            if (sTFmtList != null)
            {
                foreach (TextLineFmt tFmt in sTFmtList)
                {
                    hwmLNCount++;
                    // Null entries and entries with null text are skipped without adding anything.
                    if (tFmt != null)
                    {
                        if (tFmt.d_sT != null)
                        {
                            System.Boolean addLn = true;
                            // Empty strings are dropped only when ignoreEmptyStrings is set; e.g.
                            // A with a newline, then an empty entry, then B, with the flag set,
                            // yields the runs A, newline, B.
                            if ((ignoreEmptyStrings == true) && (tFmt.d_sT == String.Empty))
                            {
                                addLn = false;
                            }
                            if (addLn == true)
                            {
                                // Each entry's own bold, font colour, background colour, size and
                                // underline are passed as the forced attributes, so they override
                                // the context formatting.
                                Run tFmtLine = this.AddRun(
                                    tFmt.d_sT,
                                    eCtx,
                                    trgPara,
                                    eColCtx,
                                    eFmtCtx,
                                    tFmt.d_setBold,
                                    tFmt.d_fontCol,
                                    tFmt.d_backCol,
                                    tFmt.IFontSize,
                                    tFmt.SetUnderLine);
                                retVal.Add(tFmtLine);
                                // The line break run follows its text run, gets the same context
                                // formatting, and is not added for skipped entries.
                                if (tFmt.d_addNewLine == true)
                                {
                                    Run newLine = this.AddNewLine(trgPara, eCtx, eColCtx, eFmtCtx);
                                    cNewLns++;
                                    retVal.Add(newLine);
                                }
                                cTxtLns++;
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        //
        //
        //
        public Aspose.Words.Run AddNewLine(Paragraph trgPara,
            eLay01ElemContext eCtx,
            eLay01ColumnContext eColCtx,
            eFormatContext eFmtCtx)
        {
            // The base creates the line break run; it is then formatted like the surrounding text
            // with no forced attributes, so the break keeps the line height of that context.
            Run newLine = this.AddNewLine(trgPara, eFmtCtx);
            FormatRun(newLine, eCtx, eColCtx, eFmtCtx, false, System.Drawing.Color.Empty, System.Drawing.Color.Empty, -1, false);
            return newLine;
        }
        //
        //
        //
        public static void FindBaseContext(Layout01Factory.eLay01ElemContext eCtx01, Layout01Factory.eLay01ColumnContext colCtx01,
            out eElemContext eBaseElemCtx, out eColumnContext eBaseColCtx)
        {
            // Both outputs start as eNotSet, so any context not matched below comes back as
            // eNotSet.
            eBaseElemCtx = eElemContext.eNotSet;
            eBaseColCtx = eColumnContext.eNotSet;
            // Element mapping: the document header, address, position, condition and legend rows
            // have a counterpart here; the section header, footer, user comment rows and legend
            // header stay eNotSet.
            switch (eCtx01)
            {
                case eLay01ElemContext.eSecHeaderPartDOC:
                    {
                        eBaseElemCtx = eElemContext.eSecHeaderPartDOC;
                        // Header-grid columns map only inside the document header; any other
                        // column there is first set to eNotSet and may still be replaced by the
                        // column switch below.
                        switch (colCtx01)
                        {
                            case eLay01ColumnContext.eHeaderRw1ColL:
                                {
                                    eBaseColCtx = eColumnContext.eHeaderRw1ColL;
                                    break;
                                }
                            case eLay01ColumnContext.eHeaderRw1ColM:
                                {
                                    eBaseColCtx = eColumnContext.eHeaderRw1ColM;
                                    break;
                                }
                            case eLay01ColumnContext.eHeaderRw1ColRData:
                                {
                                    eBaseColCtx = eColumnContext.eHeaderRw1ColRData;
                                    break;
                                }
                            case eLay01ColumnContext.eHeaderRw1ColRLabel:
                                {
                                    eBaseColCtx = eColumnContext.eHeaderRw1ColRLabel;
                                    break;
                                }
                            case eLay01ColumnContext.eHeaderRw2ColL:
                                {
                                    eBaseColCtx = eColumnContext.eHeaderRw2ColL;
                                    break;
                                }
                            case eLay01ColumnContext.eHeaderRw2ColR:
                                {
                                    eBaseColCtx = eColumnContext.eHeaderRw2ColR;
                                    break;
                                }
                            default:
                                {
                                    eBaseColCtx = eColumnContext.eNotSet;
                                    break;
                                }
                        }
                        break;
                    }
                case eLay01ElemContext.eBodyMainTableAddressHEAD:
                    {
                        eBaseElemCtx = eElemContext.eBodyMainTableAddressHEAD;
                        break;
                    }
                case eLay01ElemContext.eBodyMainTableAddress:
                    {
                        eBaseElemCtx = eElemContext.eBodyMainTableAddress;
                        break;
                    }
                case eLay01ElemContext.eBodyMainTablePosHEAD:
                    {
                        eBaseElemCtx = eElemContext.eBodyMainTablePosHEAD;
                        break;
                    }
                case eLay01ElemContext.eBodyMainTablePos:
                    {
                        eBaseElemCtx = eElemContext.eBodyMainTablePos;
                        break;
                    }
                case eLay01ElemContext.eBodyMainTableKondHEAD:
                    {
                        eBaseElemCtx = eElemContext.eBodyMainTableKondHEAD;
                        break;
                    }
                case eLay01ElemContext.eBodyMainTableKond:
                    {
                        eBaseElemCtx = eElemContext.eBodyMainTableKond;
                        break;
                    }
                case eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                    {
                        eBaseElemCtx = eElemContext.eBodyMainTableLegendeLowHighKeyMarker;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            // Runs for every element context: full size, label, position number and position text
            // map one to one and override the header result. Offer and condition columns end as
            // eNotSet, and header-grid columns keep what the document header branch set.
            switch (colCtx01)
            {
                case eLay01ColumnContext.eFullSize:
                    {
                        eBaseColCtx = eColumnContext.eFullSize;
                        break;
                    }
                case eLay01ColumnContext.eLabel:
                    {
                        eBaseColCtx = eColumnContext.eLabel;
                        break;
                    }
                case eLay01ColumnContext.eLabelPosNum:
                    {
                        eBaseColCtx = eColumnContext.eLabelPosNum;
                        break;
                    }
                case eLay01ColumnContext.eLabelPosText:
                    {
                        eBaseColCtx = eColumnContext.eLabelPosText;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        //
        public static void FindDerivedContext(eElemContext eBaseElemCtx,
            out eLay01ElemContext drvCtx01)
        {
            // Reverse of the element part of FindBaseContext; it also covers the section header,
            // footer and user comment rows, and any base context not listed gives eNotSet.
            drvCtx01 = eLay01ElemContext.eNotSet;
            switch (eBaseElemCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                    {
                        drvCtx01 = eLay01ElemContext.eSecHeaderPartDOC;
                        break;
                    }
                case eElemContext.eSecHeaderPartSEC:
                    {
                        drvCtx01 = eLay01ElemContext.eSecHeaderPartSEC;
                        break;
                    }
                case eElemContext.eSecFooter:
                    {
                        drvCtx01 = eLay01ElemContext.eSecFooter;
                        break;
                    }
                case eElemContext.eBodyMainTableAddressHEAD:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTableAddressHEAD;
                        break;
                    }
                case eElemContext.eBodyMainTableAddress:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTableAddress;
                        break;
                    }
                case eElemContext.eBodyMainTablePosHEAD:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTablePosHEAD;
                        break;
                    }
                case eElemContext.eBodyMainTablePos:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTablePos;
                        break;
                    }
                case eElemContext.eBodyMainTableKondHEAD:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTableKondHEAD;
                        break;
                    }
                case eElemContext.eBodyMainTableKond:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTableKond;
                        break;
                    }
                case eElemContext.eBodyMainTableUserCommentHEAD:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTableUserCommentHEAD;
                        break;
                    }
                case eElemContext.eBodyMainTableUserComment:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTableUserComment;
                        break;
                    }
                case eElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                    {
                        drvCtx01 = eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarker;
                        break;
                    }
                default:
                    break;
            }
        }
        //
        //
        //
        public class MainTableCellWs : MainTableCellWsBase
        {
            /// <summary>
            /// Points one offer column needs, set by InitMaxNumOffPerPageW from the body number
            /// font; NaN when no font band matched.
            /// </summary>
            public double WNeededPerOffertPNTS
            {
                get { return d_wNeededPerOffertPNTS; }
                set { d_wNeededPerOffertPNTS = value; }
            }
            /// <summary>
            /// Offer columns that fit beside the label column; ColOffPNTS divides the remaining
            /// width by it.
            /// </summary>
            public System.Int32 IMaxOffertColsPerPageW
            {
                get { return d_iMaxOffertColsPerPageW; }
                set { d_iMaxOffertColsPerPageW = value; }
            }
            /// <summary>
            /// Tab stop positions in millimetres for the two data lines of the position text; -1
            /// until SetupWidthMM assigns the ones SubColLabelTextTabStopMM serves.
            /// </summary>
            private double d_subColPosTextTabStopMM_Ln01Prefix = -1;
            private double d_subColPosTextTabStopMM_Ln01KA = -1;
            private double d_subColPosTextTabStopMM_Ln01OGLPSL = -1;
            private double d_subColPosTextTabStopMM_Ln01EA = -1;
            private double d_subColPosTextTabStopMM_Ln01Postfix = -1;
            //
            private double d_subColPosTextTabStopMM_Ln02Prefix = -1;
            private double d_subColPosTextTabStopMM_Ln02ETYP = -1;
            private double d_subColPosTextTabStopMM_Ln02VARGRP = -1;
            private double d_subColPosTextTabStopMM_Ln02PREISRELVB = -1;
            private double d_subColPosTextTabStopMM_Ln02Postfix = -1;
            //
            private double d_wNeededPerOffertPNTS = double.NaN;
            private System.Int32 d_iMaxOffertColsPerPageW = 1;
            //
            //
            public MainTableCellWs()
            {
            }
            /// <summary>
            /// Derives the label column width and the tab stops in millimetres from the font size
            /// band, the narrow or regular font, and the wide label option, then stores them
            /// through SetupWidthMM. The two right-aligned stops are not in the table; they sit 1
            /// mm inside the text sub-column, which is the label width minus the position number
            /// width.
            /// </summary>
            public void SetupForFontSize(System.Double iFontSize, System.Boolean fontNarrow, System.Boolean posTextW60)
            {
                // The base is set up for the same font first; the layout values below are stored
                // after it.
                base.InitForFontSize(iFontSize, fontNarrow);

                double colLabel = double.NaN;

                double subColPosNum = double.NaN;
                double subColPosTextTabStop_Ln01KA = double.NaN;
                double subColPosTextTabStop_Ln01OGLPSL = double.NaN;
                double subColPosTextTabStop_Ln01EA = double.NaN;

                double subColPosTextTabStop_Ln02Prefix = double.NaN;
                double subColPosTextTabStop_Ln02ETYP = double.NaN;
                double subColPosTextTabStop_Ln02VARGRP = double.NaN;
                double subColPosTextTabStop_Ln02PREISRELVB = double.NaN;

                // Up to 6 points the position number sub-column is 18 mm; regular fonts get wider
                // tab stops and label columns than narrow ones, e.g. a 58 mm label instead of 52
                // mm.
                if (iFontSize <= 6.0)
                {
                    subColPosNum = 18;
                    if (fontNarrow)
                    {
                        subColPosTextTabStop_Ln01KA = 8;
                        subColPosTextTabStop_Ln01OGLPSL = 24;
                        subColPosTextTabStop_Ln02Prefix = 2.0;
                        subColPosTextTabStop_Ln02ETYP = 10.0;
                        subColPosTextTabStop_Ln02VARGRP = 19.5;
                        if (posTextW60)
                        {
                            colLabel = 76;
                        }
                        else
                        {
                            colLabel = 52;
                        }
                    }
                    else
                    {
                        subColPosTextTabStop_Ln01KA = 9.0;
                        subColPosTextTabStop_Ln01OGLPSL = 28;
                        subColPosTextTabStop_Ln02Prefix = 1.6;
                        subColPosTextTabStop_Ln02ETYP = 11.4;
                        subColPosTextTabStop_Ln02VARGRP = 23.2;
                        //
                        if (posTextW60)
                        {
                            colLabel = 88;
                        }
                        else
                        {
                            colLabel = 58;
                        }
                    }
                }
                // Above 6 and up to 12 points the number sub-column is 32 mm. Sizes above 12
                // points match neither band and leave every value NaN.
                if ((6.0 < iFontSize) && (iFontSize <= 12.0))
                {
                    subColPosNum = 32;
                    if (fontNarrow)
                    {
                        subColPosTextTabStop_Ln01KA = 11.0;
                        subColPosTextTabStop_Ln01OGLPSL = 37.5;
                        subColPosTextTabStop_Ln02Prefix = 4.2;
                        subColPosTextTabStop_Ln02ETYP = 17.0;
                        subColPosTextTabStop_Ln02VARGRP = 31.3;
                        if (posTextW60)
                        {
                            colLabel = 128;
                        }
                        else
                        {
                            colLabel = 84;
                        }
                    }
                    else
                    {
                        subColPosTextTabStop_Ln01KA = 13.0;
                        subColPosTextTabStop_Ln01OGLPSL = 45.0;
                        subColPosTextTabStop_Ln02Prefix = 4.0;
                        subColPosTextTabStop_Ln02ETYP = 18.5;
                        subColPosTextTabStop_Ln02VARGRP = 36.2;
                        if (posTextW60)
                        {
                            colLabel = 144;
                        }
                        else
                        {
                            colLabel = 94;
                        }
                    }
                }
                // Example: a narrow 9-point font of normal width gives 84 - 32 = 52 mm of text and
                // both right stops at 51 mm; a regular 6-point font with the wide option gives 88
                // - 18 = 70 mm and 69 mm.
                double subColPosText = colLabel - subColPosNum;
                double subColPosTextRightTabStop = subColPosText - 1;
                // Both data lines end at the same right stop, so their closing values line up
                // vertically.
                subColPosTextTabStop_Ln01EA = subColPosTextRightTabStop;
                subColPosTextTabStop_Ln02PREISRELVB = subColPosTextRightTabStop;
                SetupWidthMM(colLabel,
                    subColPosNum,
                    subColPosTextTabStop_Ln01KA,
                    subColPosTextTabStop_Ln01OGLPSL,
                    subColPosTextTabStop_Ln01EA,
                    subColPosTextTabStop_Ln02Prefix,
                    subColPosTextTabStop_Ln02ETYP,
                    subColPosTextTabStop_Ln02VARGRP,
                    subColPosTextTabStop_Ln02PREISRELVB);
            }
            /// <summary>
            /// Copies the computed widths into the fields read by the width and tab-stop lookups;
            /// the label and position number widths go to base class fields.
            /// </summary>
            private void SetupWidthMM(double colLabel, double subColLabelPosNum,
                double subColPosTextTabStop_Ln01KA,
                double subColPosTextTabStop_Ln01OGLPSL,
                double subColPosTextTabStop_Ln01EA,
                double subColPosTextTabStop_Ln02Prefix,
                double subColPosTextTabStop_Ln02ETYP,
                double subColPosTextTabStop_Ln02VARGRP,
                double subColPosTextTabStop_Ln02PREISRELVB
                )
            {
                d_colLabelMM = colLabel;
                d_subColLabelPosNumMM = subColLabelPosNum;
                d_subColPosTextTabStopMM_Ln01KA = subColPosTextTabStop_Ln01KA;
                d_subColPosTextTabStopMM_Ln01OGLPSL = subColPosTextTabStop_Ln01OGLPSL;
                d_subColPosTextTabStopMM_Ln01EA = subColPosTextTabStop_Ln01EA;
                d_subColPosTextTabStopMM_Ln02Prefix = subColPosTextTabStop_Ln02Prefix;
                d_subColPosTextTabStopMM_Ln02ETYP = subColPosTextTabStop_Ln02ETYP;
                d_subColPosTextTabStopMM_Ln02VARGRP = subColPosTextTabStop_Ln02VARGRP;
                d_subColPosTextTabStopMM_Ln02PREISRELVB = subColPosTextTabStop_Ln02PREISRELVB;

            }
            //
            public double AllColsFullSize(Aspose.Words.PageSetup secPgSetup, System.Int32 curOffertGroupCount, int MaxOffertsPerGroup, System.Boolean maximizeSpacePerOffertIf)
            {
                double totalWAvailable = PRIDALOR.ObroniaPrinting.DocPrint.ATools.CalcPrintAreaWPnts(secPgSetup);

                int i = curOffertGroupCount;
                // Label column plus curOffertGroupCount offer columns: an 84 mm label, about 238.1
                // pt, and 2 offers of 166.67 pt give about 571.4 pt.
                double wAvaiable = ConvertUtil.MillimeterToPoint(d_colLabelMM) + i * this.ColOffPNTS(secPgSetup, MaxOffertsPerGroup, maximizeSpacePerOffertIf);
                return wAvaiable;
            }
            /// <summary>
            /// Print area width less the label column, in points: the space the offer columns
            /// share.
            /// </summary>
            public double RestAreaWForOffertsPNTS(Aspose.Words.PageSetup secPgSetup)
            {
                double totalWAvailable = PRIDALOR.ObroniaPrinting.DocPrint.ATools.CalcPrintAreaWPnts(secPgSetup);
                double wAvaiable = totalWAvailable - (ConvertUtil.MillimeterToPoint(d_colLabelMM) );
                return wAvaiable;
            }
            //
            //
            //
            public double ColOffPNTS(Aspose.Words.PageSetup secPgSetup, int MaxOffertsPerGroup, System.Boolean maximizeSpacePerOffertIf)
            {
                System.Boolean skipChange = false;
                double theWidthPNTS = double.NaN;
                if (skipChange == true)
                {
                    theWidthPNTS = this.WNeededPerOffertPNTS;
                }
                else if (maximizeSpacePerOffertIf == true)
                {
                    // When space per offer is maximized, the rest is split among at most
                    // MaxOffertsPerGroup columns: 500 pt with 3 fitting and groups of 2 gives 500
                    // / 2 = 250 pt per offer instead of 166.67 pt.
                    theWidthPNTS = this.RestAreaWForOffertsPNTS(secPgSetup) / Math.Min(this.IMaxOffertColsPerPageW, MaxOffertsPerGroup);
                }
                else
                {
                    // Otherwise each offer gets an equal share of as many columns as fit, whether
                    // or not the group fills them: 500 / 3 = 166.67 pt.
                    theWidthPNTS = this.RestAreaWForOffertsPNTS(secPgSetup) / this.IMaxOffertColsPerPageW;
                }
                return theWidthPNTS;
            }
            /// <summary>
            /// Sub-column shares of an offer column in percent; 36 + 28 + 36 = 100, so the three
            /// fill it exactly, e.g. 250 pt splits into 90, 70 and 90 pt.
            /// </summary>
            public static readonly double d_subCol01PartPROZALL = 36;
            public static readonly double d_subCol02PartPROZALL = 28;
            public static readonly double d_subCol03PartPROZALL = 36;
            public double OffSubCol01PNTS(Aspose.Words.PageSetup secPgSetup, int MaxOffertsPerGroup, System.Boolean maximizeSpacePerOffertIf)
            {
                double theWidthPNTS = this.ColOffPNTS(secPgSetup, MaxOffertsPerGroup, maximizeSpacePerOffertIf) * d_subCol01PartPROZALL / 100.0;
                return theWidthPNTS;
            }
            public double OffSubCol02PNTS(Aspose.Words.PageSetup secPgSetup, int MaxOffertsPerGroup, System.Boolean maximizeSpacePerOffertIf)
            {
                double theWidthPNTS = this.ColOffPNTS(secPgSetup, MaxOffertsPerGroup, maximizeSpacePerOffertIf) * d_subCol02PartPROZALL / 100.0;
                return theWidthPNTS;
            }
            public double OffSubCol03PNTS(Aspose.Words.PageSetup secPgSetup, int MaxOffertsPerGroup, System.Boolean maximizeSpacePerOffertIf)
            {
                double theWidthPNTS = this.ColOffPNTS(secPgSetup, MaxOffertsPerGroup, maximizeSpacePerOffertIf) * d_subCol03PartPROZALL / 100.0;
                return theWidthPNTS;
            }
            /// <summary>
            /// Returns the tab stop for a usage from the dictionary, filling it on first lookup
            /// from the fields set by SetupWidthMM. The key is the usage alone, so eCtx plays no
            /// part. A value once cached is returned on every later call, and any usage not listed
            /// in the switch is cached as -1.
            /// </summary>
            public double SubColLabelTextTabStopMM(BaseLayoutFactory.eElemContext eCtx, MainTableCellWsBase.LabelTextTabStopUsage eUsage)
            {
                if (!d_subColLabelTextTabStopDict.ContainsKey(eUsage))
                {
                    double subColPosTextTabStopMM = -1;
                    switch (eUsage)
                    {
                        case LabelTextTabStopUsage.Ln01KA:
                        {
                            subColPosTextTabStopMM = d_subColPosTextTabStopMM_Ln01KA;
                            break;
                        }
                        case LabelTextTabStopUsage.Ln01OGLPSL:
                        {
                            subColPosTextTabStopMM = d_subColPosTextTabStopMM_Ln01OGLPSL;
                            break;
                        }
                        case LabelTextTabStopUsage.Ln01EA:
                        {
                            subColPosTextTabStopMM = d_subColPosTextTabStopMM_Ln01EA;
                            break;
                        }
                        case LabelTextTabStopUsage.Ln02Prefix:
                        {
                            subColPosTextTabStopMM = d_subColPosTextTabStopMM_Ln02Prefix;
                            break;
                        }
                        case LabelTextTabStopUsage.Ln02ETYP:
                        {
                            subColPosTextTabStopMM = d_subColPosTextTabStopMM_Ln02ETYP;
                            break;
                        }
                        case LabelTextTabStopUsage.Ln02VARGRP:
                        {
                            subColPosTextTabStopMM = d_subColPosTextTabStopMM_Ln02VARGRP;
                            break;
                        }
                        case LabelTextTabStopUsage.Ln02PREISRELVB:
                        {
                            subColPosTextTabStopMM = d_subColPosTextTabStopMM_Ln02PREISRELVB;
                            break;
                        }
                        default:
                            break;
                    }
                    // Added only after the ContainsKey check, so each usage enters the dictionary
                    // once.
                    d_subColLabelTextTabStopDict.Add(eUsage, subColPosTextTabStopMM);
                }
                return d_subColLabelTextTabStopDict[eUsage];
            }
        }
        //
        //
        //
        public enum eLay01ColumnContext : int
        {
            /// <summary>
            /// Columns of this layout: eFullSize spans the row, the eHeaderRw values address the
            /// document header grid, eLabelPosNum and eLabelPosText together span eLabel, and
            /// eOfferteCol01 to 03 take 36, 28 and 36 percent of an eOfferte column.
            /// </summary>
            eNotSet,
            eFullSize,
            eHeaderRw1ColL,
            eHeaderRw1ColM,
            eHeaderRw1ColRLabel,
            eHeaderRw1ColRData,
            eHeaderRw2ColL,
            eHeaderRw2ColR,

            eLabel,
            eOfferte,
            eLabelPosNum,
            eLabelPosText,
            eLabelKondName,
            eLabelKondStufe,
            eLabelKondID,
            eOfferteCol01,
            eOfferteCol02,
            eOfferteCol03
        }
        /// <summary>
        /// Page parts a node can belong to; FindBaseContext gives eNotSet for the section header,
        /// footer, user comment pair and legend header, and FindDerivedContext maps back to every
        /// value except the legend header.
        /// </summary>
        public enum eLay01ElemContext : int
        {
            eNotSet,
            eSecHeaderPartDOC,
            eSecHeaderPartSEC,
            eSecFooter,

            eBodyMainTableAddressHEAD,
            eBodyMainTablePosHEAD,
            eBodyMainTableKondHEAD,
            eBodyMainTableUserCommentHEAD,

            eBodyMainTableAddress,
            eBodyMainTablePos,
            eBodyMainTableKond,
            eBodyMainTableUserComment,

            eBodyMainTableLegendeLowHighKeyMarkerHEAD,
            eBodyMainTableLegendeLowHighKeyMarker
        }
    }
    //

}
