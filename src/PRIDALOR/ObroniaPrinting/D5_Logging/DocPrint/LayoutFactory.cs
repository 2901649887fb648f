/*
 * Builds Aspose.Words document parts for the log printout, picking fonts, cell widths, borders and
 * alignment from an element context (header, footer or body table) and a column context. Callers
 * create tables with GetNewTable, then add rows, cells, paragraphs and runs from the top down with
 * AddRow, AddCell, AddPara and AddRun. Each of these methods attaches the new node to its parent
 * and formats it. Cell widths come from two width helper objects held by the factory, fonts from
 * d_config, and margins and print date from d_opts. A subclass must assign d_aDoc before any of
 * these calls, since every node is created for that document.
 */
#region using ...

using System;
using System.Collections.Generic;

using System.Drawing;
using Aspose.Words.Tables;
using Aspose.Words.Fields;

using PRIDALOR.ObroniaPrinting.DocPrint;
using Aspose.Words;
using PRIDALOR.ObroniaPrinting.D5_Logging.DocGen;
#endregion

namespace PRIDALOR.ObroniaPrinting.D5_Logging.DocPrint
{
    public abstract class LayoutFactory
    {
        #region public enums

        /// <summary>
        /// Where a node sits in the document; each Add and GetNew method branches on this value to
        /// pick fonts and widths.
        /// </summary>
        public enum eElemContext
        {
            eNotSet,
            eSecHeaderPartDOC,
            eSecHeaderPartSEC,
            eSecFooter,
            eBodyMainTable
        }
                
        /// <summary>
        /// Which column a cell or its text belongs to; the eLabel values split the label column
        /// into sub-columns, each with its own width and border rules.
        /// </summary>
        public enum eColumnContext
        {
            eNotSet,
            eFullSize,
            eHeaderColL,
            eHeaderColRLabel,
            eHeaderColRData,
            eLabel,
            eDataText,
            eLabelNo, 
            eLabelPosNum,
            eLabelTmgKey,
            eLabelText
        }

        public enum eFormatContext
        {
            eNotSet, 
            eDevisPosNum,
            eText
        }

        #endregion

        #region public const/static int's

        /// <summary>
        /// Shared by all instances and writable, since they are static fields and not constants.
        /// </summary>
        public static int CellPosStart = 0;

        public static int CellPosEnd = -1;

        #endregion

        #region protected (document) members

        protected Document d_aDoc;

        protected DocumentBuilder d_aDocBld;

        protected InternalConfig d_config = new InternalConfig(); // soll bei D5 der Mechanismus der Übergabe der Konfig-Daten etwa sein - der Formatier-Klasse wird die Konfiguration übergeben

        /// <summary>
        /// The default options give A4 portrait, 10 mm margins and a print date taken when the
        /// factory is created; Layout01 replaces both defaults with the caller's objects.
        /// </summary>
        protected UserPrintOptions d_opts = new UserPrintOptions();
        #endregion

        #region InitInternalConfig ()
        protected void Init(PageSetup secPgSetup)
        {
        }
        #endregion


        #region GetNew ... ()

        /// <summary>
        /// The header or footer is only created for d_aDoc and is not added to any section; the
        /// caller attaches it.
        /// </summary>
        public virtual HeaderFooter GetNewHeaderFooter(HeaderFooterType hdftType)
        {
            HeaderFooter ret = new HeaderFooter(d_aDoc, hdftType);
            return ret;
        }

        /// <summary>
        /// Every context gets a plain table that belongs to d_aDoc but is not yet inserted
        /// anywhere.
        /// </summary>
        public virtual Table GetNewTable(eElemContext eCtx)
        {
            var ret = new Table(d_aDoc);
            double x = ret.LeftIndent;
            return ret;
        }

        /// <summary>
        /// Only the font of the paragraph mark is set. This sets the paragraph's height while it
        /// holds no text, so empty header and body cells follow their context's font size. The
        /// footer and other contexts keep the document default.
        /// </summary>
        public virtual Paragraph GetNewParagraph(eElemContext eCtx)
        {
            Paragraph ret = new Paragraph(d_aDoc);

            switch (eCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                case eElemContext.eSecHeaderPartSEC:
                    ret.ParagraphBreakFont.Name = d_config.d_HdFontName;
                    ret.ParagraphBreakFont.Size = d_config.d_HdFontSize;
                    break;
                case eElemContext.eSecFooter:
                    break;
                case eElemContext.eBodyMainTable:
                    ret.ParagraphBreakFont.Name = d_config.d_BodyFontName;
                    ret.ParagraphBreakFont.Size = d_config.d_BodyFontSize;
                    break;
                default:
                    break;
            }
            return ret;
        }
        #endregion

