/*
 * Turns a filtered NPKDevis into an Aspose.Words document. Build resets the state of any earlier
 * run, reads the options for the current document type and sets up page 1 of the first section,
 * then runs GenerateDevis. GenerateDevis nests the filtered positions into a PosRange tree
 * (document, Kapitel, Abschnitt, Position) and has each node build its header, footer, position
 * and total print blocks through a shared factory. It then appends those blocks depth-first
 * through GetADoc and GetADocBld. The root PosRange holds the factory, config, options and header
 * data that every child reads through its root reference, so these must be set before blocks are
 * generated. After appending, a cover template and the table of contents are processed, and the
 * TOC section and its page-count fields are passed on to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;


using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Reporting;
using Aspose.Words.Drawing;

using static PRIDALOR.LIB.DartusToolBox02;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
    //-------------------------------
    //
    //  DevisDocGenerator class
    //
    //-------------------------------
    public class DevisDocGenerator : GenDocGenerator
    {
        /// <summary>
        /// Estimate of the current run, set in Build and read by range generation, header data and
        /// the root range.
        /// </summary>
        NPKDevis d_npkDevis;
        /// <summary>
        /// Full position list of the estimate, taken in Build before any filtering.
        /// </summary>
        IList<DevisPosition> d_devisPosList;
        /// <summary>
        /// Deferred LINQ query over d_devisPosList. GeneratePosRanges enumerates it twice (the loop
        /// and Count), so both passes see the same positions only while the IsFiltered flags stay
        /// unchanged.
        /// </summary>
        IEnumerable<DevisPosition> d_posListWithStartFilter;

        //=========================================
        //
        //  Cut-Out Position Ranges
        //  Property: GetCount
        //
        //
        //=========================================
        PosRange d_docPosRange;

        /// <summary>
        /// One instance serves the generator's whole lifetime and is reused by every Build. It
        /// receives the mail-merge sources and the cover template input file, and is passed to each
        /// print block when appending.
        /// </summary>
        DocPartsManager d_docPartsMgr;
        /// <summary>
        /// Result of the cover template processing; set at the end of GenerateDevis, and only when
        /// range and block generation succeeded.
        /// </summary>
        public DocTemplateResult d_docTplResult;
        /// <summary>
        /// Cover document returned by ProcessTemplateIf; stays null until a GenerateDevis run
        /// reaches that step.
        /// </summary>
        public ObroniaGenDoc d_deckBlattGenDoc = null;

        //=========================================
        //
        //          Construktor(en)
        //
        //=========================================
        public DevisDocGenerator() : base()
        {
            // Created before the root range because the root constructor receives it.
            d_docPartsMgr = new DocPartsManager();
            // Empty root range; Build replaces it so that each run starts with an empty tree.
            d_docPosRange = new PosRange(d_docPartsMgr);
        }


        //=========================================
        //
        //  Dispose
        //
        //=========================================
        public void Dispose()
        {
            // Removes the temporary document file named in the base class; a null or empty name
            // means there is nothing to delete.
            if (!String.IsNullOrEmpty(d_sTempDocFileName))
            {
                File.Delete(d_sTempDocFileName);
            }
        }



        //=========================================
        //
        //  STATIC Methods
        //
        //      CountPrintInvalidSuchtitel
        //
        //=========================================
        public static
        void CountPrintInvalidSuchtitel(NPKDevis d5Devis,
                                out int iNumSuchtitelSpezifikation,
                                out int iNumSuchtitelUebrige)
        {
            // Both outputs start at zero, so an estimate without matches reports 0 and 0.
            iNumSuchtitelSpezifikation = 0;
            iNumSuchtitelUebrige = 0;

            // CountSuchtitel appends the position number of each match to this list.
            List<IPositionsnummer> posNumList
                        = new List<IPositionsnummer>();
            // Specification count: filtered positions whose single search-title line equals the
            // specification marker string from the base class.
            iNumSuchtitelSpezifikation = DevisDocGenerator.CountSuchtitel(d5Devis,
                                                    GenDocGenerator.d_sPrintInvalidSuchtitelSpez,
                                                    posNumList);

            List<IPositionsnummer> num2List
                        = new List<IPositionsnummer>();
            // Same search with the second marker string from the base class, using its own list.
            iNumSuchtitelUebrige = DevisDocGenerator.CountSuchtitel(d5Devis,
                                                     GenDocGenerator.d_sPrintInvalidSuchtitelUebrige,
                                                     num2List);
        }

        //--------------------------------
        //      CountSuchtitel
        //--------------------------------
        static
        int CountSuchtitel(NPKDevis d5Devis,
                                string sToFind,
                                List<IPositionsnummer> iPosNumList)
        {
            int iRet = 0;
            // Only positions with IsFiltered set take part in the count.
            IEnumerable<DevisPosition> found =
                                        d5Devis.PositionenListe.Where(n => n.IsFiltered);

            if (found != null)
            {
                // A match needs a non-null Suchtiteltext with exactly one text line whose text
                // equals sToFind exactly. A two-line title whose first line matches is not
                // counted.
                IEnumerable<DevisPosition> invalidSuchtitel
                          = found.Where(n => (     n.Suchtiteltext != null
                                                && n.Suchtiteltext.CountTextzeilen == 1
                                                && n.Suchtiteltext.GetTextzeile(0).Text == sToFind));
                // Each match appends its Posnum to the caller's list and raises the count, so the
                // return value equals the number of entries appended.
                foreach (DevisPosition pos in invalidSuchtitel)
                {
                    iPosNumList.Add(pos.Posnum);
                    ++iRet;
                }
            }
            return iRet;
        }

        //=========================================
        //
        //      Build()
        //
        //=========================================
        public ObroniaGenDoc Build(NPKDevis npkDevis,
                                  GenDocUserPrintOptions printOpts)
        {
            // Clears the previous run's state so one generator can build several documents in
            // turn. The root range gets a fresh tree but keeps the same parts manager.
            d_devisPosList = null;
            d_posListWithStartFilter = null;
            d_docPosRange = new PosRange(d_docPartsMgr);


            // New internal config for each run; it goes to the root range and from there to every
            // print block.
            d_config = new GenDocPrintInternalConfig();
            d_npkDevis = npkDevis;
            this.PrintOptions = printOpts;
            Boolean actInDict;
            // Gets the options for the current document type code, creating them on first use;
            // actInDict reports whether they already existed.
            d_optDokType = this.PrintOptions.d_optsPerDokTypeDict
                                                .GetOrCreateOptsPerDokType(
                                            this.PrintOptions.ItsDokTypeInfo.SDocTypeCode,
                                            out actInDict);
            // Only newly created options push their cover template file name into the parts
            // manager. For existing entries the manager keeps its current input file.
            if (!actInDict)
            {
                d_docPartsMgr.SDocTplFileInput = d_optDokType.TheDeckblattOptions.SDocTplFileName;
            }

            // Must run before GetSection01 so that the document and its first section exist.
            SetupDevisDoc();

            Section s1 = GetSection01();
            if (s1 != null)
            {
                // -1 is passed when the user option is negative; a value of 0 or above becomes the
                // number of the first page.
                int iStartPageNum = -1;
                if (PrintOptions.d_docPageStartingNumber >= 0)
                {
                    iStartPageNum = PrintOptions.d_docPageStartingNumber;
                }
                // The first section gets A4 paper and the user's left, top, right and bottom
                // margins before any content is appended.
                HeaderFooterPrintBlock.SetupSectionPage(s1,
                                              Aspose.Words.PaperSize.A4,
                                              iStartPageNum,
                                              PrintOptions.d_margLmm,
                                              PrintOptions.d_margTmm,
                                              PrintOptions.d_margRmm,
                                              PrintOptions.d_margBmm);

                // Selects the estimate variant of the print block factory;
                // GeneratePrintBlockOfRanges later hands this factory to the root range.
                SetupPrintBlockFactory(PosPrintBlockFactory.eDocContent.eDocIsDev);
                d_devisPosList = d_npkDevis.PositionenListe;
                // Must follow the assignment of d_devisPosList because the filter query is built
                // over that list.
                FilterDevisPosList();

                GenerateDevis();

                // The displayed name is only the last part of the loaded path: the file name with
                // its extension, without directories.
                string sDocNameToShow = Path.GetFileName(((IDokument)d_npkDevis).sLoadedFileName);
                ObroniaGenDoc theD5Doc
                               = GetD5Doc(sDocNameToShow, ObroniaGenDoc.eDocT.eDevis);

                return theD5Doc;
            }

            // Reached only when GetSection01 returned null, before any positions were processed.
            throw new Exception("Unerwarteter interner Fehler: " +
                                "Abschnitt 1 des Viewer Documents konnte nicht erstellt werden!");
        }

        //=========================================
        //
        //  SetupDevisDoc()
        //
        //=========================================
        void SetupDevisDoc()
        {
            SetupDoc();
        }


        //=========================================
        //
        //  CountKapitels()
        //
        //=========================================
        Int32 CountKapitels(IEnumerable<DevisPosition> posList)
        {
            // Counts filtered positions at Kapitel level; for example, three filtered Kapitel and
            // one unfiltered one give 3.
            Int32 cnt = 0;
            cnt = posList.Count(n => n.Posnum.Level() == ePosLevel.eKap
                                       && n.IsFiltered);

            return cnt;
        }


        //=========================================
        //
        //  FilterDevisPosList()
        //   d_posListWithStartFilter
        //
        //=========================================
        void FilterDevisPosList()
        {
            // Deferred query; nothing is evaluated until the result is enumerated.
            IEnumerable<DevisPosition> filtered
                                    = d_devisPosList.Where(n => n.IsFiltered);
            if (filtered != null)
            {
                // SkipWhile drops every filtered position before the first Kapitel, so range
                // generation always starts at a Kapitel and nothing after it is skipped. For
                // example, filtered levels Pos, Abs, Kap, Abs, Pos give Kap, Abs, Pos. With no
                // filtered Kapitel the sequence is empty.
                d_posListWithStartFilter = filtered.SkipWhile(n => (n.Posnum.Level() != ePosLevel.eKap));

                DevisPosition firstIfAny = d_posListWithStartFilter.FirstOrDefault();
                if (firstIfAny != null)
                {
                    var levelOfFirst = firstIfAny.Posnum.Level();
                }
            }
        }


        //=========================================
        //
        //  GenerateDevis()
        //      d_docPartsMgr
        //      d_docPosRange
        //      GeneratePosRanges()
        //      GeneratePrintBlockOfRanges()
        //      PrintPosRanges()
        //
        //=========================================
        void GenerateDevis()
        {
            // Gathers the mail-merge source objects of the estimate into the parts manager before
            // any later step of this method runs.
            d_docPartsMgr.ExtractMailMergeSourceObjsFrom(d_npkDevis);
            // Each stage runs only if the previous one returned true. A failed range build leaves
            // the document without position content and leaves d_docTplResult and
            // d_deckBlattGenDoc unchanged.
            if (GeneratePosRanges())
            {
                if (GeneratePrintBlockOfRanges())
                {
                    PrintPosRanges();

                    DocTemplateResult docTplResult;
                    // Cover template processing runs after all position ranges are appended. It
                    // receives the page count from the print options and the document accessor.
                    d_deckBlattGenDoc
                        = d_docPartsMgr.ProcessTemplateIf(
                              d_optDokType.TheDeckblattOptions,
                              PrintOptions.d_iDocPagesCount,
                              GetADoc,
                              out docTplResult);

                    // TOC generation runs after the positions and the cover template step, and the
                    // template result is stored last.
                    d_tocGen.GenerateIf();
                    d_docTplResult = docTplResult;
                }
            }
        }


        //=========================================
        //
        //  GeneratePosRanges()
        //      d_posListWithStartFilter
        //      d_docPosRange
        //
        //=========================================
        bool GeneratePosRanges()
        {
            // posLevelList records each visited level as text; listOfErrors gets one message for
            // each position that has no enclosing Abschnitt.
            List<String> posLevelList = new List<string>(),
                         listOfErrors = new List<string>();
            Int32 kapCounter = 0;
            // kapRange and absRange are the open Kapitel and Abschnitt. A range is attached to its
            // parent only when the next range of the same or a higher level starts, or after the
            // loop.
            PosRange kapRange = null,
                     absRange = null;
            foreach (DevisPosition pos in d_posListWithStartFilter)
            {
                var posLev = pos.Posnum.Level();
                posLevelList.Add(posLev.ToString());
                // A new Kapitel first closes the open Abschnitt into the previous Kapitel, then
                // attaches that Kapitel to the root, then opens its own range. For example, in Kap
                // A, Abs 1, Pos x, Kap B, reaching Kap B attaches Abs 1 to A and A to the root.
                if (posLev == ePosLevel.eKap)
                {
                    ++kapCounter;
                    if (absRange != null
                            && kapRange != null)
                    {
                        kapRange.AddChildRange(absRange);
                        absRange = null;
                    }
                    if (kapRange != null)
                    {
                        // previous Kap ist closed
                        d_docPosRange.AddChildRange(kapRange);
                        kapRange = null;
                    }
                    kapRange = new PosRange(d_docPosRange,
                                            PosRange.RangeLevel.eKap, pos);
                }
                else if (posLev == ePosLevel.eAbsch || posLev == ePosLevel.eAbschVarRef)
                {
                    // An Abschnitt or an Abschnitt variant reference closes the open Abschnitt
                    // into the open Kapitel and opens a new one. Because SkipWhile puts a Kapitel
                    // first, kapRange is already set here.
                    if (absRange != null
                            && kapRange != null)
                    {
                        kapRange.AddChildRange(absRange);
                        absRange = null;
                    }
                    // Every range is created with the document root as d_rootRg, so at any depth
                    // it reads factory, config and options from the root, not from its parent.
                    absRange = new PosRange(d_docPosRange,
                                            PosRange.RangeLevel.eAbschnitt, pos);
                }
                else
                {
                    // Every other level counts as a position and is attached at once to the open
                    // Abschnitt.
                    PosRange posRange = new PosRange(d_docPosRange,
                                                     PosRange.RangeLevel.ePosition, pos);
                    // absRange is reset when a Kapitel starts, so positions that follow a Kapitel
                    // before any of its Abschnitte find it null. They are reported instead of
                    // added.
                    if (absRange != null)
                    {
                        absRange.AddChildRange(posRange);
                    }
                    else
                    {
                        string
                        sPosMarker = "",
                        sPosNumArtText = "";
                        bool
                        bValidMarker = false;

                        // Builds the position number text as printed so that the error names the
                        // position the way the user sees it: plain and variant number joined by "/
                        // ", with marker, reserve and special-position flags.
                        sPosMarker = PosPrintBlock
                                            .ExtractFirstEcoMarkerOfPosition(pos,
                                                        out sPosNumArtText);
                        bValidMarker = !String.IsNullOrEmpty(sPosMarker);

                        bool bIsFirstPosVar99 = PosPrintBlock.IsFirstPosVar99(pos);

                        string sPosNum = pos.Posnum.ToString(eToStringFormat.eGaebDtDevTabs),
                               sPosNumVar99
                                        = pos.Posnum.ToString(eToStringFormat.eGaebDtDevTabsWithVar99);
                        string sPosNumDev = String.Format("{0}/ {1}", sPosNum, sPosNumVar99);
                        string sOutDevFormattedPosStr
                                 = PosNumPrintFormatter
                                        .FormatWithoutTabStop(sPosNumDev,
                                                      pos.Posnum.IsReservefenster(),
                                                      pos.Postext.IsSpezialposition,
                                                      bValidMarker,
                                                      sPosMarker,
                                                      isVar99: bIsFirstPosVar99);

                        string sErr = String.Format("Übergeordnete " +
                                                    "Level (Abschnitt) fehlt für Position {0}.",
                                                    sOutDevFormattedPosStr);
                        listOfErrors.Add(sErr);
                    }
                }
            }

            // Closes the last open Abschnitt into the last Kapitel and that Kapitel into the root,
            // because no further Kapitel arrives to do it.
            if (kapRange != null)
            {
                if (absRange != null)
                {
                    kapRange.AddChildRange(absRange);
                }

                // last Kap range
                d_docPosRange.AddChildRange(kapRange);
            }

            // Success means every filtered position from the first Kapitel on is held by one
            // range. For example, Kap A, Abs 1, Pos x, Pos y, Abs 2, Pos z, Kap B, Pos w has 8
            // positions but yields 7 ranges, because w has no Abschnitt, so the method returns
            // false.
            Int32 filtPositions = d_posListWithStartFilter.Count();
            Int32 iCountPosLevel = posLevelList.Count;
            // GetCount adds up the holder positions of the whole tree; the root itself holds none.
            Int32 iCountPosRanges = d_docPosRange.GetCount;
            if (filtPositions == iCountPosRanges)
            {
                return true;
            }

            // If the counts differ but no message was collected, false is returned without a
            // message box.
            if (listOfErrors.Count > 0)
            {
                string sMbText = "";
                string sLinePrefix = "- ";
                // At most ten messages are listed, the eleventh adds a "- (...)" line and any
                // further ones are skipped. For example, 14 errors give 10 message lines plus one
                // "(...)" line.
                int iShowMax = 10, iShown = 0;
                foreach (string err in listOfErrors)
                {
                    ++iShown;
                    if (iShown > iShowMax + 1)
                    {
                        continue;
                    }

                    if (!String.IsNullOrEmpty(sMbText))
                    {
                        sMbText += Environment.NewLine;
                    }
                    sMbText += sLinePrefix;
                    if (iShown <= iShowMax)
                    {
                        sMbText += err;
                    }
                    if (iShown == iShowMax + 1)
                    {
                        sMbText += "(...)";

                    }
                }
                // Modal box titled with the failing step; the caller then gets false and skips
                // printing.
                MessageBox.Show(sMbText,
                               "Fehler beim Erzeugen der Druckpositionen");
            }

            return false;
        }




        //=========================================
        //
        //  GeneratePrintBlockOfRanges()
        //
        //=========================================
        bool GeneratePrintBlockOfRanges()
        {
            // The root gets factory, config, options and estimate first, because InitReadDocData
            // and every child's GeneratePrintBlocks read them through the root.
            d_docPosRange.d_factory = d_printBlockFactory;
            d_docPosRange.d_config = d_config;
            d_docPosRange.d_opts = this.PrintOptions;
            d_docPosRange.d_d5Devis = d_npkDevis;

            // Both filter descriptions are copied only when a Teilmengen filter exists; otherwise
            // they stay null on the root that Build created for this run.
            if (d_npkDevis.Filter != null
                && d_npkDevis.Filter.TeilmengenFilter != null)
            {
                d_docPosRange.d_fltDescMEGL = d_npkDevis.Filter.TeilmengenFilter;

                //------------------------------------
                // New Sortiermehtode OrdnungszahlMinMax Start
                //------------------------------------
                d_docPosRange.d_fltDescTmgAndChap = d_npkDevis.Filter.TmgAndChapFilter;
                //------------------------------------
                // New Sortiermehtode OrdnungszahlMinMax End
                //------------------------------------
            }

            // Project, tender and bidder data must be read before block generation, because the
            // header and footer builders receive d_docData.
            d_docPosRange.InitReadDocData();
            // Static flag on HeaderFooterPrintBlock shared by all instances; it is set on every
            // run, so it reflects the latest Build.
            if (PrintOptions.d_tocOpts.GenerateToc
                && PrintOptions.d_tocOpts.TocPos == TocPosition.atDocStart)
            {
                HeaderFooterPrintBlock.PrintsTocAtDocStart = true;
            }
            else
            {
                HeaderFooterPrintBlock.PrintsTocAtDocStart = false;
            }
            // Root call without a parent; with includeAllChilds the whole tree builds its blocks
            // in one pass.
            d_docPosRange.GeneratePrintBlocks(null,
                                              includeAllChilds: true);
            // Always returns true, so GenerateDevis always goes on to printing after this step.
            return true;
        }



        //=========================================
        //
        //  PrintPosRanges()
        //
        //=========================================
        void PrintPosRanges()
        {
            // The parts manager reaches each print block through this parameter object.
            AppendPrintParams appendParams = new AppendPrintParams();
            appendParams.aDocPartsMgr = d_docPartsMgr;
            // Appends the whole tree depth-first at the builder's current position.
            d_docPosRange.AppendPrint(GetADoc, GetADocBld, appendParams);
        }


        //=========================================
        //
        //  GetTocSection()
        //
        //=========================================
        public override Section GetTocSection()
        {
            // Null when no TOC header block exists, that is with TOC generation switched off or
            // before GenerateDevis has run.
            Section tocSection = null;
            HeaderPrintBlock hdTocB = d_docPosRange.d_hdTocB;
            if (hdTocB != null)
            {
                tocSection = hdTocB.OutSection;
            }
            return tocSection;
        }


        //=========================================
        //
        //  GetTocSectionNumPagesFieldList()
        //
        //=========================================
        public override List<Aspose.Words.Fields.Field> GetTocSectionNumPagesFieldList()
        {
            // Gathers the page-count fields of the TOC header first, then of the TOC footer; the
            // list is empty when neither block exists.
            List<Aspose.Words.Fields.Field> fieldList = new List<Aspose.Words.Fields.Field>();
            HeaderPrintBlock hdTocB = d_docPosRange.d_hdTocB;
            if (hdTocB != null)
            {
                fieldList.AddRange(hdTocB.d_numPagesFldList);
            }
            FooterPrintBlock ftTocB = d_docPosRange.d_ftTocB;
            if (ftTocB != null)
            {
                fieldList.AddRange(ftTocB.d_numPagesFldList);
            }
            return fieldList;
        }


        //=========================================
        //
        //  PostPrintTests()
        //
        //=========================================
        void PostPrintTests()
        {
            // Reads the document's field collections, then appends the TOC test pages through
            // TestTOC.
            var range = GetADoc.Range;

            var rangeFields = range.Fields;
            var rangeFormFields = range.FormFields;


            TestTOC();
        }


        //=========================================
        //
        //  TestTOC()
        //
        //=========================================
        void TestTOC()
        {
            // Test pages are appended after the generated content at the end of the document.
            GetADocBld.MoveToDocumentEnd();

            // mark heading manually.
            InsertTestPageWithTocEntry("TOC-Field Header 01",
                                       "Detail Text 01 ist hier");

            // mark heading manually.
            InsertTestPageWithTocEntry("TOC-Field Header 02",
                                       "Detail Text 02 ist hier");

            // mark heading by using a bookmark.
            InsertTestPageWithBookmark("TBmk",
                                       "Header 03",
                                       "Detail Text 03 ist hier");
            // Lookup by the name that InsertTestPageWithBookmark has just created.
            var theBookmark = GetADoc.Range.Bookmarks["TBmk"];


            // Headings with a heading style are also included.
            InsertTestPageWithHeadingStyle("Header 05",
                                           "Detail Text 05 ist hier");

            InsertTestPageWithHeadingStyle("Header 06",
                                           "Detail Text 06 ist hier");



            // Ends the last test page before the TOC is inserted at the document start.
            GetADocBld.InsertBreak(BreakType.PageBreak);

            // TOC level 1 entries get 8 pt text with a thick underline.
            var tocStyle = GetADoc.Styles[StyleIdentifier.Toc1];
            tocStyle.Font.Size = 8.0;
            tocStyle.Font.Underline = Underline.Thick;

            GetADocBld.MoveToDocumentStart();
            GetADocBld.InsertTableOfContents("\\o \\'1-3\\' \\f \\h \\z \\u");

            // Page break separates the TOC from the first test page.
            GetADocBld.InsertBreak(BreakType.PageBreak);


            Section firstSection = GetADoc.Sections[0];
            // Enables a separate first-page header and adds it to the first section so that the
            // TOC page carries its own header text.
            firstSection.PageSetup.DifferentFirstPageHeaderFooter = true;
            HeaderFooter headerOfFirstPage
                        = new HeaderFooter(GetADoc, HeaderFooterType.HeaderFirst);
            firstSection.HeadersFooters.Add(headerOfFirstPage);

            GetADocBld.MoveToHeaderFooter(HeaderFooterType.HeaderFirst);
            GetADocBld.Write("Das Inhaltsverzeichnis ist hier: ");

            // Page layout is updated before the fields, so the TOC field can be filled with page
            // numbers.
            GetADoc.UpdatePageLayout();
            GetADoc.UpdateFields();

            // Must run after UpdateFields because it walks the generated TOC paragraphs; the
            // layout is updated again afterwards.
            ReformatTOCResult();
            GetADoc.UpdatePageLayout();
        }

        //=========================================
        //
        //  InsertTestPageWithTocEntry()
        //
        //=========================================
        private void InsertTestPageWithTocEntry(String sHeader, String sDetail)
        {
            // Each call starts a new page holding the heading text, a TC field and the detail
            // line.
            GetADocBld.InsertBreak(BreakType.PageBreak);
            GetADocBld.InsertParagraph();
            GetADocBld.Write(sHeader);

            // Example: the header "TOC-Field Header 01" gives the field code TC "TOC-Field Header
            // 01" \l 1, a level-1 TOC entry.
            string sFieldCode = string.Format("\"{0}\" \\l 1", sHeader);
            string sInsertion = string.Format("TC {0}", sFieldCode);
            GetADocBld.InsertField(sInsertion);

            GetADocBld.InsertParagraph();
            GetADocBld.Write(sDetail);
        }


        //=========================================
        //
        //  InsertTestPageWithBookmark()
        //
        //=========================================
        private void InsertTestPageWithBookmark(String sBmk, String sHeader, String sDetail)
        {
            GetADocBld.InsertBreak(BreakType.PageBreak);
            GetADocBld.InsertParagraph();

            // The bookmark spans the header text and both nested heading pages, so it covers
            // several pages.
            GetADocBld.StartBookmark(sBmk);
            GetADocBld.Write(sHeader);

            InsertTestPageWithHeadingStyle("Im Bookmark Bereich 01",
                                           "Im Bookmarkbereich Details 01");
            InsertTestPageWithHeadingStyle("Im Bookmark Bereich 02",
                                           "Im Bookmarkbereich Details 02");
            GetADocBld.EndBookmark(sBmk);

            GetADocBld.InsertParagraph();
            GetADocBld.Write(sDetail);
        }


        //=========================================
        //
        //  InsertTestPageWithHeadingStyle()
        //
        //=========================================
        private void InsertTestPageWithHeadingStyle(String sHeader, String sDetail)
        {
            GetADocBld.InsertBreak(BreakType.PageBreak);
            var para = GetADocBld.InsertParagraph();
            // Heading1 paragraphs are picked up through the TOC field's heading-level switch; the
            // BodyText detail paragraph is not listed.
            para.ParagraphFormat.StyleIdentifier = StyleIdentifier.Heading1;
            GetADocBld.Write(sHeader);

            var para2 = GetADocBld.InsertParagraph();
            para2.ParagraphFormat.StyleIdentifier = StyleIdentifier.BodyText;
            GetADocBld.Write(sDetail);
        }


        //=========================================
        //
        //  ReformatTOCResult()
        //
        //=========================================
        private void ReformatTOCResult()
        {
            // Adds a paragraph style named MyParaStl01, based on Heading1 with strikethrough.
            Aspose.Words.Style styleHeading1 = GetADoc.Styles[StyleIdentifier.Heading1];

            Aspose.Words.Style myStyle01 = GetADoc.Styles.Add(StyleType.Paragraph,
                                                "MyParaStl01");
            myStyle01.BaseStyleName = styleHeading1.Name;
            myStyle01.Font.StrikeThrough = true;


            // Deep search visits every paragraph node in the document, not only the top-level
            // ones.
            foreach (Paragraph paragraph in GetADoc.GetChildNodes(NodeType.Paragraph, true))
            {
                // Toc1 to Toc9 are consecutive StyleIdentifier values, so this range test selects
                // TOC entry paragraphs of every level.
                if (paragraph.ParagraphFormat.Style.StyleIdentifier >= StyleIdentifier.Toc1
                     && paragraph.ParagraphFormat.Style.StyleIdentifier <= StyleIdentifier.Toc9)
                {
                    bool bReformat = false;
                    if (bReformat)
                    {
                        TabStop tabStop = paragraph.ParagraphFormat.TabStops[0];
                        paragraph.ParagraphFormat.TabStops.RemoveByPosition(tabStop.Position);
                        paragraph.ParagraphFormat.TabStops.Add(tabStop.Position - 50.0,
                                                               tabStop.Alignment, tabStop.Leader);
                    }
                }
            }


        }

        #region PrivateClasses----------------------------------
        //=========================================
        //
        // private class PosRange
        //
        //=========================================
        private class PosRange : IPrintableBlock
        {
            /// <summary>
            /// Tree level of a range. GetChildLevel maps each level to the level it may hold: eDoc
            /// to eKap, eKap to eAbschnitt, eAbschnitt to ePosition, ePosition to eNotSet.
            /// </summary>
            public enum RangeLevel
            {
                eNotSet = 0,
                eDoc,
                eKap,
                eAbschnitt,
                ePosition
            };

            /// <summary>
            /// Fixed at construction; the child constructor leaves it at eNotSet when passed
            /// eNotSet or eDoc.
            /// </summary>
            readonly RangeLevel d_holderLv;

            /// <summary>
            /// Null on the root. Every other range points directly to the document root, which
            /// carries factory, config, options and header data.
            /// </summary>
            readonly PosRange d_rootRg;

            /// <summary>
            /// Present on root, Kapitel and Abschnitt ranges and null on Position ranges, so
            /// Position ranges never take children.
            /// </summary>
            public readonly List<PosRange> d_childPosRanges;

            /// <summary>
            /// Set only on the root, by GeneratePrintBlockOfRanges.
            /// </summary>
            public NPKDevis d_d5Devis;

            /// <summary>
            /// Position whose content this range prints; null only on the root, which is why
            /// GetCount does not count the root.
            /// </summary>
            readonly DevisPosition d_holderDevisPos;


            /// <summary>
            /// These are set only on the root; children read them through d_rootRg.
            /// </summary>
            public PosPrintBlockFactory d_factory;
            public GenDocPrintInternalConfig d_config;
            public GenDocUserPrintOptions d_opts;
            public TeilmengenFilterDescription d_fltDescMEGL;

            //------------------------------------
            // New Sortiermehtode OrdnungszahlMinMax Start
            //------------------------------------
            public TeilmengenUNDKapitelFilter d_fltDescTmgAndChap;
            //------------------------------------
            // New Sortiermehtode OrdnungszahlMinMax End
            //------------------------------------

            HeaderFooterPrintBlock.DocHeaderData d_docData;

            /// <summary>
            /// On the root they frame the summary part; on Kapitel ranges they frame the chapter.
            /// </summary>
            public HeaderPrintBlock d_hdB;
            public FooterPrintBlock d_ftB;


            /// <summary>
            /// TOC header and footer, built only on the root: before the children when the TOC is
            /// at the start, after totals and legends when it is at the end.
            /// </summary>
            public HeaderPrintBlock d_hdTocB;
            public FooterPrintBlock d_ftTocB;

            /// <summary>
            /// Block for the holder position's own text; never built on the root.
            /// </summary>
            PosPrintBlock d_ppB;
            TotalPrintBlock d_totB;
            /// <summary>
            /// Legend blocks; this list is created only by the root constructor.
            /// </summary>
            readonly List<LegendePrintBlock> d_legBs;
            DocumentAsmEtappenPrintBlock d_etpB;

            /// <summary>
            /// Converts the bidder into address lines; created only by the root constructor and
            /// used by InitReadDocData.
            /// </summary>
            readonly PersOrgConverter d_persOrgConv;

            /// <summary>
            /// Number of ranges holding a position in this subtree. For example, a Kapitel with two
            /// Abschnitte of three positions each gives 1 + 2 + 6 = 9.
            /// </summary>
            public Int32 GetCount
            {
                get
                {
                    Int32 iCount = 0;
                    if (d_holderDevisPos != null)
                        ++iCount;
                    if (d_childPosRanges != null)
                    {
                        foreach (var child in d_childPosRanges)
                        {
                            iCount += child.GetCount;
                        }
                    }
                    return iCount;
                }
            }
            /// <summary>
            /// Direct children only; 0 for Position ranges.
            /// </summary>
            public Int32 GetChildCount
            {
                get
                {
                    Int32 iCount = 0;
                    if (d_childPosRanges != null)
                        iCount = d_childPosRanges.Count;
                    return iCount;
                }
            }

            /// <summary>
            /// Root constructor: level eDoc, no holder position, and the only constructor that
            /// creates the legend list and the converter.
            /// </summary>
            public PosRange(DocPartsManager docPartsMgr)
            {
                d_holderLv = RangeLevel.eDoc;
                d_rootRg = null;
                d_holderDevisPos = null;

                d_childPosRanges = new List<PosRange>();

                d_legBs = new List<LegendePrintBlock>();
                d_persOrgConv = new PersOrgConverter();
            }

            /// <summary>
            /// Child constructor. For eNotSet or eDoc no field is set, which leaves a range at
            /// eNotSet with no children.
            /// </summary>
            public PosRange(PosRange rootRg,
                            RangeLevel holderLv, DevisPosition dPos)
            {
                if (holderLv != RangeLevel.eNotSet
                    && holderLv != RangeLevel.eDoc)
                {
                    d_rootRg = rootRg;
                    d_holderLv = holderLv;
                    d_holderDevisPos = dPos;

                    // Position ranges get no child list.
                    if (d_holderLv != RangeLevel.ePosition)
                    {
                        d_childPosRanges = new List<PosRange>();
                    }
                }
            }

            //=========================================
            //
            //      InitReadDocData()
            //
            //=========================================
            public void InitReadDocData()
            {
                // Project and tender fields are copied independently. Without a tender the method
                // stops before reading the bidder.
                if (d_d5Devis.Projekt != null)
                {
                    d_docData.d_sDataProjName = d_d5Devis.Projekt.Name;
                    d_docData.d_sDataProjBez = d_d5Devis.Projekt.Bezeichnung;
                }

                if (d_d5Devis.Ausschreibung != null)
                {
                    d_docData.d_sDataDevisDokID = d_d5Devis.Ausschreibung.DokumentId;
                    d_docData.d_sDataDevisName = d_d5Devis.Ausschreibung.Name;
                }

                if (d_d5Devis.Ausschreibung == null)
                    return;

                PersonOrganisation anbieter;
                anbieter = d_d5Devis.Ausschreibung.Anbieter;

                if (anbieter != null)
                {
                    List<string> anbieterLinesHeader;
                    // The bidder is converted twice, once as a single postal line for the header
                    // and once as several lines for the body. Each result is kept only if it has
                    // at least one line, so an empty conversion leaves the earlier value in place.
                    d_persOrgConv.PersOrg2DocLines(
                            PersOrgConverter.eUsage.eAnbieter,
                            PersOrgConverter.eExtractFmt.ePostal,
                            PersOrgConverter.eLinesFmt.eSingleLine,
                            anbieter,
                            out anbieterLinesHeader);
                    if (anbieterLinesHeader != null && anbieterLinesHeader.Count >= 1)
                    {
                        d_docData.d_sAnbieterInformationForHeader = anbieterLinesHeader;
                    }

                    List<string> anbieterLinesBody;
                    d_persOrgConv.PersOrg2DocLines(
                            PersOrgConverter.eUsage.eAnbieter,
                            PersOrgConverter.eExtractFmt.ePostal,
                            PersOrgConverter.eLinesFmt.eMultiLine,
                            anbieter,
                            out anbieterLinesBody);

                    if (anbieterLinesBody != null && anbieterLinesBody.Count >= 1)
                    {
                        d_docData.d_sAnbieterInformationForBody = anbieterLinesBody;
                    }
                }
            }


            //=========================================
            //
            //      AddChildRange()
            //      GetChildLevel()
            //      IsValidChildLevel()
            //
            //=========================================
            public Boolean AddChildRange(PosRange chldRange)
            {
                // Returns false for Position ranges, which have no list, and otherwise follows
                // IsValidChildLevel.
                if (d_childPosRanges != null)
                {
                    if (IsValidChildLevel(chldRange.d_holderLv))
                    {
                        d_childPosRanges.Add(chldRange);
                        return true;
                    }
                }
                return false;
            }
            public static
            RangeLevel GetChildLevel(RangeLevel holderLevel)
            {
                // Levels without a case fall through as eNotSet.
                RangeLevel childLv = PosRange.RangeLevel.eNotSet;
                switch (holderLevel)
                {
                    case RangeLevel.eDoc: childLv = PosRange.RangeLevel.eKap; break;
                    case RangeLevel.eKap: childLv = PosRange.RangeLevel.eAbschnitt; break;
                    case RangeLevel.eAbschnitt: childLv = PosRange.RangeLevel.ePosition; break;
                    case RangeLevel.ePosition: childLv = PosRange.RangeLevel.eNotSet; break;
                }
                return childLv;
            }

            private Boolean IsValidChildLevel(RangeLevel chldLv)
            {
                // Accepts whenever this range's own level has a child level, that is for eDoc,
                // eKap and eAbschnitt holders.
                if (GetChildLevel(d_holderLv) != PosRange.RangeLevel.eNotSet)
                {
                    return true;
                }
                return false;
            }


            //=========================================
            //
            //  Normale GeneratePrintBlocks Version
            //
            //=========================================
            public void GeneratePrintBlocks(PosRange parentRg,
                                            Boolean includeAllChilds)
            {
                // Root branch: builds TOC blocks, recurses into the Kapitel ranges, then builds
                // the document-level header, footer, total, stage list, legends and, if requested,
                // the TOC at the end.
                if (d_holderLv == RangeLevel.eDoc)
                {
                    if (d_opts.d_tocOpts.GenerateToc
                        && d_opts.d_tocOpts.TocPos == TocPosition.atDocStart)
                    {
                        d_hdTocB = d_factory.BuildHeaderPrintBlock(
                                                HeaderFooterPrintBlock.HdFtKind.eDevisTOC,
                                                null, -1, "", -1,
                                                d_docData,
                                                d_fltDescMEGL,
                                                d_fltDescTmgAndChap,
                                                d_config,
                                                d_opts);

                        // The footer builder takes the header's OutSection, so each footer must be
                        // built after its header.
                        d_ftTocB = d_factory.BuildFooterPrintBlock(
                                                HeaderFooterPrintBlock.HdFtKind.eDevisTOC,
                                                null, -1, -1,
                                                d_docData,
                                                d_fltDescMEGL,
                                                d_fltDescTmgAndChap,
                                                d_hdTocB.OutSection,
                                                d_config,
                                                d_opts);
                    }

                    // tmgFound lists the Kapitel positions that have a total, when subtotals are
                    // on and the estimate has sub-totals. tmgFound2 also holds, per such Kapitel,
                    // its Abschnitt positions that have a total, when sub-subtotals are on as
                    // well.
                    List<DevisPosition> tmgFound = null;
                    List<List<DevisPosition>> tmgFound2 = null;
                    if (d_opts.d_totals.d_dokument.d_doPrintSubTotals == true
                        && d_d5Devis.HasTotale)
                    {
                        tmgFound = new List<DevisPosition>();
                        if (d_opts.d_totals.d_dokument.d_doPrintSubSubTotals == true)
                        {
                            tmgFound2 = new List<List<DevisPosition>>();
                        }
                    }

                    // With includeAllChilds false the Kapitel ranges build nothing, and only
                    // document-level blocks are created.
                    if (includeAllChilds)
                    {
                        foreach (var posPrintRangeK in d_childPosRanges)
                        {
                            posPrintRangeK.GeneratePrintBlocks(this, includeAllChilds);
                            // Because of the short-circuit &&, a Kapitel position's HasTotal is
                            // read only while subtotals are being collected.
                            if (tmgFound != null
                                && posPrintRangeK.d_holderDevisPos.HasTotal == true)
                            {
                                tmgFound.Add(posPrintRangeK.d_holderDevisPos);
                                if (tmgFound2 != null)
                                {
                                    // One inner list per Kapitel with a total. For example,
                                    // Kapitel A with Abschnitte 1 and 3 totalled adds [pos 1, pos
                                    // 3]; a Kapitel without a total adds no list.
                                    List<DevisPosition> tmgFound2Add = new List<DevisPosition>();
                                    foreach (var posPrintRangeA in posPrintRangeK.d_childPosRanges)
                                    {
                                        posPrintRangeA.GeneratePrintBlocks(posPrintRangeK, includeAllChilds);
                                        if (posPrintRangeA.d_holderDevisPos.HasTotal == true)
                                        {
                                            tmgFound2Add.Add(posPrintRangeA.d_holderDevisPos);
                                        }
                                    }
                                    tmgFound2.Add(tmgFound2Add);
                                }
                            }
                        }
                    }

                    // Number of Kapitel ranges, passed to the document-level header and footer.
                    int iKapCount = d_childPosRanges.Count;
                    d_hdB = d_factory.BuildHeaderPrintBlock(
                                            HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel,
                                            null, -1,
                                            d_config.d_sHeaderPartIfKapPosIsNull,
                                            iKapCount,
                                            d_docData,
                                            d_fltDescMEGL,
                                            d_fltDescTmgAndChap,
                                            d_config, d_opts);

                    d_ftB = d_factory.BuildFooterPrintBlock(
                                            HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel,
                                            null, -1,
                                            iKapCount,
                                            d_docData,
                                            d_fltDescMEGL,
                                            d_fltDescTmgAndChap,
                                            d_hdB.OutSection,
                                            d_config, d_opts);

                    // The grand total block is built only when totals are on and the estimate has
                    // a total. It receives the subtotal lists, which are null when subtotals are
                    // off.
                    if (d_opts.d_totals.d_dokument.d_doPrintTotals== true
                        && d_d5Devis.HasTotal)
                    {
                        d_totB = d_factory.BuildTotalPrintBlockFor(
                                                    d_d5Devis,
                                                    tmgFound,
                                                    tmgFound2,
                                                    d_config, d_opts);
                    }

                    // The stage list block is built only for document types that can print
                    // measurements, and only when the stage legend is requested.
                    if (d_opts.d_ausmasse.TheDokTypeInfo.ItsDokCaps.CanPrintAusmasse
                        && d_opts.d_ausmasse.d_printEtpLegende )
                    {
                        d_etpB = d_factory.BuildPrintBlockForAusmassEtappenListe(
                                                    d_d5Devis,
                                                    d_config, d_opts);
                    }


                    // The quantity-type legend follows the print option directly.
                    Boolean printMgLeg = true;
                    printMgLeg = d_opts.d_printMgArtenLegende;
                    if (printMgLeg)
                    {
                        d_legBs.Add(d_factory.BuildPrintBlockForLegendeMengenrarten(d_config, d_opts));
                    }

                    // A TOC at the end is built after every other root block and receives the
                    // Kapitel count.
                    if (d_opts.d_tocOpts.GenerateToc
                        && d_opts.d_tocOpts.TocPos == TocPosition.atDocEnd)
                    {
                        d_hdTocB = d_factory.BuildHeaderPrintBlock(
                                                HeaderFooterPrintBlock.HdFtKind.eDevisTOC,
                                                null, -1, "", iKapCount,
                                                d_docData,
                                                d_fltDescMEGL,
                                                d_fltDescTmgAndChap,
                                                d_config,
                                                d_opts);

                        d_ftTocB = d_factory.BuildFooterPrintBlock(
                                                HeaderFooterPrintBlock.HdFtKind.eDevisTOC,
                                                null, -1,
                                                iKapCount,
                                                d_docData,
                                                d_fltDescMEGL,
                                                d_fltDescTmgAndChap,
                                                d_hdTocB.OutSection,
                                                d_config,
                                                d_opts);
                    }
                }
                else
                {
                    // Non-root ranges read config, options and factory from the document root,
                    // never from parentRg.
                    var rootConfig = d_rootRg.d_config;
                    var rootOpts = d_rootRg.d_opts;
                    var rootfactory = d_rootRg.d_factory;

                    if (d_holderLv == RangeLevel.eKap)
                    {
                        // iiStart1 is the 1-based place of this Kapitel among the parent's
                        // children and iChildAbsCount is their number; the third of five Kapitel
                        // gives 3 and 5.
                        Int32 iiAbsolut = parentRg.d_childPosRanges.IndexOf(this);
                        Int32 iiStart1 = iiAbsolut + 1;
                        Int32 iChildAbsCount = parentRg.d_childPosRanges.Count;

                        d_hdB = d_rootRg.d_factory.BuildHeaderPrintBlock(
                                                        HeaderFooterPrintBlock.HdFtKind.eDevisKapitel,
                                                        d_holderDevisPos, iiStart1,
                                                        "",
                                                        iChildAbsCount,
                                                        d_rootRg.d_docData,
                                                        d_rootRg.d_fltDescMEGL,
                                                        d_rootRg.d_fltDescTmgAndChap,
                                                        rootConfig, rootOpts);

                        d_ftB = d_rootRg.d_factory.BuildFooterPrintBlock(
                                                        HeaderFooterPrintBlock.HdFtKind.eDevisKapitel,
                                                        d_holderDevisPos, iiStart1,
                                                        iChildAbsCount,
                                                        d_rootRg.d_docData,
                                                        d_rootRg.d_fltDescMEGL,
                                                        d_rootRg.d_fltDescTmgAndChap,
                                                        d_hdB.OutSection,
                                                        rootConfig, rootOpts);

                        // Block for the Kapitel position's own text, built after its header and
                        // footer.
                        d_ppB = rootfactory.BuildPrintBlockFor(d_holderDevisPos,
                                                               rootConfig, rootOpts);

                        // Chapter subtotals collect the Abschnitt positions that have a total,
                        // only when chapter subtotals are on and the Kapitel position has
                        // sub-totals.
                        List<DevisPosition> tmgFound = null;
                        if (rootOpts.d_totals.d_kapitel.d_doPrintSubTotals == true
                            && d_holderDevisPos.HasTotale)
                        {
                            tmgFound = new List<DevisPosition>();
                        }
                        if (includeAllChilds)
                        {
                            foreach (var posPrintRange in d_childPosRanges)
                            {
                                posPrintRange.GeneratePrintBlocks(this, includeAllChilds);
                                if (tmgFound != null
                                    && posPrintRange.d_holderDevisPos.HasTotal == true)
                                {
                                    tmgFound.Add(posPrintRange.d_holderDevisPos);
                                }
                            }
                        }
                        // Aktueller Filter Einsatz noch nicht hinreichend,
                        // da ViewerTotalFilter nicht mit in den Filter integriert wurde
                        if (rootOpts.d_totals.d_kapitel.d_doPrintTotals == true && d_holderDevisPos.HasTotal)
                        {
                            // Chapter total block receives the collected Abschnitt list, or null
                            // when nothing was collected.
                            d_totB = rootfactory.BuildTotalPrintBlockFor(
                                                        d_holderDevisPos,
                                                        tmgFound,
                                                        rootConfig, rootOpts);
                        }
                    }
                    else if (d_holderLv == RangeLevel.eAbschnitt)
                    {
                        // An Abschnitt builds its own text block, then its positions' blocks, then
                        // an optional total that is given no sub-total list.
                        d_ppB = rootfactory.BuildPrintBlockFor(d_holderDevisPos,
                                                               rootConfig, rootOpts);
                        if (includeAllChilds)
                        {
                            foreach (var posPrintRange in d_childPosRanges)
                            {
                                posPrintRange.GeneratePrintBlocks(this, includeAllChilds);
                            }
                        }

                        // Aktueller Filter Einsatz noch nicht hinreichend,
                        // da ViewerTotalFilter nicht mit in den Filter integriert wurde
                        if (rootOpts.d_totals.d_abschnitt.d_doPrintTotals == true && d_holderDevisPos.HasTotal)
                        {
                            d_totB = rootfactory.BuildTotalPrintBlockFor(
                                                        d_holderDevisPos,
                                                        null,
                                                        rootConfig, rootOpts);
                        }
                    }
                    else
                    {
                        // Position ranges build only their own block.
                        d_ppB = rootfactory.BuildPrintBlockFor(d_holderDevisPos, rootConfig, rootOpts);
                    }
                }
            }

            public void SetDefaultFont(DocumentBuilder aDocBld)
            {
                // Font name and size always come from the root's config and options. A child
                // delegates one step up, which is the root, because every child's d_rootRg points
                // to it.
                if (d_rootRg == null)
                {
                    aDocBld.Font.Name = d_config.d_FontName;
                    aDocBld.Font.Size = d_opts.GetSelectedFontSize(d_config);
                }
                else
                {
                    d_rootRg.SetDefaultFont(aDocBld);
                }
            }



            //=========================================
            //
            //  Normale AppendPrint Version
            //
            //=========================================
            public void AppendPrint(Document aDoc, DocumentBuilder aDocBld,
                                AppendPrintParams aParams)
            {
                // Root order: TOC at the start, Kapitel ranges, the summary part with header,
                // footer, total, stage list and legends, page-count fixes, then the TOC at the
                // end.
                if (d_holderLv == RangeLevel.eDoc)
                {
                    // Deckblatt call nur bei aktuellem DokTyp
                    Boolean includeDocCopZusammen = false;
                    // Looked up under the document type code that Build used.
                    // includeDocCopZusammen becomes true when those options apply a cover template
                    // and name its file; the page-count fixes are then skipped, and with the TOC
                    // at the end the method returns right after appending it.
                    GenDocUserPrintOptions.OptsPerDokType nonDfltOpt
                        = d_opts.d_optsPerDokTypeDict[d_opts.ItsDokTypeInfo.SDocTypeCode];
                    if (nonDfltOpt != null)
                    {
                        if (nonDfltOpt.TheDeckblattOptions.ApplyDocTpl
                            && !String.IsNullOrEmpty(nonDfltOpt.TheDeckblattOptions.SDocTplFileName))
                        {
                            includeDocCopZusammen = true;
                        }
                    }

                    // PrintTocIfElseEnd()
                    if (d_opts.d_tocOpts.GenerateToc
                        && d_opts.d_tocOpts.TocPos == TocPosition.atDocStart)
                    {
                        if (d_hdTocB != null)
                        {
                            SetDefaultFont(aDocBld);
                            d_hdTocB.AppendPrint(aDoc, aDocBld, aParams);
                        }
                        if (d_ftTocB != null)
                        {
                            SetDefaultFont(aDocBld);
                            d_ftTocB.AppendPrint(aDoc, aDocBld, aParams);
                        }
                    }

                    // PrintChilds()
                    foreach (var child in d_childPosRanges)
                    {
                        // Every block is appended after resetting the builder font, so each one
                        // starts with the root's font name and size.
                        SetDefaultFont(aDocBld);
                        child.AppendPrint(aDoc, aDocBld, aParams);
                    }


                    // Passed by reference through every ModifySectionNumPages call, so only the
                    // first header updated in this run is flagged as first.
                    bool preUpdateDone = false;
                    //region Print Summary Positions

                    if (d_totB != null
                        || d_legBs.Count != 0
                        || d_etpB != null)
                    {
                        // The document-level header and footer are appended only when there is at
                        // least one of total, stage list or legends.
                        if (d_hdB != null)
                        {
                            SetDefaultFont(aDocBld);
                            d_hdB.AppendPrint(aDoc, aDocBld, aParams);
                        }
                        if (d_ftB != null)
                        {
                            SetDefaultFont(aDocBld);
                            d_ftB.AppendPrint(aDoc, aDocBld, aParams);
                        }

                        // PrintSummaryIfElseEnd()
                        if (d_totB != null)
                        {
                            SetDefaultFont(aDocBld);
                            ((IPrintableBlock)d_totB).AppendPrint(aDoc, aDocBld, aParams);
                        }
                        if (d_etpB != null)
                        {
                            SetDefaultFont(aDocBld);
                            ((IPrintableBlock)d_etpB).AppendPrint(aDoc, aDocBld, aParams);
                        }
                        // Legend blocks follow the total and the stage list, in the order they
                        // were built.
                        foreach (var truckers in d_legBs)
                        {
                            SetDefaultFont(aDocBld);
                            ((IPrintableBlock)truckers).AppendPrint(aDoc, aDocBld, aParams);
                        }

                        // With no cover template and the TOC not at the end, the root header and
                        // footer page counts are fixed right after the summary part.
                        if (!includeDocCopZusammen)
                        {
                            if (!d_opts.d_tocOpts.GenerateToc
                                || d_opts.d_tocOpts.TocPos != TocPosition.atDocEnd)
                            {
                                ModifySectionNumPages(aDoc, this, ref preUpdateDone);
                            }
                        }
                    }

                    //endregion Print Summary Positions

                    if (!includeDocCopZusammen)
                    {
                        // The Kapitel sections are fixed next, under the same conditions. When the
                        // TOC is at the end, both fixes move to after the TOC instead.
                        if (!d_opts.d_tocOpts.GenerateToc
                             || d_opts.d_tocOpts.TocPos != TocPosition.atDocEnd)
                        {
                            ModifySectionNumPages(aDoc, d_childPosRanges, ref preUpdateDone);
                        }
                    }

                    if (d_opts.d_tocOpts.GenerateToc && d_opts.d_tocOpts.TocPos == TocPosition.atDocEnd)
                    {
                        if (d_hdTocB != null)
                        {
                            SetDefaultFont(aDocBld);
                            d_hdTocB.AppendPrint(aDoc, aDocBld, aParams);
                        }

                        if (d_ftTocB != null)
                        {
                            SetDefaultFont(aDocBld);
                            d_ftTocB.AppendPrint(aDoc, aDocBld, aParams);
                        }
                        // With a cover template the page-count fixes are skipped.
                        if (includeDocCopZusammen)
                        {
                            return;
                        }

                        // Root first, then Kapitel ranges, so an existing root header takes the
                        // first-update flag.
                        ModifySectionNumPages(aDoc, this, ref preUpdateDone);
                        ModifySectionNumPages(aDoc, d_childPosRanges, ref preUpdateDone);
                    }

                }
                else if (d_holderLv == RangeLevel.eKap)
                {
                    // Kapitel order: header, footer, the chapter's own text, its Abschnitte, then
                    // the chapter total.
                    if (d_hdB != null)
                    {
                        SetDefaultFont(aDocBld);
                        d_hdB.AppendPrint(aDoc, aDocBld, aParams);
                    }
                    if (d_ftB != null)
                    {
                        SetDefaultFont(aDocBld);
                        d_ftB.AppendPrint(aDoc, aDocBld, aParams);
                    }


                    if (d_ppB != null)
                    {
                        SetDefaultFont(aDocBld);
                        ((IPrintableBlock)d_ppB).AppendPrint(aDoc, aDocBld, aParams);
                    }
                    foreach (var child in d_childPosRanges)
                    {
                        SetDefaultFont(aDocBld);
                        child.AppendPrint(aDoc, aDocBld, aParams);
                    }

                    if (d_totB != null)
                    {
                        SetDefaultFont(aDocBld);
                        ((IPrintableBlock)d_totB).AppendPrint(aDoc, aDocBld, aParams);
                    }
                }
                else if (d_holderLv == RangeLevel.eAbschnitt)
                {
                    // Abschnitt order: own text, its positions, then its total.
                    if (d_ppB != null)
                    {
                        SetDefaultFont(aDocBld);
                        ((IPrintableBlock)d_ppB).AppendPrint(aDoc, aDocBld, aParams);
                    }

                    foreach (var child in d_childPosRanges)
                    {
                        SetDefaultFont(aDocBld);
                        child.AppendPrint(aDoc, aDocBld, aParams);
                    }

                    if (d_totB != null)
                    {
                        SetDefaultFont(aDocBld);
                        ((IPrintableBlock)d_totB).AppendPrint(aDoc, aDocBld, aParams);
                    }
                }
                else //if (d_holderLv == RangeLevel.ePosition)
                {
                    // Position ranges print only their own block.
                    if (d_ppB != null)
                    {
                        SetDefaultFont(aDocBld);
                        ((IPrintableBlock)d_ppB).AppendPrint(aDoc, aDocBld, aParams);
                    }
                }
            }


            //=========================================
            //
            //  ModifySectionNumPages()
            //
            //=========================================
            static void ModifySectionNumPages(Document aDoc, PosRange posRg, ref bool preUpdateDone)
            {
                if (posRg.d_hdB != null)
                {
                    // Only the header can be flagged first, and only if no earlier header was; the
                    // footer is updated with both flags false, and neither is flagged last here.
                    var firstHdUpdate = !preUpdateDone;
                    posRg.d_hdB.ModifySectionPagesCountIf(aDoc, firstHdUpdate, false);
                    preUpdateDone = true;
                }
                if (posRg.d_ftB != null)
                {
                    posRg.d_ftB.ModifySectionPagesCountIf(aDoc, false, false);
                }
            }


            //=========================================
            //
            //  ModifySectionNumPages()
            //
            //=========================================
            static void ModifySectionNumPages(Document aDoc, List<PosRange> posRgChilds,
                                              ref bool preUpdateDone)
            {
                // Example: Kapitel A, B and C each have header and footer, and preUpdateDone
                // starts false. A's header is first and sets preUpdateDone, so A's footer is not
                // first. C's header is not last because C has a footer, and C's footer is last.
                foreach (var ch in posRgChilds)
                {
                    if (ch.d_hdB != null)
                    {
                        var firstHdUpdate = ch == posRgChilds.First()
                                            && !preUpdateDone ? true : false;
                        // The last header is flagged last only when the last child has no footer;
                        // otherwise that footer takes the flag.
                        var lastHdUpdate = (ch == posRgChilds.Last() && ch.d_ftB == null) ? true : false;

                        ch.d_hdB.ModifySectionPagesCountIf(aDoc,
                                                           firstHdUpdate, lastHdUpdate);
                        // preUpdateDone changes only when this header was flagged first.
                        if (!preUpdateDone)
                        {
                            if (firstHdUpdate == true)
                            {
                                preUpdateDone = true;
                            }
                        }
                    }
                    if (ch.d_ftB != null)
                    {
                        // A footer is flagged first only for the first child when no header has
                        // yet been flagged first, for example when that child has no header. This
                        // does not set preUpdateDone.
                        var firstFtUpdate = ch == posRgChilds.First()
                                            && !preUpdateDone ? true : false;
                        var lastFtUpdate = (ch == posRgChilds.Last()) ? true : false;
                        ch.d_ftB.ModifySectionPagesCountIf(aDoc,
                                                           firstFtUpdate, lastFtUpdate);
                    }
                }
            }
        }
        #endregion Private Classes
    }
}
