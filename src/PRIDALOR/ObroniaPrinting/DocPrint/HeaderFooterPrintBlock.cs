/*
 * Abstract base for print blocks that build the header and footer sections of Devis and Katalog
 * documents with Aspose.Words. InitializeFrom copies margins, paragraph spacing, filter
 * descriptions and labels from the internal config and the user print options, and it must run
 * before AddNewSection. AddNewSection uses the stored block kind, TOC position and chapter number
 * to either reuse the document's first section or append a new one. Each appended section gets the
 * stored paper size and margins. Static helpers turn chapter and section positions into header
 * strings, and ModifySectionPagesCountIf later rewrites the page-count fields collected in
 * d_numPagesFldList.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALOR.LIB;
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using System.Linq.Expressions;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    public abstract class HeaderFooterPrintBlock : ConfiguredPrintBlock
    {
        protected const bool add_S_NPK_BAU = true;
        public const string S_NPK_Bau = "NPK-Bau";

        PosPrintBlockFactory d_itsFact;
        /// <summary>
        /// Starts as A4 and is overwritten only when this instance reuses section 0 in
        /// AddNewSection. Every section this instance appends afterwards gets this paper size.
        /// </summary>
        Aspose.Words.PaperSize d_sec01PaperSize = Aspose.Words.PaperSize.A4;

        /// <summary>
        /// Sentinel codes for d_iDocPagesCount: -1 means automatic and -2 means none. Both are
        /// static but not readonly, so any code can reassign them.
        /// </summary>
        public static int DocPagesCountCodeAuto = -1;
        public static int DocPagesCountCodeKeine = -2;
        protected int d_iDocPagesCount = DocPagesCountCodeAuto;

        protected double d_paraSpaceBeforeSecHeaderKapitelTextMM = 3;
        protected double d_paraSpaceAfterSecHeaderKapitelTextMM = 3;

        /// <summary>
        /// Compared against 1 in AddNewSection to detect the first chapter or Abschnitt block.
        /// </summary>
        int d_iKap;
        double d_margLmm;
        double d_margTmm;
        double d_margRmm;
        double d_margBmm;

        public struct DocHeaderData
        {
            public string d_sDataProjName;
            public string d_sDataProjBez;
            public string d_sDataDevisDokID;
            public string d_sDataDevisName;
            public string d_sDataKatalogVersYYYY;
            public List<string> d_sAnbieterInformationForHeader;
            public List<string> d_sAnbieterInformationForBody;
        }
        protected DocHeaderData d_docData;

        protected PRIDALOR.LANLAVIK.TeilmengenFilterDescription d_fltDesc;
        protected PRIDALOR.LANLAVIK.TeilmengenUNDKapitelFilter d_fltDescTmgAndChap;

        protected string d_sFilterDescKA = "";
        protected string d_sFilterDescOGPSL = "";
        protected string d_sFilterDescEG = "";
        protected string d_sFilterDescTYP = "";
        protected string d_sFilterDescNGL = "";
        protected string d_sFilterDescRGL = "";
        protected string d_sFilterDescVARGR = "";
        protected string d_sFilterDescVB = "";
        protected string d_sFilterDescCHAP = "";

        protected string d_sAttFilterLabelMENGEN = "";
        protected string d_sAttFilterLabelPREISE = "";
        protected string d_sAttFilterLabelAUSMASSE = "";

        /// <summary>
        /// Cached once in InitializeFrom and passed to the table factory by GetStandardPosTable.
        /// </summary>
        bool d_printsAnyAusmasse;

        /// <summary>
        /// Tri-state flag read by AddNewSection. Only an explicit false lets chapter 1 reuse the
        /// first section; null behaves like true there.
        /// </summary>
        public static Nullable<bool> PrintsTocAtDocStart = null;

        /// <summary>
        /// ModifySectionPagesCountIf does nothing unless this flag is set, and then it hands
        /// d_numPagesFldList to ATools.
        /// </summary>
        public bool d_needsModifySectionPagesCount = false;
        public List<Field> d_numPagesFldList = new List<Field>();

        public enum HdFtKind
        {
            eNotSet,
            eDevisDocLevel,
            eDevisKapitel,
            eDevisTOC,
            eKatalogDocLevel,
            eKatalogAbschnitt,
            eKatalogTOC,
        }
        protected HdFtKind d_hdFtKind;
        protected TocPosition d_tocPos;

        protected void InitializeFrom(
            PosPrintBlockFactory itsFact,
            HeaderFooterPrintBlock.HdFtKind hdFtKind,
            int iKap,
            int iKapCount,
            HeaderFooterPrintBlock.DocHeaderData docData,
            PRIDALOR.LANLAVIK.TeilmengenFilterDescription fltDesc,
            PRIDALOR.LANLAVIK.TeilmengenUNDKapitelFilter fltDescTmgAndChap,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts
        )
        {
            // The shared ConfiguredPrintBlock setup runs first, and then the
            // header/footer-specific state is copied.
            base.InitializeFrom(itsFact, config, pOpts);

            d_itsFact = itsFact;

            d_margLmm = pOpts.d_margLmm;
            d_margTmm = pOpts.d_margTmm;
            d_margRmm = pOpts.d_margRmm;
            d_margBmm = pOpts.d_margBmm;
            
            d_paraSpaceBeforeSecHeaderKapitelTextMM = config.d_paraSpaceBeforeSecHeaderKapitelTextMM;
            d_paraSpaceAfterSecHeaderKapitelTextMM = config.d_paraSpaceAfterSecHeaderKapitelTextMM;
            
            d_hdFtKind = hdFtKind;

            d_tocPos = pOpts.d_tocOpts.TocPos;

            d_iKap = iKap; //kap im Dialog nummeriert von 1 und nicht 0 wie Array-Index
            d_docData = docData;
            d_fltDesc = fltDesc;
            d_fltDescTmgAndChap = fltDescTmgAndChap;

            d_sFilterDescKA = config.d_sFilterDescKA;
            d_sFilterDescOGPSL = config.d_sFilterDescOGPSL;
            d_sFilterDescEG = config.d_sFilterDescEG;
            d_sFilterDescTYP = config.d_sFilterDescTYP;
            d_sFilterDescNGL = config.d_sFilterDescNGL;
            d_sFilterDescRGL = config.d_sFilterDescRGL;
            d_sFilterDescVARGR = config.d_sFilterDescVARGR;
            d_sFilterDescVB = config.d_sFilterDescVB;
            d_sFilterDescCHAP = config.d_sFilterTmgAndChapCHAP;

            d_sAttFilterLabelMENGEN = config.d_sAttFilterLabelMENGEN;
            d_sAttFilterLabelPREISE = config.d_sAttFilterLabelPREISE;
            d_sAttFilterLabelAUSMASSE = config.d_sAttFilterLabelAUSMASSE;

            d_iDocPagesCount = pOpts.d_iDocPagesCount;

            // Evaluated once here, so later changes to the Ausmasse options do not affect tables
            // built by this block.
            d_printsAnyAusmasse = pOpts.d_ausmasse.DoPrintAnyAusmasse();

        }

        protected Section AddNewSection(Document aDoc)
        {
            Section sec = null;

            // True when the document holds exactly one section, meaning nothing has been appended
            // yet.
            bool isFirstSection = (aDoc.Sections.Count == 1);
            

            // Decides whether to reuse section 0 rather than append a section. This needs the
            // first section plus one of two cases: a TOC block with the TOC at document start, or
            // a chapter/Abschnitt block for chapter 1 when PrintsTocAtDocStart is false. Example:
            // an eDevisKapitel block with d_iKap 1 and PrintsTocAtDocStart null gives !null ==
            // true, which is false, so a new section is added.
            bool iat = 
                (isFirstSection)
                &&
                (
                (((d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eDevisTOC) || (d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eKatalogTOC))
                &&
                (d_tocPos == TocPosition.atDocStart))
                ||
                (
                ((d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eDevisKapitel) || (d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt)) && (d_iKap == 1) && (!PrintsTocAtDocStart == true))
                )
            ;

            if (iat)
            {
                // The existing first section keeps its paper size, which is recorded so later
                // sections added by this instance match it.
                sec = aDoc.Sections[0];
                d_sec01PaperSize = sec.PageSetup.PaperSize;

                if (GenDocPrintInternalConfig.d_doFirstPageHeaderFooterDifferent)
                {
                    // Only set when the static config switch is on. Otherwise the first-page
                    // header/footer setting of the section is left unchanged.
                    sec.PageSetup.DifferentFirstPageHeaderFooter = true;
                }
            }
            else
            {
                // A -1 starting number keeps page numbering continuous from the previous section.
                sec = new Section(aDoc);
                aDoc.Sections.Add(sec);

                SetupSectionPage(sec, d_sec01PaperSize, -1);
            }

            return sec;
        }

        private void SetupSectionPage(Section sec, PaperSize aPgSize, int iSecPageStartingNumber)
        {
            SetupSectionPage(sec, aPgSize, iSecPageStartingNumber, d_margLmm, d_margTmm, d_margRmm, d_margBmm);
        }

        public static void SetupSectionPage(Section sec, PaperSize aPgSize, int iSecPageStartingNumber, double margLmm, double margTmm, double margRmm, double margBmm)
        {
            // Margins are given in millimetres and converted to points, as Aspose PageSetup
            // expects.
            sec.PageSetup.PaperSize = aPgSize;

            sec.PageSetup.LeftMargin = ConvertUtil.MillimeterToPoint(margLmm);
            sec.PageSetup.TopMargin = ConvertUtil.MillimeterToPoint(margTmm);
            sec.PageSetup.RightMargin = ConvertUtil.MillimeterToPoint(margRmm);
            sec.PageSetup.BottomMargin = ConvertUtil.MillimeterToPoint(margBmm);

            // Only values of 1 or more restart numbering. For example, 1 makes this section begin
            // at page 1, while -1 or 0 leave numbering continuous.
            if (iSecPageStartingNumber >= 1)
            {
                sec.PageSetup.PageStartingNumber = iSecPageStartingNumber;
                sec.PageSetup.RestartPageNumbering = true;
            }
        }

        public void ModifySectionPagesCountIf(
            Document doc,
            bool doPreUpdateFlds,
            bool doPostUpdateFlds
            )
        {
            if (d_needsModifySectionPagesCount)
            {
                ATools.ModifySectionPagesCount(doc, d_numPagesFldList, doPreUpdateFlds, doPostUpdateFlds);
            }
        }

        /// <summary>
        /// Only chapter-level positions produce text; any other level, or an invalid two-digit
        /// version year, returns "". The raw Posnum is read at index 3 for the language code and at
        /// indices 4–5 for the version year, so it must be at least 6 characters or Substring
        /// throws. A DevisPosition yields "{printed number}{language initial}/{Ausgabejahr}
        /// (V{4-digit year})"; other positions omit the "/{Ausgabejahr}" part.
        /// </summary>
        protected static string GetKapitelPrintNummer(PRIDALOR.LANLAVIK.KatalogPosition dPos)
        {
            string rsItem = "";
            if (dPos.Posnum.Level() == ePosLevel.eKapitel)
            {
                string kuerz = DartusToolBox02.DartusNumCodeToCRBLang(dPos.Posnum.Posnum.Substring(3, 1));
                // Only the uppercased first character of the converted language code is printed.
                string sprach = kuerz.Substring(0, 1).ToUpper();

                DevisPosition lDvsPos = dPos as DevisPosition;
                string a2VersY = dPos.Posnum.Posnum.Substring(4, 2);
                DartusToolBox02.VersYear2Validator lVersVal = new DartusToolBox02.VersYear2Validator(a2VersY);
                if (lVersVal.IsValidVersYear)
                {
                    string v4Y = lVersVal.Year4;
                    if (lDvsPos != null)
                    {
                        string ord = string.Format("{0}{1}/{2} (V{3})", dPos.Posnum.ToString(eToStringFormat.eToPrint), sprach, lDvsPos.Ausgabejahr.Jahr4, v4Y);
                        rsItem = ord;
                    }
                    else
                    {
                        string sc2 = string.Format("{0}{1} (V{2})", dPos.Posnum.ToString(eToStringFormat.eToPrint), sprach, v4Y);
                        rsItem = sc2;
                    }
                }
            }
            return rsItem;
        }

        /// <summary>
        /// Returns "" for non-chapter levels. Otherwise it returns the position text formatted
        /// without tabs.
        /// </summary>
        public static string GetKapitelPrintTextline(PRIDALOR.LANLAVIK.KatalogPosition dPos)
        {
            string rsItem = "";

            if (dPos.Posnum.Level() == ePosLevel.eKapitel)
            {
                GetAsOneCRBLine(dPos.Postext);
                rsItem = dPos.Postext.ToString(eToStringFormat.eNoTabsToGUI);
            }
            return rsItem;
        }

        /// <summary>
        /// Unlike GetAbschnittPrintTextline, this also accepts the eLV level and formats the number
        /// in the ePNTS_DSTV_Obronia form.
        /// </summary>
        public static string GetAbschnittPrintNummer(PRIDALOR.LANLAVIK.KatalogPosition dPos)
        {
            string rsItem = "";
            if ((dPos.Posnum.Level() == ePosLevel.eAbschnitt) || (dPos.Posnum.Level() == ePosLevel.eUntAbschnitt) || (dPos.Posnum.Level() == ePosLevel.eLttAbschnitt) || (dPos.Posnum.Level() == ePosLevel.eLV))
            {
                string sCode = string.Format("{0}", dPos.Posnum.ToString(eToStringFormat.ePNTS_DSTV_Obronia));
                rsItem = sCode;
            }
            return rsItem;
        }

        /// <summary>
        /// Accepts only the three Abschnitt levels; anything else returns "". The text is flattened
        /// to one line and cut to maxLen with a "(...)" suffix.
        /// </summary>
        public static string GetAbschnittPrintTextline(PRIDALOR.LANLAVIK.KatalogPosition dPos, bool doubleWidth, PrintContentType theContentTypeToPrint, int maxLen)
        {
            
            if ((dPos.Posnum.Level() == ePosLevel.eAbschnitt) || (dPos.Posnum.Level() == ePosLevel.eUntAbschnitt) || (dPos.Posnum.Level() == ePosLevel.eLttAbschnitt))
            {
                string rsItem = PosPrintBlock.ExtractKatalogTOCEntryPosTextlines(dPos, doubleWidth, theContentTypeToPrint, false/*NurBezeichnung*/);
                // Carriage returns become spaces and line feeds are dropped, so a CRLF pair
                // collapses to a single space.
                string rsItemProcd01 = rsItem.Replace("\r", " ");
                string rsItemProcd02 = rsItemProcd01.Replace("\n", string.Empty);
                
                string rsRet = rsItemProcd02;

                string limSuffix = "(...)";
                int lLimSuffix = limSuffix.Length;
                // Truncation applies only when maxLen exceeds the suffix length of 5. Example:
                // maxLen 20 and a 30-character text give the first 15 characters plus "(...)", 20
                // in total. A maxLen of 5 or less, or below 1, returns the full text.
                if (maxLen >= 1)
                    if (maxLen >lLimSuffix)
                    {
                        if (rsRet.Length > maxLen)
                        {
                            string l001 = rsRet.Substring(0, maxLen - lLimSuffix);
                            string rsRetE = l001 + limSuffix;
                            return rsRetE;
                        }
                        else return rsRet;
                    }
                    else return rsRet;
                else return rsRet;
            }
            return "";
        }

        /// <summary>
        /// Creates an empty table owned by aDoc and lets the factory fill it with this block's font
        /// settings and Ausmasse flag. The caller is responsible for inserting it into a node.
        /// </summary>
        protected Table GetStandardPosTable(Document aDoc, PageSetup secPageSetup, bool makeVersShort, bool isKatalog)
        {
            Aspose.Words.Tables.Table rtab = new Aspose.Words.Tables.Table(aDoc);
            d_itsFact.MakeGenericPosTableForHeader(secPageSetup, rtab, d_sFontName, d_fontSize, makeVersShort, isKatalog, d_printsAnyAusmasse);
            return rtab;
        }
    }
}