        #region AddRow

        /// <summary>
        /// Width helpers: the header helper yields point widths from the section page setup, while
        /// the main table helper yields both point widths and millimetre widths that AddCell
        /// converts.
        /// </summary>
        readonly HeaderDocPartTableCellWs d_hdTabCellWs = new HeaderDocPartTableCellWs();
        readonly MainTableCellWs d_mainTabCellWs = new MainTableCellWs();

        /// <summary>
        /// Every context takes the same path: a new row is appended to the end of trgTab and
        /// returned for use with AddCell.
        /// </summary>
        public virtual Row AddRow(eElemContext eCtx, Table trgTab, PageSetup secPgSetup)
        {
            Row ret = new Row(d_aDoc);

            switch(eCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                    break;
                case eElemContext.eSecHeaderPartSEC:
                    break;
                case eElemContext.eSecFooter:
                    break;
                case eElemContext.eBodyMainTable:
                break;
                default:
                    break;
            }

            trgTab.Rows.Add(ret);
            return ret;
        }
        #endregion

        #region AddCell

        public virtual Cell AddCell(eElemContext eCtx, Row trgRow, eColumnContext eColCtx, PageSetup secPgSetup, bool applyDefaultBorders)
        {
            // The cell comes from ATools.AddNewCell for trgRow. Its width starts as NaN and stays
            // NaN for the footer context and for any column context without a case below.
            Cell ret = ATools.AddNewCell(d_aDoc, trgRow);
            double d_CellW_pnts = double.NaN;

            switch (eCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                    {
                        switch (eColCtx)
                        {
                            case eColumnContext.eHeaderColL:
                                d_CellW_pnts = d_hdTabCellWs.ColHdDocLeftPNTS(secPgSetup);
                                break;
                            case eColumnContext.eHeaderColRLabel:
                                d_CellW_pnts = d_hdTabCellWs.ColHdDocRightLabelPNTS(secPgSetup);
                                break;
                            case eColumnContext.eHeaderColRData:
                                d_CellW_pnts = d_hdTabCellWs.ColHdDocRightDataPNTS(secPgSetup);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case eElemContext.eSecFooter:
                    break;
                // Section header part cells take the main table widths, so a column context has
                // the same width in both tables.
                case eElemContext.eSecHeaderPartSEC:
                case eElemContext.eBodyMainTable:
                    {
                        switch (eColCtx)
                        {
                            case eColumnContext.eFullSize:
                                d_CellW_pnts = d_mainTabCellWs.AllColsFullSize(secPgSetup);
                                break;
                            case eColumnContext.eLabel:
                                // ColLabelMM and SubColLabelTmgKeyMM take the element context,
                                // while the other sub-column widths do not. Millimetres convert at
                                // 72/25.4 points each, so 10 mm gives about 28.35 points.
                                d_CellW_pnts = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.ColLabelMM(eCtx));
                                break;
                            case eColumnContext.eLabelNo:
                                d_CellW_pnts = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelNoMM());
                                break;
                            case eColumnContext.eLabelPosNum:
                                d_CellW_pnts = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelPosNumMM());
                                break;
                            case eColumnContext.eLabelTmgKey:
                                d_CellW_pnts = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelTmgKeyMM(eCtx));
                                break;
                            case eColumnContext.eLabelText:
                                d_CellW_pnts = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelTextMM());
                                break;
                            case eColumnContext.eDataText:
                                d_CellW_pnts = d_mainTabCellWs.ColDataTextPNTS(secPgSetup);
                                break;
                            default:
                                {
                                }
                                break;
                        }
                    }
                    break;
                default:
                    {
                    }
                    break;
            }

            // Width and top alignment are set for every context; default borders are a single
            // black line of width 0.1.
            if ((ret != null))
            {
                ret.CellFormat.Width = d_CellW_pnts;
                ret.CellFormat.VerticalAlignment = Aspose.Words.Tables.CellVerticalAlignment.Top;
                if (applyDefaultBorders)
                    ATools.AddBorders(ret, LineStyle.Single, 0.1, Color.Black);
                // The left header cell loses its right border, so it joins the right part of the
                // header without a dividing line.
                if (eCtx == eElemContext.eSecHeaderPartDOC)
                {
                    if (eColCtx == eColumnContext.eHeaderColL)
                    {
                        ret.CellFormat.Borders.Right.ClearFormatting();
                    }
                }
            }

            return ret;
        }

        public virtual Cell AddCell(eElemContext eCtx, Row trgRow, eColumnContext eColCtx, PageSetup secPgSetup,
            LineStyle lnStyle, double lineWidthMM, System.Drawing.Color col)
        {
            // Default borders are turned off so that only the styled borders from
            // FormatCellBorders apply.
            Cell ret = AddCell(eCtx, trgRow, eColCtx, secPgSetup, false);

            FormatCellBorders(ret, eCtx, eColCtx, lnStyle, lineWidthMM, col);

            return ret;
        }

        /// <summary>
        /// Draws all four borders in the given style, then thins or thickens the right border for
        /// some label sub-columns and removes inner borders in the document header. Example with
        /// lineWidthMM 0.4: an eLabelPosNum cell gets a right border of 0.2 mm, and an eLabel or
        /// eLabelTmgKey cell gets one of 0.8 mm, each converted to points.
        /// </summary>
        void FormatCellBorders(Cell theCell, eElemContext eCtx, eColumnContext eColCtx, 
            LineStyle lnStyle, double lineWidthMM, System.Drawing.Color col)
        {
            ATools.AddBorders(theCell, lnStyle, lineWidthMM, col);
           
            if (eColCtx == eColumnContext.eLabelPosNum)
            {
                BorderCollection bordCol = theCell.CellFormat.Borders;
                bordCol.Right.LineWidth = ConvertUtil.MillimeterToPoint(lineWidthMM / 2.0);
            }

            if (eColCtx == eColumnContext.eLabel || eColCtx == eColumnContext.eLabelTmgKey)
            {
                BorderCollection bordCol = theCell.CellFormat.Borders;
                bordCol.Right.LineWidth = ConvertUtil.MillimeterToPoint(lineWidthMM * 2.0);
            }

            // The left cell, right label cell and right data cell lose the borders between them,
            // so the three form one framed block with only the outer edges drawn.
            if (eCtx == eElemContext.eSecHeaderPartDOC)
            {
                if (eColCtx == eColumnContext.eHeaderColL)
                {
                    theCell.CellFormat.Borders.Right.ClearFormatting();
                }
                if (eColCtx == eColumnContext.eHeaderColRLabel)
                {
                    theCell.CellFormat.Borders.Left.ClearFormatting();
                    theCell.CellFormat.Borders.Right.ClearFormatting();
                }
                if (eColCtx == eColumnContext.eHeaderColRData)
                {
                    theCell.CellFormat.Borders.Left.ClearFormatting();
                }
            }
        }
        #endregion

        #region AddPara()

        public virtual Paragraph AddPara(eElemContext eCtx, Cell trgCell, eColumnContext eColCtx, eFormatContext eFmtCtx)
        {
            // The paragraph is attached to the cell before formatting; it already carries the
            // context's paragraph-mark font from GetNewParagraph.
            Paragraph ret = GetNewParagraph(eCtx);

            trgCell.ChildNodes.Add(ret);

            switch (eCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                    {
                        switch (eColCtx)
                        {
                            case eColumnContext.eHeaderColL:
                                break;
                            case eColumnContext.eHeaderColRLabel:
                                ret.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                                break;
                            case eColumnContext.eHeaderColRData:
                                ret.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                case eElemContext.eSecHeaderPartSEC:
                    break;
                case eElemContext.eSecFooter:
                    break;
                case eElemContext.eBodyMainTable:
                    {
                        switch (eColCtx)
                        {
                            case eColumnContext.eLabelPosNum:
                                {
                                    // Position-number cells get a left tab stop at a millimetre
                                    // offset from the width helper, so text after a tab starts at
                                    // the same spot in every row.
                                    var posTabStop = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLablePosNumLeftTabStop01MM(eCtx));
                                    ret.ParagraphFormat.TabStops.Add(new TabStop(posTabStop, TabAlignment.Left, TabLeader.None));
                                }
                                break;
                            case eColumnContext.eDataText:
                                {

                                    switch (eFmtCtx)
                                    {
                                        case eFormatContext.eNotSet:
                                            break;
                                        case eFormatContext.eDevisPosNum:
                                            break;
                                        case eFormatContext.eText:
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
           
            return ret;
        }
        #endregion

        #region AddRun ...

        /// <summary>
        /// The run is given its context font before being appended at the end of trgPara.
        /// </summary>
        public virtual Run AddRun(string sRawText, eElemContext eCtx, Paragraph trgPara, eColumnContext eColCtx, eFormatContext eFmtCtx)
        {
            Run ret = new Run(d_aDoc, sRawText);
            FormatRun(ret, eCtx, eColCtx, eFmtCtx);
            trgPara.ChildNodes.Add(ret);
            return ret;
        }

        /// <summary>
        /// Returns null without touching the paragraph for null text, and also for an empty string
        /// when ignoreEmptyString is true. Whitespace such as a single space is still added. With
        /// the static workaround flag on, such a run also sets the paragraph's line spacing to
        /// BodyTextFontSizeSmall, which is 6.0 with the static defaults.
        /// </summary>
        public Run AddRun(string sT, eElemContext eCtx, Paragraph trgPara, eColumnContext eColCtx, eFormatContext eFmtCtx, 
            bool ignoreEmptyString, bool applyEmptyCellHeightWorkaround)
        {
            Run ret = null;

            if ((sT != null))
            {
                if ((sT != string.Empty) || !ignoreEmptyString)
                {
                    ret = AddRun(sT, eCtx, trgPara, eColCtx, eFmtCtx);

                    if(InternalConfig.ApplyWorkaroundEmptyCellHeight)
                    {
                        if(sT.Trim() == string.Empty)
                        {
                            trgPara.ParagraphFormat.LineSpacing = InternalConfig.BodyTextFontSizeSmall;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Puts several strings into one paragraph, separated by line-break runs. Before each
        /// string that is used, a break is added whenever the paragraph already has a run,
        /// including runs that were there before the call. Breaks are returned along with the text
        /// runs. Example: a, empty, b with ignoreEmptyStrings true into an empty paragraph gives a,
        /// break, b (three returned); with false it gives a, break, empty, break, b (five). Null
        /// entries are skipped, and a null list returns an empty list.
        /// </summary>
        public List<Run> AddRunList(List<string> sTList, eElemContext eCtx, Paragraph trgPara, eColumnContext eColCtx, eFormatContext eFmtCtx, bool ignoreEmptyStrings)
        {
            var ret = new List<Run>();

            int s = 0;
            int ls = 0;

            int i = 0;

            if ((sTList != null))
            {
                foreach (string sT in sTList)
                {
                    i++;
                    if ((sT != null))
                    {
                        var useIt = true;

                        if (ignoreEmptyStrings)
                        {
                            if (sT == string.Empty)
                            {
                                // Paragraph print will become buggy, line ends will be violated if there are empty strings
                                useIt = false;
                            }
                        }

                        if(useIt)
                        {
                            if (trgPara.Runs.Count >= 1)
                            {
                                var rx = AddNewLine(trgPara, eCtx, eColCtx, eFmtCtx);
                                ls++;
                                ret.Add(rx);
                            }

                            var r = AddRun(sT, eCtx, trgPara, eColCtx, eFmtCtx);
                            ret.Add(r);
                            s++;
                        }

                        
                    }
                }
            }

            return ret;
        }

        #endregion

        #region AddNewLine ...

        /// <summary>
        /// The break run comes from ATools.AddRunNewLineChar for trgPara and then gets the same
        /// font as the text runs of its context.
        /// </summary>
        public virtual Run AddNewLine(Paragraph trgPara, eElemContext eCtx, eColumnContext eColCtx, eFormatContext eFmtCtx)
        {
            Run ret = ATools.AddRunNewLineChar(d_aDoc, trgPara);
            FormatRun(ret, eCtx, eColCtx, eFmtCtx);
            return ret;
        }

        #endregion

        #region formatting ...

        /// <summary>
        /// In header contexts, the label sub-columns and eDataText use HeaderTextFontSizeSmall (8.0
        /// with the static defaults). Other header columns use d_HdFontSize, which InternalConfig
        /// sets to 10.0. Contexts without a case leave the run's font unchanged.
        /// </summary>
        void FormatRun(Run r1, eElemContext eCtx, eColumnContext eColCtx, eFormatContext eFmtCtx)
        {
            switch(eCtx)
            {
                case eElemContext.eSecHeaderPartDOC:
                case eElemContext.eSecHeaderPartSEC:
                    if (eColCtx == eColumnContext.eLabelNo
                       || eColCtx == eColumnContext.eLabelPosNum
                       || eColCtx == eColumnContext.eLabelTmgKey
                       || eColCtx == eColumnContext.eLabelText
                       || eColCtx == eColumnContext.eDataText)
                    {
                        r1.Font.Name = d_config.d_HdFontName;
                        r1.Font.Size = InternalConfig.HeaderTextFontSizeSmall;
                    }
                    else
                    {
                        r1.Font.Name = d_config.d_HdFontName;
                        r1.Font.Size = d_config.d_HdFontSize;
                    }
                    break;
                case eElemContext.eSecFooter:
                    r1.Font.Name = d_config.d_FtFontName;
                    r1.Font.Size = d_config.d_FtFontSize;
                    break;
                case eElemContext.eBodyMainTable:
                    r1.Font.Name = d_config.d_BodyFontName;
                    r1.Font.Size = d_config.d_BodyFontSize;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region AddFirstSecon ...

        /// <summary>
        /// Reuses the single section the document holds; with zero or several sections, no page
        /// setup is applied and null is returned.
        /// </summary>
        protected Section AddFirstSection(Aspose.Words.PaperSize aPapSize, Orientation aPapOrient)
        {
            Section ret = null;

            if (d_aDoc.Sections.Count == 1)
            {
                ret = d_aDoc.Sections[0];
                SetupSectionPage(ret, aPapSize, aPapOrient);
            }
            return ret;
        }
        #endregion

        #region SetupSectionPage()

        /// <summary>
        /// Margins come from the user options in millimetres; Init is then called with the
        /// section's page setup.
        /// </summary>
        void SetupSectionPage(Section sec, Aspose.Words.PaperSize aPapSize, Orientation aPapOrient)
        {
            ATools.SetupSectionPage(sec, aPapSize, aPapOrient,
                d_opts.d_margLmm, d_opts.d_margTmm,
                d_opts.d_margRmm, d_opts.d_margBmm);

            Init(sec.PageSetup);
        }
        #endregion

        #region GetDistanceHolderEmptyParagraph()

        /// <summary>
        /// Returns a detached paragraph used as vertical spacing; the caller inserts it.
        /// </summary>
        public Paragraph GetDistanceHolderEmptyParagraph(double distMM, bool pageBreak)
        {
            Paragraph ret = new Paragraph(d_aDoc);
            FormatAsDistanceHolderEmptyParagraph(ref ret, distMM, pageBreak);
            return ret;
        }

        /// <summary>
        /// Exact line spacing makes the paragraph distMM high regardless of its font, so 5 mm gives
        /// about 14.17 points. The empty run is unformatted, unlike runs from the context-based
        /// AddRun.
        /// </summary>
        public void FormatAsDistanceHolderEmptyParagraph(ref Paragraph pE, double distMM, bool pageBreak)
        {
            pE.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            pE.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(distMM);
            if (pageBreak)
                pE.ParagraphFormat.PageBreakBefore = true;
            AddRun(pE, "");
        }
        #endregion

        #region AddRun(para,string)

        /// <summary>
        /// Adds the text with no font set, so it takes the paragraph's defaults.
        /// </summary>
        public Run AddRun(Paragraph trgPara, string sRawText)
        {
            Run ret = new Run(d_aDoc, sRawText);
            trgPara.ChildNodes.Add(ret);
            return ret;
        }
        #endregion



        #region PrintThePrintDateToCell()

        /// <summary>
        /// The indices pick the target cell by section, header or footer type, table, row and cell.
        /// The date is the one stored in the user options, printed in black with the header font at
        /// d_HdFontSize.
        /// </summary>
        public void PrintThePrintDateToCell(int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos)
        {
            ATools.PrintThePrintDateToCell(d_aDoc, d_aDocBld,
                secIdx, hdftType,
                tabIdx, rowIdx, cellIdx, cellPos,
                Color.Black,
                d_opts.d_thePrintDate,
                d_config.d_HdFontName, d_config.d_HdFontSize);
        }
        #endregion

        #region PrintThePagesInfoToCell()

        /// <summary>
        /// Uses the same cell addressing as the print date; ATools receives NumPagesKind.eAuto and
        /// -1 and hands back the page count field through fnumPages.
        /// </summary>
        public void PrintThePagesInfoToCell(int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos)
        {
            Aspose.Words.Fields.Field fnumPages;

            ATools.PrintThePagesInfoToCell(d_aDoc, d_aDocBld,
                secIdx, hdftType,
                tabIdx, rowIdx, cellIdx, cellPos,
                Color.Black, ATools.NumPagesKind.eAuto, -1, out fnumPages);
        }
        #endregion



    }
}
