/*
 * Builds an Aspose.Words offer-comparison document from OffertCmpPrintData, and can later re-fit
 * that document to new page or margin options. Build copies the user options and colours into
 * fields and sets up the document and a Layout01Factory. It checks the usable print area and
 * returns null if that check reports errors. Generate then removes skipped offers and splits the
 * rest into column groups that fit the page width. Each group gets its own section with a
 * page-header table and address, position, condition and optional user-comment tables, each with
 * repeated offer column headers. A legend follows in the last section, page totals are filled in
 * last, and nearly every cell goes through the AddCellParaRunText helpers, which ask the shared
 * factory d_fact01 for cell, then paragraph, then run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;

using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.ObroniaPrinting.DocGen;
using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;

using System.Drawing;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    /// <summary>
    /// Layout-01 generator for the offer comparison. It keeps the print data and the factory of the
    /// last Build call in fields, and ModifyDocument works on the d_aDoc and d_config left behind
    /// by that call, so it returns null until a document has been built.
    /// </summary>
    public class OffertCmpDocGeneratorLay01 : OffertCmpDocGeneratorBase, IDisposable
    {
        /// <summary>
        /// Selects what ModifyDocument changes in the existing document: a full page re-layout with
        /// cell-width scaling, or only new margins.
        /// </summary>
        public enum ModifyProcesses
        {
            /// <summary>
            /// ePageSetup scales every table cell width and re-applies paper size, orientation and
            /// margins to all sections.
            /// </summary>
            ePageSetup = 0,
            /// <summary>
            /// eMargins only re-applies the four margins per section; cell widths stay as they are.
            /// </summary>
            eMargins = 1
        }

        /// <summary>
        /// Factory shared by every cell, paragraph and run this generator adds. It is created in
        /// SetupDoc, so it stays null until Build has run, and methods that read cSingleLineWmm
        /// from it cannot run before that.
        /// </summary>
        private Layout01Factory d_fact01 = null;
        /// <summary>
        /// Print data of the current Build. The table generators read AdrData, PosData, KondData,
        /// UserComment, TotalBrutto, TotalNetto and DocHeader from it rather than from parameters.
        /// </summary>
        private OffertCmpPrintData d_pD = null;

        /// <summary>
        /// Does no work; every field is set later by Build.
        /// </summary>
        public OffertCmpDocGeneratorLay01()
        {
        }

        /// <summary>
        /// Validates page layout options without building a document, for example before the user
        /// confirms settings. It returns the same kind of result Build uses internally, or null
        /// when the base helper cannot create its scratch config, document and builder.
        /// </summary>
        public static CheckSetupLayoutResult CheckLayout(UserPrintOptions opts)
        {
            InternalConfig intConfig = null;
            Document adoc = null;
            DocumentBuilder adocBld = null;
            // The base helper fills the three out values with a throwaway config, document and
            // builder; nothing is kept on this instance, so the method can stay static.
            if (CreateCheckLayoutParamObject(opts, out intConfig, out adoc, out adocBld))
            {
                // Passing null as the filter info is enough here, because only the print area and
                // column count are queried from this factory.
                Layout01Factory fact01 = new Layout01Factory(adoc, adocBld, intConfig, opts, null);// Wir musmen eine Factory anlegen, um das Layout zu pruefen!

                // Runs exactly the same checks as Build, so a layout accepted here is not rejected
                // later by Build for the same options.
                CheckSetupLayoutResult checkLayoutResult = CheckSetupLayout(fact01);

                return checkLayoutResult;
            }

            // Null means the check could not be performed at all, which is different from a result
            // object that reports errors.
            return null;
        }

        /// <summary>
        /// Builds the complete document and returns it wrapped as an ObroniaGenDoc, or null when
        /// the layout check finds errors. The passed file name only supplies the print name, and
        /// its directory part is dropped. It can throw if section 0 is missing or if not even one
        /// offer column fits on the page width.
        /// </summary>
        public override ObroniaGenDoc Build(OffertCmpPrintData pD,
                                            string sD5OffLoadedFileName,
                                            UserPrintOptions opts)
        {
            // A fresh InternalConfig is created on every Build and initialised from the options,
            // so settings from an earlier Build or ModifyDocument on this instance do not carry
            // over.
            d_config = new InternalConfig();
            d_pD = pD;// Preview/Printing-Data
            // Filter info and base value are cached in fields because header and low/high-key
            // marker code read them deep inside the cell loops.
            d_appliedDataFilterInfo = d_pD.TheAppliedDataFiltInfo;
            // d_basisWert is later passed to CheckLowKeyHighKeyDiffPercentValue together with each
            // difference-percent sub-element.
            d_basisWert = d_pD.BasisWert;
            d_opts = opts;//UserPrintOptions.
            d_config.Init(d_opts);

            d_sD5OffLoadedFileName = sD5OffLoadedFileName;
            
            // The option colours are rebuilt channel by channel (A, R, G, B) into
            // System.Drawing.Color values, because the Aspose cell shading and the factory calls
            // below take that type.
            d_headerBkgCol = System.Drawing.Color.FromArgb(d_opts.d_headerBkgColor.A, d_opts.d_headerBkgColor.R, d_opts.d_headerBkgColor.G, d_opts.d_headerBkgColor.B);
            d_headerTxtCol = System.Drawing.Color.FromArgb(d_opts.d_headerTxtColor.A, d_opts.d_headerTxtColor.R, d_opts.d_headerTxtColor.G, d_opts.d_headerTxtColor.B);
            d_headerTxt2Col = System.Drawing.Color.FromArgb(d_opts.d_headerTxt2Color.A, d_opts.d_headerTxt2Color.R, d_opts.d_headerTxt2Color.G, d_opts.d_headerTxt2Color.B);
            d_headerFrmCol = System.Drawing.Color.FromArgb(d_opts.d_headerFrmColor.A, d_opts.d_headerFrmColor.R, d_opts.d_headerFrmColor.G, d_opts.d_headerFrmColor.B);
            d_headerFrameKind = d_opts.d_headerFrameKind;
            d_lowKeyCol = System.Drawing.Color.FromArgb(d_opts.d_diffProzLowKeyColor.A, d_opts.d_diffProzLowKeyColor.R, d_opts.d_diffProzLowKeyColor.G, d_opts.d_diffProzLowKeyColor.B);
            d_highKeyCol = System.Drawing.Color.FromArgb(d_opts.d_diffProzHighKeyColor.A, d_opts.d_diffProzHighKeyColor.R, d_opts.d_diffProzHighKeyColor.G, d_opts.d_diffProzHighKeyColor.B);

            // Must run before the layout check, because the check reads the print area from
            // d_fact01, which SetupDoc creates.
            SetupDoc();

            bool buildDoc = true;

            // Layout checken:
            CheckSetupLayoutResult checkLayoutResult = CheckSetupLayout(d_fact01);
            // Any error reported by the check suppresses generation entirely, and the method falls
            // through to return null.
            buildDoc = !(checkLayoutResult.HasErrors());

            if (buildDoc)
            {
                // Generation writes into the first section; without it there is nothing to start
                // the first offer group in.
                Section sec01 = d_aDoc.Sections[0];
                if (sec01 != null)
                {
                    // Fills the document through the private Generate overloads, which use d_pD
                    // rather than a parameter.
                    Generate();    // Druckdatenstruktur in Dokument eintragen...

                    // Dokument speichern:
                    if (d_config.d_dbgSaveDocToTemp)
                    {
                        // With the debug flag set, GetTempFileName creates an empty temp file, and
                        // the document is saved next to it under the same name with ".docx"
                        // appended, so two files are left in the temp folder.
                        d_sTempDocFileName = System.IO.Path.GetTempFileName();
                        d_sTempDocFileNameDocx = d_sTempDocFileName + ".docx";
                        d_aDoc.Save(d_sTempDocFileNameDocx, SaveFormat.Docx);
                    }

                    // The wrapper takes the live Aspose document, not a copy, so a later
                    // ModifyDocument call changes the document behind this returned object too.
                    ObroniaGenDoc dartDoc = new ObroniaGenDoc(d_aDoc, ObroniaGenDoc.eDocT.eOffertCmp);
                    // Path.GetFileName keeps only the last path segment, e.g. "C:\\x\\Bau.d5o"
                    // becomes "Bau.d5o".
                    dartDoc.DocPrintName = System.IO.Path.GetFileName(d_sD5OffLoadedFileName);
                    return dartDoc;
                }
                else
                {
                    throw new Exception("Unerwarteter interner Fehler: Abschnitt 1 des Offertvergleichs-Documents konnte nicht erstellt werden!");
                }
            }

            // Reached only when the layout check reported errors.
            return null;
        }


        /// <summary>
        /// Hides the base SetupDoc with "new"; Build calls this version, and the base setup runs
        /// first so that d_aDoc and d_aDocBld are set before the factory is constructed from them.
        /// </summary>
        private new void SetupDoc()
        {
            base.SetupDoc();

            // Unlike CheckLayout, the real factory gets the applied filter info, which the header
            // code also uses to decide whether to print the filter row.
            d_fact01 = new Layout01Factory(d_aDoc, d_aDocBld, d_config, d_opts, d_pD.TheAppliedDataFiltInfo);
            // Registers the same factory with the base class, so base helpers such as GetNewTable,
            // AddRow and GetNewParagraph and this class's direct d_fact01 calls work with one
            // layout.
            SetLayoutFactory(d_fact01);//aus Basisklasse den Verweis auf die Generatorm4s-Factory setzen!
        }


        /// <summary>
        /// Prueft, ob es vorab signifikanten Renderingfehler gibt und garuft ggf. den Druck ab!
        /// Wir fragen, ob die nutzbare Seitenbreite minimal die verlangte Breite unterschreitet,
        /// sodass die Offertentabelle geordnet immer gezogen wird!
        /// </summary>
        private static CheckSetupLayoutResult CheckSetupLayout(Layout01Factory fact01)
        {
            // The result starts empty; each Check call below may add an error to it.
            CheckSetupLayoutResult checkLayoutResult = new CheckSetupLayoutResult();
            double effWidth = 0;
            double effHeihgt = 0;

            // The factory works out the effective printable width and height from page and margin
            // settings.
            fact01.GetEffectivePrintArea(out effWidth, out effHeihgt);
            // Checks the printable area first, then whether the page width allows enough offer
            // columns; both findings are collected in the same result.
            checkLayoutResult.CheckPrintAreaError(effWidth, effHeihgt);
            // MaxOffertColsPerPageW is the number of offer columns per page row; GroupOffertList
            // uses the same value to split offers into groups.
            checkLayoutResult.CheckMaxOffertsPerPageWidth(fact01.MaxOffertColsPerPageW);

            return checkLayoutResult;
        }

        /// <summary>
        /// Hauptroutine, um das Offertvergleichs-Dokument zu erzeugen....
        /// </summary>
        private void Generate()
        {
            // Forwards the cached print data, so Build does not need to pass it again.
            Generate(d_pD);
        }


        /// <summary>
        /// Hauptroutine, um das Offertvergleichs-Dokument zu erzeugen....
        /// </summary>
        /// <param name="pD">Druckdaten-Aufbereitung. In der Inplementierung generisch zu halten; die abgelietete Klasse OffertCmpDocGeneratorLay01 kennt den konkreten Typ!</param>
        private void Generate(OffertCmpPrintData pD)
        {
            // Works on section 0; further sections are appended per offer group by
            // GetAndPrepareSection.
            Section sec01 = d_aDoc.Sections[0];
            if (sec01 != null)
            {
                // Collects the IDs of offers that are not to be printed; how the list is filled is
                // decided in the base class.
                List<int> skipOffIDList = BuildOffertSkipListIf(pD);


                // Die RawPrintDaten in Gruppen teilen, damit sich die Gruppen horizontal im Dokument wiederholen.
                // Anzahl der Zeilen innerhalb einer Gruppe ist von 'Anzahl der Offerten innerhalb der Gruppe' unabhaengig!

                List<List<PrintDataOffert>> offListGroups = null;
                // Besides filling offListGroups, this removes skipped offers from
                // pD.SortedOffertList itself, so the sorted list of the print data is shorter
                // after Build.
                GroupOffertList(pD.SortedOffertList, skipOffIDList, out offListGroups);

                // Zero groups occur when the list was empty or every offer was skipped. A single
                // paragraph is written instead of tables, and the method returns before the legend
                // and page-count post-processing.
                if (offListGroups.Count == 0)
                {
                    // Aspose 22.7 verbietet bzw. wirft Exception, wenn Tabelle ZERO-Zeilen enthält!
                    // Ausweg legen statt der Tabelle einen einzelnen Paragraphen an...
                    Paragraph newPara = this.GetNewParagraph(BaseLayoutFactory.eElemContext.eBodyMainTableAddress);
                    // The notice is the only body content in this case; Sections[0] keeps its
                    // original first paragraph as well.
                    newPara.ChildNodes.Add(new Run(d_aDoc, "Kein KV und/oder Offerten vorhanden."));
                    sec01.Body.ChildNodes.Add(newPara);
                    return;
                }


                // Offert-Tabelle erzeugen:
                GenerateGroups(sec01, offListGroups);


                // Am Ende Abschliessende grafische Haeppchen einfuegen:
                int iSecCnt = d_aDoc.Sections.Count;
                // The legend goes at the end of the last section, which is the section of the last
                // offer group when there are several groups.
                Section secEnd = d_aDoc.Sections[iSecCnt - 1];

                // Legende einfuegen, wenn benoetigt:
                GenerateLegendeLowHighKeyOpts(secEnd);//Ggf. Legenden-Zeile je nach Option einfuegen.

                // Aufraeumen:
                OnDocumentPrintFinished();
            }
        }


        /// <summary>
        /// Post-processing after every section exists: the total page count can only be written
        /// once the number of sections is final, as the header code notes where the page cell is
        /// created.
        /// </summary>
        private void OnDocumentPrintFinished()
        {
            // The factory rewrites the page information in the section headers; this must stay
            // after GenerateGroups and the legend.
            d_fact01.ModifySectionPagesCount();
        }


        /// <summary>
        /// Teilt die Offerte-Liste in Gruppen.
        /// curGroup steht für die aktuelle Nr. der Gruppe, aus der Information über die Entitaet associiert,
        /// deren Daten an der aktuellen Stelle gedruckt weren soll.
        /// </summary>
        /// <param name="offList">Die OffertListe, die in Gruppen geteilt werden soll.</param>
        /// <param name="skipOffIDList">Liste der IDs der Offerten, die nicht gedruckt werden sollen.</param>
        /// <param name="offListGroups">Container, in den die Offerten-Gruppen reingeschrieben werden.</param>
        private void GroupOffertList(List<PrintDataOffert> offList, List<int> skipOffIDList, out List<List<PrintDataOffert>> offListGroups)
        {
            // The out list is created even if nothing is added, so the caller can test Count
            // without a null check.
            offListGroups = new List<List<PrintDataOffert>>();
            // Each skipped ID is searched with a linear scan and the first matching offer is
            // removed. If no offer has that ID, Remove is called with null, which finds nothing
            // and leaves the list unchanged.
            if (skipOffIDList != null && skipOffIDList.Count > 0)
            {
                foreach (int skipID in skipOffIDList)
                {
                    // Holding the match and removing it after the inner loop avoids changing
                    // offList while iterating over it.
                    PrintDataOffert pDO4Remove = null;//Wird - sofern vorhanden - aus offList removed...
                    foreach (PrintDataOffert pDO in offList)
                    {
                        if (pDO.TheOffID == skipID)
                        {
                            pDO4Remove = pDO;
                            break;
                        }
                    }
                    // Removes from the caller's list object, not from a copy.
                    offList.Remove(pDO4Remove);
                }
            }


            // With no offers left, no group is created and offListGroups stays empty.
            if (offList.Count >= 1)
            {
                // Anspassung auf aktuelle Papiergroesse beachten:
                int maxOffPerRow = d_fact01.MaxOffertColsPerPageW;
                // MaxOffertsPerGroup is set to the total offer count, not to the per-row maximum,
                // before any splitting.
                d_fact01.MaxOffertsPerGroup = offList.Count;

                // A maximum below 1 means not even one offer column fits the page width; this is
                // reported with an ArgumentException.
                if (maxOffPerRow >= 1)
                {
                    int numGroups = 1;
                    if (offList.Count <= maxOffPerRow)
                    {
                        numGroups = 1;
                    }
                    else
                    {
                        // Ceiling division gives the number of groups. Example: 7 offers with 3
                        // columns per page give 7/3.0 = 2.33, rounded up to 3 groups: offers 0-2,
                        // 3-5 and 6.
                        numGroups = (int)Math.Ceiling(offList.Count / (double)maxOffPerRow);
                    }

                    // Ganze Offertenliste in Gruppen teilen...
                    for (int iG = 0; iG < numGroups; iG++)
                    {
                        List<PrintDataOffert> offListGr = new List<PrintDataOffert>();
                        offListGroups.Add(offListGr);

                        // Each group loop runs over the full column count; indexes past the end of
                        // offList are skipped, which leaves the last group shorter (in the
                        // example, just offer 6).
                        for (int iOffGr = 0; iOffGr < d_fact01.MaxOffertColsPerPageW; iOffGr++)
                        {
                            // Flat index of the offer for group iG and column iOffGr; e.g. group
                            // 1, column 2 with 3 columns per row gives index 1*3+2 = 5.
                            int iVal = iG * maxOffPerRow + iOffGr;
                            if (iVal < offList.Count)
                            {
                                PrintDataOffert pO = offList[iVal];
                                // Null entries in the list are skipped, so a group can hold fewer
                                // offers than columns even before the end of the list.
                                if (pO != null)
                                {
                                    offListGr.Add(pO);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The message text has no placeholder, so the maximum passed to string.Format
                    // does not appear in it.
                    string sM = string.Format("Mindestbreite für 1 Offerte auf aktueller Papier-Breite unterschritten!", maxOffPerRow);
                    throw new ArgumentException(sM);
                }
            }
        }


        /// <summary>
        /// Writes the groups in order; group 0 uses the given first section and each later group
        /// gets its own new section, so the groups appear one after another in the document.
        /// </summary>
        private void GenerateGroups(Section sec01, List<List<PrintDataOffert>> offListGroups)
        {
            // Holds the section returned for the current group.
            Section secLast = sec01;
            for (int iGr = 0; iGr < offListGroups.Count; iGr++)
            {
                List<PrintDataOffert> curGroup = offListGroups[iGr];

                // Must run before GenerateCurrentGroup, because it returns the section the group's
                // tables are appended to.
                secLast = GetAndPrepareSection(sec01, iGr, curGroup);
                // The total group count is passed down so the column headers can show
                // "Offerten-Gruppe n/total" when there is more than one group.
                GenerateCurrentGroup(secLast, iGr, curGroup, offListGroups.Count);
            }
        }

        /// <summary>
        /// Returns the section for group iCurGrp and prepares its leading spacer paragraph. For
        /// group 0 this is sec01 itself; every later group gets a new section with the same paper
        /// size and orientation.
        /// </summary>
        private Section GetAndPrepareSection(Section sec01, int iCurGrp, List<PrintDataOffert> curGroup)
        {
            Section currentSec = null;
            Paragraph currentParag = null;

            // Group 0 reuses the existing section and formats its first paragraph as the spacer.
            if (iCurGrp == 0)
            {
                currentSec = sec01;
                // FirstParagraph of the body is used as the spacer, so nothing new is appended for
                // group 0.
                currentParag = sec01.Body.FirstParagraph;
            }
            else
            {
                // NaN stands for no explicit paper size; the measured height and width are only
                // passed on for custom paper.
                double taskedPaperHMM=double.NaN;
                double taskedPaperWMM = double.NaN;
                // Standard paper sizes are fully described by the PaperSize value, so only custom
                // paper needs the first section's page height and width copied to the new section.
                if (sec01.PageSetup.PaperSize == PaperSize.Custom)
                {
                    taskedPaperHMM = sec01.PageSetup.PageHeight;
                    taskedPaperWMM = sec01.PageSetup.PageWidth;
                }

                // Tells AddNextSection whether the custom paper kind is the internal one, as the
                // configuration decides.
                bool internalPaperSize = (d_config.d_customPaperKind == InternalConfig.CustomPageSizeKind.eInternal);
                // The new section copies orientation and paper size from the first section, so
                // every offer group is laid out on the same page format.
                currentSec = AddNextSection(sec01.PageSetup.PaperSize, sec01.PageSetup.Orientation, taskedPaperHMM, taskedPaperWMM, internalPaperSize);
                // A new section has no usable paragraph yet, so one is created with the
                // address-table context and appended as the spacer.
                currentParag = GetNewParagraph(BaseLayoutFactory.eElemContext.eBodyMainTableAddress);
                currentSec.Body.AppendChild(currentParag);
            }

            // Both branches end with the same spacer formatting (value 2), so every group starts
            // with the same leading space.
            FormatAsDistanceHolderEmptyParagraph(ref currentParag, 2);

            return currentSec;
        }

        /// <summary>
        /// Writes one offer group into its section in a fixed order: page header, address table,
        /// spacer, position table, page break or spacer, condition table, then optionally a spacer
        /// and the user-comment table. Changing this order changes the printed order of the tables.
        /// </summary>
        private void GenerateCurrentGroup(Section sec, int iCurGrp, List<PrintDataOffert> curGroup, int allGrpsCnt)
        {
            // The header is written first; it goes into the section's primary header, which
            // repeats on every page of the section.
            GenerateCurrentGroupSectionHeader(sec, iCurGrp, curGroup, allGrpsCnt, BaseLayoutFactory.eElemContext.eSecHeaderPartSEC);

            // The ignore lists are always empty here, so the role filter in the table generators
            // lets every data line through.
            List<PrintDataLine.Role> ignoreEmptyTextlinesRoleList = new List<PrintDataLine.Role>();
            GenerateCurrentGroupAddressData(sec, iCurGrp, curGroup, allGrpsCnt, ignoreEmptyTextlinesRoleList, true);

            // Abstand zu POS-Tabelle....
            Paragraph theEmptyPara = GetDistanceHolderEmptyParagraph(InternalConfig.DistCtxAdr2PosMM, false);
            // Spacer between address and position tables, with its height taken from
            // InternalConfig.DistCtxAdr2PosMM.
            sec.Body.ChildNodes.Add(theEmptyPara);

            List<PrintDataLine.Role> ignoreEmptyTextlinesRoleList2 = new List<PrintDataLine.Role>();
            GenerateCurrentGroupPosData(sec, iCurGrp, curGroup, allGrpsCnt, ignoreEmptyTextlinesRoleList2, true);

            // When the option asks for it, a spacer paragraph created with the page-break flag
            // starts the condition table on a new page; otherwise only a normal spacer separates
            // the tables.
            if (BeginKonditionenOnNewPage())
            {
                // The true argument is what makes this spacer act as a page break.
                Paragraph pNewPage2 = GetDistanceHolderEmptyParagraph(2.0, true);
                sec.Body.ChildNodes.Add(pNewPage2);
            }
            else
            {
                // Abstand zu Kondition....
                Paragraph theEmptyPara2 = GetDistanceHolderEmptyParagraph(InternalConfig.DistCtxPos2KondMM, false);
                // Spacer between the position and condition tables, sized by
                // InternalConfig.DistCtxPos2KondMM.
                sec.Body.ChildNodes.Add(theEmptyPara2);
            }

            // The second ignore list, which is empty, is reused for the condition and user-comment
            // tables.
            GenerateCurrentGroupKondData(sec, iCurGrp, curGroup, allGrpsCnt, ignoreEmptyTextlinesRoleList2, true);


            // Ggf. Userkommentar is der Konditionstabelle....
            if (!PrintUserCommentAsKonditionLine())
            {
                // Abstand zu User-Comment....
                Paragraph theEmptyPara3 = GetDistanceHolderEmptyParagraph(InternalConfig.DistCtxKond2UserCommentMM, false);
                // The separate user-comment table and its spacer are only written when the comment
                // is not already a row of the condition table.
                sec.Body.ChildNodes.Add(theEmptyPara3);

                // GenerateCurrentGroupUserCommentData checks the same option again, so it writes
                // nothing if called while the comment belongs to the condition table.
                GenerateCurrentGroupUserCommentData(sec, iCurGrp, curGroup, allGrpsCnt, ignoreEmptyTextlinesRoleList2, true);
            }

            // Einfuegemarkierungen fuer TXT-Absätze und Zeilenumbrüche im Dokument-Text korrigieren....
            FormatTextEmptyParagraphs(sec.Body);
        }

        // AddressData:
        private void GenerateCurrentGroupAddressData(Section sec, int iCurGrp, List<PrintDataOffert> curGroup, int allGrpsCnt, List<PrintDataLine.Role> eIgnoreList, bool ignoreEmptyLabelTextlines)
        {
            // Starts the address table. Its layout is: one label row from the first address header
            // line, two offer header rows, then one row per address entry line.
            Table curTab = GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTableAddress);

            // First pass: only the first line with role eAreaAdressHeader is used, and the break
            // after it ends the pass.
            foreach (PrintDataLine pLn in d_pD.AdrData.DataLines)
            {
                // With an empty ignore list, the first part of the condition is true for every
                // line; the second part only matters when roles are actually listed.
                if ((eIgnoreList.Count == 0) || 
                   ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole))))
                {
                    // Only the header role produces output in this pass; all other roles are left
                    // to the second pass below.
                    if (pLn.ItsRole == PrintDataLine.Role.eAreaAdressHeader)
                    {
                        string sLab1 = null;
                        string sLab2 = null;
                        string sLab3 = null;
                        // A label can carry up to three sub-texts; the address header uses only
                        // the first, and a null first text leaves the new row without a cell.
                        ExtractLabelSubTexts(pLn, out sLab1, out sLab2, out sLab3);

                        // The row is added even when sLab1 is null, so the table always starts
                        // with this label row if a header line exists.
                        Row currRow1 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableAddress, curTab, sec.PageSetup);

                        // The label goes into the position-text column of the address context,
                        // with the last argument false, which selects the AddCell overload without
                        // the explicit border arguments.
                        if (sLab1 != null)
                        {
                            Cell cell01;
                            Paragraph para01;
                            Run run01;

                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab1);
                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTableAddress,
                                                sTFmt, false,
                                                currRow1,
                                                sec.PageSetup, curGroup.Count,
                                                Layout01Factory.eLay01ColumnContext.eLabelPosText, BaseLayoutFactory.eFormatContext.eNotSet,
                                                out cell01, out para01, out run01,
                                                false);
                        }


                        // Later header lines are ignored; only the first produces the label row.
                        break;//Weitere Zeilen der Ausgangsdaten ignorieren...
                    }
                }
            }

            // Two header rows (offer name and rank line) follow the label row; the address context
            // gets two rows instead of three in AddOffertColumnHeaders.
            AddOffertColumnHeaders(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD, iCurGrp, curGroup, allGrpsCnt);

            // Second pass: each address entry line becomes one table row with a label cell and one
            // cell per offer of the group.
            foreach (PrintDataLine pLn in d_pD.AdrData.DataLines)
            {
                if ((eIgnoreList.Count == 0) ||
                   ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole))))
                {
                    if (pLn.ItsRole == PrintDataLine.Role.eAreaAdressEntry)
                    {
                        // The row is created before the label check, so an entry with no label
                        // lines still produces a row with only offer cells.
                        Row currRow2 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableAddress, curTab, sec.PageSetup);
                        // Line width for cell borders, taken from the factory.
                        double singleLineWmm = d_fact01.cSingleLineWmm;

                        // Label....
                        PrintDataLabel pLabel = pLn.ItsLabel;
                        
                        // All label text lines go into one cell; each line gets its own
                        // TextLineFmt, and only the last is set not to add a newline, so no empty
                        // line follows the text.
                        if (pLn.ItsLabel.TextLines.Count > 0)
                        {
                            List<BaseLayoutFactory.TextLineFmt> sTFmtList = new List<BaseLayoutFactory.TextLineFmt>();
                            foreach(string s in pLn.ItsLabel.TextLines)
                            {
                                sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(s, false, true));
                            }

                            // Last() throws on an empty list, which is why this whole block is
                            // guarded by the count check above.
                            sTFmtList.Last().d_addNewLine = false;

                            Cell cell;
                            Paragraph para2;
                            List<Run> cRuns;
                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTableAddress,
                                                sTFmtList, ignoreEmptyLabelTextlines,
                                                currRow2,
                                                sec.PageSetup, curGroup.Count,
                                                Layout01Factory.eLay01ColumnContext.eLabel, BaseLayoutFactory.eFormatContext.eNotSet,
                                                out cell, out para2, out cRuns, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyAddressesLabel);

                            // Address labels are right-aligned, so they sit next to the offer
                            // columns.
                            if (para2 != null)
                            {
                                para2.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                            }

                            // Applies per-label styling from the print data's label properties to
                            // all runs of the label cell.
                            MarkRunByLabelProperties(BaseLayoutFactory.eElemContext.eBodyMainTableAddress,
                                                     BaseLayoutFactory.eColumnContext.eLabel, pLabel, cRuns);
                        }

                        // Offer cells follow the group order, so columns match the header rows
                        // added by AddOffertColumnHeaders.
                        for (int iOff = 0; iOff < curGroup.Count; iOff++)
                        {
                            PrintDataOffert pO = curGroup[iOff];

                            foreach (PrintDataElement pElem in pLn.ItsElems)
                            {
                                // A line holds elements for all offers, not only this group's;
                                // matching by TheOffID picks this offer's element. If none
                                // matches, no cell is added for this offer in this row.
                                PrintDataOffert pOFounded = pElem.TheOffData;
                                if (pOFounded.TheOffID == pO.TheOffID)
                                {
                                    // Only elements marked eDataPresent produce cells here; other
                                    // element roles add nothing in the address table.
                                    if (pElem.ItsRole == PrintDataElement.Role.eDataPresent)
                                    {
                                        // An element can have a text sub-element, a text-missing
                                        // sub-element, or both; each one that is present adds its
                                        // own cell.
                                        PrintDataSubElement pSDataText = pElem.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.eAdr_Text);
                                        PrintDataSubElement pSDataTextMissing = pElem.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.eAdr_Text_Missing);

                                        // Present text is written as-is in the offer column with a
                                        // black border.
                                        if (pSDataText != null)
                                        {
                                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(pSDataText.SData);
                                            
                                            Cell cell;
                                            Paragraph para;
                                            Run cRun;
                                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTableAddress, 
                                                               sTFmt, false,
                                                               currRow2,
                                                               sec.PageSetup, curGroup.Count, 
                                                               Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eNotSet,
                                                               out cell, out para, out cRun, LineStyle.Single, singleLineWmm, Color.Black);
                                        }

                                        // Missing text is shown as "---" so the gap is visible
                                        // instead of an empty cell.
                                        if (pSDataTextMissing != null)
                                        {
                                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt("---");

                                            Cell cell;
                                            Paragraph para;
                                            Run cRun;
                                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTableAddress,
                                                                sTFmt, false,
                                                                currRow2,
                                                                sec.PageSetup, curGroup.Count,
                                                                Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eNotSet,
                                                                out cell, out para, out cRun, LineStyle.Single, singleLineWmm, Color.Black);

                                            // The missing-data look (background, centred, orange
                                            // text) is applied after creation, so the cell,
                                            // paragraph and run returned by the helper must not be
                                            // null here.
                                            cell.CellFormat.Shading.BackgroundPatternColor = InternalConfig.ColorBackgroundDataMissing;
                                            para.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                                            cRun.Font.Color = System.Drawing.Color.Orange;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Closes the table through the base helper, passing the section and context.
            EndCurMainTable(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTableAddress);
        }


        // PosData
        private void GenerateCurrentGroupPosData(Section sec, int iCurGrp, List<PrintDataOffert> curGroup, int allGrpsCnt, List<PrintDataLine.Role> eIgnoreList, bool ignoreEmptyLabelTextlines)
        {
            // Starts the position table: a repeating label row, three offer header rows, then
            // filler rows and one row per position, with the table split when the out-of-memory
            // workaround is active.
            Table curTab = GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTablePos);

            // Counts positions in the current table; it is reset when the workaround starts a new
            // table.
            int numPos = 0;

            // First pass takes only the first position header line, the same way as the address
            // table.
            foreach (PrintDataLine pLn in d_pD.PosData.DataLines)
            {
                if ((eIgnoreList.Count == 0) ||
                   ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole))))
                {
                    if (pLn.ItsRole == PrintDataLine.Role.eAreaPosHeader)
                    {
                        string sLab1 = null;
                        string sLab2 = null;
                        string sLab3 = null;
                        ExtractLabelSubTexts(pLn, out sLab1, out sLab2, out sLab3);

                        // HeadingFormat marks the row as a heading row, which Word repeats at the
                        // top of each page the table spans.
                        Row row = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTablePos, curTab, sec.PageSetup);
                        // Only this label row is marked here; AddOffertColumnHeaders marks its own
                        // rows as headings too.
                        row.RowFormat.HeadingFormat = true;

                        BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab1);
                        Cell cell;
                        Paragraph para;
                        Run cRun;
                        AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTablePos, 
                                            sTFmt, false,
                                            row,
                                            sec.PageSetup, curGroup.Count, 
                                            Layout01Factory.eLay01ColumnContext.eLabel, BaseLayoutFactory.eFormatContext.eNotSet,
                                            out cell, out para, out cRun, false);

                        // Only the first header line is used.
                        break;//Weitere Zeilen der Ausgangsdaten ignorieren...
                    }
                }
            }


            // Three header rows for positions: offer name, rank line and the Kap./Pos. / Text /
            // Diff columns.
            AddOffertColumnHeaders(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTablePosHEAD, iCurGrp, curGroup, allGrpsCnt);


            // Second pass: filler lines become spacer rows, and position entries become data rows.
            foreach (PrintDataLine pLn in d_pD.PosData.DataLines)
            {
                if ((eIgnoreList.Count == 0) ||
                   ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole))))
                {
                    // A filler line produces one full-width empty row; the true arguments ask the
                    // factory to accept the empty string and to apply its default border.
                    if (pLn.ItsRole == PrintDataLine.Role.eAreaPosFillerEndTmgs)
                    {
                        Row rowFillerHeaderEnd = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTablePos, curTab, sec.PageSetup);
                        BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(string.Empty);
                        Cell cell;
                        Paragraph para;
                        Run cRun;
                        AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTablePos, 
                                            sTFmt, true,
                                            rowFillerHeaderEnd,
                                            sec.PageSetup, curGroup.Count, 
                                            Layout01Factory.eLay01ColumnContext.eFullSize, BaseLayoutFactory.eFormatContext.eNotSet,
                                            out cell, out para, out cRun, true);
                        // The filler's paragraph is then formatted as a spacer of 2.0, so it reads
                        // as a gap and not as an empty data row.
                        FormatAsDistanceHolderEmptyParagraph(ref para, 2.0);
                    }

                    // Every position entry, including one without label text, adds exactly one
                    // row.
                    if (pLn.ItsRole == PrintDataLine.Role.eAreaPosEntry)
                    {
                        // Counted before the workaround check, so the check sees this position's
                        // number.
                        numPos++;

                        // When the workaround is active, the position table is ended and a new one
                        // started every workaroundMaxPosPerTable positions, because the rendering
                        // memory grows with rows and columns together.
                        if (InternalConfig.ApplyWorkaroundOutOfMemory)
                        {
                            // Tabellen-Rendering: Berechnung des Memory Footprint skaliert ueber Zeilen und Spalten zusammen...
                            // Deshalb die Tabelle nach einer Maximalzahl von Positionen beenden und neu beginnen.
                            if (numPos > InternalConfig.workaroundMaxPosPerTable)
                            {
                                // Example with a maximum of 50: positions 1 to 50 fill the first
                                // table, and the 51st ends it and becomes position 1 of a new
                                // table.
                                EndCurMainTable(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTablePos);
                                curTab = GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTablePos);
                                // Set to 1, not 0, because the current position goes into the new
                                // table.
                                numPos = 1;
                            }
                        }

                        string sPosTextX = "";

                        // The row is added to curTab after any split above, so it lands in the new
                        // table when one was just started.
                        Row row2 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTablePos, curTab, sec.PageSetup);
                        double singleLineWmm = d_fact01.cSingleLineWmm;

                        // Label....
                        PrintDataLabel pLabel = pLn.ItsLabel;
                        {
                            sPosTextX = "";
                            // A label without a position number is shown as a tab followed by
                            // "Dokument", so document-level lines still fill the number column.
                            if (pLabel.PosNum == null)
                                sPosTextX = "\tDokument";
                            else
                                sPosTextX = pLabel.PosNum;

                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sPosTextX);
                            Cell cell01;
                            Paragraph para01;
                            Run cRun01;
                            // The position-number cell gets the position label border colour, like
                            // the text cell next to it.
                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTablePos,
                                               sTFmt, false,
                                               row2,
                                               sec.PageSetup, curGroup.Count,
                                               Layout01Factory.eLay01ColumnContext.eLabelPosNum, BaseLayoutFactory.eFormatContext.eNotSet,
                                               out cell01, out para01, out cRun01, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyPositionsLabel);

                            // Label properties style the number run the same way they style the
                            // text runs below.
                            MarkRunByLabelProperties(BaseLayoutFactory.eElemContext.eBodyMainTablePos,
                                                     BaseLayoutFactory.eColumnContext.eLabelPosNum, pLabel, cRun01);
                        }

                        // Without label text lines, no text cell is added and the row goes on with
                        // the offer cells.
                        if (pLn.ItsLabel.TextLines.Count > 0)
                        {
                            // Position labels (ePos) and subset labels (eTmg) are formatted
                            // differently; other data kinds get no text cell here.
                            if (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.ePos)
                            {
                                // bSuchTitel is the negation of the d_useSuchtitel option, so true
                                // means the option is off.
                                bool? bSuchTitel = !d_opts.d_useSuchtitel;
                                // Double width is used only when d_useSuchtitel is off, the
                                // double-width option is on, and the label allows it.
                                bool bFormatAsDoubledWidthText = ((bool)bSuchTitel && d_opts.d_printDoubleWidth && pLabel.IsDoubleWidthPrintAllowed());

                                {
                                    List<BaseLayoutFactory.TextLineFmt> sTFmtList;
                                    // With d_useSuchtitel on, the label's own text lines are
                                    // printed, one per line, with no newline after the last.
                                    if ((bool)!bSuchTitel)
                                    {
                                        sTFmtList = new List<BaseLayoutFactory.TextLineFmt>();
                                        foreach (string s in pLn.ItsLabel.TextLines)
                                        {
                                            sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(s, false, true));
                                        }
                                        sTFmtList.Last().d_addNewLine = false;
                                    }
                                    else
                                    {
                                        // With d_useSuchtitel off, the text comes from the
                                        // ePos_TextLine sub-elements of the offer the label was
                                        // taken from (LabelSrcOffertID).
                                        List<PrintDataSubElement> posSubElems = GetSubElements(pLn.ItsElems, pLn.ItsLabel.LabelSrcOffertID, PrintDataSubElement.Role.ePos_TextLine);
                                        // FormatAsPosText either keeps the lines (30) or joins
                                        // pairs of them (60).
                                        sTFmtList = FormatAsPosText(posSubElems, bFormatAsDoubledWidthText);
                                    }

                                    Cell cell;
                                    Paragraph para2;
                                    List<Run> cRuns;
                                    AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTablePos,
                                                        sTFmtList, ignoreEmptyLabelTextlines,
                                                        row2,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eLabelPosText, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell, out para2, out cRuns, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyPositionsLabel);

                                    MarkRunByLabelProperties(BaseLayoutFactory.eElemContext.eBodyMainTablePos,
                                                             BaseLayoutFactory.eColumnContext.eLabelPosText, pLabel, cRuns);
                                }
                            }


                            // A subset label puts up to two paragraphs into one cell, each with
                            // its own format context.
                            if (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.eTmg)
                            {
                                List<BaseLayoutFactory.TextLineFmt> sTFmtList01 = new List<BaseLayoutFactory.TextLineFmt>();
                                List<BaseLayoutFactory.TextLineFmt> sTFmtList02 = null;

                                // Uses the element of the offer the label was taken from; if none
                                // exists, list 01 stays empty and list 02 stays null.
                                PrintDataElement posElem01 = pLn.ItsElems.Find(e => e.TheOffData.TheOffID == pLn.ItsLabel.LabelSrcOffertID);
                                if (posElem01 != null)
                                {
                                    // Only when the element has subset data are the lists filled;
                                    // otherwise the cell is created with an empty first paragraph.
                                    PrintDataSubElement pSE = posElem01.GetTmgDataSubElem();
                                    if (pSE != null)
                                    {
                                        // Fills list 01 and may return a second list; a null
                                        // second list means only one part.
                                        FormatAsTmgKeyText(pSE, sTFmtList01, out sTFmtList02);
                                    }
                                }

                                // The text lists and format contexts are built in step, because
                                // AddCellParasRunText only writes paragraphs when both lists have
                                // the same count.
                                List<List<BaseLayoutFactory.TextLineFmt>> sTFmtLists = new List<List<BaseLayoutFactory.TextLineFmt>>();
                                sTFmtLists.Add(sTFmtList01);

                                List<BaseLayoutFactory.eFormatContext> fmtCtxs = new List<BaseLayoutFactory.eFormatContext>();
                                fmtCtxs.Add(BaseLayoutFactory.eFormatContext.eTmgDataPart01);

                                // The second paragraph is added only if FormatAsTmgKeyText
                                // produced a second list.
                                if (sTFmtList02 != null)
                                {
                                    sTFmtLists.Add(sTFmtList02);
                                    fmtCtxs.Add(BaseLayoutFactory.eFormatContext.eTmgDataPart02);
                                }

                                Cell cell;
                                List<Paragraph> paras;
                                List<List<Run>> cRunLists;
                                // Creates one cell holding one paragraph per text list.
                                AddCellParasRunText(Layout01Factory.eLay01ElemContext.eBodyMainTablePos,
                                                        sTFmtLists, ignoreEmptyLabelTextlines,
                                                        row2,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eLabelPosText, fmtCtxs,
                                                        out cell, out paras, out cRunLists, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyPositionsLabel);

                                // Label styling is applied to each paragraph's runs separately.
                                foreach (List<Run> cRuns in cRunLists)
                                {
                                    MarkRunByLabelProperties(BaseLayoutFactory.eElemContext.eBodyMainTablePos,
                                                             BaseLayoutFactory.eColumnContext.eLabelPosText, pLabel, cRuns);
                                }
                            }
                        }

                        // Each offer of the group adds its own value cells after the label cells.
                        for (int iOff = 0; iOff < curGroup.Count; iOff++)
                        {
                            PrintDataOffert pO = curGroup[iOff];

                            // The offer's index in the group is passed along with the group size,
                            // which the factory uses for column widths.
                            GenerateCurrentOffertText(Layout01Factory.eLay01ElemContext.eBodyMainTablePos, pLn, pO, iOff, sec, row2, curGroup.Count);
                        }
                    }
                }
            }

            // Closes the last position table; if the workaround split the table, only this final
            // part is closed here.
            EndCurMainTable(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTablePos);
        }

        /// <summary>
        /// Gets SubElements as list in a safe and easy way.
        /// Filters the SubElements in 3 steps:
        /// a) search given elements list for element with matching nr (OffertID)
        /// b) check role
        /// c) add to the result list, if given subRole is equal
        /// </summary>
        /// <param name="pElems">given elements, in which the sub elements are searched</param>
        /// <param name="iOffID">ID of the offer whose element is used</param>
        /// <param name="eRole">role of the sub elements to collect</param>
        private List<PrintDataSubElement> GetSubElements(List<PrintDataElement> pElems, int iOffID, PrintDataSubElement.Role eRole)
        {
            // Collects, in the order found, every sub-element with role eRole from elements that
            // belong to offer iOffID and are marked eDataPresent. Returns an empty list if nothing
            // matches, never null.
            List<PrintDataSubElement> retVal = new List<PrintDataSubElement>();
            foreach (PrintDataElement pE in pElems)
            {
                // Missing-data elements are skipped even when the offer ID matches.
                if ((pE.TheOffData.TheOffID == iOffID) && (pE.ItsRole == PrintDataElement.Role.eDataPresent))
                {
                    foreach (PrintDataSubElement pSE in pE.ItsSubElems)
                    {
                        if (pSE.ItsRole == eRole)
                        {
                            retVal.Add(pSE);
                        }
                    }
                }
            }
            return retVal;
        }


        /// <summary>
        /// Turns position-text sub-elements into formatted lines, in the 60 (joined) or 30 (line by
        /// line) variant, then makes sure the final line adds no newline and is not underlined.
        /// </summary>
        private List<BaseLayoutFactory.TextLineFmt> FormatAsPosText(List<PrintDataSubElement> pSubElems, bool fmtDoubledWidth)
        {
            List<BaseLayoutFactory.TextLineFmt> sFmtList = new List<BaseLayoutFactory.TextLineFmt>();

            // Double width joins two source lines into one output line; the normal mode keeps one
            // line per sub-element.
            if (fmtDoubledWidth)
            {
                FormatAsPosText60(pSubElems, sFmtList);
            }
            else
            {
                FormatAsPosText30(pSubElems, sFmtList);
            }

            // On an empty input the list stays empty and this step is skipped, so Last() is never
            // called on an empty list.
            if (sFmtList.Count > 0)
            {
                sFmtList.Last().d_addNewLine = false;
                // A trailing underline would be set on the last line if an underline marker
                // follows it; it is cleared here for the block's final line.
                sFmtList.Last().SetUnderLine = false;
            }

            return sFmtList;
        }

        /// <summary>
        /// Adds one line per sub-element. A line equal to the underline marker is removed again,
        /// and the line before it may be marked as underlined.
        /// </summary>
        private void FormatAsPosText30(List<PrintDataSubElement> pSubElems, List<BaseLayoutFactory.TextLineFmt> sFmtList)
        {
            foreach (PrintDataSubElement pS in pSubElems)
            {
                string s = pS.SData;
                BaseLayoutFactory.TextLineFmt sF = new BaseLayoutFactory.TextLineFmt(s, false, true);
                sFmtList.Add(sF);

                // The marker is only dropped when another line is already in the list, so a marker
                // as the very first sub-element stays as plain text.
                if (string.Compare(s, PosPrintBlock.d_crbUnderline30Text) == 0 && sFmtList.Count > 1)
                {
                    // Removes the marker line just added.
                    sFmtList.Remove(sFmtList.Last());
                    // Compares the sub-element count with the kept lines plus one. Example: A, B,
                    // marker, C gives 4 and 2+1 = 3, so B is underlined. Example: A, B, marker
                    // gives 3 and 3, so nothing is underlined.
                    if (pSubElems.Count != sFmtList.Count + 1)
                    {
                        sFmtList.Last().SetUnderLine = true;
                    }
                }
            }
        }

        /// <summary>
        /// Double-width mode: for two or more sub-elements, neighbouring lines are joined in pairs
        /// so the text fills the wider column. Underline and new-paragraph markers break the
        /// pairing, and a single sub-element is copied as-is.
        /// </summary>
        private void FormatAsPosText60(List<PrintDataSubElement> pSubElems, List<BaseLayoutFactory.TextLineFmt> sFmtList)
        {
            // The pairing loop needs at least two sub-elements; one sub-element is handled after
            // the loop, and zero produce nothing.
            if (pSubElems.Count >= 2)//Mehrzeliger Subtext mit mindetens zwei Zeilen....
            {
                for (int iTxtPart = 0; iTxtPart < pSubElems.Count; iTxtPart++)
                {
                    // cI1 is the current line, cI2 the candidate partner and cI3 a possible
                    // underline marker after the pair.
                    int cI1 = iTxtPart;
                    int cI2 = iTxtPart + 1;
                    int cI3 = iTxtPart + 2;

                    // The first line of a pair is built with the one-argument constructor; the
                    // newline is set explicitly in the branches that need it.
                    BaseLayoutFactory.TextLineFmt sF1 = new BaseLayoutFactory.TextLineFmt(pSubElems[cI1].SData);
                    bool isP1Empty = (sF1.d_sT.Length == 0);
                    if (!isP1Empty)
                    {
                        //Next if '*Unterstrichen*' marker empty Line:
                        if ( string.Compare(sF1.d_sT, PosPrintBlock.d_crbUnderline30Text) == 0)
                        {
                            // A stray underline marker at the start of a pair is skipped and
                            // produces no line.
                            continue;
                        }
                    }
                    
                    BaseLayoutFactory.TextLineFmt sF2 = null;
                    bool isP2Empty = false;
                    bool isP2Underline30 = false;
                    bool isP2IsNewAbsatz = false;
                    bool isP2NoConjunction = false;
                    // Partner flags are only worked out when a next sub-element exists; at the end
                    // sF2 stays null.
                    if ( cI2 < pSubElems.Count )
                    {
                        sF2 = new BaseLayoutFactory.TextLineFmt(pSubElems[cI2].SData);
                        isP2Empty = ( sF2.d_sT.Length == 0 );
                        if(!isP2Empty)
                        {
                            isP2Underline30 = ( string.Compare(sF2.d_sT, PosPrintBlock.d_crbUnderline30Text) == 0 );
                            isP2IsNewAbsatz = ( sF2.d_sT.StartsWith(PosPrintBlock.d_crbIsNewAbsatzMarker) );
                            if(!isP2Underline30 && !isP2IsNewAbsatz)
                            {
                                // The partner's first character is compared with its upper-case
                                // form. A lower-case letter differs, so isP2NoConjunction is
                                // false; an upper-case letter, a digit or a sign matches, so it is
                                // true.
                                string sP2 = sF2.d_sT.Substring(0, 1);
                                string sP2U = sP2.ToUpper();
                                // First letter must be capital letter!
                                isP2NoConjunction = (sP2 == sP2U);
                            }
                        }
                    }
                    
                    // With no partner left, the line is added on its own.
                    if(sF2 == null)
                    {
                        sFmtList.Add(sF1);
                    }
                    else if( ! isP2Underline30 && !isP2IsNewAbsatz )
                    {
                        // Concat zeilenweise...
                        BaseLayoutFactory.TextLineFmt sFCon = new BaseLayoutFactory.TextLineFmt(sF1.d_sT, false, true);
                        
                        // Joining rules: a trailing hyphen is dropped when the next line starts
                        // lower-case, and otherwise a single space is inserted unless the first
                        // line already ends with one.
                        if (!string.IsNullOrEmpty(sFCon.d_sT))
                        {
                            // Example: "Beton-" + "mischer" gives "Betonmischer", but "Nord-" +
                            // "Süd" keeps the hyphen: "Nord-Süd".
                            if (sFCon.d_sT.EndsWith("-"))
                            {
                                // Trennstrich nur entfernen, wenn das Folgewort klein beginnt;
                                // beginnt es gross, bleibt der Bindestrich erhalten.
                                if (!isP2NoConjunction)
                                {
                                    // Removes only the last character, the hyphen.
                                    sFCon.d_sT = sFCon.d_sT.Remove(sFCon.d_sT.Length - 1);
                                }
                            }
                            else if (!sFCon.d_sT.EndsWith(" "))
                            {
                                // Example: "Wand" + "aus Beton" becomes "Wand aus Beton".
                                sFCon.d_sT += " ";
                            }
                        }
                        // An empty first line adds no separator, so the result is just the
                        // partner's text.
                        sFCon.d_sT += sF2.d_sT;

                        //Now check for Underline 30
                        BaseLayoutFactory.TextLineFmt sF3 = null;
                        bool isP3Empty = false;
                        bool isP3Underline30 = false;
                        // If the line after the pair is the underline marker, the joined line is
                        // underlined and the marker is skipped.
                        if (cI3 < pSubElems.Count)
                        {
                            sF3 = new BaseLayoutFactory.TextLineFmt(pSubElems[cI3].SData);
                            isP3Empty = (sF3.d_sT.Length == 0);
                            if (!isP3Empty)
                            {
                                isP3Underline30 = (string.Compare(sF3.d_sT, PosPrintBlock.d_crbUnderline30Text) == 0);
                                
                                // The marker counts as used, so it does not later start a pair of
                                // its own.
                                if (isP3Underline30)
                                {
                                    sFCon.SetUnderLine = true;
                                    // Skip the 30*...
                                    iTxtPart++;
                                }
                            }
                        }

                        // Together with the loop increment, the extra step moves past the partner.
                        // Example: "Beton-", "mischer", "Typ A" gives "Betonmischer" and then "Typ
                        // A" alone.
                        sFmtList.Add(sFCon);
                        // Skip pSubElements[cI2]....
                        iTxtPart++;
                    }
                    else
                    {
                        // The partner is a marker: an underline marker underlines this line and is
                        // skipped, while a new-paragraph marker only ends this line and is
                        // processed in the next iteration.
                        if(isP2Underline30)
                        {
                            sF1.SetUnderLine = true;
                            sF1.d_addNewLine = true;
                            // Skip the 30*...
                            iTxtPart++;
                        }
                        
                        // The line before a new paragraph must end with a newline so the next text
                        // starts on its own line.
                        if(isP2IsNewAbsatz)
                        {
                            sF1.d_addNewLine = true;
                        }

                        // The first line is added unchanged apart from these flags.
                        sFmtList.Add(sF1);
                    }
                }

                return;
            }

            // A single sub-element is copied as one line; the caller then clears its newline and
            // underline.
            if (pSubElems.Count == 1)//Einzeliger Subtext....
            {
                PrintDataSubElement pS = pSubElems[0];
                string s = pS.SData;
                BaseLayoutFactory.TextLineFmt sF = new BaseLayoutFactory.TextLineFmt(s, false, true);
                sFmtList.Add(sF);
            }
        }


        // KondData
        private void GenerateCurrentGroupKondData(Section sec, int iCurGrp, List<PrintDataOffert> curGroup, int allGrpsCnt, List<PrintDataLine.Role> eIgnoreList, bool ignoreEmptyLabelTextlines)
        {
            // Builds the condition table: a label row, three header rows, a gross total row, one
            // row per condition entry, a net total row, and optionally the user-comment row.
            Table curTab = GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTableKond);

            // First pass uses only the first condition header line, like the other tables.
            foreach (PrintDataLine pLn in d_pD.KondData.DataLines)
            {
                if ((eIgnoreList.Count == 0) ||
                   ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole))))
                {
                    if (pLn.ItsRole == PrintDataLine.Role.eAreaKondHeader)
                    {
                        string sLab1 = null;
                        string sLab2 = null;
                        string sLab3 = null;
                        ExtractLabelSubTexts(pLn, out sLab1, out sLab2, out sLab3);

                        Row row1 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, curTab, sec.PageSetup);

                        BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab1);
                        Cell cell;
                        Paragraph para;
                        Run cRun;
                        AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTableKond, 
                                            sTFmt, false,
                                            row1,
                                            sec.PageSetup, curGroup.Count, 
                                            Layout01Factory.eLay01ColumnContext.eLabel, BaseLayoutFactory.eFormatContext.eNotSet,
                                            out cell, out para, out cRun, false);

                        // Later header lines are ignored.
                        break;//Weitere Zeilen der Ausgangsdaten ignorieren...
                    }
                }
            }


            // Three header rows; the third one shows the ID, Stufe and Kondition columns for the
            // condition table.
            AddOffertColumnHeaders(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD, iCurGrp, curGroup, allGrpsCnt);


            // The gross total comes first, before any condition entries, whatever order the
            // KondData lines are in.
            Row rowKondKond = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, curTab, sec.PageSetup);
            GenerateKondDataLine(Layout01Factory.eLay01ElemContext.eBodyMainTableKond, d_pD.TotalBrutto, curGroup, false, PrintDataLine.Role.eTotalBrutto, sec, rowKondKond);

            // Every condition entry line adds one row.
            foreach (PrintDataLine pLn in d_pD.KondData.DataLines)
            {
                if ((eIgnoreList.Count == 0) ||
                   ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole))))
                {
                    if (pLn.ItsRole == PrintDataLine.Role.eAreaKondEntry)
                    {
                        Row rowKond = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, curTab, sec.PageSetup);
                        GenerateKondDataLine(Layout01Factory.eLay01ElemContext.eBodyMainTableKond, pLn, curGroup, false, PrintDataLine.Role.eAreaKondEntry, sec, rowKond);
                    }
                }
            }

            // The net total closes the list of conditions.
            Row rowKondKond2 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, curTab, sec.PageSetup);
            GenerateKondDataLine(Layout01Factory.eLay01ElemContext.eBodyMainTableKond, d_pD.TotalNetto, curGroup, false, PrintDataLine.Role.eTotalNetto, sec, rowKondKond2);


            // Userkommentar in Konditionstabelle darstellen:
            if (PrintUserCommentAsKonditionLine())
            {
                // The first user-comment entry line becomes the last row of the condition table
                // when this option is set; if there is none, no row is added.
                PrintDataLine userLine = d_pD.UserComment.DataLines.Find(p => p.ItsRole == PrintDataLine.Role.eOffertUserCommentEntry);
                if (userLine != null)
                {
                    Row rowKond1 = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond, curTab, sec.PageSetup);
                    GenerateKondDataLine(Layout01Factory.eLay01ElemContext.eBodyMainTableKond, userLine, curGroup, ignoreEmptyLabelTextlines, PrintDataLine.Role.eOffertUserCommentEntry, sec, rowKond1);
                }
            }

            EndCurMainTable(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTableKond);
        }


        /// <summary>
        /// Fills one condition-table row: for the four roles it handles, up to three label cells
        /// (ID, level, name), then the value cells of every offer in the group. Total rows get a
        /// bold name.
        /// </summary>
        private void GenerateKondDataLine(Layout01Factory.eLay01ElemContext eCtxMainTab, PrintDataLine pLn, List<PrintDataOffert> curGroup, bool ignoreEmptyLabelTextlines, PrintDataLine.Role eRole, Section sec, Row row)
        {
            double singleLineWmm = d_fact01.cSingleLineWmm;
            string sLab1 = null;
            string sLab2 = null;
            string sLab3 = null;
            ExtractLabelSubTexts(pLn, out sLab1, out sLab2, out sLab3);

            // Gross and net totals both count as totals here, so both get a bold label.
            bool isTotalXEntry = (eRole == PrintDataLine.Role.eTotalBrutto || eRole == PrintDataLine.Role.eTotalNetto);


            //Erstmal 3x die EntryLabels gedruckt, können aber leer sein!
            switch (eRole)
            {
                case PrintDataLine.Role.eAreaKondEntry:
                case PrintDataLine.Role.eTotalBrutto:
                case PrintDataLine.Role.eTotalNetto:
                case PrintDataLine.Role.eOffertUserCommentEntry:
                    {
                        // The third label sub-text goes into the ID column; each label cell is
                        // only added when its sub-text is not null, so a null sub-text leaves that
                        // column cell out of the row.
                        if (sLab3 != null)
                        {
                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab3);
                            Cell cell01;
                            Paragraph para01;
                            Run target01;
                            AddCellParaRunText(eCtxMainTab,
                                            sTFmt, ignoreEmptyLabelTextlines,
                                            row,
                                            sec.PageSetup, curGroup.Count,
                                            Layout01Factory.eLay01ColumnContext.eLabelKondID, BaseLayoutFactory.eFormatContext.eNotSet,
                                            out cell01, out para01, out target01, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyKonditionsLabel);
                        }

                        // The second sub-text goes into the level (Stufe) column.
                        if (sLab2 != null)
                        {
                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab2);
                            Cell cell01;
                            Paragraph para01;
                            Run target01;
                            AddCellParaRunText(eCtxMainTab,
                                            sTFmt, ignoreEmptyLabelTextlines,
                                            row,
                                            sec.PageSetup, curGroup.Count,
                                            Layout01Factory.eLay01ColumnContext.eLabelKondStufe, BaseLayoutFactory.eFormatContext.eNotSet,
                                            out cell01, out para01, out target01, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyKonditionsLabel);
                        }

                        // The first sub-text is the condition name; for the user-comment row it
                        // uses the general label column instead of the name column.
                        if (sLab1 != null)
                        {
                            // eNotSet is only an initial value; both branches below overwrite it.
                            Layout01Factory.eLay01ColumnContext eCell03Subctx = Layout01Factory.eLay01ColumnContext.eNotSet;
                            if(eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                            {
                                eCell03Subctx = Layout01Factory.eLay01ColumnContext.eLabel;
                            }
                            else
                            {
                                eCell03Subctx = Layout01Factory.eLay01ColumnContext.eLabelKondName;
                            }

                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab1);
                            Cell cell01;
                            Paragraph para01;
                            Run cRun01;
                            AddCellParaRunText(eCtxMainTab,
                                            sTFmt, ignoreEmptyLabelTextlines,
                                            row,
                                            sec.PageSetup, curGroup.Count,
                                            eCell03Subctx, BaseLayoutFactory.eFormatContext.eNotSet,
                                            out cell01, out para01, out cRun01, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyKonditionsLabel);

                            // cRun01 must exist here, because the bold flag is set directly on it.
                            if (isTotalXEntry)
                            {
                                cRun01.Font.Bold = true;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // Value cells come after the label cells, in group order.
            for (int iOff = 0; iOff < curGroup.Count; iOff++)
            {
                PrintDataOffert pO = curGroup[iOff];

                GenerateCurrentOffertText(eCtxMainTab, pLn, pO, iOff, sec, row, curGroup.Count);
            }
        }


        /// <summary>
        /// Builds the separate user-comment table: label rows, two header rows and the first
        /// comment entry. Nothing is written when the comment is part of the condition table.
        /// </summary>
        private void GenerateCurrentGroupUserCommentData(Section sec, int iCurGrp, List<PrintDataOffert> curGroup, int allGrpsCnt, List<PrintDataLine.Role> eIgnoreList, bool ignoreEmptyLabelTextlines)
        {
            // Repeats the caller's check so that a direct call cannot produce a second comment
            // table.
            if (!PrintUserCommentAsKonditionLine())
            {
                Table curTab = GetNewTable(BaseLayoutFactory.eElemContext.eBodyMainTableUserComment);

                foreach (PrintDataLine pLn in d_pD.UserComment.DataLines)
                {
                    if ((eIgnoreList.Count == 0) ||
                       ((eIgnoreList.Count >= 1) && (!eIgnoreList.Contains(pLn.ItsRole))))
                    {
                        // This loop has no break, so each comment header line adds its own label
                        // row.
                        if (pLn.ItsRole == PrintDataLine.Role.eOffertUserCommentHeader)
                        {
                            string sLab1 = null;
                            string sLab2 = null;
                            string sLab3 = null;
                            ExtractLabelSubTexts(pLn, out sLab1, out sLab2, out sLab3);

                            Row row = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableUserComment, curTab, sec.PageSetup);

                            BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab1);
                            Cell cell;
                            Paragraph para;
                            Run cRun;
                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTableUserComment, 
                                                sTFmt, false,
                                                row,
                                                sec.PageSetup, curGroup.Count, 
                                                Layout01Factory.eLay01ColumnContext.eLabel, BaseLayoutFactory.eFormatContext.eNotSet,
                                                out cell, out para, out cRun, false);
                        }
                    }
                }

                // Two header rows, the same count as the address table.
                AddOffertColumnHeaders(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTableUserCommentHEAD, iCurGrp, curGroup, allGrpsCnt);

                // Einfach nur die eine Zeile zum Schluss....
                PrintDataLine userLine = d_pD.UserComment.DataLines.Find(p => p.ItsRole == PrintDataLine.Role.eOffertUserCommentEntry);
                // Only the first comment entry line is printed; with none, the table has only
                // label and header rows.
                if (userLine != null)
                {
                    Row rowUsercoment = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableUserComment, curTab, sec.PageSetup);
                    GenerateUserCommentDataLine(Layout01Factory.eLay01ElemContext.eBodyMainTableUserComment, userLine, curGroup, ignoreEmptyLabelTextlines, PrintDataLine.Role.eOffertUserCommentEntry, sec, rowUsercoment);
                }

                EndCurMainTable(sec, curTab, BaseLayoutFactory.eElemContext.eBodyMainTableUserComment);
            }
        }

        /// <summary>
        /// Fills a user-comment row: a label cell from the first label sub-text, if present, then
        /// one cell per offer with that offer's comment text.
        /// </summary>
        private void GenerateUserCommentDataLine(Layout01Factory.eLay01ElemContext eCtxMainTab, PrintDataLine pLn, List<PrintDataOffert> curGroup, bool ignoreEmptyLabelTextlines, PrintDataLine.Role eRole, Section sec, Row row)
        {
            string sLab1 = null;
            string sLab2 = null;
            string sLab3 = null;
            ExtractLabelSubTexts(pLn, out sLab1, out sLab2, out sLab3);
            // The role check means this method adds a label only for comment entries.
            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry && sLab1 != null)
            {
                double singleLineWmm = d_fact01.cSingleLineWmm;
                BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sLab1);
                Cell cell01;
                Paragraph para01;
                Run target01;
                AddCellParaRunText(eCtxMainTab,
                                sTFmt, ignoreEmptyLabelTextlines,
                                row,
                                sec.PageSetup, curGroup.Count,
                                Layout01Factory.eLay01ColumnContext.eLabel, BaseLayoutFactory.eFormatContext.eNotSet,
                                out cell01, out para01, out target01, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderBodyCommentsLabel);
            }

            for (int iOff = 0; iOff < curGroup.Count; iOff++)
            {
                PrintDataOffert pO = curGroup[iOff];

                GenerateCurrentOffertText(eCtxMainTab, pLn, pO, iOff, sec, row, curGroup.Count);
            }
        }


        /// <summary>
        /// Draws the legend for the low/high-key colour markers with lines twice the single line
        /// width, then hands over to the base overload.
        /// </summary>
        private void GenerateLegendeLowHighKeyOpts(Section sec)
        {
            // Example: a single line width of 0.25 mm gives 0.5 mm legend lines.
            double lineWidthMM = d_fact01.cSingleLineWmm * 2.0;

            GenerateLegendeLowHighKeyOpts(sec, lineWidthMM);
        }

        /// <summary>
        /// Called back by the base legend code once per cell. It maps columns 0, 1 and 2 to
        /// full-size, position-number and position-text widths and shades heading and data cells
        /// differently. Other column numbers and null section or row add nothing.
        /// </summary>
        protected override void AddLegendeLowHighKeyOptsRow(Section sec, Row row, int iColumn, List<BaseLayoutFactory.TextLineFmt> sTFmtList, LineStyle lineStyle, double lineWidthMM, Color lineColor, bool isLastRow, Color dataCellBackColor)
        {
            if (sec != null && row != null)
            {
                // Only the three known legend columns are filled; any other index is ignored.
                if (iColumn == 0 || iColumn == 1 || iColumn == 2)
                {
                    // Heading rows are detected from the row's HeadingFormat flag, which the base
                    // code is expected to set before this call.
                    bool isHdRw = row.RowFormat.HeadingFormat;

                    Layout01Factory.eLay01ColumnContext eSubCtx = Layout01Factory.eLay01ColumnContext.eNotSet;
                    ParagraphAlignment alignPara = ParagraphAlignment.Left;

                    if (iColumn == 0)
                    {
                        eSubCtx = Layout01Factory.eLay01ColumnContext.eFullSize;
                    }
                    if (iColumn == 1)
                    {
                        eSubCtx = Layout01Factory.eLay01ColumnContext.eLabelPosNum;
                        alignPara = ParagraphAlignment.Center;
                    }
                    if (iColumn == 2)
                    {
                        eSubCtx = Layout01Factory.eLay01ColumnContext.eLabelPosText;
                    }

                    Cell cell;
                    Paragraph para;
                    List<Run> cRuns;
                    // The offer count is 0 because the legend has no offer columns.
                    AddCellParaRunText(Layout01Factory.eLay01ElemContext.eBodyMainTableLegendeLowHighKeyMarker,
                                            sTFmtList, false,
                                            row,
                                            sec.PageSetup, 0,
                                            eSubCtx, BaseLayoutFactory.eFormatContext.eNotSet,
                                            out cell, out para, out cRuns, lineStyle, lineWidthMM, lineColor);

                    if (cell != null)
                    {
                        // For the last legend row, Bottom is passed to ATools.AddBorders so the
                        // legend ends with a closing line.
                        if (isLastRow)
                        {
                            // Bottom-Border zeichnen, wenn letzte Zeile ist!
                            List<Aspose.Words.BorderType> noShowBorders = new List<BorderType>();
                            // Only the bottom edge is listed.
                            noShowBorders.Add(BorderType.Bottom);
                            PRIDALOR.ObroniaPrinting.DocPrint.ATools.AddBorders(cell, noShowBorders, lineStyle, lineWidthMM, lineColor);
                        }

                        // In heading rows, columns 1 and 2 are shaded light grey and column 0
                        // keeps its default look.
                        if (isHdRw)
                        {
                            if (iColumn != 0)
                            {
                                // Beschriftungszellen von Datenzellen absetzen
                                cell.CellFormat.Shading.BackgroundPatternColor = System.Drawing.Color.LightGray;
                            }
                        }

                        // Data rows take the colour passed by the base code, which lets the legend
                        // show the marker colours.
                        if (!isHdRw)
                        {
                            cell.CellFormat.Shading.BackgroundPatternColor = dataCellBackColor;
                        }
                    }

                    if (para != null)
                    {
                        //Keep with next...
                        para.ParagraphFormat.KeepWithNext = true;
                        // KeepWithNext keeps each legend paragraph on the same page as the one
                        // after it, so the legend is not split across a page break.
                        para.ParagraphFormat.Alignment = alignPara;
                    }
                }
            }
        }



        /// <summary>
        /// Kopfbereich der Section erzeugen...
        /// </summary>
        private void GenerateCurrentGroupSectionHeader(Section sec, int iCurGrp, 
                                            List<PrintDataOffert> curGroup, int allGrpsCnt,
                                            BaseLayoutFactory.eElemContext eCtx)
        {
            // Erste Kopf-Zeile im Dokuiemt: Steht auf jeder Seite aufgrund des Headers unabhaengig von der Druckgruppe...
            HeaderFooter secHd = AddSectionHeaderDocPart(sec);
            // If no header could be found or created, the header part is skipped.
            if (secHd != null)
            {
                // The section-specific part currently adds nothing.
                AddSectionHeaderSecPart(sec, secHd, iCurGrp, curGroup, allGrpsCnt, eCtx);

                // Fixes the text markers for paragraphs and line breaks in the header, as
                // FormatTextEmptyParagraphs does for the body at the end of each group.
                FormatTextEmptyParagraphs(secHd);

            }
        }



        /// <summary>
        /// Creates or reuses the section's primary header and appends a table to it. Row 1 holds
        /// title with project and object, two staff lines, labels and page/date data. Row 2 shows
        /// the applied filter when there is one. A frame is drawn depending on the header frame
        /// option.
        /// </summary>
        private HeaderFooter AddSectionHeaderDocPart(Section sec)
        {
            // Seite teilen fuer Projekt, Bezeichnung, Seite und Datum....
            HeaderFooter headerFooterDoc = sec.HeadersFooters[HeaderFooterType.HeaderPrimary];
            // A new section may have no primary header yet, so one is created and added; an
            // existing one is reused and gets another table.
            if (headerFooterDoc == null)
            {
                headerFooterDoc = GetNewHeaderFooter(HeaderFooterType.HeaderPrimary);
                sec.HeadersFooters.Add(headerFooterDoc);
            }

            if (headerFooterDoc != null)
            {
                // The table is added to the header before its rows are created.
                Table posPgTab = GetNewTable(BaseLayoutFactory.eElemContext.eSecHeaderPartDOC);
                // The section index is later used by the factory to find the page cell of this
                // section's header.
                int iSecCnt = d_aDoc.Sections.IndexOf(sec);
                // The table is appended to the header before rows and cells are filled in.
                headerFooterDoc.AppendChild(posPgTab);


                double singleLineWmm = d_fact01.cSingleLineWmm;
                Row currRow = null;
                int iCol = 0;

                // First header row; its four cells are created left to right and iRow1Col follows
                // the current cell index.
                currRow = AddRow(BaseLayoutFactory.eElemContext.eSecHeaderPartDOC, posPgTab, sec.PageSetup);
                iCol = 0;

                {
                    // -1 until the first cell is created; after that it holds the index of the
                    // next cell to fill.
                    int iRow1Col = -1;

                    // 1. Spalte Zeile 1
                    {
                        iRow1Col = 0;

                        string projectNummer = "Projekt   ?";
                        string objektNummer = "Objekt    ?";
                        if (d_pD.DocHeader.ItsLabel.TextLines.Count >= 3)
                        {
                            projectNummer = "Projekt   " + d_pD.DocHeader.ItsLabel.TextLines[0];
                            objektNummer = "Objekt    " + d_pD.DocHeader.ItsLabel.TextLines[2];
                        }

                        List<BaseLayoutFactory.TextLineFmt> sTFmtList = new List<BaseLayoutFactory.TextLineFmt>();
                        // The title line is built with both flags true, unlike the project and
                        // object lines.
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt("OFFERTVERGLEICH", true, true));
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(projectNummer));
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(objektNummer));

                        foreach (BaseLayoutFactory.TextLineFmt sTFmt in sTFmtList)
                        {
                            sTFmt.d_fontCol = d_headerTxtCol;
                        }

                        Cell cell;
                        Paragraph para;
                        List<Run> cRuns;
                        AddCellParaRunText(Layout01Factory.eLay01ElemContext.eSecHeaderPartDOC,
                                           sTFmtList, false,
                                           currRow,
                                           sec.PageSetup, -1,
                                           Layout01Factory.eLay01ColumnContext.eHeaderRw1ColL, BaseLayoutFactory.eFormatContext.eNotSet,
                                           out cell, out para, out cRuns, LineStyle.Single, singleLineWmm, d_headerFrmCol);
                        // Each header cell's background comes from the user's header background
                        // colour; the foreground pattern colour is set to white.
                        cell.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                        cell.CellFormat.Shading.ForegroundPatternColor = Color.White;


                        iRow1Col = 1;
                    }


                    // 2. Spalte Zeile 1
                    {
                        string staffA2 = "?";
                        string staffB2 = "?";
                        if (d_pD.DocHeader.ItsLabel.TextLines.Count >= 4)
                        {
                            staffA2 = d_pD.DocHeader.ItsLabel.TextLines[1];
                            staffB2 = d_pD.DocHeader.ItsLabel.TextLines[3];
                        }

                        List<BaseLayoutFactory.TextLineFmt> sTFmtList = new List<BaseLayoutFactory.TextLineFmt>();
                        // An empty first line keeps the middle column level with the title line on
                        // the left.
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt("", true, true));
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(staffA2));
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(staffB2));

                        foreach (BaseLayoutFactory.TextLineFmt sTFmt in sTFmtList)
                        {
                            sTFmt.d_fontCol = d_headerTxtCol;
                        }

                        Cell cell;
                        Paragraph para;
                        List<Run> cRuns;
                        AddCellParaRunText(Layout01Factory.eLay01ElemContext.eSecHeaderPartDOC,
                                           sTFmtList, false,
                                           currRow,
                                           sec.PageSetup, -1,
                                           Layout01Factory.eLay01ColumnContext.eHeaderRw1ColM, BaseLayoutFactory.eFormatContext.eNotSet,
                                           out cell, out para, out cRuns, LineStyle.Single, singleLineWmm, d_headerFrmCol);
                        cell.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                        cell.CellFormat.Shading.ForegroundPatternColor = Color.White;

                        iRow1Col = 2;
                    }


                    // 3. Spalte Zeile 1
                    {
                        List<BaseLayoutFactory.TextLineFmt> sTFmtList = new List<BaseLayoutFactory.TextLineFmt>();
                        // Static labels "Seite" and "Datum"; the values go into the fourth cell.
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt("Seite", false, true));
                        sTFmtList.Add(new BaseLayoutFactory.TextLineFmt("Datum"));

                        foreach (BaseLayoutFactory.TextLineFmt sTFmt in sTFmtList)
                        {
                            sTFmt.d_fontCol = d_headerTxtCol;
                        }

                        Cell cell;
                        Paragraph para;
                        List<Run> cRuns;
                        AddCellParaRunText(Layout01Factory.eLay01ElemContext.eSecHeaderPartDOC,
                                           sTFmtList, false,
                                           currRow,
                                           sec.PageSetup, -1,
                                           Layout01Factory.eLay01ColumnContext.eHeaderRw1ColRLabel, BaseLayoutFactory.eFormatContext.eNotSet,
                                           out cell, out para, out cRuns, LineStyle.Single, singleLineWmm, d_headerFrmCol);
                        cell.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                        cell.CellFormat.Shading.ForegroundPatternColor = Color.White;

                        iRow1Col = 3;
                    }

                    // 4. Spalte Zeile 1
                    {
                        // The fourth cell starts without text: null for the format makes
                        // AddParaRunText create only the paragraph.
                        Cell cell;
                        Paragraph para;
                        Run cRun;
                        // The returned paragraph is where page info and date are written below.
                        AddCellParaRunText(Layout01Factory.eLay01ElemContext.eSecHeaderPartDOC,
                                           null, false,
                                           currRow,
                                           sec.PageSetup, -1,
                                           Layout01Factory.eLay01ColumnContext.eHeaderRw1ColRData, BaseLayoutFactory.eFormatContext.eNotSet,
                                           out cell, out para, out cRun, LineStyle.Single, singleLineWmm, d_headerFrmCol);
                        cell.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                        cell.CellFormat.Shading.ForegroundPatternColor = Color.White;

                        // In diesem Zeitpunkt wird nur die aktuelle Seite Zahl gesetzt; Die Gesamtseitenzahl kann jetzt noch nicht gesetzt werden.
                        // Deshalb setze ich sie 'manuell' in der PostProcess-Routine OnDocumentPrintFinished()...
                        d_fact01.PrintThePagesInfoToCell(iSecCnt, HeaderFooterType.HeaderPrimary, 0, iCol, iRow1Col, BaseLayoutFactory.CellPosEnd, d_headerTxtCol);
                        // The page info and the print date are separated by a line break in the
                        // same cell.
                        d_fact01.AddNewLine(para, Layout01Factory.eLay01ElemContext.eSecHeaderPartDOC, Layout01Factory.eLay01ColumnContext.eHeaderRw1ColRData, BaseLayoutFactory.eFormatContext.eNotSet);
                        // Both factory calls get the section index, the primary header type, table
                        // 0, iCol (0) and iRow1Col (3 here), so the factory finds this cell by
                        // position. The page info goes to the end of the cell, the date to its
                        // start.
                        d_fact01.PrintThePrintDateToCell(iSecCnt, HeaderFooterType.HeaderPrimary, 0, iCol, iRow1Col, BaseLayoutFactory.CellPosStart, d_headerTxtCol);
                    }
                }

                // 2. Zeile: Anzeige des eingestellten Offert-Vergleichsfilters im Detail...
                {
                    // Row 2 exists only when a data filter was applied; without filter info the
                    // header table has a single row.
                    bool showCompareFilter = (d_pD.TheAppliedDataFiltInfo != null);
                    if (showCompareFilter)
                    {
                        currRow = AddRow(BaseLayoutFactory.eElemContext.eSecHeaderPartDOC, posPgTab, sec.PageSetup);
                        iCol = 1;

                        // Zeile 2
                        {
                            // A fixed 6-point font keeps all filter details on one or two lines.
                            float fontSizeSmall = 6;// Small kommt nicht mehr in Frage, weil alles auf einen oder zwei Zeilen passen muesste . . .
                            Color fontCol = d_headerTxt2Col;


                            string curFilt = "Filter:";

                            List<BaseLayoutFactory.TextLineFmt> sTFmtListFilt = new List<BaseLayoutFactory.TextLineFmt>();
                            sTFmtListFilt.Add(new BaseLayoutFactory.TextLineFmt(curFilt, false, fontCol, false, fontSizeSmall));

                            Cell cellFilt;
                            Paragraph paraFilt;
                            List<Run> cRunsFilt;
                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eSecHeaderPartDOC,
                                               sTFmtListFilt, false,
                                               currRow,
                                               sec.PageSetup, -1,
                                               Layout01Factory.eLay01ColumnContext.eHeaderRw2ColL, BaseLayoutFactory.eFormatContext.eNotSet,
                                               out cellFilt, out paraFilt, out cRunsFilt, LineStyle.Single, singleLineWmm, d_headerFrmCol);
                            cellFilt.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                            cellFilt.CellFormat.Shading.ForegroundPatternColor = Color.White;

                            // Labels and values are separated by tabs, which line up with the tab
                            // stops set below.
                            string allChaps = "Kapitel:" + "\t" + d_pD.TheAppliedDataFiltInfo.chapZfs;
                            string allTmgs = "";
                            // Subsets are joined with tabs after the label. Example: "A" and "B"
                            // give "Teilmengen:\tA\tB"; with no subsets the string stays empty.
                            foreach(string tmZf in d_pD.TheAppliedDataFiltInfo.tmgZfs)
                            {
                                if (string.IsNullOrEmpty(allTmgs))
                                {
                                    allTmgs = "Teilmengen:" + "\t";
                                }
                                else
                                {
                                    allTmgs += "\t";
                                }
                                allTmgs += tmZf;
                            }

                            // The view filter takes two lines: the level filter with its label,
                            // then the position-value filter indented by a tab.
                            string allViewsLvs = "Ansicht:" + "\t" + d_pD.TheAppliedDataFiltInfo.viewFltZfsLvs;
                            // Starts with a tab so it lines up with the values above it.
                            string allViewsPosValue = "\t" + d_pD.TheAppliedDataFiltInfo.viewFltZfsPosVal;

                    
                            List<BaseLayoutFactory.TextLineFmt> sTFmtList = new List<BaseLayoutFactory.TextLineFmt>();
                            sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(allChaps, false, fontCol, true, fontSizeSmall));
                            sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(allTmgs, false, fontCol, true, fontSizeSmall));
                            sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(allViewsLvs, false, fontCol, true, fontSizeSmall));
                            sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(allViewsPosValue, false, fontCol, false, fontSizeSmall));

                            Cell cell;
                            Paragraph para;
                            List<Run> cRuns;
                            AddCellParaRunText(Layout01Factory.eLay01ElemContext.eSecHeaderPartDOC,
                                               sTFmtList, false,
                                               currRow,
                                               sec.PageSetup, -1,
                                               Layout01Factory.eLay01ColumnContext.eHeaderRw2ColR, BaseLayoutFactory.eFormatContext.eNotSet,
                                               out cell, out para, out cRuns, LineStyle.Single, singleLineWmm, d_headerFrmCol);
                            // Tab stops add up from 0: 20, 37, 72.7, 91.4, 115.2 and 137.3 mm, as
                            // each gap after the first is multiplied by 0.85.
                            double posOffset = 0;
                            double marg = .85;

                            // The first stop is at 20 mm, not scaled by marg.
                            posOffset +=20;
                            para.ParagraphFormat.TabStops.Add(Aspose.Words.ConvertUtil.MillimeterToPoint(posOffset), TabAlignment.Left, Aspose.Words.TabLeader.None);
                            posOffset += 20 * marg;
                            para.ParagraphFormat.TabStops.Add(Aspose.Words.ConvertUtil.MillimeterToPoint(posOffset), TabAlignment.Left, Aspose.Words.TabLeader.None);
                            posOffset += 42 * marg;
                            para.ParagraphFormat.TabStops.Add(Aspose.Words.ConvertUtil.MillimeterToPoint(posOffset), TabAlignment.Left, Aspose.Words.TabLeader.None);
                            posOffset += 22 * marg;
                            para.ParagraphFormat.TabStops.Add(Aspose.Words.ConvertUtil.MillimeterToPoint(posOffset), TabAlignment.Left, Aspose.Words.TabLeader.None);
                            posOffset += 28 * marg;
                            para.ParagraphFormat.TabStops.Add(Aspose.Words.ConvertUtil.MillimeterToPoint(posOffset), TabAlignment.Left, Aspose.Words.TabLeader.None);
                            posOffset += 26 * marg;
                            // The sixth and last stop is at 137.3 mm; text past it wraps as
                            // normal.
                            para.ParagraphFormat.TabStops.Add(Aspose.Words.ConvertUtil.MillimeterToPoint(posOffset), TabAlignment.Left, Aspose.Words.TabLeader.None);

                            cell.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                            cell.CellFormat.Shading.ForegroundPatternColor = Color.White;
                        }
                    }
                }

                // The frame is drawn over the whole header table only after all rows exist; a
                // frame kind other than the two handled here draws no frame.
                switch (d_headerFrameKind)
                {
                    // Single lines of the standard width on all four sides, in the header frame
                    // colour.
                    case DocHeaderFrameKindE.eSingleLTRB:
                        {
                            double lineWidthMM = singleLineWmm;
                            LineStyle lineStyle = LineStyle.Single;
                            PRIDALOR.ObroniaPrinting.DocPrint.ATools.DrawTableBorders(posPgTab, lineStyle, lineStyle, lineStyle, lineStyle, lineWidthMM, d_headerFrmCol);
                        }
                        break;
                    // Passes None in the first and third side slots and two double-line styles in
                    // the second and fourth.
                    case DocHeaderFrameKindE.eDoubleLinesTB:
                        {
                            double lineWidthMM = singleLineWmm;
                            LineStyle ls1 = LineStyle.None;
                            LineStyle ls2 = LineStyle.ThinThickMediumGap;
                            LineStyle ls3 = LineStyle.None;
                            LineStyle ls4 = LineStyle.ThickThinMediumGap;
                            PRIDALOR.ObroniaPrinting.DocPrint.ATools.DrawTableBorders(posPgTab, ls1, ls2, ls3, ls4, lineWidthMM, d_headerFrmCol);
                        }
                        break;
                    default:
                        break;
                }
            }

            return headerFooterDoc;
        }


        /// <summary>
        /// Hook for a section-specific header part; it has an empty body, so the header only
        /// contains the document part.
        /// </summary>
        private void AddSectionHeaderSecPart(Section sec, HeaderFooter secHd, 
                                            int iCurGrp, List<PrintDataOffert> curGroup, int allGrpsCnt,
                                            BaseLayoutFactory.eElemContext eCtx)
        {
        }


        /// <summary>
        /// Adds the offer header rows to a table. Rows 0 and 1 show a group label plus each offer's
        /// name and rank line. Row 2 shows the column titles for label and values. The address and
        /// user-comment tables get only rows 0 and 1, and contexts not listed add nothing.
        /// </summary>
        private void AddOffertColumnHeaders(Section sec, Table tab, BaseLayoutFactory.eElemContext eElemCtx, int iCurGrp, List<PrintDataOffert> curGroup, int allGrpsCnt)
        {
            Layout01Factory.eLay01ElemContext eCtx;
            // Maps the base context to the layout-01 context needed by the factory calls.
            Layout01Factory.FindDerivedContext(eElemCtx, out eCtx);

            // A null section or table skips the whole method.
            if (sec != null && tab != null)
            {
                // Only the section header and the four body header contexts produce rows.
                switch (eElemCtx)
                {
                    case BaseLayoutFactory.eElemContext.eSecHeaderPartSEC:
                    case BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD:
                    case BaseLayoutFactory.eElemContext.eBodyMainTablePosHEAD:
                    case BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD:
                    case BaseLayoutFactory.eElemContext.eBodyMainTableUserCommentHEAD:
                        {
                            Color headerBkgCol;
                            // Section-header rows use the user's header background; body tables
                            // use the configured table-header background.
                            if (eElemCtx == BaseLayoutFactory.eElemContext.eSecHeaderPartSEC)
                            {
                                headerBkgCol = System.Drawing.Color.FromArgb(d_opts.d_headerBkgColor.A, d_opts.d_headerBkgColor.R, d_opts.d_headerBkgColor.G, d_opts.d_headerBkgColor.B);
                            }
                            else// alle anderen Sections will ich "grau" farbig haben!
                            {
                                headerBkgCol = InternalConfig.ColorBackgroundBodyTableHeaderRows;
                            }

                            double singleLineWmm = d_fact01.cSingleLineWmm;

                            // 3 oder 2 Zeilen Kopfzeilen einfuegen....
                            int iCntHdRws = 3;
                            // Address and user-comment tables have no sub-columns to label, so
                            // they get only two header rows.
                            if(eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD || 
                               eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableUserCommentHEAD)
                            {
                                iCntHdRws = 2;
                            }

                            for (int iRow = 0; iRow < iCntHdRws; iRow++)//Zeile 1: Offertenobergruppen...
                            {
                                // Rows are added through the factory with the original base
                                // context.
                                Row headerRow = d_fact01.AddRow(eElemCtx, tab, sec.PageSetup);
                                // Every header row is a heading row, so Word repeats it on each
                                // page of a table that spans pages.
                                headerRow.RowFormat.HeadingFormat = true;

                                // Rows 0 and 1 start with a single label cell across the label
                                // area.
                                if (iRow == 0 || iRow == 1)
                                {
                                    string cellTxt = "";
                                    if (iRow == 0)
                                    {
                                        // A document with one group is labelled "Offerten"; with
                                        // several groups, the row names the group.
                                        if (allGrpsCnt == 1)
                                        {
                                            cellTxt = "Offerten";
                                        }
                                        else
                                        {
                                            // Placeholder 0 is the section count at the time of
                                            // the call, 1 is the group number and 2 is the group
                                            // total. Example: iCurGrp 1 of 3 groups gives
                                            // "Offerten-Gruppe 2/3".
                                            cellTxt = string.Format("Abschnitt {0}/{2}, Offerten-Gruppe {1}/{2}", d_aDoc.Sections.Count, iCurGrp + 1, allGrpsCnt);
                                        }
                                    }

                                    if(iRow == 1 || iRow == 2)
                                    {
                                        cellTxt = ""; 
                                    }

                                    BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(cellTxt);
                                    Cell cell1;
                                    Paragraph para1;
                                    Run run1;
                                    AddCellParaRunText(eCtx, 
                                                       sTFmt, false,
                                                       headerRow,
                                                       sec.PageSetup, curGroup.Count,
                                                       Layout01Factory.eLay01ColumnContext.eLabel, BaseLayoutFactory.eFormatContext.eNotSet,
                                                       out cell1, out para1, out run1, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                    if (cell1 != null)
                                    {
                                        // Bottom borders of the label cell are cleared so rows 0
                                        // to 2 read as one block.
                                        d_fact01.ClearBottomCellBorders(cell1);
                                        cell1.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                    }
                                }

                                // Row 2 holds the column titles of the label area.
                                if (iRow == 2)//Zeile 3: Kapitel, Teilmenge etc...
                                {
                                    // Condition tables label ID, Stufe and Kondition; all others
                                    // label Kap./Pos. and Text/Mengengliederung.
                                    if (eElemCtx == BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD)
                                    {
                                        BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt("ID");
                                        Cell cell2;
                                        Paragraph para2;
                                        Run run2;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eLabelKondID, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell2, out para2, out run2, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (cell2 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell2);
                                            cell2.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }


                                        BaseLayoutFactory.TextLineFmt sTFmt2 = new BaseLayoutFactory.TextLineFmt("Stufe");
                                        Cell cell3;
                                        Paragraph para3;
                                        Run run3;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt2, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eLabelKondStufe, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell3, out para3, out run3, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (cell3 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell3);
                                            cell3.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }


                                        BaseLayoutFactory.TextLineFmt sTFmt3 = new BaseLayoutFactory.TextLineFmt("Kondition");
                                        Cell cell4;
                                        Paragraph para4;
                                        Run run4;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt3, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eLabelKondName, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell4, out para4, out run4, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (cell4 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell4);
                                            cell4.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }
                                    }
                                    else
                                    {
                                        // Title for the position-number column.
                                        BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt("Kap./Pos.");
                                        Cell cell2;
                                        Paragraph para2;
                                        Run run2;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eLabelPosNum, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell2, out para2, out run2, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (cell2 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell2);
                                            cell2.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }

                                        BaseLayoutFactory.TextLineFmt sTFmt2 = new BaseLayoutFactory.TextLineFmt("Text/Mengengliederung");
                                        Cell cell3;
                                        Paragraph para3;
                                        Run run3;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt2, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eLabelPosText, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell3, out para3, out run3, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (cell3 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell3);
                                            cell3.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }
                                    }
                                }

                                // Offer header cells, one offer after another, in group order.
                                for (int iOff = 0; iOff < curGroup.Count; iOff++)
                                {
                                    PrintDataOffert pO = curGroup[iOff];

                                    // Rows 0 and 1 use one wide cell per offer; row 2 splits it
                                    // into the three value columns.
                                    if (iRow == 0 || iRow == 1)
                                    {
                                        // AddCell gets the group size, so the factory can share
                                        // the width among the offers.
                                        Cell cell4 =
                                        d_fact01.AddCell(eCtx, headerRow, Layout01Factory.eLay01ColumnContext.eOfferte, sec.PageSetup, curGroup.Count, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);

                                        if (cell4 != null)
                                        {
                                            cell4.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;

                                            Paragraph para = d_fact01.AddPara(eCtx, cell4, Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eNotSet);
                                            para.ParagraphFormat.Alignment = ParagraphAlignment.Center;

                                            string sPrtOffText1;
                                            string sPrtOffText2;
                                            // Text 1 is the offer's address text and text 2 its
                                            // rank/basis line; both are fetched for each row, but
                                            // only one is used per row.
                                            GetTextForOffertColumnHeaders(pO, out sPrtOffText1, out sPrtOffText2);

                                            Run rTarget = null;
                                            // Row 0 keeps its top border and row 1 loses both, so
                                            // the offer name and rank line look like one cell.
                                            if (iRow == 0)
                                            {
                                                // Bottom border cleared, matching the label cell of
                                                // row 0.
                                                d_fact01.ClearBottomCellBorders(cell4);
                                                rTarget = d_fact01.AddRun(sPrtOffText1, eCtx, para, Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eNotSet, false, Color.Empty, Color.Empty);
                                            }

                                            if (iRow == 1)
                                            {
                                                d_fact01.ClearTopAndBottomCellBorders(cell4);
                                                rTarget = d_fact01.AddRun(sPrtOffText2, eCtx, para, Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eNotSet, false, Color.Empty, Color.Empty);
                                            }

                                            if (rTarget != null)
                                            {
                                                rTarget.Font.Bold = true;
                                            }
                                        }
                                    }

                                    // Row 2 titles the three value cells that each data row fills:
                                    // difference amount, difference percent and amount.
                                    if (iRow == 2)
                                    {
                                        // The three titles are right-aligned, like the numbers
                                        // below them.
                                        BaseLayoutFactory.TextLineFmt sTFmt1 = new BaseLayoutFactory.TextLineFmt("Diff.Betrag");
                                        Cell cell5;
                                        Paragraph para5;
                                        Run run5;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt1, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eOfferteCol01, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell5, out para5, out run5, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (cell5 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell5);
                                            cell5.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }

                                        if (para5 != null)
                                        {
                                            para5.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                        }

                                        BaseLayoutFactory.TextLineFmt sTFmt2= new BaseLayoutFactory.TextLineFmt("Diff.%");
                                        Cell cell6;
                                        Paragraph para6;
                                        Run run6;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt2, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eOfferteCol02, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell6, out para6, out run6, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (para6 != null)
                                        {
                                            para6.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                        }

                                        if (cell6 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell6);
                                            cell6.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }

                                        BaseLayoutFactory.TextLineFmt sTFmt3 = new BaseLayoutFactory.TextLineFmt("Betrag");
                                        Cell cell7;
                                        Paragraph para7;
                                        Run run7;
                                        AddCellParaRunText(eCtx, 
                                                        sTFmt3, false,
                                                        headerRow,
                                                        sec.PageSetup, curGroup.Count,
                                                        Layout01Factory.eLay01ColumnContext.eOfferteCol03, BaseLayoutFactory.eFormatContext.eNotSet,
                                                        out cell7, out para7, out run7, LineStyle.Single, singleLineWmm, InternalConfig.ColorBorderSecHeader);
                                        if (para7 != null)
                                        {
                                            para7.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                                        }
                                        if (cell7 != null)
                                        {
                                            d_fact01.ClearTopAndBottomCellBorders(cell7);
                                            cell7.CellFormat.Shading.BackgroundPatternColor = headerBkgCol;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Writes the cells of one offer for one data line. User-comment lines give one text cell.
        /// Other present data gives difference amount, difference percent and total, coloured by
        /// the low/high-key markers. Missing data gives a dash cell, and a line with no elements
        /// gives an "((n/a))" cell.
        /// </summary>
        private void GenerateCurrentOffertText(Layout01Factory.eLay01ElemContext eElemCtx, PrintDataLine pLn, PrintDataOffert offData, int iCurOff, Section sec, Row row, int curGroupCount)
        {
            // eElemCtx kann sein: eBodyMainTablePos, eBodyMainTableKond...;

            BaseLayoutFactory.eElemContext eElemCtx1;
            BaseLayoutFactory.eColumnContext eColumnCtx1;
            // Maps the layout-01 context back to base element and column contexts.
            Layout01Factory.FindBaseContext(eElemCtx, Layout01Factory.eLay01ColumnContext.eNotSet, out eElemCtx1, out eColumnCtx1);


            // Elements of other offers are skipped; each matching element adds its cells.
            foreach (PrintDataElement pElem in pLn.ItsElems)
            {
                PrintDataOffert pO = pElem.TheOffData;
                // Matching uses the offer ID, not the object reference.
                if (pO.TheOffID == offData.TheOffID)
                {
                    double singleLineWmm = d_fact01.cSingleLineWmm;

                    // A present element is a comment or three value cells; a missing element is
                    // handled further down.
                    if (pElem.ItsRole == PrintDataElement.Role.eDataPresent)
                    {
                        // Comment text is collected from every eUserKommentar sub-element, one
                        // line each, into a single cell in the amount format context.
                        if(pLn.ItsRole == PrintDataLine.Role.eOffertUserCommentEntry)
                        {
                            // String zusammenbauen....
                            List<BaseLayoutFactory.TextLineFmt> sTFmtList = new List<BaseLayoutFactory.TextLineFmt>();
                            // Other sub-element roles of the element are skipped.
                            foreach (PrintDataSubElement pSE in pElem.ItsSubElems)
                            {
                                if (pSE.ItsRole == PrintDataSubElement.Role.eUserKommentar)
                                {
                                    sTFmtList.Add(new BaseLayoutFactory.TextLineFmt(pSE.SData));
                                }
                            }


                            Cell cell;
                            Paragraph cPara;
                            List<Run> cRuns;

                            // An element without comment sub-elements gives a cell with an empty
                            // list.
                            AddCellParaRunText(eElemCtx,
                                                sTFmtList, false,
                                                row,
                                                sec.PageSetup, curGroupCount,
                                                Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eBetrag,
                                                out cell, out cPara, out cRuns, LineStyle.Single, singleLineWmm, Color.Black);

                        }
                        else
                        {
                            //"Differenz Betrag    Differenz %    Basis Brutto"
                            PrintDataSubElement sData01 = pElem.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.ePos_DiffBetrag);
                            // Value cells need the difference amount and difference percent; a
                            // missing one throws an ArgumentException and stops the build.
                            PrintDataSubElement sData02 = pElem.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.ePos_DiffProz);
                            // The total sub-element is also required outside comment lines.
                            PrintDataSubElement sData03 = pElem.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.ePos_Total);

                            // Set for both gross and net total rows; only the total cell's font
                            // depends on it.
                            bool isBrutto = false;
                            if (pLn.ItsRole == PrintDataLine.Role.eTotalBrutto || pLn.ItsRole == PrintDataLine.Role.eTotalNetto)
                            {
                                isBrutto = true;
                            }

                            bool lowKeyDiff = false;
                            bool highKeyDiff = false;

                            // The markers are only worked out when a percent value exists and the
                            // option is on, using the percent value, d_basisWert and both
                            // thresholds.
                            if(sData02 != null && d_opts.d_applyLowKeyHighKeyMarkers)
                            {
                                // The two flags choose the background of all three value cells of
                                // this offer.
                                CheckLowKeyHighKeyDiffPercentValue(sData02, d_basisWert, d_opts.d_diffProzLowKey, d_opts.d_diffProzHighKey, out lowKeyDiff, out highKeyDiff);
                            }

                            //1)
                            if (sData01 != null)
                            {
                                // Difference amount, in the amount format.
                                BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sData01.SData);

                                Cell cell;
                                Paragraph cPara;
                                Run cRun;
                                AddCellParaRunText(eElemCtx, 
                                                   sTFmt, false,
                                                   row, 
                                                   sec.PageSetup, curGroupCount, 
                                                   Layout01Factory.eLay01ColumnContext.eOfferteCol01, BaseLayoutFactory.eFormatContext.eBetrag,
                                                   out cell, out cPara, out cRun, LineStyle.Single, singleLineWmm, Color.Black);

                                // If both flags are set, the high-key colour wins because it is
                                // applied second.
                                if (d_opts.d_applyLowKeyHighKeyMarkers && (lowKeyDiff || highKeyDiff))
                                {
                                    if(lowKeyDiff)
                                    {
                                        cell.CellFormat.Shading.BackgroundPatternColor = d_lowKeyCol;
                                    }

                                    // Overrides a low-key colour set just above.
                                    if(highKeyDiff)
                                    {
                                        cell.CellFormat.Shading.BackgroundPatternColor = d_highKeyCol;
                                    }
                                }
                            }
                            else
                            {
                                // The exception ends the whole Build; the caller gets no partial
                                // document.
                                throw new ArgumentException("PrintDataSubElement 'eDiffBetrag' nicht vorhanden!");
                            }

                            //2)
                            if (sData02 != null)
                            {
                                BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sData02.SData);
                                Cell cell;
                                Paragraph cPara;
                                Run cRun;
                                AddCellParaRunText(eElemCtx, 
                                                   sTFmt, false,
                                                   row, 
                                                   sec.PageSetup, curGroupCount, 
                                                   Layout01Factory.eLay01ColumnContext.eOfferteCol02, BaseLayoutFactory.eFormatContext.eProzent,
                                                   out cell, out cPara, out cRun, LineStyle.Single, singleLineWmm, Color.Black);

                                if (d_opts.d_applyLowKeyHighKeyMarkers && (lowKeyDiff || highKeyDiff))
                                {
                                    if (lowKeyDiff)
                                    {
                                        cell.CellFormat.Shading.BackgroundPatternColor = d_lowKeyCol;
                                    }

                                    if (highKeyDiff)
                                    {
                                        cell.CellFormat.Shading.BackgroundPatternColor = d_highKeyCol;
                                    }
                                }
                            }
                            else
                            {
                                throw new ArgumentException("PrintDataSubElement 'eDiffProz' nicht vorhanden!");
                            }

                            //3)
                            if (sData03 != null)
                            {
                                BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(sData03.SData);
                                Cell cell;
                                Paragraph cPara;
                                Run cRun;
                                AddCellParaRunText(eElemCtx, 
                                                   sTFmt, false,
                                                   row, 
                                                   sec.PageSetup, curGroupCount, 
                                                   Layout01Factory.eLay01ColumnContext.eOfferteCol03, BaseLayoutFactory.eFormatContext.eBetrag,
                                                   out cell, out cPara, out cRun, LineStyle.Single, singleLineWmm, Color.Black);

                                // Total values are bold in gross and net rows, so the totals stand
                                // out.
                                if (isBrutto)
                                {
                                    cRun.Font.Bold = true;
                                }

                                if (d_opts.d_applyLowKeyHighKeyMarkers && (lowKeyDiff || highKeyDiff))
                                {
                                    if (lowKeyDiff)
                                    {
                                        cell.CellFormat.Shading.BackgroundPatternColor = d_lowKeyCol;
                                    }

                                    if (highKeyDiff)
                                    {
                                        cell.CellFormat.Shading.BackgroundPatternColor = d_highKeyCol;
                                    }
                                }
                            }
                            else
                            {
                                // Outside comment lines, a missing total throws like the other two
                                // values.
                                if (pLn.ItsRole != PrintDataLine.Role.eOffertUserCommentEntry)
                                {
                                    throw new ArgumentException("PrintDataSubElement 'eTotal' nicht vorhanden!");
                                }
                            }
                        }
                    }

                    // Missing data gets one dash cell across the offer's columns instead of three
                    // value cells.
                    if (pElem.ItsRole == PrintDataElement.Role.eDataMissing)
                    {
                        // Comment lines get a black single dash; other lines get "---" in the
                        // missing-data colour plus the factory's missing-data format.
                        string achtungsText = "---";
                        Color col = System.Drawing.Color.Black;
                        // A missing comment is shown as a plain "-".
                        if(pLn.ItsRole == PrintDataLine.Role.eOffertUserCommentEntry)
                        {
                            achtungsText = "-";
                            col = System.Drawing.Color.Black;
                        }
                        else
                        {
                            achtungsText = "---";
                            col = PRIDALOR.ObroniaPrinting.OffertCompare.DocGen.InternalConfig.ColorTextDataMissing;
                        }

                        BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt(achtungsText);
                        Cell cell;
                        Paragraph cPara;
                        Run cRun;
                        AddCellParaRunText(eElemCtx, 
                                           sTFmt, true,
                                           row, 
                                           sec.PageSetup, curGroupCount, 
                                           Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eNotSet,
                                           out cell, out cPara, out cRun, LineStyle.Single, singleLineWmm, col);


                        
                        // The factory's missing-data look is applied to value lines only, not to
                        // comment lines.
                        if (pLn.ItsRole != PrintDataLine.Role.eOffertUserCommentEntry)
                        {
                            d_fact01.FormatAsMissingDataRun(eElemCtx, Layout01Factory.eLay01ColumnContext.eOfferte,
                                                            cell, cPara, cRun,
                                                            false, LineStyle.None, 0, Color.Black);
                        }
                    }
                }
            }

            // A line without any elements gets a light-green "((n/a))" cell for each offer.
            if (pLn.ItsElems.Count == 0)
            {
                double singleLineWmm = d_fact01.cSingleLineWmm;

                // Blue text on a light-green background with a light-green border, centred.
                BaseLayoutFactory.TextLineFmt sTFmt = new BaseLayoutFactory.TextLineFmt("((n/a))");
                Cell cell;
                Paragraph cPara;
                Run cRun;
                AddCellParaRunText(eElemCtx, 
                                   sTFmt, false,
                                   row, 
                                   sec.PageSetup, curGroupCount, 
                                   Layout01Factory.eLay01ColumnContext.eOfferte, BaseLayoutFactory.eFormatContext.eNotSet,
                                   out cell, out cPara, out cRun, LineStyle.Single, singleLineWmm, Color.LightGreen);

                // The cell, paragraph and run from the helper are styled directly, so all three
                // must be present.
                cell.CellFormat.Shading.BackgroundPatternColor = Color.LightGreen;
                cPara.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                cRun.Font.Color = System.Drawing.Color.Blue;
            }
        }

        /// <summary>
        /// Single text in a new cell with explicit border style, width and colour. The factory
        /// creates the cell, then AddParaRunText adds the paragraph and the run.
        /// </summary>
        private void AddCellParaRunText(Layout01Factory.eLay01ElemContext eElmenCtx, BaseLayoutFactory.TextLineFmt sTFmt, bool ignoreEmptyString, Row row, PageSetup secPgSetup, int numOffsCurGroup, Layout01Factory.eLay01ColumnContext eSubCtx, BaseLayoutFactory.eFormatContext eFmtCtx, out Cell theCell, out Paragraph thePara, out Run theRun, LineStyle lineStyle, double lineWidthMM, Color lineCol)
        {
            // numOffsCurGroup lets the factory size offer columns; callers pass -1 for the page
            // header and 0 for the legend.
            theCell = d_fact01.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, numOffsCurGroup, lineStyle, lineWidthMM, lineCol);
            AddParaRunText(eElmenCtx, theCell, sTFmt, ignoreEmptyString, eSubCtx, eFmtCtx, out thePara, out theRun);
        }

        /// <summary>
        /// Several paragraphs in one cell, each with its own format context. Paragraphs are only
        /// written when the text lists and contexts have the same count; otherwise the cell stays
        /// without paragraphs and the out lists are empty.
        /// </summary>
        private void AddCellParasRunText(Layout01Factory.eLay01ElemContext eElmenCtx, List<List<BaseLayoutFactory.TextLineFmt>> sTFmtLists, bool ignoreEmptyStrings, Row row, PageSetup secPgSetup, int numOffsCurGroup, Layout01Factory.eLay01ColumnContext eSubCtx, List<BaseLayoutFactory.eFormatContext> eFmtCtxs, out Cell theCell, out List<Paragraph> theParas, out List<List<Run>> theRunLists, LineStyle lineStyle, double lineWidthMM, Color lineCol)
        {
            theParas = new List<Paragraph>();
            theRunLists = new List<List<Run>>();

            theCell = d_fact01.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, numOffsCurGroup, lineStyle, lineWidthMM, lineCol);

            // Lists are matched by index, so paragraph i gets format context i.
            if (sTFmtLists.Count == eFmtCtxs.Count)
            {
                int i = -1;
                foreach (List<BaseLayoutFactory.TextLineFmt> sTFmtList in sTFmtLists)
                {
                    i++;
                    BaseLayoutFactory.eFormatContext fmtCtx = eFmtCtxs[i];
                    Paragraph para;
                    List<Run> cRuns;
                    AddParaRunText(eElmenCtx, theCell, sTFmtList, ignoreEmptyStrings, eSubCtx, fmtCtx, out para, out cRuns);
                    theParas.Add(para);
                    theRunLists.Add(cRuns);
                }
            }
        }

        /// <summary>
        /// Several text lines in one paragraph of a new cell, with explicit border style, width and
        /// colour.
        /// </summary>
        private void AddCellParaRunText(Layout01Factory.eLay01ElemContext eElmenCtx, List<BaseLayoutFactory.TextLineFmt> sTFmtList, bool ignoreEmptyStrings, Row row, PageSetup secPgSetup, int numOffsCurGroup, Layout01Factory.eLay01ColumnContext eSubCtx, BaseLayoutFactory.eFormatContext eFmtCtx, out Cell theCell, out Paragraph thePara, out List<Run> theRunList, LineStyle lineStyle, double lineWidthMM, Color lineCol)
        {
            theCell = d_fact01.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, numOffsCurGroup, lineStyle, lineWidthMM, lineCol);
            AddParaRunText(eElmenCtx, theCell, sTFmtList, ignoreEmptyStrings, eSubCtx, eFmtCtx, out thePara, out theRunList);
        }

        /// <summary>
        /// Single-text variant where the factory decides the border; applyDefaultBorder is passed
        /// straight to it.
        /// </summary>
        private void AddCellParaRunText(Layout01Factory.eLay01ElemContext eElmenCtx, BaseLayoutFactory.TextLineFmt sTFmt, bool ignoreEmptyString, Row row, PageSetup secPgSetup, int numOffsCurGroup, Layout01Factory.eLay01ColumnContext eSubCtx, BaseLayoutFactory.eFormatContext eFmtCtx, out Cell theCell, out Paragraph thePara, out Run theRun, bool applyDefaultBorder)
        {
            // Uses the AddCell overload that takes only the default-border flag.
            theCell = d_fact01.AddCell(eElmenCtx, row, eSubCtx, secPgSetup, numOffsCurGroup, applyDefaultBorder);
            AddParaRunText(eElmenCtx, theCell, sTFmt, ignoreEmptyString, eSubCtx, eFmtCtx, out thePara, out theRun);
        }

        /// <summary>
        /// Adds a paragraph to the cell and, if a format is given, one run with its text, bold
        /// flag, colours, font size and underline. With a null format, theRun is null and the
        /// caller writes into the paragraph itself.
        /// </summary>
        private void AddParaRunText(Layout01Factory.eLay01ElemContext eElmenCtx, Cell theCell, 
            BaseLayoutFactory.TextLineFmt sTFmt, bool ignoreEmptyString, 
            Layout01Factory.eLay01ColumnContext eSubCtx, 
            BaseLayoutFactory.eFormatContext eFmtCtx, 
            out Paragraph thePara, out Run theRun)
        {
            thePara = d_fact01.AddPara(eElmenCtx, theCell, eSubCtx, eFmtCtx);
            if(sTFmt != null)
            {
                // Also passes the empty-cell-height workaround flag, so the factory can handle
                // runs with empty text.
                theRun = d_fact01.AddRun(sTFmt.d_sT, eElmenCtx, thePara, eSubCtx, eFmtCtx, ignoreEmptyString, InternalConfig.ApplyWorkaroundEmptyCellHeight,
                    sTFmt.d_setBold, sTFmt.d_fontCol, sTFmt.d_backCol, sTFmt.IFontSize, sTFmt.SetUnderLine);
            }
            else
            {
                // The page header's fourth cell uses this path, so callers must not use theRun
                // without a null check.
                theRun = null;
            }
        }

        /// <summary>
        /// Adds one paragraph and lets the factory add one run per format in the list.
        /// </summary>
        private void AddParaRunText(Layout01Factory.eLay01ElemContext eElmenCtx, Cell theCell,
            List<BaseLayoutFactory.TextLineFmt> sTFmtList, bool ignoreEmptyStrings, 
            Layout01Factory.eLay01ColumnContext eSubCtx, BaseLayoutFactory.eFormatContext eFmtCtx, 
            out Paragraph thePara, out List<Run> theRunList)
        {
            thePara = d_fact01.AddPara(eElmenCtx, theCell, eSubCtx, eFmtCtx);
            // The run list is returned so callers can apply label styling to every run.
            theRunList = d_fact01.AddRunList(sTFmtList, eElmenCtx, thePara, eSubCtx, eFmtCtx, ignoreEmptyStrings);
        }

        /// <summary>
        /// Finds the two header texts for an offer: sT1 from the first address entry line that has
        /// an element for it, sT2 as the first line of the rank/basis info.
        /// </summary>
        private void GetTextForOffertColumnHeaders(PrintDataOffert offData, out string sT1, out string sT2)
        {
            sT1 = "";
            sT2 = "";

            // Lines are searched in order; the first line with an element for this offer ends the
            // search.
            foreach (PrintDataLine pLn in d_pD.AdrData.DataLines)
            {
                if (pLn.ItsRole == PrintDataLine.Role.eAreaAdressEntry)
                {
                    bool found = false;
                    // Elements are scanned for this offer's ID.
                    foreach (PrintDataElement pElem in pLn.ItsElems)
                    {
                        PrintDataOffert pOFounded = pElem.TheOffData;
                        if (pOFounded.TheOffID == offData.TheOffID)
                        {
                            // Found is set even when the element is not marked present, so the
                            // outer search then stops with sT1 still empty.
                            found = true;

                            // Only present data supplies text; the inner break leaves right after
                            // the first present match.
                            if (pElem.ItsRole == PrintDataElement.Role.eDataPresent)
                            {
                                PrintDataSubElement pSDataText = pElem.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.eAdr_Text);
                                if (pSDataText != null)
                                {
                                    sT1 = string.Format("{0}", pSDataText.SData);
                                }
                                else
                                {
                                    // "???" means data is present but has no address text.
                                    sT1 = "???";
                                }
                                break;
                            }
                        }
                    }

                    // Stops the outer loop after the first address line with an element for this
                    // offer.
                    if (found)
                    {
                        break;
                    }
                }
            }

            // The last argument asks for one line; FirstOrDefault gives null when the list is
            // empty.
            List<string> strLn01 = BuildKvBasisRangInfo(offData.IRang, offData.IsKV, offData.IsCalcBasis, 1);
            sT2 = strLn01.FirstOrDefault();
        }


        /// <summary>
        /// Changes the existing document in place for new options and returns a new wrapper around
        /// it, or null when no document has been built. The width factors compare the old
        /// configuration with one built from the new options; d_config is replaced in every case.
        /// </summary>
        public ObroniaGenDoc ModifyDocument(ModifyProcesses eProc, UserPrintOptions opts)
        {
            // Without a built document there is nothing to change.
            if(d_aDoc != null)
            {
                {
                    double scaleWidth = 1;
                    double scalePrintWdith = 1;

                    {
                        double paperWmm;
                        double paperHmm;
                        // The old paper size is read before d_config is replaced, since the
                        // factors need both sizes.
                        d_config.GetEffectivePaperSize(out paperWmm, out paperHmm);

                        // The old margins come from d_opts, the options given to Build;
                        // ModifyDocument does not update d_opts.
                        double oldPrintAreaWmm = paperWmm - (d_opts.d_margLmm + d_opts.d_margRmm);

                        // Replacing d_config means later calls and debug flags use the new
                        // options.
                        d_config = null;
                        // Initialised from the new options, the same way Build does it.
                        d_config = new InternalConfig();
                        d_config.Init(opts);

                        {
                            double newPaperWmm;
                            double newPaperHmm;
                            d_config.GetEffectivePaperSize(out newPaperWmm, out newPaperHmm);

                            // New usable width is the paper width minus the new left and right
                            // margins.
                            double newPrintAreaWmm = newPaperWmm - (opts.d_margLmm + opts.d_margRmm);

                            // Example: old A4 portrait 210 mm with 15+15 mm margins (print width
                            // 180), new landscape 297 mm with 15+15 (print width 267); the page
                            // factor is 297/210 ≈ 1.41.
                            scaleWidth = newPaperWmm / paperWmm;
                            // With the same numbers the print-width factor is 267/180 ≈ 1.48,
                            // which ModifyPageLayout applies to every cell width.
                            scalePrintWdith = newPrintAreaWmm / oldPrintAreaWmm;

                            OffertCmpDocGeneratorLay01.ModifyProcesses eDocModProc = eProc;
                            // Unknown process values change nothing but the configuration and
                            // still return a wrapper.
                            switch (eDocModProc)
                            {
                                case ModifyProcesses.ePageSetup:
                                    {
                                        // Scales widths and sets up every section's page again.
                                        ModifyPageLayout(opts, scaleWidth, scalePrintWdith);
                                    }
                                    break;
                                case ModifyProcesses.eMargins:
                                    {
                                        // Only the margins change; cell widths are left as they
                                        // are.
                                        ModifyMargins(opts);
                                    }
                                    break;
                                default:
                                    break;
                            }

                            // Änderung "in place" am bestehenden Dokument....
                            ObroniaGenDoc dartDoc = new ObroniaGenDoc(d_aDoc, ObroniaGenDoc.eDocT.eOffertCmp);
                            // The appended "1" ends up at the end of the file name: "Bau.d5o"
                            // becomes "Bau.d5o1".
                            dartDoc.DocPrintName = Path.GetFileName(d_sD5OffLoadedFileName + "1");
                            return dartDoc;
                        }
                    }
                }
            }

            // Null means no document was built yet.
            return null;
        }

        /// <summary>
        /// Multiplies the width of every cell in the header tables and top-level body tables by the
        /// print-width factor, then clears and re-applies page setup from the new config and
        /// margins. The page-width factor is not used here.
        /// </summary>
        private void ModifyPageLayout(UserPrintOptions opts, double factNewPageWidth, double factNewPrintAreaWidth)
        {
            // Every section is processed the same way, since each offer group has its own section.
            foreach (Section sec01XX in d_aDoc.Sections)
            {
                //A)
                foreach (HeaderFooter hdftrXX in sec01XX.HeadersFooters)
                {
                    // Tables directly under each header or footer, such as the page header table,
                    // are scaled.
                    foreach (Table tabHdXX in hdftrXX.Tables)
                    {
                        foreach (Row rowHdXX in tabHdXX.Rows)
                        {
                            foreach (Cell cellHdXX in rowHdXX.Cells)
                            {
                                // In debug mode the changed cells get red borders, so scaled cells
                                // can be seen.
                                if (d_config.d_dbgSaveDocToTemp) cellHdXX.CellFormat.Borders.Color = Color.Red;
                                // Example: a 50 pt cell with factor 1.48 becomes 74 pt.
                                cellHdXX.CellFormat.Width = cellHdXX.CellFormat.Width * factNewPrintAreaWidth;
                            }
                        }
                    }
                }

                //B)
                foreach (Table tabPosXX in sec01XX.Body.Tables)
                {
                    // Body.Tables holds only tables that are direct children of the body, so
                    // nested tables are not scaled.
                    foreach (Row rowPosXX in tabPosXX.Rows)
                    {
                        foreach (Cell cellPosXX in rowPosXX.Cells)
                        {
                            // Same debug marking as for the header cells.
                            if (d_config.d_dbgSaveDocToTemp) cellPosXX.CellFormat.Borders.Color = Color.Red;
                            // Scales with the same factor as the header cells.
                            cellPosXX.CellFormat.Width = cellPosXX.CellFormat.Width * factNewPrintAreaWidth;
                        }
                    }
                }

                // Section:
                sec01XX.PageSetup.ClearFormatting();

                // Same test as in GetAndPrepareSection, now with the new configuration.
                bool internalPaperSize = (d_config.d_customPaperKind == InternalConfig.CustomPageSizeKind.eInternal);
                // Sets paper size, orientation, custom size in points and the four margins from
                // the new config and options after the clear above.
                PRIDALOR.ObroniaPrinting.DocPrint.ATools.SetupSectionPage(sec01XX, d_config.d_papSize, d_config.d_papOrient, d_config.d_customPaperHpnts, d_config.d_customPaperWpnts, internalPaperSize,
                                                                        opts.d_margLmm, opts.d_margTmm, opts.d_margRmm, opts.d_margBmm);
            }

            // Doc-Save zwecks DEBUG vorm Render-Process:
            if (d_config.d_dbgSaveDocToTemp)
            {
                // The debug marker text is written at the end of the document itself, so it stays
                // in the document and in the output.
                d_aDocBld.MoveToDocumentEnd();
                d_aDocBld.Write("------ MODIFIZIERT !!! -----------");
                // Saves a fixed-name copy to the temp folder and overwrites it on each run.
                d_aDoc.Save(Path.Combine(Path.GetTempPath(), "AA_PostProc.docx"), SaveFormat.Docx);
            }
        }

        /// <summary>
        /// Applies only the four new margins to every section.
        /// </summary>
        private void ModifyMargins(UserPrintOptions opts)
        {
            foreach (Section sec01XX in d_aDoc.Sections)
            {
                // Margins come straight from the passed options, not from d_config.
                PRIDALOR.ObroniaPrinting.DocPrint.ATools.SetupMargins(sec01XX, opts.d_margLmm, opts.d_margTmm, opts.d_margRmm, opts.d_margBmm);
            }
        }


        #region IDisposable Member

        /// <summary>
        /// Does nothing; no document, factory or builder is released here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

    }
}
