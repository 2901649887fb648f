/*
 * Turns an NPK catalog into a printable document. Build sets up the document and page, then sorts
 * the catalog's positions into a three-level tree of PosRange nodes (document, section, position).
 * The root of that tree builds header, footer, position, TOC and legend print blocks through the
 * layout's factory and then appends them to the document in reading order. Only the root PosRange
 * holds the factory, config, options and header data; every other node reaches them through the
 * root. Output happens only when every catalog position has been placed in the tree. The table of
 * contents is generated after all the content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting.DocGen;
using Aspose.Words.Tables;
using Aspose.Words;
using Aspose.Words.Fields;

namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
    /// <summary>
    /// The root range is created once in the constructor, and every Build call works on that same
    /// root.
    /// </summary>
    public class KatalogDocGenerator : GenDocGenerator, IDisposable
    {
        // Quelldaten
        NPKKatalog d_npkKatalog = null;
        IList<KatalogPosition> d_katPosList;
        readonly PosRange d_katPosRange;

        public KatalogDocGenerator()
        {
            d_katPosRange = new PosRange();
        }

        /// <summary>
        /// The config and options are set before SetupDoc and before the factory is chosen, because
        /// both steps read them. Layout is not set here, so the caller's value, or eLayout01 by
        /// default, picks the factory. The position list is read only after the page has been set
        /// up.
        /// </summary>
        public ObroniaGenDoc Build(NPKKatalog d5Kat, GenDocUserPrintOptions printOpts)
        {
            d_katPosList = null;

            // Sprachkonstanten aufbereiten
            d_config = new GenDocPrintInternalConfig();

            // laden
            d_npkKatalog = d5Kat;
            PrintOptions = printOpts;

            // erzeugen
            SetupKatalogDoc();

            Section aSection01 = GetSection01();
            if (aSection01 != null)
            {

                // A negative starting page number is passed on as -1. For example, -3 becomes -1,
                // while 0 or 5 are passed unchanged.
                int nPageNumStart = -1;
                if (PrintOptions.d_docPageStartingNumber >= 0)
                {
                    nPageNumStart = PrintOptions.d_docPageStartingNumber;
                }

                    HeaderFooterPrintBlock.SetupSectionPage(aSection01, PaperSize.A4,
                    nPageNumStart,
                    PrintOptions.d_margLmm,
                    PrintOptions.d_margTmm,
                    PrintOptions.d_margRmm,
                    PrintOptions.d_margBmm);

                SetupPrintBlockFactory(PosPrintBlockFactory.eDocContent.eDocIsKatalog);

                d_katPosList = d_npkKatalog.PositionenListe;

                GenerateKatalog();

                string sDocPrintName = Path.GetFileName(((IDokument)d_npkKatalog).sLoadedFileName);       // wichtig für Positionssuche!
                ObroniaGenDoc rDistDoc = GetD5Doc(sDocPrintName, ObroniaGenDoc.eDocT.eNPKKatalog);

                return rDistDoc;
            }
            throw new Exception("Unerwarteter interner Fehler: Abschnitt 1 des Viewer Documents konnte nicht erstellt werden!");
        }


        private void SetupKatalogDoc()
        {
            SetupDoc();
        }


        /// <summary>
        /// Each stage runs only if the one before it succeeded. When not every position fits into
        /// the tree, nothing is appended and no TOC is generated, yet Build still returns the
        /// document. The TOC generator runs only after all ranges have been appended.
        /// </summary>
        private void GenerateKatalog()
        {
            if (GeneratePosRanges())
            {
                if (GeneratePrintBlockOfRanges())
                {
                    // Ausgaben
                    PrintPosRanges();
                    d_tocGen.GenerateIf();
                }
            }
        }


        /// <summary>
        /// Chapters and sections (eKapitel and eAbschnitt) both open a new section-level range, and
        /// the previous open range is then added to the root. Any other position goes into the open
        /// section range. The result compares the catalog's position count with the number of
        /// positions held in the tree. Example: Kap A, Pos 1, Pos 2, Kap B, Pos 3 gives root
        /// children A (Pos 1, Pos 2) and B (Pos 3); that is 5 held out of 5, so the result is true.
        /// A position placed before the first chapter is attached nowhere, giving 5 held out of 6
        /// and a result of false.
        /// </summary>
        private bool GeneratePosRanges()
        {

            List<string> dbgl = new List<string>();

            // curRg stays the root for the whole loop, and section ranges are the only children it
            // receives.
            PosRange curRg = d_katPosRange;
            PosRange curSubRg = null;
            ePosLevel eposlev;
            foreach (KatalogPosition d5Pos in d_katPosList)
            {
                eposlev = d5Pos.Posnum.Level();
                dbgl.Add(eposlev.ToString());
                PosRange cPos;
                if (eposlev == ePosLevel.eAbschnitt || eposlev == ePosLevel.eKapitel)
                {

                    if (curSubRg != null)
                    {
                        curRg.AddChildRange(curSubRg);
                        curSubRg = null;
                    }
                    curSubRg = new PosRange(d_katPosRange, PosRange.RangeLevel.eAbschnitt, d5Pos);

                }
                else
                {
                    // A position seen before any chapter still gets a range, but that range is
                    // never attached, which lowers the count checked below.
                    cPos = new PosRange(d_katPosRange, PosRange.RangeLevel.ePosition, d5Pos);
                    if (curSubRg != null)
                    {
                        curSubRg.AddChildRange(cPos);
                    }
                }
            }

            // Adds the last open section range, since no following chapter has added it to the
            // root.
            if (curSubRg != null)
            {
                d_katPosRange.AddChildRange(curSubRg);
            }

            int nInList = d_katPosList.Count();
            int nInList2 = dbgl.Count;
            int nInRanges = d_katPosRange.GetCount;


            if (nInList == nInRanges)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Only the root receives the factory, config, options and catalog; child ranges read them
        /// through the root. The TOC-at-start flag is static on HeaderFooterPrintBlock, so it is
        /// shared by all header and footer blocks; it is set here before any block is built. The
        /// method always returns true.
        /// </summary>
        private bool GeneratePrintBlockOfRanges()
        {
            d_katPosRange.d_factory = d_printBlockFactory;
            d_katPosRange.d_config = d_config;
            d_katPosRange.d_opts = PrintOptions;
            d_katPosRange.d_d5Katalog = d_npkKatalog;

            d_katPosRange.InitReadDocData();

            if (PrintOptions.d_tocOpts.GenerateToc && PrintOptions.d_tocOpts.TocPos == TocPosition.atDocStart)
            {
                HeaderFooterPrintBlock.PrintsTocAtDocStart = true;
            }
            else
            {
                HeaderFooterPrintBlock.PrintsTocAtDocStart = false;
            }
            d_katPosRange.GeneratePrintBlocks(null, true);

            return true;
        }

        /// <summary>
        /// Appends the whole tree through the generator's document and builder. One default
        /// AppendPrintParams object is shared by every block.
        /// </summary>
        private void PrintPosRanges()
        {
            var appedParams = new AppendPrintParams();
            d_katPosRange.AppendPrint(GetADoc, GetADocBld, appedParams);
        }

        /// <summary>
        /// Both names are empty unless GetD5Doc ran with the debug save switch, in which case the
        /// .docx copy and the empty temp file are both removed. File.Delete does not throw when a
        /// file is already gone, so calling Dispose twice does no harm.
        /// </summary>
        public void Dispose()
        {
            if (!string.IsNullOrEmpty(d_sTempDocFileNameDocx))
            {
                System.IO.File.Delete(d_sTempDocFileNameDocx);
            }
            if (!string.IsNullOrEmpty(d_sTempDocFileName))
            {
                System.IO.File.Delete(d_sTempDocFileName);
            }
        }

        /// <summary>
        /// Returns the output section of the TOC header block. That block exists only when
        /// GeneratePrintBlocks built a TOC; otherwise the result is null.
        /// </summary>
        public override Section GetTocSection()
        {
            Section sRes = null;
            var hdft = d_katPosRange.d_hdTocB;
            if (hdft != null)
            {
                sRes = hdft.OutSection;
            }
            return sRes;
        }

        /// <summary>
        /// Gathers the page-count fields of the TOC header, then those of the TOC footer. Without a
        /// TOC the list is empty.
        /// </summary>
        public override List<Field> GetTocSectionNumPagesFieldList()
        {
            var lRes = new List<Field>();
            var hdft = d_katPosRange.d_hdTocB;
            if (hdft != null)
            {
                lRes.AddRange(hdft.d_numPagesFldList);
            }

            var ftFooterPB = d_katPosRange.d_ftTocB;
            if (ftFooterPB != null)
            {
                lRes.AddRange(ftFooterPB.d_numPagesFldList);
            }
            return lRes;
        }

        /// <summary>
        /// Adds one range's header page-count fields and then its footer page-count fields to
        /// trgList.
        /// </summary>
        private void AddNumPagesFieldList(PosRange posRg, List<Field> trgList)
        {
            AddNumPagesFieldList(posRg.d_hdB, trgList);
            AddNumPagesFieldList(posRg.d_ftB, trgList);
        }

        /// <summary>
        /// A missing block, target list or field list is skipped instead of causing an exception.
        /// </summary>
        private void AddNumPagesFieldList(HeaderFooterPrintBlock hdftB, List<Field> trgList)
        {
            if (hdftB != null && trgList != null && hdftB.d_numPagesFldList != null)
            {
                trgList.AddRange(hdftB.d_numPagesFldList);
            }
        }


        /// <summary>
        /// One node of the range tree. The root (eDoc, with no position) holds the settings and the
        /// document-level blocks. Section nodes hold a chapter or section position plus their
        /// children, and position nodes are leaves. Print blocks are built first in
        /// GeneratePrintBlocks and appended later in AppendPrint, in two separate passes.
        /// </summary>
        private class PosRange : IPrintableBlock
        {
            /// <summary>
            /// GetChildLevel maps each level to the one below it: eDoc to eAbschnitt, eAbschnitt to
            /// ePosition, and ePosition to eNotSet.
            /// </summary>
            public enum RangeLevel
            {
                eNotSet = 0,
                eDoc = 1,
                eAbschnitt = 3,
                ePosition = 4
            }

            readonly RangeLevel d_holderLv;
            readonly PosRange d_rootRg;
            /// <summary>
            /// Null for position leaves, which is why only the root and section branches loop over
            /// it.
            /// </summary>
            public readonly List<PosRange> d_childPosRanges;

            // Params for Creating
            public NPKKatalog d_d5Katalog;
            readonly KatalogPosition d_holderKatalogPos;
            public PosPrintBlockFactory d_factory;
            public GenDocPrintInternalConfig d_config;
            public GenDocUserPrintOptions d_opts;
            /// <summary>
            /// Filled by InitReadDocData on the root only; section ranges pass the root's header
            /// data to the factory.
            /// </summary>
            HeaderFooterPrintBlock.DocHeaderData d_docData;

            // PrintBlocks for Printing
            public HeaderPrintBlock d_hdB;
            public FooterPrintBlock d_ftB;
            /// <summary>
            /// Built only on the root, and only when the options request a TOC.
            /// </summary>
            public HeaderPrintBlock d_hdTocB;
            public FooterPrintBlock d_ftTocB;
            PosPrintBlock d_ppB;

            /// <summary>
            /// Set only by the root constructor, so it is null on every child range.
            /// </summary>
            readonly List<LegendePrintBlock> d_legBs;

            /// <summary>
            /// Counts the positions in this subtree: one for a node that holds a position, plus the
            /// counts of its children. The root adds nothing for itself. For example, a section
            /// with two positions counts 3.
            /// </summary>
            public int GetCount
            {
                get
                {
                    int cnt = 0;
                    if (d_holderKatalogPos != null)
                    {
                        cnt++;
                    }
                    if (d_childPosRanges != null)
                    {
                        foreach (PosRange rg in d_childPosRanges)
                        {
                            cnt += rg.GetCount;
                        }
                    }
                    return cnt;
                }
            }

            public int GetChildCount
            {
                get
                {
                    var ce = 0;
                    if (d_childPosRanges != null)
                    {
                        ce = d_childPosRanges.Count;
                    }
                    return ce;
                }
            }

            /// <summary>
            /// The root has level eDoc, no position and no root of its own. A null d_rootRg is what
            /// identifies the root in SetupDefaultFont and GeneratePrintBlocks.
            /// </summary>
            public PosRange()
            {
                d_holderLv = RangeLevel.eDoc;
                d_rootRg = null;
                d_holderKatalogPos = null;
                d_childPosRanges = new List<PosRange>();
                d_legBs = new List<LegendePrintBlock>();
            }

            /// <summary>
            /// A level of eNotSet or eDoc leaves every field at its default, including level
            /// eNotSet and a null child list. Section ranges get an empty child list and position
            /// ranges get none. For both, d_legBs stays null.
            /// </summary>
            public PosRange(PosRange rootRg, RangeLevel holderLv, KatalogPosition dPos)
            {
                if (holderLv != RangeLevel.eNotSet && holderLv != RangeLevel.eDoc)
                {
                    d_rootRg = rootRg;
                    d_holderLv = holderLv;
                    d_holderKatalogPos = dPos;
                    if (d_holderLv != RangeLevel.ePosition)
                    {
                        d_childPosRanges = new List<PosRange>();
                    }
                }
            }

            /// <summary>
            /// Acts only when the catalog names an output chapter. The project name becomes the
            /// chapter's position number followed by "(Version ...)" with the four-digit version
            /// year. The chapter text, joined into one line, goes into the document ID field, and
            /// the description and document name are cleared. Without an output chapter, the header
            /// data keep their defaults.
            /// </summary>
            public void InitReadDocData()
            {
                KatalogPosition kapPos = d_d5Katalog.KapitelAusgabe;
                if (kapPos != null)
                {
                    string sVersion = d_d5Katalog.Versionsjahr.Jahr4;
                    string sDokID = string.Format("{0}", kapPos.Posnum.ToString(eToStringFormat.PosNr));
                    string sDokName = ConfiguredPrintBlock.GetAsOneCRBLine(kapPos.Postext);
                    string sDevisName = string.Format("{0} (Version {1})", sDokID, sVersion);
                    d_docData.d_sDataProjName = sDevisName;
                    d_docData.d_sDataProjBez = "";
                    d_docData.d_sDataDevisDokID = sDokName;
                    d_docData.d_sDataDevisName = "";
                    d_docData.d_sDataKatalogVersYYYY = sVersion;
                }
            }

            /// <summary>
            /// Returns false, and adds nothing, when this node has no child list or its level has
            /// no level below it. Adding the same range twice stores it twice.
            /// </summary>
            public bool AddChildRange(PosRange chldRange)
            {
                if (d_childPosRanges != null && IsValidChildLevel(chldRange.d_holderLv))
                {
                    d_childPosRanges.Add(chldRange);
                    return true;
                }
                return false;
            }

            public static RangeLevel GetChildLevel(RangeLevel holderLevel)
            {
                RangeLevel rLv = RangeLevel.eNotSet;
                switch (holderLevel)
                {
                    case RangeLevel.eDoc:
                        rLv = RangeLevel.eAbschnitt;
                        break;
                    case RangeLevel.eAbschnitt:
                        rLv = RangeLevel.ePosition;
                        break;
                    case RangeLevel.ePosition:
                        rLv = RangeLevel.eNotSet;
                        break;
                }
                return rLv;
            }

            /// <summary>
            /// Walks up to the root, the only node whose config and options are set, and applies
            /// the root's font name and selected size to the builder.
            /// </summary>
            public void SetDefaultFont(Aspose.Words.DocumentBuilder aDocBld)
            {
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

            /// <summary>
            /// Returns true for eDoc and eAbschnitt holders and false for ePosition and eNotSet;
            /// the chldLv argument plays no part in the result.
            /// </summary>
            private bool IsValidChildLevel(RangeLevel chldLv)
            {
                if (GetChildLevel(d_holderLv) == RangeLevel.eNotSet)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// On the root, blocks are built in this order: TOC header and footer when the TOC is
            /// at the start, then every child's blocks, then the document-level header and footer
            /// with the child count, then the TOC blocks when the TOC is at the end, then the units
            /// legend if requested. Each footer receives its header's output section, so the header
            /// is always built first. Child nodes take the factory, config and options from the
            /// root. When includeAllChilds is false, children get no blocks.
            /// </summary>
            public void GeneratePrintBlocks(PosRange parentRg, bool includeAllChilds)
            {
                if (d_holderLv == RangeLevel.eDoc)
                {
                    if (d_opts.d_tocOpts.GenerateToc && d_opts.d_tocOpts.TocPos == TocPosition.atDocStart)
                    {
                        d_hdTocB = d_factory.BuildHeaderPrintBlock(
                            HeaderFooterPrintBlock.HdFtKind.eKatalogTOC,
                            null,
                            -1,
                            "",
                            -1,
                            d_docData,
                            null, null,
                            d_config, d_opts);

                        d_ftTocB = d_factory.BuildFooterPrintBlock(
                            HeaderFooterPrintBlock.HdFtKind.eKatalogTOC,
                            null,
                            -1, -1,
                            d_docData,
                            null, null,
                            d_hdTocB.OutSection,
                            d_config, d_opts);
                    }
                    if (includeAllChilds)
                    {
                        foreach (PosRange rg in d_childPosRanges)
                        {
                            rg.GeneratePrintBlocks(this, includeAllChilds);
                        }
                    }

                    // cc is the number of section ranges. The document-level header has no chapter
                    // position, so it receives the fallback label d_sHeaderPartIfKapPosIsNull
                    // instead.
                    int cc = d_childPosRanges.Count;

                    d_hdB = d_factory.BuildHeaderPrintBlock(
                        HeaderFooterPrintBlock.HdFtKind.eKatalogDocLevel,
                        null,
                        -1,
                        d_config.d_sHeaderPartIfKapPosIsNull,
                        cc,
                        d_docData,
                        null, null,
                        d_config, d_opts);

                    d_ftB = d_factory.BuildFooterPrintBlock(
                        HeaderFooterPrintBlock.HdFtKind.eKatalogDocLevel,
                        null,
                        -1, cc,
                        d_docData,
                        null, null,
                        d_hdB.OutSection,
                        d_config, d_opts);

                    if (d_opts.d_tocOpts.GenerateToc && d_opts.d_tocOpts.TocPos == TocPosition.atDocEnd)
                    {
                        d_hdTocB = d_factory.BuildHeaderPrintBlock(
                            HeaderFooterPrintBlock.HdFtKind.eKatalogTOC,
                            null,
                            -1,
                            "",
                            -1,
                            d_docData,
                            null, null,
                            d_config, d_opts);

                        d_ftTocB = d_factory.BuildFooterPrintBlock(
                            HeaderFooterPrintBlock.HdFtKind.eKatalogTOC,
                            null,
                            -1, -1,
                            d_docData,
                            null, null,
                            d_hdTocB.OutSection,
                            d_config, d_opts);
                    }

                    // The legend block is built only when the options ask for the units legend.
                    // AppendPrint prints the document-level header and footer only when at least
                    // one legend block exists.
                    bool prnLeg = true;
                    // Katalog  mit Legende?
                    prnLeg = d_opts.d_printMgEinheitenLegende;
                    if (prnLeg)  // optional
                    {
                        d_legBs.Add(d_factory.BuildPrintBlockForLegendeMengeneinheiten(d_config, d_opts));
                    }
                }
                else
                {
                    GenDocPrintInternalConfig config = d_rootRg.d_config;
                    GenDocUserPrintOptions opts = d_rootRg.d_opts;
                    PosPrintBlockFactory factory = d_rootRg.d_factory;

                    if (d_holderLv == RangeLevel.eAbschnitt)
                    {
                        // lfdnr is this section's 1-based place among its siblings and cc is the
                        // number of siblings; for example, the third of five sections gets lfdnr 3
                        // and cc 5. IndexOf compares references, so parentRg must be the node that
                        // holds this range. A null parentRg throws.
                        int abslfdnr = parentRg.d_childPosRanges.IndexOf(this);
                        int lfdnr = abslfdnr + 1;
                        int cc = parentRg.d_childPosRanges.Count;
                        d_hdB = factory.BuildHeaderPrintBlock(
                            HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt,
                            d_holderKatalogPos,
                            lfdnr,
                            "",
                            cc,
                            d_rootRg.d_docData,
                            null, null,
                            config, opts);

                        d_ftB = factory.BuildFooterPrintBlock(
                            HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt,
                            d_holderKatalogPos,
                            lfdnr, cc,
                            d_rootRg.d_docData,
                            null, null,
                            d_hdB.OutSection,
                            config, opts);

                        // The section's own chapter position also gets a position block, which is
                        // appended after the section's header and footer.
                        d_ppB = factory.BuildPrintBlockFor(d_holderKatalogPos, config, opts);
                        if (includeAllChilds)
                        {
                            foreach (PosRange rg in d_childPosRanges)
                            {
                                rg.GeneratePrintBlocks(this, includeAllChilds);
                            }
                        }
                    }
                    else
                    {
                        // A position leaf builds only its own position block and has no header or
                        // footer.
                        d_ppB = factory.BuildPrintBlockFor(d_holderKatalogPos, config, opts);
                    }
                }

            }


            /// <summary>
            /// Flags the children's header and footer blocks as first and/or last for the
            /// page-count update. Only the first child's header, or its footer if it has no header,
            /// is flagged first, and preUpdateDone carries that state by reference. Only the last
            /// child's footer, or its header if it has no footer, is flagged last. Example with two
            /// children that each have a header and footer: A's header is flagged first, B's footer
            /// is flagged last, and the two middle blocks get neither flag. The root's own legend
            /// header and footer are not passed in.
            /// </summary>
            static void ModifySectionNumPages(Aspose.Words.Document aDoc, List<PosRange> posRgChilds, ref bool preUpdateDone)
            {

                foreach (PosRange rg in posRgChilds)
                {
                    if (rg.d_hdB != null)
                    {
                        bool isFirstB = ((rg == posRgChilds.First()) && (!preUpdateDone));
                        bool isLastB = ((rg == posRgChilds.Last()) && (rg.d_ftB == null));
                        rg.d_hdB.ModifySectionPagesCountIf(aDoc, isFirstB, isLastB);
                        if (!preUpdateDone)
                        {
                            if (isFirstB)
                            {
                                preUpdateDone = true;
                            }
                        }

                    }
                    if (rg.d_ftB != null)
                    {
                        bool isFirstB = ((rg == posRgChilds.First()) && (!preUpdateDone));
                        bool isLastB = (rg == posRgChilds.Last());
                        rg.d_ftB.ModifySectionPagesCountIf(aDoc, isFirstB, isLastB);
                    }
                }
            }



            /// <summary>
            /// Appends blocks in reading order and restores the root font on the builder before
            /// each block, so every block starts from the root font. Root order is: TOC at the
            /// start, all section ranges, the legend section (document-level header, footer and
            /// legend blocks) when a legend was built, and the TOC at the end. Section order is
            /// header, footer, own position, then children; a position appends only its block.
            /// </summary>
            public void AppendPrint(Aspose.Words.Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
            {
                if (d_holderLv == RangeLevel.eDoc)
                {
                    SetDefaultFont(aDocBld);


                    if (d_opts.d_tocOpts.GenerateToc && d_opts.d_tocOpts.TocPos == TocPosition.atDocStart)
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


                    foreach (PosRange rg in d_childPosRanges)
                    {
                        SetDefaultFont(aDocBld);
                        rg.AppendPrint(aDoc, aDocBld, aParams);
                    }

                    // Legendesection
                    if (d_legBs.Count > 0)
                    {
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
                        foreach (var l in d_legBs)
                        {
                            SetDefaultFont(aDocBld);
                            ((IPrintableBlock)l).AppendPrint(aDoc, aDocBld, aParams);
                        }
                    }

                    // Exactly one of the two conditions holds, so the page-count pass runs once:
                    // directly after the content when the TOC is not at the end, or after the
                    // trailing TOC otherwise.
                    bool preUpdatedDone = false;
                    if (!d_opts.d_tocOpts.GenerateToc || d_opts.d_tocOpts.TocPos != TocPosition.atDocEnd)
                    {
                        ModifySectionNumPages(aDoc, d_childPosRanges, ref preUpdatedDone);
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
                        ModifySectionNumPages(aDoc, d_childPosRanges, ref preUpdatedDone);
                    }



                }
                else if (d_holderLv == RangeLevel.eAbschnitt)
                {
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
                    foreach (PosRange rg in d_childPosRanges)
                    {
                        SetDefaultFont(aDocBld);
                        rg.AppendPrint(aDoc, aDocBld, aParams);
                    }
                }
                else
                {
                    if (d_ppB != null)
                    {
                        SetDefaultFont(aDocBld);
                        ((IPrintableBlock)d_ppB).AppendPrint(aDoc, aDocBld, aParams);
                    }
                }
            }

        }
    }
}
