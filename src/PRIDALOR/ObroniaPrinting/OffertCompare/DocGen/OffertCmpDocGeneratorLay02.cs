/*
 * Builds an offer-comparison Word document with Aspose.Words in layout 02 and returns it wrapped
 * for printing. Build copies the print data and user options into base-class fields and turns
 * option colors into System.Drawing colors. It then creates a Layout02Factory and fills section 0
 * from top to bottom: a page header table, then address, position, condition and optional
 * user-comment blocks separated by spacer paragraphs, then legends and difference statistics. The
 * static CheckLayout builds a factory only to test whether the effective print area is usable,
 * without generating content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;
using System.Drawing;

using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
using PRIDALOR.ObroniaPrinting.DocGen;
using ATools = PRIDALOR.ObroniaPrinting.DocPrint.ATools;
using TextLineFmt = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory.TextLineFmt;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    /// <summary> Klasse, die Dokument f. Offertvergleich erzeugt (Layout 02) </summary>
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable
    {

        /// <summary>
        /// Offer data for the position block; GenerateAll re-initializes it with the current print
        /// data before positions are written, so data from an earlier Build does not stay in it.
        /// </summary>
        private readonly Lay02OffertDataMgr d_offDataMgr = new Lay02OffertDataMgr();

        /// <summary>
        /// Registers the fourteen position-text difference codes that the diff statistics collect
        /// for this layout, covering variant, text-line, marker and missing-position differences.
        /// </summary>
        public OffertCmpDocGeneratorLay02()
        {
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eVarAdded);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eVarMissing);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eVarAllMissing);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eVarAltChangedAllowed);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eVarAltChangedForbidden);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eZNr);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eUserMarker);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eTextDiffAllowed);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eTextDiffForbidden);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eTextLineAddedAllowed);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eTextLineAddedForbidden);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eTextLineMissing);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.eTextLineAllMissing);
            d_posTextDiffStats.CodesToGather.Add(PosTextDiffElement.PosTextDiffCode.ePositionMissing);
        }

        /// <summary>
        /// Returns null when CreateCheckLayoutParamObject fails to supply a config, scratch
        /// document and builder; otherwise builds a factory on that scratch document and returns
        /// only the print-area check result.
        /// </summary>
        public static CheckSetupLayoutResult CheckLayout(UserPrintOptions opts)
        {
            InternalConfig cfg;
            Document aDoc;
            DocumentBuilder aDocBld;

            if (CreateCheckLayoutParamObject(opts, out cfg, out aDoc, out aDocBld))
            {
                Layout02Factory fact02 = new Layout02Factory(aDoc, aDocBld, cfg, opts,
                                                null //kein filter-Ergebnis notwendig beim check
                                               );

                CheckSetupLayoutResult ret = CheckSetupLayout(fact02);
                return ret;
            }
            else
                return null;
        }

        /// <summary>
        /// The order matters: config, print data, options and colors must all be set before
        /// SetupDoc, because SetupDoc hands d_config, d_opts and d_pD's filter info to the factory.
        /// Throws if section 0 of the new document is null.
        /// </summary>
        public override ObroniaGenDoc Build(OffertCmpPrintData pD, string sD5OffLoadedFileName, UserPrintOptions opts)
        {
            // A fresh InternalConfig on each call keeps settings from an earlier Build from
            // carrying over, since Init fills it from the current options.
            d_config = new InternalConfig();

            d_pD = pD;
            d_appliedDataFilterInfo = d_pD.TheAppliedDataFiltInfo;

            d_basisWert = d_pD.BasisWert;

            d_opts = opts;
            d_config.Init(d_opts);

            d_sD5OffLoadedFileName = sD5OffLoadedFileName;

            // Each header color is rebuilt from the alpha, red, green and blue components of the
            // option color, so any transparency set in the options is kept.
            d_headerBkgCol = Color.FromArgb(d_opts.d_headerBkgColor.A, d_opts.d_headerBkgColor.R, d_opts.d_headerBkgColor.G, d_opts.d_headerBkgColor.B);
            d_headerTxtCol = Color.FromArgb(d_opts.d_headerTxtColor.A, d_opts.d_headerTxtColor.R, d_opts.d_headerTxtColor.G, d_opts.d_headerTxtColor.B);
            d_headerTxt2Col = Color.FromArgb(d_opts.d_headerTxt2Color.A, d_opts.d_headerTxt2Color.R, d_opts.d_headerTxt2Color.G, d_opts.d_headerTxt2Color.B);
            d_headerFrmCol = Color.FromArgb(d_opts.d_headerFrmColor.A, d_opts.d_headerFrmColor.R, d_opts.d_headerFrmColor.G, d_opts.d_headerFrmColor.B);
            d_headerFrameKind = d_opts.d_headerFrameKind;

            d_lowKeyCol = Color.FromArgb(d_opts.d_diffProzLowKeyColor.A, d_opts.d_diffProzLowKeyColor.R, d_opts.d_diffProzLowKeyColor.G, d_opts.d_diffProzLowKeyColor.B);
            d_highKeyCol = Color.FromArgb(d_opts.d_diffProzHighKeyColor.A, d_opts.d_diffProzHighKeyColor.R, d_opts.d_diffProzHighKeyColor.G, d_opts.d_diffProzHighKeyColor.B);

            SetupDoc();

            bool ok = true; 
            if (ok)
            {
                Section sec = d_aDoc.Sections[0];

                if (sec != null)
                {
                    Generate();

                    // Debug output: Path.GetTempFileName creates an empty temp file, and the
                    // document is saved beside it under the same name with ".docx" appended, so
                    // two temp files remain.
                    if (d_config.d_dbgSaveDocToTemp)
                    {
                        d_sTempDocFileName = Path.GetTempFileName();
                        d_sTempDocFileNameDocx = d_sTempDocFileName + ".docx";
                        d_aDoc.Save(d_sTempDocFileNameDocx, SaveFormat.Docx);
                    }

                    // DocPrintName keeps only the file-name part of the loaded path, e.g.
                    // "dir\a.d5" becomes "a.d5".
                    return new ObroniaGenDoc(d_aDoc, ObroniaGenDoc.eDocT.eOffertCmp)
                    {
                        DocPrintName = Path.GetFileName(d_sD5OffLoadedFileName)
                    };
                }
                else
                    throw new Exception("Unerwarteter interner Fehler: Abschnitt 1 des Offertvergleichs-Documents konnte nicht erstellt werden!");    
            }
            else
                return null;
        }

        #region less interesting protected stuff
        /// <summary>
        /// The base setup runs first, and the factory is built afterwards from d_aDoc and d_aDocBld
        /// as they stand after it. Passing null filter info here would drop the header's filter row
        /// data.
        /// </summary>
        private void SetupDoc()
        {
            base.SetupDoc();

            d_fact02 = new Layout02Factory(d_aDoc, d_aDocBld, d_config,
                                            d_opts,
                                            d_pD.TheAppliedDataFiltInfo
                                           ); 

            // The factory is handed to the base class; d_fact02 keeps a typed reference for the
            // layout-specific calls in the header code.
            SetLayoutFactory(d_fact02);
        }

        /// <summary>
        /// Asks the factory for the effective printable width and height and lets the result object
        /// record an error for them if needed.
        /// </summary>
        static CheckSetupLayoutResult CheckSetupLayout(Layout02Factory fact02)
        {
            CheckSetupLayoutResult ret = new CheckSetupLayoutResult();
            double effWidth;
            double effHeight;

            fact02.GetEffectivePrintArea(out effWidth, out effHeight);

            ret.CheckPrintAreaError(effWidth, effHeight);

            return ret;
        }

        private void Generate()
        {
            Generate(d_pD);
        }

        /// <summary>
        /// Offers whose IDs land in the skip list are passed to every block generator.
        /// OnDocumentPrintFinished is called only after all content is in the section, and nothing
        /// runs when section 0 is missing.
        /// </summary>
        private void Generate(OffertCmpPrintData pD)
        {
            Section sec = d_aDoc.Sections[0];

            if (sec != null)
            {
                List<int> offIDSkipList = BuildOffertSkipListIf(pD);

                GenerateAll(sec, pD, offIDSkipList);

                OnDocumentPrintFinished();
            }
        }

        private void GenerateAll(Section sec, OffertCmpPrintData pD, List<int> skipOffIDList)
        {
            // Blocks are appended to the body in call order, so the call order here is the
            // vertical order on the page; each spacer paragraph goes in right after the block it
            // follows.
            GenerateSectionHeader(sec, pD, BaseLayoutFactory.eElemContext.eSecHeaderPartSEC);

            // Each block gets its own new, empty role list, so roles gathered for one block's
            // table header are not shared with another block.
            List<PrintDataLine.Role> elemAddPrintRoleCtxInMemTabHeader = new List<PrintDataLine.Role>();
            GenerateAddressData(sec, pD, elemAddPrintRoleCtxInMemTabHeader, skipOffIDList, true);

            Paragraph distanceHolder = GetDistanceHolderEmptyParagraph(InternalConfig.DistCtxAdr2PosMM, false);
            sec.Body.ChildNodes.Add(distanceHolder);

            // Re-initialized right before position output so it reflects this pD even when the
            // generator is reused.
            d_offDataMgr.Init(pD);

            List<PrintDataLine.Role> elemPosPrintRoleCtxInMemTabHeader = new List<PrintDataLine.Role>();
            GeneratePosData(sec, pD, elemPosPrintRoleCtxInMemTabHeader, skipOffIDList, true);

            distanceHolder = GetDistanceHolderEmptyParagraph(InternalConfig.DistCtxPos2KondMM, false);
            sec.Body.ChildNodes.Add(distanceHolder);

            List<PrintDataLine.Role> elemKondPrintRoleCtxInMemTabHeader = new List<PrintDataLine.Role>();
            GenerateKondData(sec, pD, elemKondPrintRoleCtxInMemTabHeader, skipOffIDList, true);

            // The comment block and its spacer are only added when user comments are not printed
            // as condition lines.
            if (!PrintUserCommentAsKonditionLine())
            {
                distanceHolder = GetDistanceHolderEmptyParagraph(InternalConfig.DistCtxKond2UserCommentMM, false);
                sec.Body.ChildNodes.Add(distanceHolder);

                List<PrintDataLine.Role> elemUserCommentPrintRoleCtxInMemTabHeader = new List<PrintDataLine.Role>();
                GenerateUserCommentData(sec, pD, elemUserCommentPrintRoleCtxInMemTabHeader, skipOffIDList, true);
            }

            // Legends and statistics come last, after all data blocks, in this order: text-marker
            // legend, marker statistics, low/high key legend.
            GenerateLegendeDiffTextMarkers(sec);

            GenerateStatisticsDiffTextMarkers(sec);
            
            GenerateLegendeLowHighKeyOpts(sec);
        }

        /// <summary>
        /// The document part of the header is built first; the section part and the formatting of
        /// empty paragraphs only run if a header exists.
        /// </summary>
        private void GenerateSectionHeader(Section sec,
                                           OffertCmpPrintData pD, BaseLayoutFactory.eElemContext eCtx)
        {
            #region new doc header
            HeaderFooter secHd = AddSectionHeaderDocPart(sec, pD);

            if (secHd != null)
            {
                AddSectionHeaderSecPart(sec, secHd, pD, eCtx);

                int tableCnt = secHd.Tables.Count;
                int paraCnt = secHd.Paragraphs.Count;

                // Runs last so it covers every paragraph that both header parts added.
                FormatTextEmptyParagraphs(secHd);
            }
            #endregion new doc header
        }

        /// <summary>
        /// Gets or creates the section's primary header and appends one table to it. Row 0 has four
        /// cells: title with project and object, their descriptions, a label cell and a data cell
        /// with page info and print date. A second filter row is added when filter info exists, and
        /// borders are then drawn by frame kind. Returns the header.
        /// </summary>
        private HeaderFooter AddSectionHeaderDocPart(Section sec,
                                                     OffertCmpPrintData pD)
        {
            // When the section has no primary header yet, a new one is created and added before
            // the table is appended.
            HeaderFooter primaryHdSec1 = sec.HeadersFooters[HeaderFooterType.HeaderPrimary];

            if (primaryHdSec1 == null)
            {
                primaryHdSec1 = GetNewHeaderFooter(HeaderFooterType.HeaderPrimary);
                sec.HeadersFooters.Add(primaryHdSec1);
            }

            if (primaryHdSec1 != null)
            {
                Table tabHdQuer = GetNewTable(BaseLayoutFactory.eElemContext.eSecHeaderPartDOC);
                // The section index is needed later because the page-info and print-date calls
                // address their cell by section, header type, table, row and column indexes.
                int secIdx = d_aDoc.IndexOf(sec);
                primaryHdSec1.AppendChild(tabHdQuer);

                #region opts may change
                // Header borders are twice the factory's single line width, and the same thickness
                // is used for the cell borders and the table frame.
                double sglLineThicknessMM = d_fact02.cSingleLineWmm * 2.0;
                #endregion

                // - Zeile 1 - //
                int idxRw = 0;
                Row rw0 = AddRow(BaseLayoutFactory.eElemContext.eSecHeaderPartDOC, tabHdQuer, sec.PageSetup);

                idxRw = 0;

                int idxCol = -1;
                idxCol = 0;

                #region OFFERTVERGLEICH
                string sHdc01Row2Col01 = "OFFERTVERGLEICH";
                #endregion

                #region PR|BJ
                string sHdc01Row2Col02 = "Projekt   ?"; //implizit "PR" + dyn. Projektnummer
                string sHdc01Row5Col02 = "Objekt    ?"; //implizit "BJ" + dyn. Bauvorhabensnummer
                // The project and object lines need at least three label lines, taken from indexes
                // 0 and 2; with fewer lines both keep the "?" placeholder.
                if (d_pD.DocHeader.ItsLabel.TextLines.Count >= 3)
                {
                    sHdc01Row2Col02 = "Projekt   " + pD.DocHeader.ItsLabel.TextLines[0];
                    sHdc01Row5Col02 = "Objekt    " + pD.DocHeader.ItsLabel.TextLines[2];
                }
                #endregion

                var lRw1ColL = new List<TextLineFmt>();
                lRw1ColL.Add(new TextLineFmt(sHdc01Row2Col01, true, true));
                lRw1ColL.Add(new TextLineFmt(sHdc01Row2Col02, false, true));
                lRw1ColL.Add(new TextLineFmt(sHdc01Row5Col02, false));
                // Every line of the left cell is drawn in the configured header text color.
                foreach (var at in lRw1ColL) { at.d_fontCol = d_headerTxtCol; }

                Cell rw0col0;
                Paragraph rw0col0Para;
                List<Run> runsc0;

                // Adds the cell to row 0 with a single-line border in the header frame color and
                // returns the cell, paragraph and runs; the shading is applied to the returned
                // cell afterwards.
                AddCellParaRunText(Layout02Factory.eLay02ElemContext.eSecHeaderPartDOC, lRw1ColL, false, rw0, sec.PageSetup, Layout02Factory.eLay02ColumnContext.eHeaderRw1ColL, BaseLayoutFactory.eFormatContext.eNotSet, out rw0col0, out rw0col0Para, out  runsc0, LineStyle.Single, sglLineThicknessMM, d_headerFrmCol);
                rw0col0.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                rw0col0.CellFormat.Shading.ForegroundPatternColor = System.Drawing.Color.White;

                idxCol = 1;

                #region BEZ
                string sHdc01Row2Col03 = "?"; //implizit "BEZ" + Projektbezeichnung
                string sHdc01Row5Col03 = "?"; //implizit "BEZ" + Bauvorhabensbezeichnung
                // The descriptions need at least four label lines, at indexes 1 and 3. With
                // exactly three lines the left cell is filled but this cell shows "?" twice.
                if (d_pD.DocHeader.ItsLabel.TextLines.Count >= 4)
                {
                    sHdc01Row2Col03 = d_pD.DocHeader.ItsLabel.TextLines[1];
                    sHdc01Row5Col03 = d_pD.DocHeader.ItsLabel.TextLines[3];
                }
                #endregion

                var lRw1ColM = new List<TextLineFmt>();
                // The empty first line sits beside the title line, so the two descriptions line up
                // with the project and object lines of the left cell.
                lRw1ColM.Add(new TextLineFmt("", true, true));
                lRw1ColM.Add(new TextLineFmt(sHdc01Row2Col03, false, true));
                lRw1ColM.Add(new TextLineFmt(sHdc01Row5Col03, false));
                foreach (var at in lRw1ColM) { at.d_fontCol = d_headerTxtCol; }

                Cell rw0col1;
                Paragraph rw0col1Para;
                List<Run> runsc1;

                AddCellParaRunText(Layout02Factory.eLay02ElemContext.eSecHeaderPartDOC, lRw1ColM, false, rw0, sec.PageSetup, Layout02Factory.eLay02ColumnContext.eHeaderRw1ColM, BaseLayoutFactory.eFormatContext.eNotSet, out rw0col1, out rw0col1Para, out  runsc1, LineStyle.Single, sglLineThicknessMM, d_headerFrmCol);
                rw0col1.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                rw0col1.CellFormat.Shading.ForegroundPatternColor = System.Drawing.Color.White;

                idxCol = 2;

                #region Seite DD-MM-YYYY
                var lRw1ColR = new List<TextLineFmt>(); 
                // The two labels stand beside the two lines of the data cell: page info first,
                // then the date.
                lRw1ColR.Add(new TextLineFmt("Seite", false, true));
                lRw1ColR.Add(new TextLineFmt("Datum"));
                foreach (var at in lRw1ColR) { at.d_fontCol = d_headerTxtCol; }

                Cell rw0col2;
                Paragraph rw0col2Para;
                List<Run> runsc2;

                AddCellParaRunText(Layout02Factory.eLay02ElemContext.eSecHeaderPartDOC, lRw1ColR, false, rw0, sec.PageSetup, Layout02Factory.eLay02ColumnContext.eHeaderRw1ColRLabel, BaseLayoutFactory.eFormatContext.eNotSet, out rw0col2, out rw0col2Para, out  runsc2, LineStyle.Single, sglLineThicknessMM, d_headerFrmCol);
                rw0col2.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                rw0col2.CellFormat.Shading.ForegroundPatternColor = System.Drawing.Color.White;
                #endregion

                #region Blatt x von y, Druckdatum
                idxCol = 3;

                Cell rw0col3;
                Paragraph rw0col3Para;
                Run runRw0Col3Data; 

                // No text list is given, so the cell starts empty; the factory fills it afterwards
                // by position.
                AddCellParaRunText(Layout02Factory.eLay02ElemContext.eSecHeaderPartDOC, null, false, rw0, sec.PageSetup,
                                   Layout02Factory.eLay02ColumnContext.eHeaderRw1ColRData, BaseLayoutFactory.eFormatContext.eNotSet, out rw0col3, out rw0col3Para, out  runRw0Col3Data, LineStyle.Single, sglLineThicknessMM, d_headerFrmCol);
                rw0col3.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                rw0col3.CellFormat.Shading.ForegroundPatternColor = System.Drawing.Color.White;

                // Addresses the cell as table 0, row idxRw, column idxCol of the primary header.
                // This assumes tabHdQuer is the header's first table and that rw0col3 is the
                // fourth cell, so these indexes must change if cells are added or reordered.
                d_fact02.PrintThePagesInfoToCell(secIdx, HeaderFooterType.HeaderPrimary, 0, idxRw, idxCol, BaseLayoutFactory.CellPosEnd, d_headerTxtCol);
                
                d_fact02.AddNewLine(rw0col3Para, Layout02Factory.eLay02ElemContext.eSecHeaderPartDOC, Layout02Factory.eLay02ColumnContext.eHeaderRw1ColRData, BaseLayoutFactory.eFormatContext.eNotSet); //Datum in neuer Zeile, auf zweizeiliges Label ausgerichtet
                d_fact02.PrintThePrintDateToCell(secIdx, HeaderFooterType.HeaderPrimary, 0, idxRw, idxCol, BaseLayoutFactory.CellPosStart, d_headerTxtCol);
                #endregion

                #region filter zeile
                // The filter row is added only when filter info exists.
                bool hasFiltExoticDetailsToShow = (d_pD.TheAppliedDataFiltInfo != null);

                if (hasFiltExoticDetailsToShow)
                {
                    // All filter text lines use 6 mm line spacing and the secondary header text
                    // color.
                    double txtLineSpacMm = 6.0f;

                    Color filtTxtCol = d_headerTxt2Col;                
                    
                    // Row 1 gets only two cells, a "Filter:" label and the filter details, unlike
                    // the four cells of row 0.
                    Row rw1 = AddRow(BaseLayoutFactory.eElemContext.eSecHeaderPartDOC, tabHdQuer, sec.PageSetup); 
                    idxRw = 1;

                    List<TextLineFmt> lRw2ColL = new List<TextLineFmt>();
                    lRw2ColL.Add(new TextLineFmt("Filter:", false, filtTxtCol, false, txtLineSpacMm));

                    Cell rw1col0;
                    Paragraph rw1col0Para;
                    List<Run> runsRw1c0;
                    AddCellParaRunText(Layout02Factory.eLay02ElemContext.eSecHeaderPartDOC, lRw2ColL, false, rw1, sec.PageSetup, Layout02Factory.eLay02ColumnContext.eHeaderRw2ColL, BaseLayoutFactory.eFormatContext.eNotSet, out rw1col0, out rw1col0Para, out  runsRw1c0, LineStyle.Single, sglLineThicknessMM, d_headerFrmCol);
                    rw1col0.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                    rw1col0.CellFormat.Shading.ForegroundPatternColor = System.Drawing.Color.White;

                    // Tabs separate each label from its value so the values line up on the tab
                    // stops set below.
                    string filtKapStr = "Kapitel:\t" + d_pD.TheAppliedDataFiltInfo.chapZfs;
                    string filtTmgStr = "";
                    //z.B. "Teilmengen: Test 411|Test 142|Test 323"
                    foreach (string filtTmgName in d_pD.TheAppliedDataFiltInfo.tmgZfs)
                    {
                        if (String.IsNullOrEmpty(filtTmgStr)) 
                            filtTmgStr = "Teilmengen:\t";
                        else 
                            filtTmgStr += "\t";
                        filtTmgStr += filtTmgName;
                    }

                    string filtViewStr = "Ansicht:\t" + d_pD.TheAppliedDataFiltInfo.viewFltZfsLvs;
                    // Starts with a tab so the second view value lines up under the first value.
                    string filtViewStr2 = "\t" + d_pD.TheAppliedDataFiltInfo.viewFltZfsPosVal;

                    List<TextLineFmt> lRw2ColR = new List<TextLineFmt>();
                    lRw2ColR.Add(new TextLineFmt(filtKapStr, false, filtTxtCol, true, txtLineSpacMm));
                    lRw2ColR.Add(new TextLineFmt(filtTmgStr, false, filtTxtCol, true, txtLineSpacMm));
                    lRw2ColR.Add(new TextLineFmt(filtViewStr, false, filtTxtCol, true, txtLineSpacMm));
                    lRw2ColR.Add(new TextLineFmt(filtViewStr2, false, filtTxtCol, false, txtLineSpacMm));

                    Cell rw1col2;
                    Paragraph rw1col2Para;
                    List<Run> runsRw1c2;
                    AddCellParaRunText(Layout02Factory.eLay02ElemContext.eSecHeaderPartDOC, lRw2ColR, false, rw1, sec.PageSetup, Layout02Factory.eLay02ColumnContext.eHeaderRw2ColR, BaseLayoutFactory.eFormatContext.eNotSet, out rw1col2, out rw1col2Para, out  runsRw1c2, LineStyle.Single, sglLineThicknessMM, d_headerFrmCol); 
                    rw1col2.CellFormat.Shading.BackgroundPatternColor = d_headerBkgCol;
                    rw1col2.CellFormat.Shading.ForegroundPatternColor = System.Drawing.Color.White;

                    // Tab stops go on the paragraph returned for the right cell. The first stop is
                    // at 20 mm; later widths are scaled by 0.85, giving stops at 20, 37, 72.7,
                    // 91.4, 115.2 and 137.3 mm.
                    ParagraphFormat pf = rw1col2Para.ParagraphFormat;
                    double mm = 0;
                    double fact = 0.85;

                    mm += 20;
                    pf.TabStops.Add(ConvertUtil.MillimeterToPoint(mm), TabAlignment.Left, TabLeader.None);

                    mm += 20 * fact;
                    pf.TabStops.Add(ConvertUtil.MillimeterToPoint(mm), TabAlignment.Left, TabLeader.None);
                    
                    mm += 42 * fact; 
                    pf.TabStops.Add(ConvertUtil.MillimeterToPoint(mm), TabAlignment.Left, TabLeader.None);

                    mm += 22 * fact; 
                    pf.TabStops.Add(ConvertUtil.MillimeterToPoint(mm), TabAlignment.Left, TabLeader.None);

                    mm += 28 * fact; 
                    pf.TabStops.Add(ConvertUtil.MillimeterToPoint(mm), TabAlignment.Left, TabLeader.None);

                    mm += 26 * fact; 
                    pf.TabStops.Add(ConvertUtil.MillimeterToPoint(mm), TabAlignment.Left, TabLeader.None);
                }
                #endregion

                #region switch for different layouts
                // Single lines frame all four sides; the double-line kind draws styled lines only
                // on the two sides given non-None styles. Any other kind adds no table frame here,
                // leaving only the cell borders.
                switch (d_headerFrameKind)
                {
                    case DocHeaderFrameKindE.eSingleLTRB:
                        ATools.DrawTableBorders(tabHdQuer, LineStyle.Single, LineStyle.Single, LineStyle.Single, LineStyle.Single, sglLineThicknessMM, d_headerFrmCol);
                        break;

                    case DocHeaderFrameKindE.eDoubleLinesTB:
                        ATools.DrawTableBorders(tabHdQuer, LineStyle.None, LineStyle.ThinThickMediumGap, LineStyle.None, LineStyle.ThickThinMediumGap, sglLineThicknessMM, d_headerFrmCol);
                        break;

                    default:
                        break;
                }
                #endregion
            }
            // Returns the header whether it was found or newly created, so the caller can add the
            // section part and format it.
            return primaryHdSec1;
        }

        private void AddSectionHeaderSecPart(Section sec,
                                               HeaderFooter secHd,
                                               OffertCmpPrintData pD,
                                               BaseLayoutFactory.eElemContext eCtx)
        {
        }
        #endregion

    }
}
