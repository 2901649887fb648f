/*
 * Builds the user-comment table of a comparison document with Aspose.Words, and supplies helpers
 * that add cells, paragraphs and runs through the layout factory d_fact02. GenerateUserCommentData
 * runs only when comments are not printed as condition lines. It creates one table, adds a row per
 * comment header line, then the column headers, and passes the first comment entry line to
 * GenerateUserCommentDataLine before closing the table. That method adds a spacer row and then
 * asks BuildOffertSortedTableRowDicts to create the offers' rows up front in SortedOffertList
 * order and to group the line's elements by offer ID. It then fills each offer's row with a name
 * cell and a comment cell. GetUniformSubElemIf and GetDiffPercentRanking work on the same
 * per-offer element dictionary, returning a value shared by all offers or a rank per offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using PRIDALOR;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Layout02 = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.Layout02Factory;
using eLay02ElemContext = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.Layout02Factory.eLay02ElemContext;
using BaseLayoutFactory = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory;
using TextLineFmt = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory.TextLineFmt;
using eBaseLayoutElemContext = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory.eElemContext;
using eBaseLayoutFormatContext = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory.eFormatContext;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    // -------------------------------------------------------------
    // O f f e r t C m p D o c G e n e r a t o r - Subklasse
    //  Layout02 - '1ZeileMitPreis'
    // -------------------------------------------------------------
    /// <summary>
    /// 
    /// DOC-Generator-Klasse für das Offert-Eingabevergleichs-Print-Layout02
    /// </summary>
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, System.IDisposable
    {
        #region Methods: Support

        /// <summary>
        /// Applies alignment, keep-with-next and a left indent given in millimetres (through
        /// SetLeftIndent) to a paragraph that already exists. A null paragraph is ignored, so
        /// callers can pass a paragraph they did not check first.
        /// </summary>
        private void PostFormat(eBaseLayoutElemContext eCtx, Cell cell, Paragraph subPara,
            ParagraphAlignment paraAli, bool paraKeepWithNext, double paraLeftIndentMM)
        {
            if (subPara != null)
            {
                subPara.ParagraphFormat.Alignment = paraAli;
                subPara.ParagraphFormat.KeepWithNext = paraKeepWithNext;
                this.SetLeftIndent(subPara, paraLeftIndentMM);
            }
            return;
        }

        /// <summary>
        /// Reads its comment lines from the field d_pD, while the column headers and the entry
        /// line's offer loop get the pd parameter. Lines whose role is in eIgnoreList are left out
        /// of the header pass, and skipOffIDList and ignoreEmptyLabelTextlines are passed on to the
        /// entry line.
        /// </summary>
        private void GenerateUserCommentData(Section sec,
            OffertCmpPrintData pD,
            System.Collections.Generic.List<PrintDataLine.Role> eIgnoreList,
            System.Collections.Generic.List<int> skipOffIDList,
            bool ignoreEmptyLabelTextlines)
        {
            // When user comments are printed as condition lines, this method adds nothing to the
            // section.
            if (PrintUserCommentAsKonditionLine() == false)
            {
                Table tabMain;
                // The single table created here receives the header rows, the column headers and
                // the entry rows, and EndCurMainTable closes it at the end.
                tabMain = GetNewTable(eBaseLayoutElemContext.eBodyMainTableUserComment);
                string sTLabel;
                string sTLanze;
                string sTGratisLanze;
                TextLineFmt sTFmt;
                Row row;
                Cell theCell;
                Paragraph thePara;
                Run theRun;
                foreach (PrintDataLine pLn in d_pD.UserComment.DataLines)
                {
                    // An empty ignore list lets every line through. Otherwise a line passes only
                    // if its role is not in the list.
                    if ((eIgnoreList.Count == 0) ||
                        ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole)))
                       )
                    {
                        #region Header-Line
                        // Only lines with the header role produce output in this loop. Each one
                        // gets its own row, with its label text in the label column and no default
                        // border.
                        if (pLn.ItsRole == PrintDataLine.Role.eOffertUserCommentHeader)
                        {
                            // The line's text is split into three parts, and only the label part
                            // sTLabel is printed here.
                            ExtractLabelSubTexts(pLn, out sTLabel, out sTLanze, out sTGratisLanze);
                            sTFmt = new TextLineFmt(sTLabel);
                            row = this.AddRow(eBaseLayoutElemContext.eBodyMainTableUserComment, tabMain, sec.PageSetup);
                            this.AddCellParaRunText(eLay02ElemContext.eBodyMainTableUserComment, sTFmt, false,
                                row, sec.PageSetup,
                                Layout02.eLay02ColumnContext.eLabel, eBaseLayoutFormatContext.eNotSet,
                                out theCell, out thePara, out theRun, false);
                        }
                        #endregion
                    }
                }

                #region BodyMainTable mit ColHeadern
                // Column headers are added after the header rows, so they appear below them in the
                // table.
                AddBodyTableColumnHeaders(sec, tabMain, pD, eBaseLayoutElemContext.eBodyMainTableUserCommentHEAD);
                #endregion
                #region BodyMainTable mit DataLine
                // Find returns only the first line with the entry role, so any further entry lines
                // are not printed. If there is none, the table keeps only its header rows and
                // column headers.
                PrintDataLine pLN = d_pD.UserComment.DataLines.Find(p => (p.ItsRole == PrintDataLine.Role.eOffertUserCommentEntry));
                if (pLN != null)
                {
                    Row row1 = AddRow(eBaseLayoutElemContext.eBodyMainTableUserComment, tabMain, sec.PageSetup);
                    GenerateUserCommentDataLine(eLay02ElemContext.eBodyMainTableUserComment, pD, pLN, skipOffIDList, ignoreEmptyLabelTextlines, PrintDataLine.Role.eOffertUserCommentEntry, sec, tabMain);
                }
                #endregion
                #region tabmain beenden
                // Closes the table after both the header rows and the entry rows have been added.
                EndCurMainTable(sec, tabMain, eBaseLayoutElemContext.eBodyMainTableUserComment);
                #endregion
            }	// PrintUserCommentAsKonditionLine() == false

            return;
        }

        /// <summary>
        /// Lays out one entry line as one row per offer, in SortedOffertList order. Each row gets a
        /// cell with the offer number, name and place, followed by a cell with that offer's user
        /// comments.
        /// </summary>
        private void GenerateUserCommentDataLine(eLay02ElemContext eCtxMainTab, 
            OffertCmpPrintData pD,
            PrintDataLine pLn, 
           System.Collections.Generic.List<int> skipOffIDList,
            bool ignoreEmptyLabelTextlines,
            PrintDataLine.Role eRole,
            Section sec,
            Table tab)
        {
            #region Vars
            // Nr |Offertname, Plz/Ort
            double colWidthMM;
            //---
            #endregion
            PrintDataElement pDataElement =  pLn.ItsElems.FirstOrDefault();
            // An entry line with no elements produces no rows at all, not even the spacer row.
            if (pDataElement != null)
            {
                #region Needed Rows for each Offert a Dictionary
                // A 2 mm spacer row whose row may not break across pages and whose paragraph keeps
                // with the next one. This holds the gap on the same page as the first offer row.
                AddFillerRow(eBaseLayoutElemContext.eBodyMainTableUserComment, eLay02ElemContext.eBodyMainTableUserComment, sec, tab, 2, true);
                Dictionary<int, List<Row>> rowsDict;
                Dictionary<int, List<PrintDataElement>> elemDataDict;
                // With one row per offer, this appends one empty row for each offer that is not
                // skipped, in sorted order, before any row is filled. It throws if an offer in the
                // sorted list has no element in this line.
                BuildOffertSortedTableRowDicts(d_pD, eBaseLayoutElemContext.eBodyMainTableUserComment, pLn, skipOffIDList, sec, tab,1, out rowsDict, out elemDataDict);
                #endregion

                foreach (PrintDataOffert pDataOffert in pD.SortedOffertList)
                {
                    int offID = pDataOffert.TheOffID;
                    Lay02OffertDataMgr.OffertData comOfd;
                    comOfd = d_offDataMgr.GetOffertDataByOffID(offID);
                    // Missing offer data is treated as inconsistent input and aborts the whole
                    // document generation with an ArgumentException.
                    if (comOfd == null)
                    {
                        string sT;
                        sT = string.Format("GenerateCommentKondData(): OffertData 'comOfd' aus d_offDataMgr.GetOffertDataByOffID[iOffID={0}] ist null!", offID);
                        throw new ArgumentException(sT);
                    }

                    //Alle 'voneinander unabhängigen Aktionen pro Offert ein-einmalig durchführen" 
                    Row fst = null;
                    List<PrintDataElement> elemDataLisMatchingOff = null;
                    // Skipped offers got no row in rowsDict, so fst stays null for them and their
                    // row is not filled.
                    if (rowsDict.ContainsKey(offID))
                    {
                        List<Row> fstLst = rowsDict[offID];
                        fst = fstLst.First();
                    }

                    if (elemDataDict.ContainsKey(offID))
                    {
                        elemDataLisMatchingOff = elemDataDict[offID];
                    }

                    bool printOffert = true;
                    // Skipped offers are also excluded here directly, in addition to having no
                    // row.
                    if (skipOffIDList != null && skipOffIDList.Contains(offID))
                    {
                        printOffert = false;
                    }

                    // All three conditions must hold before the row is written, so an offer with a
                    // row but without grouped elements stays empty.
                    if (printOffert && fst != null && elemDataLisMatchingOff != null)
                    {
                        // Only the first element found for this offer is printed. Any later
                        // elements for the same offer are ignored.
                        PrintDataElement subDataPosElem = elemDataLisMatchingOff[0];
                        if (subDataPosElem != null)
                        {
                            // Both cells get a single black border, and the width passed is twice
                            // the factory's cSingleLineWmm value.
                            colWidthMM = d_fact02.cSingleLineWmm * 2;
                            // The first pass adds the name cell and the second adds the comment
                            // cell, so the cells are appended to the row in that order.
                            for (int i = 0; i < 2; i++)
                            {
                                if (i == 0)
                                {
                                    string sT1, sT2, sT3;

                                    // For example, offID 17 with SName "Alpha" and SPlzOrt "1000
                                    // Beta" gives the cell text "17| Alpha, 1000 Beta".
                                    sT1 = string.Format("{0}", offID) + "| ";
                                    sT2 = string.Format("{0}, {1}", comOfd.SName, comOfd.SPlzOrt);
                                    sT3 = string.Format("{0}{1}", sT1, sT2);
                                    TextLineFmt tLineFmt = new TextLineFmt(sT3);

                                    this.AddCellParaRunText(eLay02ElemContext.eBodyMainTableUserComment, tLineFmt, false,
                                    fst, sec.PageSetup, 
                                    Layout02.eLay02ColumnContext.eUserCommentOfferteName, eBaseLayoutFormatContext.eNotSet,
                                     out Cell  theCell, out Paragraph thePara, out Run  theRun,
                                    LineStyle.Single, colWidthMM, Color.Black);
                                }

                                if (i==1)
                                {
                                    List<TextLineFmt> tfLineFmtList = new List<TextLineFmt>();
                                    // Only an element with the eDataPresent role contributes
                                    // comments. Any other role leaves the list empty.
                                    if (subDataPosElem.ItsRole == PrintDataElement.Role.eDataPresent)
                                    {
                                        //Arbeiten mit sortierter SubEl-Liste
                                        foreach (PrintDataSubElement pSubEl in subDataPosElem.ItsSubElems)
                                        {
                                            PrintDataSubElement.Role eSubElRole = pSubEl.ItsRole;
                                            // Only sub-elements with the user-comment role are
                                            // collected, each as its own text line, in the order
                                            // of ItsSubElems.
                                            if (eSubElRole == PrintDataSubElement.Role.eUserKommentar)
                                            {
                                                tfLineFmtList.Add(new TextLineFmt(pSubEl.SData, false, true));
                                            }
                                        }
                                        if (tfLineFmtList.Count > 0)
                                        {
                                            // Clears d_addNewLine on the last collected entry
                                            // only, so no line break follows the final comment.
                                            tfLineFmtList.Last().d_addNewLine = false;
                                        }
                                    }
                                    // If no comments were collected, no second cell is added and
                                    // the row holds only the name cell.
                                    if (tfLineFmtList.Count>0){
                                          this.AddCellParaRunText(eLay02ElemContext.eBodyMainTableUserComment, tfLineFmtList, false,
                                          fst,sec.PageSetup, 
                                          Layout02.eLay02ColumnContext.eUserCommentText, eBaseLayoutFormatContext.eNotSet,
                                          out Cell theCell, out Paragraph thePara, out List<Run> theRunList,
                                          LineStyle.Single, colWidthMM, Color.Black);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ;
        }
 
        #endregion

        #region Methods: Draw1 AddNewCell AddParagraph AddTextString

        /// <summary>
        /// Adds a cell with an explicit border style, width in millimetres and colour, then fills
        /// it with one paragraph holding at most one run.
        /// </summary>
        private void AddCellParaRunText(eLay02ElemContext eElmenCtx,
            TextLineFmt sTFmt, bool ignoreEmptyString, 
            Row row, PageSetup secPgSetup,
            Layout02.eLay02ColumnContext eSubCtx, eBaseLayoutFormatContext eFmtCtx,
            out Cell theCell, out Paragraph thePara, out Run theRun,
            LineStyle lineStyle, double lineWidthMM, Color lineCol)
        {
            theCell = d_fact02.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, lineStyle, lineWidthMM, lineCol);
            AddParaRunText(eElmenCtx, theCell, sTFmt, ignoreEmptyString, eSubCtx, eFmtCtx,
                out thePara, out theRun);
            return;
        }

        /// <summary>
        /// Same as the single-text overload, but all text lines go into one paragraph as a list of
        /// runs built by the factory's AddRunList.
        /// </summary>
        private void AddCellParaRunText(eLay02ElemContext eElmenCtx,
            List<TextLineFmt> sTFmtList, bool ignoreEmptyStrings, Row row, PageSetup secPgSetup,
            Layout02.eLay02ColumnContext eSubCtx, eBaseLayoutFormatContext eFmtCtx,
            out Cell theCell, out Paragraph thePara, out List<Run> theRunList,
            LineStyle lineStyle, double lineWidthMM, Color lineCol)
        {
            theCell = d_fact02.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, lineStyle, lineWidthMM, lineCol);
            AddParaRunText(eElmenCtx, theCell, sTFmtList, ignoreEmptyStrings, eSubCtx, eFmtCtx, out thePara, out theRunList);
            return;
        }

        /// <summary>
        /// Adds one cell with several paragraphs. Each text list is paired with the format context
        /// at the same index, so two lists and two contexts give two paragraphs.
        /// </summary>
        private void AddCellParasRunText(eLay02ElemContext eElmenCtx,
            List<List<TextLineFmt>> sTFmtLists, bool ignoreEmptyStrings, Row row, PageSetup secPgSetup,
            Layout02.eLay02ColumnContext eSubCtx, List<eBaseLayoutFormatContext> eFmtCtxs,
            out Cell theCell, out List<Paragraph> theParas, out List<List<Run>> theRunLists,
            LineStyle lineStyle, double lineWidthMM, Color lineCol)
        {
            theParas = new List<Paragraph>();
            theRunLists = new List<List<Run>>();
            theCell = d_fact02.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, lineStyle, lineWidthMM, lineCol);
            // If the two lists differ in length, the cell is still added but gets no paragraphs
            // from here, and both out lists stay empty.
            if (sTFmtLists.Count == eFmtCtxs.Count)
            {
                int i = -1;
                eBaseLayoutFormatContext eFmtCtx;
                Paragraph thePara;
                List<Run> theRunList;
                foreach (List<TextLineFmt> sTFmtList in sTFmtLists)
                {
                    i++;
                    eFmtCtx = eFmtCtxs[i];
                    AddParaRunText(eElmenCtx, theCell, sTFmtList, ignoreEmptyStrings, eSubCtx, eFmtCtx, out thePara, out theRunList);
                    theParas.Add(thePara);
                    theRunLists.Add(theRunList);
                }
            }
            return;
        }

        /// <summary>
        /// Overload that leaves the border to the factory, controlled by applyDefaultBorder, which
        /// is off by default.
        /// </summary>
        private void AddCellParaRunText(eLay02ElemContext eElmenCtx,
            TextLineFmt sTFmt, bool ignoreEmptyString, Row row, PageSetup secPgSetup,
            Layout02.eLay02ColumnContext eSubCtx, eBaseLayoutFormatContext eFmtCtx,
            out Cell theCell, out Paragraph thePara, out Run theRun, bool applyDefaultBorder = false)
        {
            theCell = d_fact02.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, applyDefaultBorder);
            AddParaRunText(eElmenCtx, theCell, sTFmt, ignoreEmptyString, eSubCtx, eFmtCtx,
                out thePara, out theRun);
            return;
        }

        /// <summary>
        /// The paragraph is always created. A null text format leaves it empty and returns a null
        /// run.
        /// </summary>
        private void AddParaRunText(eLay02ElemContext eElmenCtx, 
            Cell theCell, TextLineFmt sTFmt, bool ignoreEmptyString,
            Layout02.eLay02ColumnContext eSubCtx, eBaseLayoutFormatContext eFmtCtx, 
            out Paragraph thePara, out Run theRun)
        {
            thePara = d_fact02.AddPara(eElmenCtx, theCell, eSubCtx, eFmtCtx);
            if (sTFmt == null)
            {
                theRun = null;
                return;
            }
            // The run takes its bold, font colour, background colour, font size and underline
            // settings from the TextLineFmt. InternalConfig.ApplyWorkaroundEmptyCellHeight is
            // passed along with ignoreEmptyString.
            theRun = d_fact02.AddRun(sTFmt.d_sT, eElmenCtx, thePara,
                eSubCtx, eFmtCtx,
                ignoreEmptyString, InternalConfig.ApplyWorkaroundEmptyCellHeight,
                sTFmt.d_setBold, sTFmt.d_fontCol, sTFmt.d_backCol, sTFmt.IFontSize,
                sTFmt.SetUnderLine);
            return;
        }

        private void AddParaRunText(eLay02ElemContext eElmenCtx,
            Cell theCell, List<TextLineFmt> sTFmtList, bool ignoreEmptyStrings,
            Layout02.eLay02ColumnContext eSubCtx, eBaseLayoutFormatContext eFmtCtx, 
            out Paragraph thePara, out List<Run> theRunList)
        {
            // Creates one paragraph in the cell and lets the factory append a run for each text
            // line, returning those runs.
            thePara = d_fact02.AddPara(eElmenCtx, theCell, eSubCtx, eFmtCtx);
            theRunList = d_fact02.AddRunList(sTFmtList, eElmenCtx, thePara,
                eSubCtx, eFmtCtx, ignoreEmptyStrings);
            return;
        }
        
        /// <summary>
        /// Appends a full-width row with empty text, used as vertical spacing of distMM millimetres
        /// between table parts.
        /// </summary>
        private void AddFillerRow(eBaseLayoutElemContext basElemCtx, eLay02ElemContext eElemCtx,
            Section sec, Table tab, double distMM, bool paraKeepWithNext)
        {
            TextLineFmt sT = new TextLineFmt(string.Empty);
            Row row = this.AddRow(basElemCtx, tab, sec.PageSetup);
            // Only when keep-with-next is requested is the row barred from breaking across pages
            // and the paragraph set to keep with the next one.
            if (paraKeepWithNext)
            {
                row.RowFormat.AllowBreakAcrossPages = false;
            }
            Cell theCell;
            Paragraph thePara;
            Run theRun;
            this.AddCellParaRunText(eElemCtx, sT, true, row, sec.PageSetup, 
                Layout02.eLay02ColumnContext.eFullSize, eBaseLayoutFormatContext.eNotSet,
                out theCell, out thePara, out theRun, false
            );
            if (thePara != null)
            {
                if (paraKeepWithNext == true)
                {
                    thePara.ParagraphFormat.KeepWithNext = paraKeepWithNext;
                }
            }
            // With the empty text created above, the paragraph is turned into a spacer of distMM
            // height instead of holding text.
            if (sT.d_sT==string.Empty)
            {
                FormatAsDistanceHolderEmptyParagraph(ref thePara, distMM, false);
            }
            return;
        }

        /// <summary>
        /// Creates table rows and per-offer element lists in SortedOffertList order. Without a
        /// filter line and with the address context, it scans every element of every address line.
        /// With a filter line and the position, condition or user-comment context, it scans only
        /// the filter line's elements. Other combinations add nothing to either dictionary and
        /// throw nothing.
        /// </summary>
        private void BuildOffertSortedTableRowDicts(OffertCmpPrintData pD,eBaseLayoutElemContext eElemCtx, PrintDataLine pEntryFilter,
            List<int>skipRowForOffIDList,
            Section sec, Table tab, int iRowsPerOffert, out Dictionary<int, List<Row>> rowsDict,
            out Dictionary<int, List<PrintDataElement>>elemDataDict)
        {
            rowsDict = new Dictionary<int, List<Row>>();
            elemDataDict = new Dictionary<int, List<PrintDataElement>>();
            List<PrintDataLine> ptrLineList = null;
            // The context only picks the line list. In filter mode that list is used just for the
            // check below, while the elements come from pEntryFilter.
            switch (eElemCtx)
            {
                case eBaseLayoutElemContext.eBodyMainTableAddress:
                    ptrLineList = pD.AdrData.DataLines;
                    break;
                case eBaseLayoutElemContext.eBodyMainTablePos:
                    ptrLineList = pD.PosData.DataLines;
                    break;
                case eBaseLayoutElemContext.eBodyMainTableKond:
                    ptrLineList = pD.KondData.DataLines;
                    break;
                case eBaseLayoutElemContext.eBodyMainTableUserComment:
                    ptrLineList = pD.UserComment.DataLines;
                    break;
            }
            // A context that is not one of the four listed leaves the list null and aborts with an
            // ArgumentException.
            if (ptrLineList == null)
            {
                throw new ArgumentException("BuildOffertSortedTableRowDicts fuer 'eElemCtx' nicht vorhanden");
            }
            int iOffID;
            int iMatch;
            List<PrintDataElement> elemDataLis;
            PrintDataOffert pDataOffert;
            foreach (PrintDataOffert pOff in pD.SortedOffertList)
            {
                iOffID = pOff.TheOffID;
                iMatch = 0;
                elemDataLis = null;

                if (pEntryFilter == null)
                {
                    if (eElemCtx == eBaseLayoutElemContext.eBodyMainTableAddress)
                    {
                        #region 1. aus eBodyMainTableAddress-Table/PrintDataLine-Liste
                        foreach (PrintDataLine pLn in ptrLineList)
                        {
                            foreach (PrintDataElement pDataTheElement in pLn.ItsElems)
                            {
                                pDataOffert = pDataTheElement.TheOffData;
                                if (pDataOffert.TheOffID == iOffID)
                                {
                                    // iMatch counts this offer's matching elements. Only the first
                                    // match creates the offer's rows and starts its element list.
                                    iMatch++;
                                    if (iMatch == 1)
                                    {
                                        // Skipped offers still get their element list collected,
                                        // but no rows are created for them.
                                        if (skipRowForOffIDList == null || !skipRowForOffIDList.Contains(iOffID))
                                        {
                                            List<Row> listRows = new List<Row>();
                                            for (int i = 0; i < iRowsPerOffert; i++)
                                            {
                                                Row theRow = AddRow(eElemCtx, tab, sec.PageSetup);
                                                // Address rows are barred from breaking across
                                                // pages. Rows created in filter mode keep the
                                                // table's default.
                                                theRow.RowFormat.AllowBreakAcrossPages = false;
                                                listRows.Add(theRow);
                                            }
                                            // Dictionary.Add throws if the same offer ID appears
                                            // twice in SortedOffertList.
                                            rowsDict.Add(pOff.TheOffID, listRows);
                                        }
                                        elemDataLis = new List<PrintDataElement>();
                                    }
                                    elemDataLis.Add(pDataTheElement);
                                }
                            }
                        }

                        // For example, offer 5 with one element in each of two address lines gives
                        // iMatch 2, one set of rows and a list of two elements.
                        if (iMatch >= 1 && elemDataLis != null)
                        {
                            elemDataDict.Add(iOffID, elemDataLis);
                        }
                        else
                        {
                            // An offer with no element in any address line aborts the whole
                            // generation.
                            string sT;
                            sT = string.Format("Offerte {0} nicht gefunden in der Druckdaten-Aufbereitung. Grund: {1}", pOff.TheOffID, "Unbekannt.");
                            throw new ArgumentException(sT);
                        }
                        #endregion
                    }
                }


                if (pEntryFilter != null && (eElemCtx == eBaseLayoutElemContext.eBodyMainTablePos || eElemCtx == eBaseLayoutElemContext.eBodyMainTableKond || eElemCtx == eBaseLayoutElemContext.eBodyMainTableUserComment))
                {
                    #region 2. aus eBodyMainTablePos-/eBodyMainTableKond-Table mit Vorgabe eines "Eintrags-" PrintDataLine
                    //
                    //   >>>>DAS IST DIE POSITIONSDATEN-spezifische aufwendige Abarbeitung<<<<<<<<
                    //
                    // Anmerkung: Die einzelnen PRintDataElements "pDataTheElement.TheOffID==iOffID" sind definitiv
                    // in der korrekten Sortierreihenfolge vorhanden!
                    foreach (PrintDataElement pDataTheElement in pEntryFilter.ItsElems)
                    {
                        pDataOffert = pDataTheElement.TheOffData;
                        if (pDataOffert.TheOffID == iOffID)
                        {
                            iMatch++;
                            if (iMatch == 1)
                            {
                                if (skipRowForOffIDList == null || !skipRowForOffIDList.Contains(iOffID))
                                {
                                    List<Row> listRows = new List<Row>();
                                    for (int i = 0; i < iRowsPerOffert; i++)
                                    {
                                        Row theRow = AddRow(eElemCtx, tab, sec.PageSetup);
                                        listRows.Add(theRow);
                                    }
                                    rowsDict.Add(pOff.TheOffID, listRows);
                                }
                                elemDataLis = new List<PrintDataElement>();
                            }
                            elemDataLis.Add(pDataTheElement);
                        }
                    }

                    // An offer missing from the filter line throws, so every offer in the sorted
                    // list must have at least one element in it.
                    if (iMatch >= 1 && elemDataLis != null)
                    {
                        elemDataDict.Add(iOffID, elemDataLis);
                    }
                    else
                    {
                        string sT;
                        sT = string.Format("Offerte {0} nicht gefunden in der Druckdaten-Aufbereitung. Grund: {1}", pOff.TheOffID, "Unbekannt.");
                        throw new ArgumentException(sT);
                    }
                    #endregion
                }
            }
            return;
        }

        /// <summary>
        /// Returns the first offer's sub-element of the given role when every offer has one and all
        /// their SData texts are equal. It returns null for a null or empty dictionary, for any
        /// offer missing the role, or for any differing text. For example, texts "A", "A", "B" give
        /// null.
        /// </summary>
        private PrintDataSubElement GetUniformSubElemIf(Dictionary<int, List<PrintDataElement>>elemDataDict, PrintDataSubElement.Role subElemRole)
        {
            PrintDataSubElement pSub = null;
            if (elemDataDict != null && elemDataDict.Count != 0)
            {
                PrintDataSubElement pSub2 = null;
                foreach (int iOffID in elemDataDict.Keys)
                {
                    pSub2 = GetSubDataElement(elemDataDict, iOffID, subElemRole);
                    if (pSub2 == null)
                    {
                        pSub = null;
                        break;
                    }
                    if (pSub == null)
                    {
                        pSub = pSub2;
                    }
                    else
                    {
                        // string.Compare without options compares case-sensitively under the
                        // current culture, so texts differing only in case count as different.
                        if (string.Compare(pSub.SData, pSub2.SData) != 0)
                        {
                            pSub = null;
                            break;
                        }
                    }
                }
            }
            return pSub;
        }

        /// <summary>
        /// Ranks offers by their ePos_DiffProz decimal in the order set by GenericOffertSortObj's
        /// comparer. Equal values share a rank, and the next different value takes its position
        /// number. For example, sorted values 1, 1, 3 give ranks 1, 1, 3. An offer without the
        /// sub-element is sorted with a null value.
        /// </summary>
        private Dictionary<int, int> GetDiffPercentRanking( Dictionary<int, List<PrintDataElement>>elemDataDict)
        {
            Dictionary<int, int> diffDictRank = new Dictionary<int, int>();
            List<GenericOffertSortObj> lo = new List<GenericOffertSortObj>();
            if (elemDataDict != null && elemDataDict.Count!=0)
            {
                decimal? piDiffProz;
                PrintDataSubElement pDiffEl;
                foreach (int iOffID in elemDataDict.Keys)
                {
                    piDiffProz = null;
                    pDiffEl = GetSubDataElement(elemDataDict, iOffID, PrintDataSubElement.Role.ePos_DiffProz);
                    if (pDiffEl == null)
                    {
                        piDiffProz = null;
                    }
                    else
                    {
                        piDiffProz = pDiffEl.decData;
                    }
                    GenericOffertSortObj go = new GenericOffertSortObj();
                    go.IOffID = iOffID;
                    go.decVal = piDiffProz;
                    lo.Add(go);
                }
                lo.Sort();
                // i is the one-based position in the sorted list and becomes the rank whenever the
                // value changes.
                int i = 0;
                GenericOffertSortObj goLast=null;
                int iCompare;
                foreach (GenericOffertSortObj go in lo)
                {
                    i++;
                    if (goLast == null)
                    {
                        goLast = go;
                        go.iRankSet = 1;
                    }
                    else
                    {
                        // Ties are found only against the previous entry. This works because the
                        // list was sorted with the same comparer, so equal values sit next to each
                        // other.
                        iCompare = goLast.CompareTo(go);
                        if (iCompare == 0)
                        {
                            go.iRankSet = goLast.iRankSet;
                        }
                        else
                        {
                            go.iRankSet = i;
                        }
                        goLast = go;
                    }
                    Lay02OffertDataMgr.OffertData usedOfDt = d_offDataMgr.GetOffertDataByOffID(go.IOffID);
                    // Keys come from the input dictionary, so each offer ID is added only once.
                    diffDictRank.Add(go.IOffID, go.iRankSet);
                }
            }
            return diffDictRank;
        }

        #endregion
    }
}
