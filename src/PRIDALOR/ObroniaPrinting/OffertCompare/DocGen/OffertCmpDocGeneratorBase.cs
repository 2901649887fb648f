/*
 * Provides the shared base for generators that build offert-comparison documents with
 * Aspose.Words. A subclass implements Build, installs a layout factory through SetLayoutFactory
 * and calls SetupDoc; after that, the protected layout helpers forward paragraph, section, table,
 * row and header/footer creation to that factory. The class also turns print data into formatted
 * text pieces: rank/KV/basis labels, Tmg key cells and run colouring by label level. It renders a
 * legend table for the low/high key diff-percent markers from the user print options. The helpers
 * read d_opts, d_config, d_appliedDataFilterInfo and d_fact as shared state, so a subclass must
 * assign them before calling the helpers that use them. Nested types collect layout-check results
 * as error, warning and info messages, and wrap offerts for sorting by an optional decimal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Tables;
using PRIDALOR.ObroniaPrinting.DocGen;
using ATools = PRIDALOR.ObroniaPrinting.DocPrint.ATools;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
using static PRIDALOR.LIB.DartusToolBox02;

/*---------------------------------------------------------------------------*/

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    /// <summary>
    /// Base Class for Generator for Document including possibility of embedded layout creator (factory)
    /// </summary>
    
    public abstract class OffertCmpDocGeneratorBase
    {
        #region data        

        /// <summary>
        /// Evaluates to 100.0M (1000.0 divided by 10.0).
        /// </summary>
        protected decimal d_basisWert = 1000.0M/10.0M;

        /// <summary>
        /// Every layout helper below dereferences this factory, so SetLayoutFactory must run before
        /// any of them, including GenerateLegendeLowHighKeyOpts and AddRow.
        /// </summary>
        private BaseLayoutFactory d_fact = null; // layout factory
        protected string d_sD5OffLoadedFileName = "";

        /// <summary>
        /// Configuration, options and filter info are left unassigned here; subclasses set them,
        /// and FormatAsTmgKeyText, BuildOffertSkipListIf and the legend code read them without null
        /// checks.
        /// </summary>
        protected InternalConfig d_config;
        protected UserPrintOptions d_opts;
        protected AppliedDataFilterInfo d_appliedDataFilterInfo;

        // Temp-File        
        protected string d_sTempDocFileName = "";
        /// <summary>
        /// Temporary file names start empty and are not filled anywhere in this base class.
        /// </summary>
        protected string d_sTempDocFileNameDocx = "";
        
        // Aspose-doc
        protected Document d_aDoc = null;        
        /// <summary>
        /// Builder bound to d_aDoc; both are created together in SetupDoc and stay null until then.
        /// </summary>
        protected DocumentBuilder d_aDocBld = null;

        // Styp/ Farbe Offert-Header-Frame        
        protected DocHeaderFrameKindE d_headerFrameKind;
        /// <summary>
        /// Default colours for the offert header frame; subclasses may overwrite them before
        /// rendering.
        /// </summary>
        protected Color d_headerBkgCol = System.Drawing.Color.LightGray;
        protected Color d_headerTxtCol = System.Drawing.Color.Black;
        protected Color d_headerTxt2Col = System.Drawing.Color.Black;
        protected Color d_headerFrmCol = System.Drawing.Color.Gray;

        /// <summary>
        /// Low/high key colours default to Transparent, so nothing is tinted until they are
        /// assigned.
        /// </summary>
        protected Color d_lowKeyCol = System.Drawing.Color.Transparent;
        protected Color d_highKeyCol = System.Drawing.Color.Transparent;

        #endregion data
        #region generation
            
        /// <summary>
        /// Every construction applies the Aspose license from the named license file, before any
        /// Document is created by this instance.
        /// </summary>
        protected OffertCmpDocGeneratorBase()
        {                
            Aspose.Words.License lic = new Aspose.Words.License();
            lic.SetLicense("PRIDALORLib8.lic"); 
        }

        // build document
        public abstract ObroniaGenDoc Build(OffertCmpPrintData pD, string sD5OffLoadedFileName, UserPrintOptions opts);
        
        #region Doc Generation
      
        // Factory setzen
        protected void SetLayoutFactory(BaseLayoutFactory baseFact)
        {
            // Replaces any earlier factory; later helper calls use whichever factory was set last.
            d_fact = baseFact;
        }

        /// <summary>
        /// Sets up Aspose-Objects
        /// </summary>
        protected void SetupDoc()
        {
            // EnsureMinimum adds the minimal section, body and paragraph, so the DocumentBuilder
            // has a valid position to start writing.
            d_aDoc = new Document();
            d_aDoc.EnsureMinimum();
            d_aDocBld = new DocumentBuilder(d_aDoc);
            // Author, application name and company are copied from the static PrintConfig values
            // into the document's built-in properties.
            d_aDoc.BuiltInDocumentProperties.Author = PrintConfig.d_docAuthorName;
            d_aDoc.BuiltInDocumentProperties.NameOfApplication = PrintConfig.d_docNameOfApplication;
            d_aDoc.BuiltInDocumentProperties.Company = PrintConfig.d_docCompany;            
        }
        #endregion Doc Generation
        #region Layout checking

        /// <summary>
        /// static helper. Sets up config and Aspose-doc objects for a layout check
        /// </summary>
        protected static bool CreateCheckLayoutParamObject(UserPrintOptions opts,
            out InternalConfig config, out Document aTestDoc, out DocumentBuilder aTestDocBld)
        {
            // Builds a standalone config from the options, so a layout check works without
            // touching the instance fields of a generator.
            config = new InternalConfig();
            config.Init(opts);

            // Creates the test document the same way SetupDoc creates d_aDoc, so layout
            // measurements match a real build.
            aTestDoc = new Document();
            aTestDoc.EnsureMinimum();
            aTestDocBld = new DocumentBuilder(aTestDoc);
            aTestDoc.BuiltInDocumentProperties.Author = PrintConfig.d_docAuthorName;
            aTestDoc.BuiltInDocumentProperties.NameOfApplication = PrintConfig.d_docNameOfApplication;
            aTestDoc.BuiltInDocumentProperties.Company = PrintConfig.d_docCompany;            
            // Returns true when all three out values are non-null; the out values are assigned on
            // every path.
            return ((config != null) && (aTestDoc != null) && (aTestDocBld != null));
        }

        #endregion Layout checking
        #region Helpers

        /// <summary>
        /// Helper to find list of offerts to be excluded
        /// </summary>
        protected List<int> BuildOffertSkipListIf(OffertCmpPrintData pD)
        {
            // Returns null instead of an empty list when nothing is hidden, so callers must test
            // for null before using the list.
            List<int> skipList = null;

            // hide specific offerts
            if (d_opts.d_hideAusschreibung)
            {
                // With d_hideAusschreibung set, the list holds exactly one ID, the KvOffertID of
                // the print data.
                skipList = new List<int>();
                int iOffID = pD.KvOffertID;
                skipList.Add(iOffID);
            }

            return skipList;
        }

        // build list of strings to insert into appropriate element
        protected List<string> BuildKvBasisRangInfo(int iRang, bool isKV, bool isCalcBasis, int layFmt)  
        {
            // Builds either one line (layFmt 1) or two lines (layFmt 2); any other layFmt yields
            // an empty list.
            List<string> resList = new List<string>();

            // Format 1 joins KV, Basis and rank into a single line, inserting ", " only after a
            // part that is present. Example: iRang 3 with both flags gives "KV, Basis, Rang 3";
            // iRang 3 with neither flag gives "Rang 3".
            if (layFmt == 1)
            {
                string sInfo01 = "";
                if (isKV)
                {
                    sInfo01 = "KV";
                }

                string sInfo02 = "";
                if (isCalcBasis)
                {
                    if (isKV)
                    {
                        sInfo02 = ", ";
                    }
                    sInfo02 += "Basis";
                }

                string sInfo03 = "";
                // A negative rank counts as not calculated. Example: iRang -1 with isKV true and
                // isCalcBasis false gives "KV (Rang nicht ber.)".
                if (iRang < 0)
                {
                    sInfo03 = " (Rang nicht ber.)";
                }
                else
                {
                    if (isKV || isCalcBasis)
                    {
                        sInfo03 = ", ";
                    }
                    sInfo03 += string.Format("Rang {0}", iRang.ToString());
                }
                string sLine = string.Format("{0}{1}{2}", sInfo01, sInfo02, sInfo03);
                resList.Add(sLine);
            }

            // Format 2 puts the rank alone on the first line and the flags on the second. Example:
            // iRang 2, isKV true, isCalcBasis false gives "2" and ", KV".
            if (layFmt == 2)
            {
                string sInfo01 = "";
                if (iRang < 0)
                {
                    // A negative rank shows as "- " on the first line, while the second line still
                    // lists the flags.
                    sInfo01 = "- ";
                }
                else
                {
                    sInfo01 += string.Format("{0}", iRang.ToString());
                }

                string sInfo02 = "";
                if (isKV)
                {
                    sInfo02 = ", KV";
                }

                string sInfo03 = "";
                if (isCalcBasis)
                {
                    sInfo03 += ", Basis";
                }

                string v1 = string.Format("{0}", sInfo01);
                // When neither flag is set, the second entry is an empty string, yet it is still
                // added, so format 2 always returns two entries.
                string v2 = string.Format("{0}{1}", sInfo02, sInfo03);
                resList.Add(v1);
                resList.Add(v2);
            }

            return resList;
        }

        /// <summary>
        /// Checks the diff-percent value of an offert against the low key and high key bounds
        /// </summary>
        protected void CheckLowKeyHighKeyDiffPercentValue(Dictionary<int, List<PrintDataElement>> elemDataDict, int iOffID, decimal BasisWert,
                                                            decimal relativeLowKey, decimal relativeHighKey, out bool isUnder, out bool isOver)
        {
            // Both flags start false, so a missing offert or a missing diff-percent sub-element
            // reports neither under nor over.
            isUnder = false;
            isOver = false;

            // Looks up the ePos_DiffProz sub-element of the offert's first data element, then
            // applies the bound check to it.
            PrintDataSubElement pSubElem = GetSubDataElement(elemDataDict, iOffID, PrintDataSubElement.Role.ePos_DiffProz);
            CheckLowKeyHighKeyDiffPercentValue(pSubElem, BasisWert, relativeLowKey, relativeHighKey, out isUnder, out isOver);
        }

        protected void CheckLowKeyHighKeyDiffPercentValue(PrintDataSubElement pSubElem, decimal BasisWert, 
                                                            decimal relativeLowKey, decimal relativeHighKey, out bool isUnderLowBound, out bool isOverHighBound)
        {
            // The out flags are reset first, so they stay false when pSubElem is null and Maths is
            // never called.
            isUnderLowBound = false;
            isOverHighBound = false;

            if (pSubElem != null)
            {
                // The nullable decimal is passed through unchanged; how a null value is classified
                // is left to Maths.CheckLowKeyHighKeyValue.
                decimal? difPerc = pSubElem.decData;
                Maths.CheckLowKeyHighKeyValue(difPerc, BasisWert, relativeLowKey, relativeHighKey, out isUnderLowBound, out isOverHighBound);
            }
        }

        protected PrintDataSubElement GetSubDataElement(Dictionary<int, List<PrintDataElement>> elemDataDict,
            int iOffID, PrintDataSubElement.Role theRole)
        {
            // Returns null when the dictionary is null, the offert ID is absent, the element list
            // is empty, or no sub-element has the requested role.
            PrintDataSubElement pSubElem = null;

            if ((elemDataDict != null) && elemDataDict.ContainsKey(iOffID))
            {
                List<PrintDataElement> pElemList = elemDataDict[iOffID];
                // Only the first element of the offert's list is searched; any later elements are
                // ignored.
                PrintDataElement pElem = pElemList.FirstOrDefault();
                if (pElem != null)
                {
                    // List.Find returns the first sub-element with a matching role, so duplicate
                    // roles resolve to the earliest one.
                    pSubElem = pElem.ItsSubElems.Find(p => (p.ItsRole == theRole));
                }
            }
            return pSubElem;
        }
        #endregion Helpers
        
        #region layout-helpers aspose-words 

        /// <summary>
        /// Thin wrapper around the factory; the layout of the new paragraph depends entirely on the
        /// factory installed through SetLayoutFactory.
        /// </summary>
        protected Paragraph GetNewParagraph(BaseLayoutFactory.eElemContext eElemCtx)
        {
            Paragraph par = d_fact.GetNewParagraph(eElemCtx);
            return par;
        }

        /// <summary>
        /// The paper size, orientation and custom height/width in points are handed to the factory
        /// unchanged, and the factory returns the new section.
        /// </summary>
        protected Section AddNextSection(PaperSize papSz, Orientation papOri, double custHpnts, double custWpnts, bool isInternalCustom)
        {
            Section sec = d_fact.AddNextSection(papSz, papOri, custHpnts, custWpnts, isInternalCustom);
            return sec;
        }

        /// <summary>
        /// Passed by ref so the factory can change or replace the caller's paragraph reference.
        /// </summary>
        protected void FormatAsDistanceHolderEmptyParagraph(ref Paragraph pE, double distMM, bool pageBreak = false)
        {
            d_fact.FormatAsDistanceHolderEmptyParagraph(ref pE, distMM, pageBreak);
        }

        protected Paragraph GetDistanceHolderEmptyParagraph(double distMM, bool pageBreak)
        {
            Paragraph distPara = d_fact.GetDistanceHolderEmptyParagraph(distMM, pageBreak);
            return distPara;
        }

        /// <summary>
        /// Reports the factory's setting, so each layout factory decides whether the Konditionen
        /// start on a new page.
        /// </summary>
        protected bool BeginKonditionenOnNewPage()
        {
            return d_fact.BeginKonditionenOnNewPage;
        }

        protected bool PrintUserCommentAsKonditionLine()
        {
            return d_fact.PrintUserCommentAsKonditionLine;
        }

        protected void FormatTextEmptyParagraphs(Story secBodyOrHeaderFooter)
        {
            d_fact.FormatTextEmptyParagraphs(secBodyOrHeaderFooter);
        }

        protected Table GetNewTable(BaseLayoutFactory.eElemContext eElemCtx)
        {
            var tab = d_fact.GetNewTable(eElemCtx);
            return tab;
        }

        /// <summary>
        /// The section's PageSetup goes to the factory, so the row can be sized to that section's
        /// page.
        /// </summary>
        protected Row AddRow(BaseLayoutFactory.eElemContext eCtx, Table trgTab, PageSetup secPgSetup)
        {
            Row newRow = d_fact.AddRow(eCtx, trgTab, secPgSetup);
            return newRow;
        }

        protected HeaderFooter GetNewHeaderFooter(HeaderFooterType hdT)
        {
            HeaderFooter hd = d_fact.GetNewHeaderFooter(hdT);
            return hd;
        }

        // Tabelle abschliessen (muss evtl Zeilenumbruch im letzten Feld erzwingen)
        protected void EndCurMainTable(Section sec, Table tab, BaseLayoutFactory.eElemContext eElemCtx)
        {
            // Only the six main-table contexts listed below are finished here; any other context,
            // or a null section or table, leaves the table unattached.
            if (sec != null && tab != null)
            {
                if (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableAddress           ||
                    eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTablePos               ||
                    eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableKond              ||
                    eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableUserComment       ||
                    eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText     ||
                    eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker)
                {
                    // An empty table is never appended, so a caller can always call this at the
                    // end even when no row was added.
                    if (tab.Rows.Count != 0)
                    {
                        // Auto-fit is switched off before padding is set, so the column widths
                        // chosen by the factory are kept once the table is in the body.
                        tab.AllowAutoFit = false;                        
                        ATools.SetTablePadding(tab, 0.5, 0.5);
                        // Appends the table as the last child of the section body; the table has
                        // to be created separately (for example through GetNewTable) and is not
                        // yet in the document before this call.
                        sec.Body.ChildNodes.Add(tab);
                    }
                }
            }
        }

        protected void SetLeftIndent(Paragraph para, double dMM)
        {
            // NaN means "leave unchanged"; any other value sets the first-line indent, converted
            // from millimetres to points (for example 10 mm is about 28.35 pt).
            if (!double.IsNaN(dMM))
            {
                para.ParagraphFormat.FirstLineIndent = ConvertUtil.MillimeterToPoint(dMM);
            }
        }

        protected void ExtractLabelSubTexts(PrintDataLine pLn, out string sT1, out string sT2, out string sT3)
        {
            // Missing lines stay null. Example: a label with two text lines gives sT1 and sT2,
            // while sT3 stays null.
            sT1 = null;
            sT2 = null;
            sT3 = null;

            // Label lines after the third are ignored.
            if ((pLn != null) && (pLn.ItsLabel != null))
            {
                if (pLn.ItsLabel.TextLines.Count >= 1)
                {
                    sT1 = pLn.ItsLabel.TextLines[0];
                }
                if (pLn.ItsLabel.TextLines.Count >= 2)
                {
                    sT2 = pLn.ItsLabel.TextLines[1];
                }
                if (pLn.ItsLabel.TextLines.Count >= 3)
                {
                    sT3 = pLn.ItsLabel.TextLines[2];
                }
            }
        }

        /// <summary>
        /// Build list with TextLineFmt items to be inserted at tmg-cell
        /// </summary>
        /// <param name="pSubTmg"></param>
        /// <param name="generateTestData"></param>
        protected void FormatAsTmgKeyText(PrintDataSubElement pSubTmg, List<BaseLayoutFactory.TextLineFmt> sTFmtList01, out List<BaseLayoutFactory.TextLineFmt> sTFmtList02, bool generateTestData = false)
        {
            // The second list stays null unless a second row is needed, so callers must check it
            // before use.
            sTFmtList02 = null;

            if ((pSubTmg != null) && (sTFmtList01 != null))
            {
                string ka = pSubTmg.STmgKA;
                string oglpos = pSubTmg.STmgOGLPOS;
                string ea = pSubTmg.STmgEA;

                // second row with e_type ?, pr_rel_vbnr ?, vargrp ?
                bool is2ndRow = ((!string.IsNullOrEmpty(pSubTmg.STmgETYP)) ||
                    (!string.IsNullOrEmpty(pSubTmg.STmgVARGR)) ||
                    (!string.IsNullOrEmpty(pSubTmg.STmgPREISRELVB)));

                Color sepCol = Color.Gray;
                // The Tmg font size stays at -1.0 unless the body font group is eLarge; then it is
                // 2 points below the configured body size, for example 10.0 becomes 8.0.
                double tmgFontSize_2 = -1.0;
                if (d_opts.d_bodyTextFontSizeGrp == UserPrintOptions.FontSizeGrp.eLarge)
                {
                    tmgFontSize_2 = d_config.d_bodyTextFontSize - 2.0;
                }

                // Test mode writes fixed sample texts in the same separator pattern, so layout
                // checks can measure the cell without real data.
                if (generateTestData)
                {
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("|", false, sepCol, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("KAKA5", false, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("OGLOG6 PSLPS6", false, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("EAEAE6", false, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                }
                else
                {
                    // Row 1 is appended to the caller's list as gray separators alternating with
                    // KA, OGLPOS and EA: seven entries that start with "|" and use "\t|" after
                    // that.
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("|", false, sepCol, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt(ka, false, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt(oglpos, false, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt(ea, false, false, tmgFontSize_2));
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                }

                // build second row?
                if (is2ndRow)
                {
                    // Row 2 repeats the pattern for ETYP, VARGR and PREISRELVB, but starts with
                    // "\t|" instead of "|".
                    sTFmtList02 = new List<BaseLayoutFactory.TextLineFmt>();
                    if (generateTestData)
                    {
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("ETYPE6", false, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("VG3 GR3", false, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("PreisRelVBNr", false, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                    }
                    else
                    {
                        // Empty or null values are still added as entries, so the column positions
                        // of row 2 keep their order.
                        string etyp = pSubTmg.STmgETYP;
                        string vargr = pSubTmg.STmgVARGR;
                        string prelVbNr = pSubTmg.STmgPREISRELVB;

                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt(etyp, false, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt(vargr, false, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt(prelVbNr, false, false, tmgFontSize_2));
                        sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("\t|", false, sepCol, false, tmgFontSize_2));
                    }
                }
            }
        }
        #endregion layout-helpers aspose-words

        #region Layout Interceptions rules

        // style appliance by additional label data (label flag properties)
        protected void MarkRunByLabelProperties(BaseLayoutFactory.eElemContext eElmenCtx, BaseLayoutFactory.eColumnContext eColCtx, PrintDataLabel pLab, List<Run> subRunList)
        {
            // A null label leaves every run untouched; otherwise each run in the list is marked by
            // the single-run overload.
            if (pLab != null)
            {
                foreach (Run nxtR in subRunList)
                {
                    MarkRunByLabelProperties(eElmenCtx, eColCtx, pLab, nxtR);
                }
            }
        }
        protected void MarkRunByLabelProperties(BaseLayoutFactory.eElemContext eElmenCtx, BaseLayoutFactory.eColumnContext eColCtx, PrintDataLabel pLab, Run aRun)
        {
            if ((pLab != null) && (aRun != null))
            {
                // These four flags pair each print level with the Tmg data kind and are consulted
                // only when a filter info is present.
                bool isDoc_Tmg = ((pLab.PrintLevel == PrintDataLabel.ePrintLevel.LvDokument) && (pLab.DataKind == PrintDataLabel.eDataKind.eTmg));
                bool isKap_Tmg = ((pLab.PrintLevel == PrintDataLabel.ePrintLevel.PosKapitel) && (pLab.DataKind == PrintDataLabel.eDataKind.eTmg));
                bool isAbs_Tmg = ((pLab.PrintLevel == PrintDataLabel.ePrintLevel.PosAbschnitt) && (pLab.DataKind == PrintDataLabel.eDataKind.eTmg));
                bool isPos_Tmg = ((pLab.PrintLevel == PrintDataLabel.ePrintLevel.PosUnterposition) && (pLab.DataKind == PrintDataLabel.eDataKind.eTmg));

                // Runs are changed only in the position main-table context; any other context
                // leaves the run as it is.
                if (eElmenCtx == BaseLayoutFactory.eElemContext.eBodyMainTablePos)
                {
                    // Inline-Objekt, nicht Run!
                    if ((pLab.PrintLevel == PrintDataLabel.ePrintLevel.LvDokument) || (pLab.PrintLevel == PrintDataLabel.ePrintLevel.PosKapitel))
                    {
                        // Pos labels at document or chapter level are printed bold.
                        if (pLab.DataKind == PrintDataLabel.eDataKind.ePos)
                        {
                            aRun.Font.Bold = true;
                        }
                    }

                    // Tmg labels are greyed only in the position-number column.
                    if (pLab.DataKind == PrintDataLabel.eDataKind.eTmg && eColCtx == BaseLayoutFactory.eColumnContext.eLabelPosNum)
                    {
                        bool shouldMark = false;
                        
                        // Without filter info, every Tmg label is greyed. With filter info, a Tmg
                        // label is greyed only when its own level's showLevel is true.
                        if (d_appliedDataFilterInfo == null)
                        {
                            shouldMark = true;
                        }
                        else
                        {
                            if ((isDoc_Tmg && (d_appliedDataFilterInfo.ShowFltDok.showLevel == true)) ||
                                (isKap_Tmg && (d_appliedDataFilterInfo.ShowFltKap.showLevel == true)) ||
                                (isAbs_Tmg && (d_appliedDataFilterInfo.ShowFltAbs.showLevel == true)) ||
                                (isPos_Tmg && (d_appliedDataFilterInfo.ShowFltPos.showLevel == true)))
                            {
                                shouldMark = true;
                            }
                        }

                        if (shouldMark)
                        {
                            // Zeilennummer für Pos
                            aRun.Font.Color = Color.LightGray;
                        }
                    }

                    // Checked last, so a label without a pos master value ends up Gray even if the
                    // Tmg rule had set LightGray just before.
                    if (!pLab.HasPosMasterValue)
                    {
                        if (aRun != null)
                        {
                            aRun.Font.Color = Color.Gray;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Generate "legend" data with colours for custom low key, high key
        /// </summary>
        protected void GenerateLegendeLowHighKeyOpts(Section sec, double lineWmm)
        {
            // The legend is produced only when both marker application and legend printing are
            // switched on in the options.
            if (d_opts.d_applyLowKeyHighKeyMarkers && d_opts.d_printLowHighKeyMarkerLegende)
            {
                Color legCol = Color.Black;
                bool legNp = d_opts.d_lowHighKeyMarkerLegendeOnNewPage;

                double distMM = 1.0;
                // On a new page, a 1 mm spacer carries the page break; otherwise a 10 mm spacer
                // separates the legend from the preceding content.
                if (legNp)
                {
                    distMM = 1.0;
                }
                else
                {
                    distMM = 10.0;
                }
                Paragraph distPara = GetDistanceHolderEmptyParagraph(distMM, legNp);
                // The spacer is added to the body before the table; the table itself is appended
                // later by EndCurMainTable.
                sec.Body.ChildNodes.Add(distPara);

                Table legEmptTab = d_fact.GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker);

                List<BaseLayoutFactory.TextLineFmt> sTFmtList01 = new List<BaseLayoutFactory.TextLineFmt>();
                // The two lists are reused for every row and cleared before each row, so no text
                // carries over from one row to the next.
                List<BaseLayoutFactory.TextLineFmt> sTFmtList02 = new List<BaseLayoutFactory.TextLineFmt>();

                Row nRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker, legEmptTab, sec.PageSetup);
                if (nRow != null)
                {
                    // The title and header rows are flagged as heading rows, so they repeat if the
                    // legend table breaks across pages.
                    nRow.RowFormat.HeadingFormat = true;
                    sTFmtList01.Clear();
                    sTFmtList02.Clear();
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("LEGENDE ABWEICHUNGEN (der Diff.% - Werte)", false, false));
                    // The title goes in column index 0, while the data rows use columns 1 and 2.
                    AddLegendeLowHighKeyOptsRow(sec, nRow, 0, sTFmtList01, LineStyle.Single, lineWmm, legCol, false, Color.Empty);
                }

                Row hhRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker, legEmptTab, sec.PageSetup);
                if (hhRow != null)
                {
                    hhRow.RowFormat.HeadingFormat = true;
                    sTFmtList01.Clear();
                    sTFmtList02.Clear();
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("Bereich", true, false));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("Eigenschaften", true, false));
                    AddLegendeLowHighKeyOptsRow(sec, hhRow, 1, sTFmtList01, LineStyle.Single, lineWmm, legCol, false, Color.Empty);
                    AddLegendeLowHighKeyOptsRow(sec, hhRow, 2, sTFmtList02, LineStyle.Single, lineWmm, legCol, false, Color.Empty);
                }

                Row highRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker, legEmptTab, sec.PageSetup);
                if (highRow != null)
                {
                    // The threshold is shown with two decimals, for example a high key of 5 gives
                    // "> 5.00 %", with separators following the current culture.
                    string sHighVal = string.Format("> {0} %", d_opts.d_diffProzHighKey.ToString("N2"));
                    string sHighCol = string.Format("  {0}  ", D5ColorHelper.GetColorDefText(d_opts.d_diffProzHighKeyColor));
                    // The option colour is rebuilt from its A, R, G and B parts into a
                    // System.Drawing.Color, which then fills the cell background of this row.
                    Color hColConv = Color.FromArgb(d_opts.d_diffProzHighKeyColor.A, d_opts.d_diffProzHighKeyColor.R, d_opts.d_diffProzHighKeyColor.G, d_opts.d_diffProzHighKeyColor.B);
                    sTFmtList01.Clear();
                    sTFmtList02.Clear();
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("Oben", false, false));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("Wert: ", false, false));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt(sHighVal, true, false));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("      Farbe (a; R,G,B): ", false, Color.Gray, false, 6.0));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt(sHighCol, false, Color.Gray, false, 6.0));
                    AddLegendeLowHighKeyOptsRow(sec, highRow, 1, sTFmtList01, LineStyle.Single, lineWmm, legCol, false, hColConv);
                    AddLegendeLowHighKeyOptsRow(sec, highRow, 2, sTFmtList02, LineStyle.Single, lineWmm, legCol, false, hColConv);
                }

                Row lowRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker, legEmptTab, sec.PageSetup);
                if (lowRow != null)
                {
                    string sLowVal = string.Format("< {0} %", d_opts.d_diffProzLowKey.ToString("N2"));
                    string sLowCol = string.Format("  {0}  ", D5ColorHelper.GetColorDefText(d_opts.d_diffProzLowKeyColor));
                    Color lColConv = Color.FromArgb(d_opts.d_diffProzLowKeyColor.A, d_opts.d_diffProzLowKeyColor.R, d_opts.d_diffProzLowKeyColor.G, d_opts.d_diffProzLowKeyColor.B);
                    sTFmtList01.Clear();
                    sTFmtList02.Clear();
                    sTFmtList01.Add(new BaseLayoutFactory.TextLineFmt("Unten", false, false));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("Wert: ", false, false));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt(sLowVal, true, false));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt("      Farbe (a; R,G,B): ", false, Color.Gray, false, 6.0));
                    sTFmtList02.Add(new BaseLayoutFactory.TextLineFmt(sLowCol, false, Color.Gray, false, 6.0));
                    // Only the low row is passed isLastRow true, so an override can close the
                    // table's bottom border there.
                    AddLegendeLowHighKeyOptsRow(sec, lowRow, 1, sTFmtList01, LineStyle.Single, lineWmm, legCol, true, lColConv);
                    AddLegendeLowHighKeyOptsRow(sec, lowRow, 2, sTFmtList02, LineStyle.Single, lineWmm, legCol, true, lColConv);
                }

                // The legend table is attached here only if AddRow produced at least one row.
                EndCurMainTable(sec, legEmptTab, BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker);
            }
        }   

        /// <summary>
        /// Empty in this base class; the legend rows get cell content only through a subclass
        /// override.
        /// </summary>
        protected virtual void AddLegendeLowHighKeyOptsRow(Section sec, Row row, int iColumn, List<BaseLayoutFactory.TextLineFmt> sTFmtList, 
                                                                LineStyle lineStyle, double lineWidthMM, Color lineColor, bool isLastRow, Color dataCellBackColor)
        {
            
        }
               
        #endregion  Layout Interceptions rules

        #region static inner classes
        /// <summary>
        /// Use in TechProps-check (guide user to find suitable print params)
        /// </summary>
        public class CheckSetupLayoutResult
        {
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public class CheckResObj
            {
                /// <summary>
                /// Identifies which check produced a result object; HasResults and GetMessages map
                /// each value except NotSet to its own list.
                /// </summary>
                public enum CheckT
                {
                    NotSet,
                    MinPrintArea,
                    MaxOffertsPerPageWidth,
                }
                /// <summary>
                /// Fixed at construction, so a result object cannot move to another check.
                /// </summary>
                private readonly CheckT d_checkType;
                public CheckT CheckType { get { return d_checkType; } }

                /// <summary>
                /// Helper class for TechProps-check (guide user to find suitable print params)
                /// </summary>
                public class CheckResEntry
                {
                    /// <summary>
                    /// Severity of a single entry, which decides which of the three lists in
                    /// CheckResObj receives it.
                    /// </summary>
                    public enum ResT
                    {
                        okInfo,
                        warning,
                        error
                    }
                    private readonly ResT d_resultType;
                    public ResT ResultType { get { return d_resultType; } }
                    public string SMsg
                    {
                        get
                        {
                            return d_sMsg;
                        }
                        set
                        {
                            d_sMsg = value;
                        }
                    }
                    /// <summary>
                    /// The message starts empty and is set through SMsg after construction.
                    /// </summary>
                    private string d_sMsg = "";

                    public CheckResEntry(ResT resT)
                    {
                        d_resultType = resT;
                    }
                }

                /// <summary>
                /// The three public lists hold entries by severity; the Check methods of the outer
                /// class fill them, and HasResults and GetMessages read them.
                /// </summary>
                public List<CheckResEntry> d_errorResList = new List<CheckResEntry>();
                public List<CheckResEntry> d_warnResList = new List<CheckResEntry>();
                public List<CheckResEntry> d_okInfoResList = new List<CheckResEntry>();

                public CheckResObj(CheckT checkT)
                {
                    d_checkType = checkT;
                }
            }

            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public List<CheckResObj> d_checkResListMaxOffertsPerPageW = new List<CheckResObj>();
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public List<CheckResObj> d_checkResListPrintArea = new List<CheckResObj>();

            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public int IMaxOffertsPerPageWidth { get { return d_iMaxOffertsPerPageWidth; } }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public double PrintAreaWmm { get { return d_printAreaWmm; } }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public double PrintAreaHmm { get { return d_printAreaHmm; } }

            // Values
            private int d_iMaxOffertsPerPageWidth = -1;
            /// <summary>
            /// NaN marks "not yet checked" for both print-area dimensions, just as -1 does for the
            /// maximum offert count.
            /// </summary>
            private double d_printAreaWmm = double.NaN;
            private double d_printAreaHmm = double.NaN;

            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public CheckSetupLayoutResult()
            {
                // The constructor runs Reset, so a new object and a reset one start from the same
                // state.
                Reset();
            }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public void Reset()
            {
                // Clears both result lists and restores the unset markers, so the instance can be
                // reused for a fresh check.
                d_checkResListMaxOffertsPerPageW.Clear();
                d_checkResListPrintArea.Clear();
                d_iMaxOffertsPerPageWidth = -1;
                d_printAreaWmm = double.NaN;
                d_printAreaHmm = double.NaN;
            }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public bool HasErrors()
            {
                // True when either check has at least one error entry.
                bool check01 = HasResults(CheckResObj.CheckT.MinPrintArea, CheckResObj.CheckResEntry.ResT.error);
                bool check02 = HasResults(CheckResObj.CheckT.MaxOffertsPerPageWidth, CheckResObj.CheckResEntry.ResT.error);
                return (check01 || check02);
            }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public bool HasWarnings()
            {
                bool check01 = HasResults(CheckResObj.CheckT.MinPrintArea, CheckResObj.CheckResEntry.ResT.warning);
                bool check02 = HasResults(CheckResObj.CheckT.MaxOffertsPerPageWidth, CheckResObj.CheckResEntry.ResT.warning);
                return (check01 || check02);
            }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public bool HasResults(CheckResObj.CheckT eCheckT, CheckResObj.CheckResEntry.ResT eResT)
            {
                bool ret = false;
                // NotSet, or any value not listed, falls to default and returns false.
                switch (eCheckT)
                {
                    case CheckResObj.CheckT.MaxOffertsPerPageWidth:
                        ret = HasResults(d_checkResListMaxOffertsPerPageW, eResT);
                        break;

                    case CheckResObj.CheckT.MinPrintArea:
                        ret = HasResults(d_checkResListPrintArea, eResT);
                        break;

                    default: break;
                }
                return ret;
            }

            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            public List<string> GetMessages(CheckResObj.CheckT eCheckT, CheckResObj.CheckResEntry.ResT eResT)
            {
                // Unknown check types return an empty list rather than null.
                List<string> ret = new List<string>();
                switch (eCheckT)
                {
                    case CheckResObj.CheckT.MaxOffertsPerPageWidth:
                        ret = GetMessages(d_checkResListMaxOffertsPerPageW, eResT);
                        break;

                    case CheckResObj.CheckT.MinPrintArea:
                        ret = GetMessages(d_checkResListPrintArea, eResT);
                        break;

                    default: break;
                }

                return ret;
            }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            private bool HasResults(List<CheckResObj> checkList, CheckResObj.CheckResEntry.ResT eResT)
            {
                // Counts result objects that have at least one entry of the requested severity; a
                // single one is enough for true.
                int memCnt = 0;
                foreach (CheckResObj nxt in checkList)
                {
                    List<CheckResObj.CheckResEntry> entryList = null;
                    switch (eResT)
                    {
                        case CheckResObj.CheckResEntry.ResT.error: entryList = nxt.d_errorResList; break;
                        case CheckResObj.CheckResEntry.ResT.warning: entryList = nxt.d_warnResList; break;
                        case CheckResObj.CheckResEntry.ResT.okInfo: entryList = nxt.d_okInfoResList; break;
                    }

                    // A result object whose list for that severity is empty does not count, so a
                    // check that recorded nothing reports no results.
                    if ((entryList != null) && (entryList.Count > 0))
                    {
                        memCnt += 1;
                    }
                }
                return (memCnt > 0);
            }
            /// <summary>
            /// Helper class for TechProps-check (guide user to find suitable print params)
            /// </summary>
            private List<string> GetMessages(List<CheckResObj> checkList, CheckResObj.CheckResEntry.ResT eResT)
            {
                // Messages are gathered in the order the result objects were added, and within
                // each object in entry order.
                List<string> ret = new List<string>();
                foreach (CheckResObj nxt in checkList)
                {
                    List<CheckResObj.CheckResEntry> entryList = null;
                    switch (eResT)
                    {
                        case CheckResObj.CheckResEntry.ResT.error: entryList = nxt.d_errorResList; break;
                        case CheckResObj.CheckResEntry.ResT.warning: entryList = nxt.d_warnResList; break;
                        case CheckResObj.CheckResEntry.ResT.okInfo: entryList = nxt.d_okInfoResList; break;
                    }

                    if (entryList != null)
                    {
                        foreach (CheckResObj.CheckResEntry nNxt in entryList)
                        {
                            ret.Add(nNxt.SMsg);
                        }
                    }
                }

                return ret;
            }

            public void CheckMaxOffertsPerPageWidth(int iCalcMax)
            {
                // Stores the calculated maximum before grading it, so IMaxOffertsPerPageWidth
                // reflects the latest call.
                d_iMaxOffertsPerPageWidth = iCalcMax;
                CheckResObj chRes = new CheckResObj(CheckResObj.CheckT.MaxOffertsPerPageWidth);
                // Two or more offerts per page is info, exactly one is a warning, and zero is an
                // error. A negative value adds a result object with no entries, so it reports
                // nothing.
                if (IMaxOffertsPerPageWidth >= 2)
                {
                    CheckResObj.CheckResEntry r = new CheckResObj.CheckResEntry(CheckResObj.CheckResEntry.ResT.okInfo);
                    r.SMsg = string.Format(" Mit aktuellen Einstellungen (Seite, Font) können {0} Offerten (Spalten) pro Seite gedruckt werden.", IMaxOffertsPerPageWidth);
                    chRes.d_okInfoResList.Add(r);
                }
                else if (IMaxOffertsPerPageWidth == 1)
                {
                    CheckResObj.CheckResEntry r = new CheckResObj.CheckResEntry(CheckResObj.CheckResEntry.ResT.warning);
                    r.SMsg = string.Format("Mit aktuellen Einstellungen (Seite, Font) kann nur 1 Offerte (Spalte) pro Seite gedruckt werden!");
                    chRes.d_warnResList.Add(r);
                }
                else if (IMaxOffertsPerPageWidth == 0)
                {
                    CheckResObj.CheckResEntry r = new CheckResObj.CheckResEntry(CheckResObj.CheckResEntry.ResT.error);
                    r.SMsg = string.Format("Aktuelle Einstellungen (Seite, Font) ergeben zu wenig Platz für eine Offerte (Spalte)!");
                    chRes.d_errorResList.Add(r);
                }
                // The result object is appended even when it has no entries.
                d_checkResListMaxOffertsPerPageW.Add(chRes);
            }

            public void CheckPrintAreaError(double printAreaWmm, double printAreaHmm)
            {
                // The dimensions are stored before checking, so PrintAreaWmm and PrintAreaHmm
                // reflect the latest call whatever the outcome.
                d_printAreaWmm = printAreaWmm;
                d_printAreaHmm = printAreaHmm;
                CheckResObj chRes = new CheckResObj(CheckResObj.CheckT.MinPrintArea);
                // It is enough for one dimension to fall below its minimum to cause an error. A
                // NaN dimension compares false and so adds no error.
                if ((printAreaWmm < InternalConfig.MinRequiredPrintAreaWmm) || (printAreaHmm < InternalConfig.MinRequiredPrintAreaHmm))
                {
                    CheckResObj.CheckResEntry r = new CheckResObj.CheckResEntry(CheckResObj.CheckResEntry.ResT.error);
                    r.SMsg = string.Format("Aktuelle Einstellungen ergeben zu wenig Platz für Druckbaren Bereich (Min: W={0}mm H={1}mm)",
                                                                    InternalConfig.MinRequiredPrintAreaWmm, InternalConfig.MinRequiredPrintAreaHmm);
                    chRes.d_errorResList.Add(r);
                }
                // When both dimensions suffice, an empty result object is still appended, so
                // HasErrors stays false.
                d_checkResListPrintArea.Add(chRes);
            }
        }

        protected class GenericOffertSortObj : IComparable
        {
            /// <summary>
            /// Orders by decVal: null sorts before any value, and two nulls are equal. Example:
            /// null against 5 gives -1, and 3 against 5 gives -1 through Decimal.Compare.
            /// </summary>
            public int CompareTo(object other)
            {
                int iRes = 0;

                // decimal?
                GenericOffertSortObj gOff = other as GenericOffertSortObj;
                // Comparing against null or against an object of another type throws
                // ArgumentException instead of returning an ordering.
                if (gOff != null)
                {
                    if (!this.decVal.HasValue && !gOff.decVal.HasValue)
                    {
                        iRes = 0;
                    }
                    else if (!this.decVal.HasValue)
                    {
                        iRes = -1;
                    }
                    else if (!gOff.decVal.HasValue)
                    {
                        iRes = 1;
                    }
                    else
                    {
                        iRes = Decimal.Compare(this.decVal.Value, gOff.decVal.Value);
                    }
                }
                else
                {
                    throw new ArgumentException("GenericOffertSortObj: Zu vergleichendes Objekt muss ungleich null sein!");
                }

                return iRes;
            }

            /// <summary>
            /// The ID and the rank default to int.MinValue until a caller assigns them; CompareTo
            /// reads neither of them.
            /// </summary>
            public int IOffID = int.MinValue;
            public decimal? decVal = null;
            public int iRankSet = int.MinValue;
        }
        #endregion static inner classes
    }   // class

    #endregion supporting 
}
