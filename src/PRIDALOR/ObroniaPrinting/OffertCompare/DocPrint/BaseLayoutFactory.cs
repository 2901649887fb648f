/*
 * Provides the shared building blocks from which derived layout classes assemble an
 * offer-comparison Word document with Aspose.Words: sections, header and footer parts, tables,
 * rows, cells, paragraphs and runs. Every node is created for the document held in d_aDoc, and the
 * printing rules are read from d_config and d_opts. Adding a section applies paper size,
 * orientation, margins and start page number, then calls the abstract Init with the finished page
 * setup so a derived class can size its layout. Page-count fields written into header cells are
 * collected here, so ModifySectionPagesCount must run after the last PrintThePagesInfoToCell call.
 * The header-table width helpers and the border rules both key off the same eElemContext and
 * eColumnContext pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Fields;

using PRIDALOR.ObroniaPrinting.OffertCompare.DocGen;
using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{

    /// <summary>
    /// ======================
    /// BaseLayoutFactory
    /// 
    /// </summary>
    public abstract class BaseLayoutFactory
    {

        #region Properties - Headering

        /// <summary>
        /// Width source for the four cells of header row 1; GetCellWidthPNTS asks it for a width
        /// with the current section's page setup.
        /// </summary>
        private readonly HeaderDocPartTableR1CellWs d_hdTabR1CellWs = new HeaderDocPartTableR1CellWs();

        /// <summary>
        /// Width source for the two cells of header row 2, used the same way as the row-1 object.
        /// </summary>
        private readonly HeaderDocPartTableR2CellWs d_hdTabR2CellWs = new HeaderDocPartTableR2CellWs();

        /// <summary>
        /// Every page-count field that PrintThePagesInfoToCell gets back is added here and later
        /// handed to ModifySectionPagesCount. The list only grows, so each field added stays in it
        /// for the life of the factory.
        /// </summary>
        private readonly List<Field> d_numPagesFld = new List<Field>();

        #endregion Properties - Headering

        #region Variables

        /// <summary>
        /// Owner document for every node this class creates (tables, rows, paragraphs, runs,
        /// sections, headers). It must be set before any GetNew, Add or Print method is called.
        /// </summary>
        protected Document                  d_aDoc;

        protected DocumentBuilder           d_aDocBld;

        protected AppliedDataFilterInfo     d_appliedDataFilter;

        public static int                   CellPosStart = 0;
        public static int                   CellPosEnd = -1;

        /// <summary>
        /// Column roles inside a table. Header row 1 has four columns (left, middle, right label,
        /// right data) and header row 2 has two (left, right); the header width and border methods
        /// below switch on these values.
        /// </summary>
        public enum eColumnContext
        {
            eNotSet                         = 0,
            eFullSize                       = 1,
            eHeaderRw1ColL                  = 2,
            eHeaderRw1ColM                  = 3,
            eHeaderRw1ColRLabel             = 4,
            eHeaderRw1ColRData              = 5,
            eHeaderRw2ColL                  = 6,
            eHeaderRw2ColR                  = 7,
            eLabel                          = 8,
            eLabelPosNum                    = 9,
            eLabelPosText                   = 10

        }

        /// <summary>
        /// Part of the document an element belongs to. The HEAD members are the heading rows of the
        /// body tables, the members without HEAD are their data rows, and the two SecHeader members
        /// are the header parts.
        /// </summary>
        public enum eElemContext
        {
            eNotSet                         = 0,
            eSecHeaderPartDOC               = 1,
            eSecHeaderPartSEC               = 2,
            eSecFooter                      = 3,
            eBodyMainTableAddressHEAD       = 4,
            eBodyMainTablePosHEAD           = 5,
            eBodyMainTableKondHEAD          = 6,
            eBodyMainTableUserCommentHEAD   = 7,
            eBodyMainTableAddress           = 8,
            eBodyMainTablePos               = 9,
            eBodyMainTableKond              = 10,
            eBodyMainTableUserComment       = 11,
            eBodyMainTableLegendeDiffText   = 12,
            eBodyMainTableLegendeLowHighKeyMarker   = 13,
        }

        public enum eFormatContext
        {
            eNotSet,
            eBetrag,
            eProzent,
            eTmgDataPart01,
            eTmgDataPart02
        }

        /// <summary>
        /// One piece of text together with how it should look: bold, underline, trailing line
        /// break, font size and font and background colours. Font size starts at -1 and both
        /// colours at Color.Empty; each constructor sets only the fields it takes and leaves the
        /// rest at those defaults.
        /// </summary>
        public class TextLineFmt
        {
            public String           d_sT;

            public bool             d_setBold = false;

            private bool            d_setUnderLine = false;

            public bool             d_addNewLine = false;

            private double          d_iFontSize = -1;

            public System.Drawing.Color d_fontCol = System.Drawing.Color.Empty;

            public System.Drawing.Color d_backCol = System.Drawing.Color.Empty;

            public bool SetUnderLine
            {
                get { return d_setUnderLine; }
                set { d_setUnderLine = value; }
            }

            public double IFontSize
            {
                get { return d_iFontSize; }
                set { d_iFontSize = value; }
            }

            public TextLineFmt(String sT)
            {
                d_sT = sT;
            }

            public TextLineFmt(String sT, bool setBold)
            {
                d_sT        = sT;
                d_setBold   = setBold;
            }

            public TextLineFmt(String sT, bool setBold, Color fontCol)
            {
                d_sT        = sT;
                d_setBold   = setBold;
                d_fontCol   = fontCol;
            }

            public TextLineFmt(String sT, bool setBold, bool addNewLine)
            {
                d_sT        = sT;
                d_setBold   = setBold;
                d_addNewLine = addNewLine;
            }

            public TextLineFmt(String sT, bool setBold, bool addNewLine, double iFontSz)
            {
                d_sT            = sT;
                d_setBold       = setBold;
                d_addNewLine    = addNewLine;
                d_iFontSize     = iFontSz;
            }

            public TextLineFmt(String sT, bool setBold, Color fontCol, bool addNewLine)
            {
                d_sT            = sT;
                d_setBold       = setBold;
                d_fontCol       = fontCol;
                d_addNewLine    = addNewLine;
            }

            /// <summary>
            /// Fullest constructor; only underline and background colour cannot be set here, so
            /// callers set SetUnderLine and d_backCol afterwards when needed.
            /// </summary>
            public TextLineFmt(String sT, bool setBold, Color fontCol, bool addNewLine, double iFontSz)
            {
                d_sT            = sT;
                d_setBold       = setBold;
                d_fontCol       = fontCol;
                d_addNewLine    = addNewLine;
                d_iFontSize     = iFontSz;
            }
        }

        #endregion Variables

        #region Methods

        /// <summary>
        /// GetEffectivePrintArea
        /// </summary>
        /// <param name="printAreaWmm"></param>
        /// <param name="printAreaHmm"></param>
        public void GetEffectivePrintArea(out double printAreaWmm, out double printAreaHmm)
        {
            double paperWmm;
            double paperHmm;

            // The paper size comes from the config already in millimetres; both outputs start from
            // it, so an orientation other than Portrait or Landscape yields the whole paper with
            // no margins taken off.
            d_config.GetEffectivePaperSize(out paperWmm, out paperHmm);

            printAreaWmm = paperWmm;
            printAreaHmm = paperHmm;

            // Margins are stored by side (left, right, top, bottom), so they are summed per axis
            // before being taken off the paper.
            double lrMargWsum   = d_opts.d_margLmm + d_opts.d_margRmm;
            double btMargHsum   = d_opts.d_margTmm + d_opts.d_margBmm;

            // Portrait takes left plus right off the width and top plus bottom off the height.
            if (d_config.d_papOrient == Orientation.Portrait)
            {
                printAreaWmm = paperWmm - lrMargWsum;
                printAreaHmm = paperHmm - btMargHsum;
            }
            else if (d_config.d_papOrient == Orientation.Landscape)
            {
                printAreaWmm = paperWmm - btMargHsum;
                printAreaHmm = paperHmm - lrMargWsum;
            }
        }

        /// <summary>
        /// Called by SetupSectionPage after each section's page setup has been applied, so an
        /// override sees the final size, orientation and margins of that section.
        /// </summary>
        public abstract void Init(PageSetup secPgSetup);

        public bool BeginKonditionenOnNewPage
        {
            get { return d_opts.d_beginKonditionenOnNewPage; }
        }

        public bool PrintUserCommentAsKonditionLine
        {
            get { return d_opts.d_printUserCommentAsKonditionLine; }
        }

        public bool HideAusschreibung
        {
            get { return d_opts.d_hideAusschreibung; }
        }

        /// <summary>
        /// The header or footer is created for d_aDoc but is not attached to a section; the caller
        /// has to add it.
        /// </summary>
        public virtual HeaderFooter GetNewHeaderFooter(HeaderFooterType hdftType)
        {
            HeaderFooter    aHdFt = new HeaderFooter(d_aDoc, hdftType);

            return aHdFt;
        }


        /// <summary>
        /// GetNewTable(eElemContext eCtx)
        /// </summary>
        /// <param name="eCtx"></param>
        /// <returns></returns>
        public virtual Table GetNewTable(eElemContext eCtx)
        {
            // Returns an empty table with no rows; the caller inserts it and fills it through
            // AddRow and AddCell.
            Table aTab      = new Table(d_aDoc);
            double leftInd  = aTab.LeftIndent;

            return aTab;
        }


        /// <summary>
        /// GetNewParagraph(eElemContext eCtx)
        /// </summary>
        /// <param name="eCtx"></param>
        /// <returns></returns>
        public virtual Paragraph GetNewParagraph(eElemContext eCtx)
        {
            Paragraph aPara = new Paragraph(d_aDoc);

            // Only the paragraph mark font is set, which fixes the height of the paragraph while
            // it is empty and of its mark line. Header parts use the header font, the address,
            // position and condition body rows use the body font, and every other context keeps
            // the document default.
            switch (eCtx) {
                case eElemContext.eSecHeaderPartDOC:
                case eElemContext.eSecHeaderPartSEC:
                    aPara.ParagraphBreakFont.Name = d_config.d_HdFontName;
                    aPara.ParagraphBreakFont.Size = d_config.d_HdFontSize;
                    break;

                case eElemContext.eBodyMainTableAddress:
                case eElemContext.eBodyMainTablePos:
                case eElemContext.eBodyMainTableKond:
                    aPara.ParagraphBreakFont.Name = d_config.d_BodyFontName;
                    aPara.ParagraphBreakFont.Size = d_config.d_bodyTextFontSize;
                    break;
                default: break;
            }

            return aPara;
        }


        /// <summary>
        /// Erben müssenl wegen ParagraphBreakFont
        /// </summary>
        /// <param name="story"></param>
        public virtual void FormatTextEmptyParagraphs(Story story)
        {
            // Only header, footer and main-text stories get a configured font and size below.
            string fontName = string.Empty;
            double fontSize = -1;

            switch (story.StoryType) {
                case StoryType.FirstPageHeader:
                case StoryType.EvenPagesHeader:
                case StoryType.PrimaryHeader:
                    fontName = d_config.d_HdFontName;
                    fontSize = d_config.d_HdFontSize;
                    break;

                case StoryType.FirstPageFooter:
                case StoryType.EvenPagesFooter:
                case StoryType.PrimaryFooter:
                    fontName = d_config.d_FtFontName;
                    fontSize = d_config.d_FtFontSize;
                    break;

                case StoryType.MainText:
                    fontName = d_config.d_BodyFontName;
                    fontSize = d_config.d_bodyTextFontSize;
                    break;
                default: break;
            }

            foreach (Paragraph paragraph in story.Paragraphs)
            {
                // Only paragraphs still in the tree whose text is empty or whitespace are touched,
                // so filled paragraphs keep their own formatting.
                if (paragraph.ParentNode != null && string.IsNullOrEmpty(paragraph.ToTxt().Trim()))
                {
                    // A paragraph whose mark already has both the wanted name and the wanted size
                    // is skipped; if either differs, both are written.
                    if (paragraph.ParagraphBreakFont.Name == fontName)
                    {
                        if (paragraph.ParagraphBreakFont.Size.CompareTo(fontSize) == 0) continue;
                    }

                    paragraph.ParagraphBreakFont.Name = fontName;
                    paragraph.ParagraphBreakFont.Size = fontSize;
                }
            }
        }


        /// <summary>
        /// AddRow
        /// </summary>
        /// <param name="eCtx"></param>
        /// <param name="trgTab"></param>
        /// <param name="secPgSetup"></param>
        /// <returns></returns>
        public virtual Row AddRow(eElemContext eCtx, Table trgTab, PageSetup secPgSetup)
        {
            // The row is created for d_aDoc and appended to the end of trgTab before it is
            // returned, so the caller gets a row already in place and only has to add cells.
            Row aRow = new Row(d_aDoc);

            // No case in this class changes the row, so every context gets the same plain row; an
            // override can add context-specific row formatting.
            switch (eCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                    // ggf. Besonderheiten bei Rows im HD
                    break;

                case eElemContext.eSecHeaderPartSEC:
                    // ggf. Besonderheiten bei Rows im HD
                    break;

                case eElemContext.eSecFooter:
                    break;

                case eElemContext.eBodyMainTableAddressHEAD:
                    break;

                case eElemContext.eBodyMainTablePosHEAD:
                    break;

                case eElemContext.eBodyMainTableKondHEAD:
                    break;

                case eElemContext.eBodyMainTableUserCommentHEAD:
                    break;

                case eElemContext.eBodyMainTableAddress:
                    break;

                case eElemContext.eBodyMainTablePos:
                    break;

                case eElemContext.eBodyMainTableKond:
                    break;

                case eElemContext.eBodyMainTableUserComment:
                    break;

                case eElemContext.eBodyMainTableLegendeDiffText:
                    break;

                case eElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                    break;

                default:
                    break;
            }

            trgTab.Rows.Add(aRow);

            return aRow;
        }

        /// <summary>
        ///  AddCell
        /// </summary>
        /// <param name="trgRow"></param>
        /// <param name="wPnts"></param>
        /// <param name="vAlig"></param>
        /// <param name="applyDefaultBorders"></param>
        /// <param name="lineWmm"></param>
        /// <param name="clearRightBorders"></param>
        /// <returns></returns>
        protected Cell AddCell(Row trgRow, double wPnts, Aspose.Words.Tables.CellVerticalAlignment vAlig, bool applyDefaultBorders, double lineWmm, bool clearRightBorders)
        {
            // AddNewCell may give back null; then no formatting is applied and null is returned to
            // the caller.
            Cell aCell = ATools.AddNewCell(d_aDoc, trgRow);

            if (aCell != null)
            {
                // The width is taken in points, as Aspose's CellFormat.Width expects, so
                // millimetre values have to be converted by the caller.
                aCell.CellFormat.Width              = wPnts;
                aCell.CellFormat.VerticalAlignment  = vAlig;

                // Default borders are single black lines of the given width; the right border can
                // then be removed so that the next cell's left border is the only line between
                // them.
                if (applyDefaultBorders)
                    ATools.AddBorders(aCell, LineStyle.Single, lineWmm, Color.Black);

                if (clearRightBorders)
                    aCell.CellFormat.Borders.Right.ClearFormatting();
            }

            return aCell;
        }

        /// <summary>
        /// GetCellWidthPNTS
        /// </summary>
        /// <param name="eCtx"></param>
        /// <param name="eColCtx"></param>
        /// <param name="secPgSetup"></param>
        /// <returns></returns>
        protected double GetCellWidthPNTS(eElemContext eCtx, eColumnContext eColCtx, PageSetup secPgSetup)
        {
            // Starts as NaN and stays NaN for every context other than eSecHeaderPartDOC and for
            // column roles without a case, such as eFullSize or eLabel; callers must handle NaN.
            double cellWidthPNTS = Double.NaN;

            switch (eCtx) {
                case eElemContext.eSecHeaderPartDOC:

                    // Row-1 roles ask the row-1 width object and row-2 roles the row-2 object,
                    // each with the current page setup, so the widths follow the section's usable
                    // width.
                    switch (eColCtx) {
                        case eColumnContext.eHeaderRw1ColL:
                            cellWidthPNTS = d_hdTabR1CellWs.ColHdDocLeftPNTS(secPgSetup);
                            break;
                        case eColumnContext.eHeaderRw1ColM:
                            cellWidthPNTS = d_hdTabR1CellWs.ColHdDocMidPNTS(secPgSetup);
                            break;
                        case eColumnContext.eHeaderRw1ColRLabel:
                            cellWidthPNTS = d_hdTabR1CellWs.ColHdDocRightLabelPNTS(secPgSetup);
                            break;
                        case eColumnContext.eHeaderRw1ColRData:
                            cellWidthPNTS = d_hdTabR1CellWs.ColHdDocRightDataPNTS(secPgSetup);
                            break;
                        case eColumnContext.eHeaderRw2ColL:
                            cellWidthPNTS = d_hdTabR2CellWs.ColHdDocLeftPNTS(secPgSetup);
                            break;
                        case eColumnContext.eHeaderRw2ColR:
                            cellWidthPNTS = d_hdTabR2CellWs.ColHdDocRightPNTS(secPgSetup);
                            break;
                        default:
                            break;
                    }

                    break;

                default:
                    break;
            }

            return cellWidthPNTS;
        }

        /// <summary>
        /// Marks missing data on a text descriptor only (light yellow background, orange text);
        /// nothing is written to the document until the descriptor is rendered.
        /// </summary>
        public virtual void FormatAsMissingData(BaseLayoutFactory.TextLineFmt sTFmt)
        {
            sTFmt.d_backCol = System.Drawing.Color.LightYellow;
            sTFmt.d_fontCol = System.Drawing.Color.Orange;
        }

        /// <summary>
        /// Same colours as the descriptor overload but applied directly to existing nodes, and the
        /// paragraph is also centred. All three arguments are dereferenced, so none may be null.
        /// </summary>
        public virtual void FormatAsMissingData(Cell subCell, Paragraph subPara, Run subRun)
        {
            subCell.CellFormat.Shading.BackgroundPatternColor   = System.Drawing.Color.LightYellow;
            subPara.ParagraphFormat.Alignment                   = ParagraphAlignment.Center;
            subRun.Font.Color                                   = System.Drawing.Color.Orange;
        }


        protected void FormatCellBorders(Cell theCell, eElemContext eCtx, eColumnContext eColCtx, LineStyle lnStyle, double lineWidthMM, Color col)
        {
            // All four sides get the border first; for the document header row 1 the inner
            // vertical lines are then removed so the four cells read as one box.
            ATools.AddBorders(theCell, lnStyle, lineWidthMM, col);

            // Only header row 1 of the document header part is trimmed: left keeps its left side,
            // middle and right label keep neither side, right data keeps its right side. Every
            // other context keeps all four borders.
            if (eCtx == eElemContext.eSecHeaderPartDOC)
            {
                if (eColCtx == eColumnContext.eHeaderRw1ColL)
                {
                    theCell.CellFormat.Borders.Right.ClearFormatting();
                }
                if (eColCtx == eColumnContext.eHeaderRw1ColM)
                {
                    theCell.CellFormat.Borders.Left.ClearFormatting();
                    theCell.CellFormat.Borders.Right.ClearFormatting();
                }
                if (eColCtx == eColumnContext.eHeaderRw1ColRLabel)
                {
                    theCell.CellFormat.Borders.Left.ClearFormatting();
                    theCell.CellFormat.Borders.Right.ClearFormatting();
                }
                if (eColCtx == eColumnContext.eHeaderRw1ColRData)
                {
                    theCell.CellFormat.Borders.Left.ClearFormatting();
                }
            }
        }

        /// <summary>
        /// Clearing is done by writing LineStyle.None with width 0 and no colour to the listed
        /// sides through the list overload below; the other sides stay as they are.
        /// </summary>
        public void ClearTopCellBorders(Cell theCell)
        {
            List<BorderType> btList = new List<BorderType>();
            btList.Add(BorderType.Top);
            FormatCellBorders(theCell, btList, LineStyle.None, 0, Color.Empty);
        }

        /// <summary>
        /// Both horizontal sides go in one call, so vertically stacked cells show no line between
        /// them.
        /// </summary>
        public void ClearTopAndBottomCellBorders(Cell theCell)
        {
            List<BorderType> btList = new List<BorderType>();
            btList.Add(BorderType.Bottom);
            btList.Add(BorderType.Top);
            FormatCellBorders(theCell, btList, LineStyle.None, 0, Color.Empty);
        }

        public void ClearBottomCellBorders(Cell theCell)
        {
            List<BorderType> btList = new List<BorderType>();
            btList.Add(BorderType.Bottom);
            FormatCellBorders(theCell, btList, LineStyle.None, 0, Color.Empty);
        }

        /// <summary>
        /// Applies one style, width and colour to just the sides in btList, unlike the overload
        /// above that always sets all four.
        /// </summary>
        public void FormatCellBorders(Cell theCell, List<BorderType> btList, LineStyle lnStyle, double lineWidthMM, Color col)
        {
            ATools.AddBorders(theCell, btList, lnStyle, lineWidthMM, col);
        }

        /// <summary>
        /// FormatSecHeaderPartDocCellBorders
        /// </summary>
        /// <param name="theCell"></param>
        /// <param name="eColCtx"></param>
        /// <param name="lnStyle"></param>
        /// <param name="lineWidthMM"></param>
        /// <param name="col"></param>
        protected void FormatSecHeaderPartDocCellBorders(Cell theCell, eColumnContext eColCtx, LineStyle lnStyle, double lineWidthMM, Color col)
        {
            // Same box pattern as FormatCellBorders for header row 1, extended to row 2: row-2
            // left drops its right side and row-2 right drops its left side, so each header row
            // reads as one framed block.
            ATools.AddBorders(theCell, lnStyle, lineWidthMM, col);

            if (eColCtx == eColumnContext.eHeaderRw1ColL || eColCtx == eColumnContext.eHeaderRw2ColL)     theCell.CellFormat.Borders.Right.ClearFormatting();
            if (eColCtx == eColumnContext.eHeaderRw1ColM)   { theCell.CellFormat.Borders.Left.ClearFormatting(); theCell.CellFormat.Borders.Right.ClearFormatting(); }
            if (eColCtx == eColumnContext.eHeaderRw1ColRLabel) { theCell.CellFormat.Borders.Left.ClearFormatting(); theCell.CellFormat.Borders.Right.ClearFormatting(); }
            if (eColCtx == eColumnContext.eHeaderRw1ColRData || eColCtx == eColumnContext.eHeaderRw2ColR)     theCell.CellFormat.Borders.Left.ClearFormatting();
        }

        protected Paragraph AddPara(eElemContext eCtx, Cell trgCell, eColumnContext eColCtx, eFormatContext eFmtCtx)
        {
            // GetNewParagraph is virtual, so the paragraph mark font comes from the derived
            // class's rule for eCtx; the paragraph is then appended as the last child of the cell.
            Paragraph   aPara = GetNewParagraph(eCtx);

            trgCell.ChildNodes.Add(aPara);

            // Only the right data cell of header row 1 and the right cell of header row 2 in the
            // document header are forced to left alignment; other cells keep the paragraph's
            // default alignment.
            switch (eCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                    switch (eColCtx)
                    {
                        case eColumnContext.eHeaderRw1ColL:
                            break;

                        case eColumnContext.eHeaderRw1ColM:
                            break;

                        case eColumnContext.eHeaderRw1ColRLabel:
                            break;

                        case eColumnContext.eHeaderRw1ColRData:
                            aPara.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            break;

                        case eColumnContext.eHeaderRw2ColR:
                            aPara.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                            break;

                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }

            return aPara;
        }

        public virtual Run AddRun(String sRawText, Paragraph trgPara, eFormatContext eFmtCtx)
        {
            // The run carries the text as given, with no font settings of its own, and is appended
            // after any runs already in the paragraph.
            Run aRun = new Run(d_aDoc, sRawText);

            trgPara.ChildNodes.Add(aRun);

            return aRun;
        }


        /// <summary>
        /// AddNewLine
        /// </summary>
        /// <param name="trgPara"></param>
        /// <param name="eFmtCtx"></param>
        /// <returns></returns>
        protected Run AddNewLine(Paragraph trgPara, eFormatContext eFmtCtx)
        {
            // The line-break run is built by ATools and is returned so the caller can still format
            // it.
            Run aRun = ATools.AddRunNewLineChar(d_aDoc, trgPara);

            return aRun;
        }


        #region Management of Document Sections

        public Section AddNextSection()
        {
            // Uses the configured paper size and orientation; the custom size is flagged as
            // internal only when the config's custom paper kind is eInternal.
            return AddNextSection(d_config.d_papSize, d_config.d_papOrient, d_config.d_customPaperHmm, d_config.d_customPaperWmm, (d_config.d_customPaperKind == InternalConfig.CustomPageSizeKind.eInternal));
        }

        /// <summary>
        /// AddNextSection
        /// </summary>
        /// <param name="papSize"></param>
        /// <param name="papOrient"></param>
        /// <param name="customHpnts"></param>
        /// <param name="customWpnts"></param>
        /// <param name="isInternalCustom"></param>
        /// <returns></returns>
        public Section AddNextSection(PaperSize papSize, Orientation papOrient, double customHpnts, double customWpnts, bool isInternalCustom)
        {
            Section aSection = new Section(d_aDoc);

            // The section is attached to the document before its page is set up, and the body is
            // appended last, so the new section starts empty.
            d_aDoc.Sections.Add(aSection);

            SetupSectionPage(aSection, papSize, papOrient, customHpnts, customWpnts, isInternalCustom);

            // Later sections pass false, so a manual start number is written to them without
            // restarting the count and the numbering carries on from the section before.
            SetStartPageNumberIf(aSection, false);

            Body aBody = new Body(d_aDoc);
            aSection.AppendChild(aBody);

            return aSection;
        }

        /// <summary>
        /// AddFirstSection
        /// </summary>
        /// <param name="aPapSize"></param>
        /// <param name="aPapOrient"></param>
        /// <param name="customHpnts"></param>
        /// <param name="customWpnts"></param>
        /// <param name="isInternalCustom"></param>
        /// <returns></returns>
        protected Section AddFirstSection(PaperSize aPapSize, Orientation aPapOrient, double customHpnts, double customWpnts, bool isInternalCustom)
        {
            Section aSection = null;

            // Only a document holding exactly one section is set up; otherwise nothing is changed
            // and null is returned, so callers must check the result.
            if (d_aDoc.Sections.Count == 1)
            {
                aSection = d_aDoc.Sections[0];
                SetupSectionPage(aSection, aPapSize, aPapOrient, customHpnts, customWpnts, isInternalCustom);

                // The first section passes true, so a manual start number actually restarts
                // numbering there. With a manual start of 5 the first page shows 5.
                SetStartPageNumberIf(aSection, true);
            }

            return aSection;
        }

        private void SetStartPageNumberIf(Section sec, bool restartPageNumbering)
        {
            // eAuto leaves Aspose's own numbering alone; eManuell applies only numbers of 1 or
            // more, so 0 or a negative value behaves like eAuto.
            switch (d_opts.d_pageNumberingOpts.d_docFirstPageNumberE) {

                case UserPrintOptions.PageNumberingOptions.DocFirstPageNumberE.eAuto:
                    break;
                    
                case UserPrintOptions.PageNumberingOptions.DocFirstPageNumberE.eManuell:
                    if (d_opts.d_pageNumberingOpts.IDocFirstPageNumber >= 1)
                    {
                        sec.PageSetup.PageStartingNumber = d_opts.d_pageNumberingOpts.IDocFirstPageNumber;
                        sec.PageSetup.RestartPageNumbering = restartPageNumbering;
                    }
                    break;

                    default: break; 
            }
        }

        private void SetupSectionPage(Section sec, PaperSize aPapSize, Orientation aPapOrient, double customHpnts, double customWpnts, bool isInternalCustom)
        {
            // Paper and orientation come from the arguments, while the margins always come from
            // the user options, the same four values GetEffectivePrintArea subtracts.
            ATools.SetupSectionPage(sec, aPapSize, aPapOrient, customHpnts, customWpnts, isInternalCustom, d_opts.d_margLmm, d_opts.d_margTmm, d_opts.d_margRmm, d_opts.d_margBmm);

            // Init runs after the page is set up, so a derived class sizes its layout from the
            // finished page setup of this section.
            Init(sec.PageSetup);
        }


        #endregion Management of Document Sections

        public void ModifySectionPagesCount()
        {
            // Runs only when the pages-count option is eAuto and works on the fields collected in
            // d_numPagesFld, so it must follow all PrintThePagesInfoToCell calls.
            if (d_opts.d_pageNumberingOpts.d_docPagesCountE == UserPrintOptions.PageNumberingOptions.DocPagesCountE.eAuto)
                ATools.ModifySectionPagesCount(d_aDoc, d_numPagesFld, true, true);
        }

        /// <summary>
        /// GetDistanceHolderEmptyParagraph
        /// </summary>
        /// <param name="distMM"></param>
        /// <returns></returns>
        public Paragraph GetDistanceHolderEmptyParagraph(double distMM, bool pageBreak)
        {
            // The spacer paragraph is created for d_aDoc but not inserted; the caller places it
            // where the gap or page break is needed.
            Paragraph   emptyPara = new Paragraph(d_aDoc);

            FormatAsDistanceHolderEmptyParagraph(ref emptyPara, distMM, pageBreak);

            return emptyPara;
        }

        /// <summary>
        /// Passed by ref so ATools may swap in another paragraph object; the caller's variable then
        /// refers to that one.
        /// </summary>
        public void FormatAsDistanceHolderEmptyParagraph(ref Paragraph pE, double distMM, bool pageBreak)
        {
            ATools.FormatAsDistanceHolderEmptyParagraph(ref pE, distMM, pageBreak);
        }



        #region Documenting

        /// <summary>
        /// PrintThePrintDateToCell
        /// </summary>
        /// <param name="secIdx"></param>
        /// <param name="hdftType"></param>
        /// <param name="tabIdx"></param>
        /// <param name="rowIdx"></param>
        /// <param name="cellIdx"></param>
        /// <param name="textCol"></param>
        public void PrintThePrintDateToCell(int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos, System.Drawing.Color textCol)
        {
            // The print date and time come from the user options and are written in the header
            // font and size, whatever part the target cell is in.
            ATools.PrintThePrintDateToCell(d_aDoc, d_aDocBld, secIdx, hdftType, tabIdx, rowIdx, cellIdx, cellPos, textCol, d_opts.d_printDateTime, d_config.d_HdFontName, d_config.d_HdFontSize);
        }


        /// <summary>
        /// PrintThePagesInfoToCell
        /// </summary>
        /// <param name="secIdx"></param>
        /// <param name="hdftType"></param>
        /// <param name="tabIdx"></param>
        /// <param name="rowIdx"></param>
        /// <param name="cellIdx"></param>
        /// <param name="textCol"></param>
        public void PrintThePagesInfoToCell(int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos, System.Drawing.Color textCol)
        {
            Field               aFld;
            // Defaults are no page count and -1 pages; only the manual option supplies a real
            // count.
            ATools.NumPagesKind eNumPagesKind   = ATools.NumPagesKind.eNone;
            int                 iNumPages       = -1;

            // Maps the user option onto ATools' kind: eAuto gives a field that can be updated
            // later, eKeine prints no count, and eManuell prints the number from the options.
            switch (d_opts.d_pageNumberingOpts.d_docPagesCountE)
            {
                case UserPrintOptions.PageNumberingOptions.DocPagesCountE.eAuto:
                    eNumPagesKind   = ATools.NumPagesKind.eAuto;
                    break;

                case UserPrintOptions.PageNumberingOptions.DocPagesCountE.eKeine:
                    eNumPagesKind   = ATools.NumPagesKind.eNone;
                    break;

                case UserPrintOptions.PageNumberingOptions.DocPagesCountE.eManuell:
                    eNumPagesKind   = ATools.NumPagesKind.eManual;
                    iNumPages       = d_opts.d_pageNumberingOpts.IDocPagesCount;
                    break;

                default:
                    break;
            }

            ATools.PrintThePagesInfoToCell(d_aDoc, d_aDocBld, secIdx, hdftType, tabIdx, rowIdx, cellIdx, cellPos, textCol, eNumPagesKind, iNumPages, out aFld);

            // A field is stored only when ATools returns one, so only those calls feed the later
            // update by ModifySectionPagesCount.
            if (aFld != null)   d_numPagesFld.Add(aFld);
        }

        #endregion Documenting

        /// <summary>
        /// Created with the factory and read by nearly every method here for paper, orientation and
        /// fonts, so it holds defaults until a caller changes it.
        /// </summary>
        protected InternalConfig        d_config = new InternalConfig();

        /// <summary>
        /// Holds the user's choices for margins, page numbering, print date and the flags exposed
        /// by the read-only properties above.
        /// </summary>
        protected UserPrintOptions      d_opts = new UserPrintOptions();

        #endregion Methods
    }
}
