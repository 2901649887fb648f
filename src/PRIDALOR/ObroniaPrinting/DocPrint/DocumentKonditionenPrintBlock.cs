/*
 * Renders the conditions section of a generated document with Aspose.Words. The output is a
 * conditions table (title row, column header row, brutto total row, one row per condition, netto
 * total row), optionally followed by a link-details table. SetData collects the totals, condition
 * data and link data from the NPKDevis through inherited helpers. BuildDocElements has the base
 * create both tables with row counts taken from those lists. AppendPrint then appends spacer
 * paragraphs and the tables to the last section's body and fills every cell, so the calls must run
 * in that order. While filling, it can insert TC fields for a table of contents and pass the
 * brutto and netto strings and each condition row to a doc-parts manager as mail-merge sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.LIB;
using static PRIDALOR.LIB.DartusToolBox02;

using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Implementation for PrintingBlock that does have KONDITIONEN DETAILS and does NOT HAVE MEASSURMENTS DETAILS h1
    /// </summary>
    public class DocumentKonditionenPrintBlock : KonditionenPrintBlock, IPrintableBlock
    {
        /// <summary>
        /// Total amounts for the brutto and netto rows, filled by ExtractMainTotalData in SetData.
        /// They stay null until SetData runs, and AppendPrint passes them as they are to
        /// BuildTotalBetragPrintString.
        /// </summary>
        private PrintNumberSpec d_psNumBruttoBetrag = null;   //h3
        private PrintNumberSpec d_psNumNettoBetrag = null;    //h3

        /// <summary>
        /// Condition rows and link details collected by SetData. They are created only when the
        /// devis has Konditionen; otherwise they stay null, and BuildDocElements then asks for zero
        /// entry rows and zero link rows.
        /// </summary>
        private List<KondData> d_kondDataList = null;
        private List<KondLinkDetail> d_linkDataList = null;

        /// <summary>
        /// Table nodes and row references handed out by BuildTableKonditionen; AppendPrint writes
        /// into these rows. The entry row at position n is filled from d_kondDataList[n], so both
        /// lists are paired by index.
        /// </summary>
        private Table d_tabKonds = null;
        private Row d_rowKondsTitle = null;
        private Row d_rowColumnsHeader = null;
        private Row d_rowEntryBrutto = null;   //special BRTTO row 
        private List<Row> d_rowsEntryList = null;
        private Row d_rowEntryNetto = null;    //special NETTO row 

        /// <summary>
        /// Link-details table and its rows from BuildTableKondLinkDetails. Each row in
        /// d_rowsLinkDetailsList is paired by index with d_linkDataList.
        /// </summary>
        private Table d_tabLinkDetails = null;
        private Row d_rowLinksColumnsHeader = null;
        private List<Row> d_rowsLinkDetailsList = null;

        //=============== start SETTER==============================

        private void ApplyKondTitleFontNameAndSize(Inline aInl)
        {
            // Title runs use the configured font name and size; the caller sets bold separately
            // afterwards.
            aInl.Font.Name = this.d_sFontName;
            aInl.Font.Size = this.d_fontSize;
        }

        /// <summary>
        /// Fixed 8 pt in the configured font. It is used for both header rows and also for the data
        /// cells of the link-details table.
        /// </summary>
        private void ApplyKondColHeaderFontNameAndSize(Inline aInl)
        {
            aInl.Font.Name = this.d_sFontName;
            aInl.Font.Size = 8.0;
        }

        /// <summary>
        /// Sets size and bold from the row context and the cell context. Brutto and netto rows get
        /// 10 pt bold in every filled cell. Regular rows get 10 pt non-bold only in cells marked
        /// eNumBetrag, and everything else gets 8 pt non-bold. Example: a regular row's basis
        /// column has eNotSet, so it gets 8 pt; its last amount column has eNumBetrag, so it gets
        /// 10 pt.
        /// </summary>
        private void ApplyKondEntryFontNameAndSize(PrintContext eKondCtx, CellContext eCellCtx, Inline aInl, bool? isOmitSym)
        {
            aInl.Font.Name = this.d_sFontName;

            double apSiz = 8.0;
            //===
            bool isBold = false;
            // Single-pass block: each break jumps straight to the font assignments below, with the
            // 8 pt non-bold defaults kept unless the first condition matched.
            do
            {
                if
                    (
                    eKondCtx == PrintContext.eKonditionBrutto
                        ||
                        (
                        eKondCtx == PrintContext.eKonditionRegular
                            &&
                            eCellCtx == CellContext.eNumBetrag
                        )
                        ||
                        eKondCtx == PrintContext.eKonditionNetto
                    )
                {
                    apSiz = 10.0;
                    //===
                    if
                        (
                            eKondCtx == PrintContext.eKonditionBrutto
                            ||
                            eKondCtx == PrintContext.eKonditionNetto
                        )
                    {
                        isBold = true;
                    }
                    //--
                    break;
                }
                //--
                break;
            } while (false);

            //===
            aInl.Font.Size = apSiz;
            // Bold is always assigned, so a false here clears any bold already on the run.
            aInl.Font.Bold = isBold;
            //===
            if (isOmitSym == true)
            {
                // Only a true flag recolours the run; null (no spec) and false leave the run's
                // colour unchanged.
                aInl.Font.Color = this.d_omitSymColor;
            }
        }

        //=== end:==============SETTER================

        private readonly CRBBetragAngabeConverter d_betragConverter = new CRBBetragAngabeConverter();

        public DocumentKonditionenPrintBlock()
            : base()
        {
        }

        /// <summary>
        /// Only forwards to the base. The font, option and TOC fields read in this class are
        /// inherited members.
        /// </summary>
        public override void InitializeFrom(PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {
            base.InitializeFrom(itsFact, config, pOpts);
        }


        /// <summary>
        /// Fills the total specs and, when conditions exist, new condition and link lists. Calling
        /// it again replaces the lists, so BuildDocElements must follow to rebuild tables with
        /// matching row counts.
        /// </summary>
        public void SetData(PRIDALOR.LANLAVIK.NPKDevis d5Devis)
        {
            // h3 Main Totals
            ExtractMainTotalData
                (
                    d5Devis, ConfiguredPrintBlock.PrintContext.eDokumentTotal,
                    d_betragConverter,
                    out d_psNumBruttoBetrag, out d_psNumNettoBetrag
                );

            // h2 Totals + Details ::: Fill in automatically relevance for MD-DATA(h5) link details !!!!

            if (d5Devis.Konditionen != null)
            {
                // New lists on each call; they are handed to ExtractMainKondsData, which fills
                // them in place.
                d_kondDataList = new List<KondData>();
                d_linkDataList = new List<KondLinkDetail>();

                // A brutto condition entry is requested by d_writeKondvRGEntry, but it is dropped
                // when Total.vRG is null or exactly 0. Example: flag true and vRG = 0 gives
                // needBruttoKond false. Total is dereferenced only when the flag is true, because
                // the && short-circuits.
                bool needBruttoKond = this.d_writeKondvRGEntry;
                if
                    (
                        needBruttoKond == true
                        &&
                        (
                            d5Devis.Total.vRG == null
                            ||
                            (
                                d5Devis.Total.vRG != null
                                &&
                                d5Devis.Total.vRG.Value == 0
                            )
                        )
                    )
                {
                    needBruttoKond = false;
                }
                // Appends condition data and link details to the two lists. The resulting counts
                // determine how many rows BuildDocElements creates.
                ExtractMainKondsData
                    (
                        d5Devis, needBruttoKond,
                        d_betragConverter,
                        d_kondDataList, d_linkDataList
                    );
            }
        }


        /// <summary>
        /// Creates both tables and keeps references to their rows, but inserts nothing into the
        /// document; AppendPrint places them. The brutto-row flag here is d_writeKondBruttoEntry,
        /// which is separate from the d_writeKondvRGEntry flag used in SetData.
        /// </summary>
        public void BuildDocElements(Document aDoc)
        {
            // h4 + kopf BUILD ONLY
            bool bBruttoKondEntryPFlag = this.d_writeKondBruttoEntry;

            // A null condition list yields a count of 0 through ?. and ??, so the table is still
            // built with title, header, brutto and netto rows. AppendPrint reads the brutto and
            // netto rows without a null check.
            d_tabKonds = BuildTableKonditionen
                (
                    aDoc,
                    this.d_kondDataList?.Count ?? 0,
                    bBruttoKondEntryPFlag,
                    this.d_kondOpts.d_borderColor,
                    out d_rowKondsTitle, out d_rowColumnsHeader, out d_rowEntryBrutto,
                    out d_rowsEntryList, out d_rowEntryNetto
                );

            // The link table is always built, even with zero details, but AppendPrint inserts it
            // only when link data exists.
            d_tabLinkDetails = BuildTableKondLinkDetails
                (
                    aDoc,
                    this.d_linkDataList?.Count ?? 0,
                    this.d_kondOpts.d_borderColor,

                    out d_rowLinksColumnsHeader, out d_rowsLinkDetailsList
                );
        }

        /// <summary>
        /// Appends everything after the existing content of the last section's body, then fills the
        /// already-inserted rows. The rows are references into the inserted table, so filling after
        /// insertion still shows in the document.
        /// </summary>
        public void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
        {
            // h2 simuliere starte auf neue Seite
            Body lastSecBody = aDoc.Sections[aDoc.Sections.Count - 1].Body;

            // Empty 2 mm exact-height paragraph before the table. KeepWithNext keeps it on the
            // same page as the table's first row.
            Paragraph paraZwischenZeilenCareer = new Paragraph(aDoc);
            paraZwischenZeilenCareer.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            paraZwischenZeilenCareer.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(2);
            paraZwischenZeilenCareer.ParagraphFormat.KeepWithNext = true;
            Run rnLeerZeilenCareer = new Run(aDoc, "");
            paraZwischenZeilenCareer.ChildNodes.Add(rnLeerZeilenCareer);
            lastSecBody.ChildNodes.Add(paraZwischenZeilenCareer);

            // The table node built in BuildDocElements is moved into the body here; calling
            // AppendPrint twice would reuse the same node.
            lastSecBody.ChildNodes.Add(d_tabKonds);

            // 8 mm spacer after the conditions table, without KeepWithNext, so a page may break
            // after it.
            Paragraph paraZwischenZeilenTabVPEintr = new Paragraph(aDoc);
            paraZwischenZeilenTabVPEintr.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            paraZwischenZeilenTabVPEintr.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(8);
            lastSecBody.ChildNodes.Add(paraZwischenZeilenTabVPEintr);

            #region BUILD ROW DATA INTO THE TABLE

            //================= ROW 1h4 Title KONDITIONEN
            string strColsTitle = string.Format("{0}", this.d_kondOpts.d_sKondTableTitle);
            //------------------

            Cell cellTitle = this.d_rowKondsTitle.Cells[0]; //special 1 cell title row

            // The title row has a single cell. Its paragraph is kept with next so the title does
            // not stay alone at a page bottom.
            Paragraph paraTitleList = new Paragraph(aDoc);
            cellTitle.ChildNodes.Add(paraTitleList);
            paraTitleList.ParagraphFormat.KeepWithNext = true;

            // Title text comes from the configured d_sKondTableTitle; bold is set after the font
            // helper, which does not touch bold.
            Run runTitle = new Run(aDoc, strColsTitle);
            ApplyKondTitleFontNameAndSize(runTitle);

            runTitle.Font.Bold = true;
            paraTitleList.ChildNodes.Add(runTitle);

            //===
            if (this.d_kondsToTOC == true)
            {
                // The builder is moved onto the title run so the TC field lands at the title and
                // the TOC entry points to this table.
                aDocBld.MoveTo(runTitle);
                GenDocTOCGenerator.InsertTCFieldForKonditionenTable(aDocBld, this.d_kondsToTOCLevel, "KONDITIONEN");
            }

            //================= ROW 2h4
            #region row 2 costume header
            for (int i = 0; i < this.d_rowColumnsHeader.Cells.Count; i++)
            {
                // Writes the header labels for columns 0 to 10. Any further cells get an empty
                // left-aligned paragraph. Every header paragraph is kept with next so the header
                // stays with the first data row.
                Cell cell = this.d_rowColumnsHeader.Cells[i];

                Paragraph paraHeader = new Paragraph(aDoc);
                cell.ChildNodes.Add(paraHeader);
                paraHeader.ParagraphFormat.KeepWithNext = true;

                ParagraphAlignment pAlgn = ParagraphAlignment.Left;
                //-------------
                string strCls = null;
                // Column order here must match the value switch for the condition entry rows
                // below: column 6 is Basis, 7 is Ansatz, 9 is Kond-Betr, 10 is Betrag.
                switch (i)
                {
                    case 0:
                        strCls = "St"; pAlgn = ParagraphAlignment.Center;
                        break;
                    case 1:
                        strCls = "Be"; pAlgn = ParagraphAlignment.Center;
                        break;
                    case 2:
                        strCls = "Kond"; pAlgn = ParagraphAlignment.Center;
                        break;
                    case 3:
                        strCls = "Art"; pAlgn = ParagraphAlignment.Left;
                        break;

                    case 4:
                        strCls = "Bezeichnung"; pAlgn = ParagraphAlignment.Left;
                        break;
                    case 5:
                        strCls = "Frist"; pAlgn = ParagraphAlignment.Left;
                        break;

                    case 6:
                        strCls = "Basis"; pAlgn = ParagraphAlignment.Right;
                        break;
                    case 7:
                        strCls = "Ansatz"; pAlgn = ParagraphAlignment.Right;
                        break;
                    case 8:
                        strCls = "BA"; pAlgn = ParagraphAlignment.Center;
                        break;
                    case 9:
                        strCls = "Kond-Betr"; pAlgn = ParagraphAlignment.Right;
                        break;
                    case 10:
                        strCls = "Betrag"; pAlgn = ParagraphAlignment.Right;
                        break;

                    default:
                        strCls = null;
                        break;
                }//switch
                paraHeader.ParagraphFormat.Alignment = pAlgn;
                if (!string.IsNullOrEmpty(strCls))
                {
                    Run rh = new Run(aDoc, strCls);
                    ApplyKondColHeaderFontNameAndSize(rh);
                    paraHeader.ChildNodes.Add(rh);
                }
            }//for
            #endregion

            //================= ROW 3h4 MAIN BRUTTO
            #region row 3 costume MAIN brutto : writeKondBruttoEntry
            for (int i = 0; i < this.d_rowEntryBrutto.Cells.Count; i++)
            {
                // Only cell 1 (entry name) and cell 2 (brutto amount) get text; the other cells
                // get an empty paragraph. Every paragraph is kept with next, so this row stays
                // with the first condition row.
                Cell cell = this.d_rowEntryBrutto.Cells[i];

                Paragraph paraDataEntryBrutto = new Paragraph(aDoc);
                cell.ChildNodes.Add(paraDataEntryBrutto);
                paraDataEntryBrutto.ParagraphFormat.KeepWithNext = true;

                //===
                string strColValueBrutto = null;
                // Stays null when the amount spec is null, which leaves the run colour unchanged.
                bool? isHandlOmitSy = null;
                CellContext eCellCtxBrutto = CellContext.eNotSet;
                switch (i)
                {
                    case 0:
                        //leer
                        break;
                    case 1:
                        strColValueBrutto = this.d_kondOpts.d_sKondBruttoEntryName;
                        eCellCtxBrutto = CellContext.eText;
                        break;
                    case 2:
                        // The paragraph and cell are also passed to the string builder along with
                        // the brutto context and spec.
                        strColValueBrutto = BuildTotalBetragPrintString(paraDataEntryBrutto, cell, ConfiguredPrintBlock.PrintContext.eKonditionBrutto, this.d_psNumBruttoBetrag);
                        // The omit-symbol colour is used when the spec's main print type is
                        // ePrint04XXX.
                        if (this.d_psNumBruttoBetrag != null) { isHandlOmitSy = (this.d_psNumBruttoBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePrint04XXX); }
                        eCellCtxBrutto = CellContext.eNumBetrag;
                        break;
                    default:
                        break;
                }//switch

                //---
                paraDataEntryBrutto.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                // A null or empty value adds no run; for cell 2 it also skips the TOC field and
                // the mail-merge entry.
                if (!string.IsNullOrEmpty(strColValueBrutto))
                {
                    Run rdataBrutto = new Run(aDoc, strColValueBrutto);
                    ApplyKondEntryFontNameAndSize(ConfiguredPrintBlock.PrintContext.eKonditionBrutto, eCellCtxBrutto, rdataBrutto, isHandlOmitSy);
                    paraDataEntryBrutto.ChildNodes.Add(rdataBrutto);

                    //===
                    if (i == 2)
                    {
                        // The TC field is anchored on the brutto amount run, not on the label.
                        if (this.d_entryBruttoNettoToTOC == true)
                        {
                            aDocBld.MoveTo(rdataBrutto);
                            GenDocTOCGenerator.InsertTCFieldForBruttoNettoEntry(aDocBld, this.d_entryBruttoNettoToTOCLevel, "Devis Total BRUTTO");
                        }

                        //---
                        if (aParams.aDocPartsMgr != null)
                        {
                            // The printed brutto string is registered as the STotalBrutto
                            // mail-merge source.
                            aParams.aDocPartsMgr.AddMailMergeSourceObj(DocPartsManager.D5D4DocTplNames.STotalBrutto, strColValueBrutto, false);
                        }
                    }
                }
            }//for
            #endregion


            //================= ROW 4h4 entries for konditionen einsprude
            #region row x entries koditionen
            if (this.d_rowsEntryList != null && this.d_rowsEntryList.Count > 0)
            {
                // The index pairs each entry row with d_kondDataList at the same position. This
                // relies on BuildTableKonditionen having created exactly one row per condition.
                int iCount = -1;
                foreach (Row entryRoe in this.d_rowsEntryList)
                {
                    iCount++;


                    // Indexed access throws if there are more entry rows than condition data.
                    KondData sKontosdata = this.d_kondDataList[iCount];

                    //----
                    for (int i = 0; i < entryRoe.Cells.Count; i++)
                    {
                        Cell cell = entryRoe.Cells[i];

                        Paragraph paraDataEntry = new Paragraph(aDoc);
                        cell.ChildNodes.Add(paraDataEntry);

                        //---
                        ParagraphAlignment pAlgn = ParagraphAlignment.Left;
                        string strColValue = null;
                        bool? isHandlOmitSy = null;
                        CellContext eCellCtx = CellContext.eNotSet;
                        // Columns 0 to 2 and 8 are centred, and columns 3 to 7, 9 and 10 are
                        // left-aligned. Column 11 and beyond stay empty.
                        switch (i)
                        {
                            case 0:
                                strColValue = sKontosdata.d_sStufe; pAlgn = ParagraphAlignment.Center;
                                break;
                            case 1:
                                strColValue = sKontosdata.d_sBezug;  pAlgn = ParagraphAlignment.Center;
                                break;
                            case 2:
                                strColValue = sKontosdata.d_sID;  pAlgn = ParagraphAlignment.Center;
                                break;
                            case 3:
                                // Art is cut to its first two characters. Example: "ABCD" becomes
                                // "AB", while "AB" and "A" are kept as they are.
                                strColValue = sKontosdata.d_sArt;
                                //h2 Hack Option
                                if (!string.IsNullOrEmpty(strColValue)
                                    && strColValue.Length > 2
                                    )
                                {
                                    strColValue = strColValue.Substring(0, 2);
                                }
                                break;
                            case 4:
                                strColValue = sKontosdata.d_sName;
                                break;

                            case 5:
                                // Frist uses the omittable-text builder; its run is recoloured
                                // when the print type is ePrintOmitSymbols.
                                strColValue = BuildOmittableGenTextPrintString(paraDataEntry, cell, PrintContext.eKonditionRegular,  sKontosdata.d_psFrist);
                                if (sKontosdata.d_psFrist != null) { isHandlOmitSy = (sKontosdata.d_psFrist.d_ePrintT == PrintOmittableGenericTextSpec.PrintType.ePrintOmitSymbols); }
                                break;

                            case 6:
                                // Basis amount; as with every amount column, ePrint04XXX triggers
                                // the omit-symbol colour.
                                strColValue = BuildTotalBetragPrintString(paraDataEntry, cell, ConfiguredPrintBlock.PrintContext.eKonditionRegular, sKontosdata.d_psNumBasisBetrag);
                                if (sKontosdata.d_psNumBasisBetrag != null) { isHandlOmitSy = (sKontosdata.d_psNumBasisBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePrint04XXX); }
                                break;
                            case 7:
                                // Ansatz column, printed from d_psNumBetrag.
                                strColValue = BuildTotalBetragPrintString(paraDataEntry, cell, ConfiguredPrintBlock.PrintContext.eKonditionRegular, sKontosdata.d_psNumBetrag);
                                if (sKontosdata.d_psNumBetrag != null) { isHandlOmitSy = (sKontosdata.d_psNumBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePrint04XXX); }
                                break;

                            case 8:
                                strColValue = sKontosdata.d_sCalcType;   pAlgn = ParagraphAlignment.Center;
                                break;

                            case 9:
                                // Kond-Betr column, from the calculated condition amount.
                                strColValue = BuildTotalBetragPrintString(paraDataEntry, cell, ConfiguredPrintBlock.PrintContext.eKonditionRegular, sKontosdata.d_psNumKondCalcKondBetrag);
                                if (sKontosdata.d_psNumKondCalcKondBetrag != null) { isHandlOmitSy = (sKontosdata.d_psNumKondCalcKondBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePrint04XXX); }
                                break;
                            case 10:
                                // Betrag column, from the calculated netto amount. It is the only
                                // column marked eNumBetrag, so only it is printed at 10 pt in
                                // regular rows.
                                strColValue = BuildTotalBetragPrintString(paraDataEntry, cell, ConfiguredPrintBlock.PrintContext.eKonditionRegular, sKontosdata.d_psNumCalcNettoBetrag);
                                if (sKontosdata.d_psNumCalcNettoBetrag != null) { isHandlOmitSy = (sKontosdata.d_psNumCalcNettoBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePrint04XXX); }
                                //---
                                eCellCtx = CellContext.eNumBetrag;
                                break;
                            default:
                                break;
                        }//switch

                        //---
                        paraDataEntry.ParagraphFormat.Alignment = pAlgn;
                        if (!string.IsNullOrEmpty(strColValue))
                        {
                            Run rdata = new Run(aDoc, strColValue);
                            ApplyKondEntryFontNameAndSize(ConfiguredPrintBlock.PrintContext.eKonditionRegular, eCellCtx, rdata, isHandlOmitSy);
                            paraDataEntry.ChildNodes.Add(rdata);
                        }
                    }

                    //---
                    if (aParams.aDocPartsMgr != null)
                    {
                        // Each condition row is handed to the mail-merge source with its index,
                        // even when all its cells were empty.
                        aParams.aDocPartsMgr.AddMailMergeSourceKondsRowData(iCount, sKontosdata);
                    }
                }//for ALL Kond-Datas
            }//if data
            #endregion


            //================= ROW 5h4 MAIN NETTO
            #region row 5 costume MAIN netto : writeKondNettoEntry
            for (int i = 0; i < this.d_rowEntryNetto.Cells.Count; i++)
            {
                // Mirrors the brutto row with the netto name and amount, but without KeepWithNext,
                // so a page may break after the netto row.
                Cell cell = this.d_rowEntryNetto.Cells[i];

                Paragraph paraDataEntryNetto = new Paragraph(aDoc);
                cell.ChildNodes.Add(paraDataEntryNetto);

                //--
                string strColValueNetto = null;
                bool? isHandlOmitSy = null;
                CellContext eCellCtxNetto = CellContext.eNotSet;
                switch (i)
                {
                    case 0:
                        //leer
                        break;
                    case 1:
                        strColValueNetto = this.d_kondOpts.d_sKondNettoEntryName;
                        eCellCtxNetto = CellContext.eText;
                        break;
                    case 2:
                        // Netto amount with the netto context; the omit-symbol colour again
                        // depends on ePrint04XXX.
                        strColValueNetto = BuildTotalBetragPrintString(paraDataEntryNetto, cell, ConfiguredPrintBlock.PrintContext.eKonditionNetto, this.d_psNumNettoBetrag);
                        if (this.d_psNumNettoBetrag != null) { isHandlOmitSy = (this.d_psNumNettoBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.ePrint04XXX); }
                        eCellCtxNetto = CellContext.eNumBetrag;
                        break;
                    default:
                        break;
                }//switch
                //===
                paraDataEntryNetto.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                if (!string.IsNullOrEmpty(strColValueNetto))
                {
                    Run rdataNetto = new Run(aDoc, strColValueNetto);
                    ApplyKondEntryFontNameAndSize(ConfiguredPrintBlock.PrintContext.eKonditionNetto, eCellCtxNetto, rdataNetto, isHandlOmitSy);
                    paraDataEntryNetto.ChildNodes.Add(rdataNetto);

                    //===
                    if (i == 2)
                    {
                        // The TC field is placed on the netto amount run, and only when that
                        // amount printed a non-empty string.
                        if (this.d_entryBruttoNettoToTOC == true)
                        {
                            aDocBld.MoveTo(rdataNetto);
                            GenDocTOCGenerator.InsertTCFieldForBruttoNettoEntry(aDocBld, this.d_entryBruttoNettoToTOCLevel, "Devis Total NETTO");
                        }

                        //---
                        if (aParams.aDocPartsMgr != null)
                        {
                            // The printed netto string becomes the STotalNetto mail-merge source.
                            aParams.aDocPartsMgr.AddMailMergeSourceObj(DocPartsManager.D5D4DocTplNames.STotalNetto, strColValueNetto, false);
                        }
                    }
                }
            }//for
            #endregion

            //================= ROW 6h4 LINK TABLE
            //------------------------------------------
            if (this.d_linkDataList != null && this.d_linkDataList.Count > 0)
            {
                // The link table is inserted only when there are link details; otherwise the table
                // built earlier stays outside the document.
                AppendPrintLinkDetails(lastSecBody, aDoc, aDocBld);
            }

            #endregion
        }//method end


        /// <summary>
        /// Appends a 4 mm spacer kept with the link table, the link table itself, and an 8 mm
        /// closing spacer, then fills the header and detail rows in place.
        /// </summary>
        private void AppendPrintLinkDetails(Body lastSecBody, Document aDoc, DocumentBuilder aDocBld)
        {
            Paragraph paraZwischenZeilenTabKondLinks = new Paragraph(aDoc);
            paraZwischenZeilenTabKondLinks.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            paraZwischenZeilenTabKondLinks.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(4);
            paraZwischenZeilenTabKondLinks.ParagraphFormat.KeepWithNext = true;
            Run rnLeerZeilenTabKondLinks = new Run(aDoc, "");
            paraZwischenZeilenTabKondLinks.ChildNodes.Add(rnLeerZeilenTabKondLinks);
            lastSecBody.ChildNodes.Add(paraZwischenZeilenTabKondLinks);

            lastSecBody.ChildNodes.Add(d_tabLinkDetails);

            Paragraph paraZwischenZeilenEnde = new Paragraph(aDoc);
            paraZwischenZeilenEnde.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            paraZwischenZeilenEnde.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(8); 
            lastSecBody.ChildNodes.Add(paraZwischenZeilenEnde);


            #region FILL TABLE ROW DATA

            //================= ROW 1h4 LINK HEADER
            #region row 1 costume header
            for (int i = 0; i < this.d_rowLinksColumnsHeader.Cells.Count; i++)
            {
                // Writes nine header labels (columns 0 to 8) in the same 8 pt style as the
                // conditions header; further cells stay empty.
                Cell cell = this.d_rowLinksColumnsHeader.Cells[i];

                Paragraph paraHeader = new Paragraph(aDoc);
                cell.ChildNodes.Add(paraHeader);
                paraHeader.ParagraphFormat.KeepWithNext = true;

                ParagraphAlignment pAlgn = ParagraphAlignment.Left;
                //-------------
                string strCls = null;
                switch (i)
                {
                    case 0:
                        strCls = "Kond"; pAlgn = ParagraphAlignment.Center;
                        break;
                    case 1:
                        strCls = "Zuordnung"; pAlgn = ParagraphAlignment.Center;
                        break;
                    case 2:
                        strCls = "Kapitel"; pAlgn = ParagraphAlignment.Left;
                        break;

                    case 3:
                        strCls = "KA"; pAlgn = ParagraphAlignment.Left;
                        break;
                    case 4:
                        strCls = "OG/PSL"; pAlgn = ParagraphAlignment.Left;
                        break;
                    case 5:
                        strCls = "EG"; pAlgn = ParagraphAlignment.Left;
                        break;
                    case 6:
                        strCls = "TYP"; pAlgn = ParagraphAlignment.Left;
                        break;
                    case 7:
                        strCls = "VAR"; pAlgn = ParagraphAlignment.Left;
                        break;
                    case 8:
                        strCls = "VB"; pAlgn = ParagraphAlignment.Left;
                        break;

                    default:
                        strCls = null;
                        break;
                }//switch
                paraHeader.ParagraphFormat.Alignment = pAlgn;

                if (!string.IsNullOrEmpty(strCls))
                {
                    Run rh = new Run(aDoc, strCls);
                    ApplyKondColHeaderFontNameAndSize(rh);
                    paraHeader.ChildNodes.Add(rh);
                }
            }//for
            #endregion

            //================= ROW 2h4 LINK entries
            #region row x entries koditionen
            if (this.d_rowsLinkDetailsList != null && this.d_rowsLinkDetailsList.Count > 0)
            {
                // The index pairs each link row with d_linkDataList, as for the condition rows.
                int iCount = -1;
                foreach (Row entryRoe in this.d_rowsLinkDetailsList)
                {
                    iCount++;


                    KondLinkDetail sKondLinksData = this.d_linkDataList[iCount];

                    //---
                    #region row with DATA for link keond VP MA etc., completely different
                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eSpacerBeforeNextKond
                        ||
                        sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eSpacerBeforeNextLink
                        )
                    {
                        //==== only a blank twin row
                        double dbl4SpecialSpacerH = -1;
                        if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eSpacerBeforeNextKond)
                        {
                            dbl4SpecialSpacerH = 0.6;
                        }
                        else if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eSpacerBeforeNextLink)
                        {
                            dbl4SpecialSpacerH = 0.30;
                        }

                        // Both branches above set a positive height, so spacer rows are always
                        // resized here; the initial -1 marks the not-set case.
                        if (dbl4SpecialSpacerH > 0)
                        {
                            entryRoe.RowFormat.HeightRule = HeightRule.Exactly;
                            entryRoe.RowFormat.Height = ConvertUtil.MillimeterToPoint(dbl4SpecialSpacerH);
                            //--
                            System.Drawing.Color asColor = this.d_kondOpts.d_spacerEntryColor;
                            //==
                            for (int i = 0; i < entryRoe.Cells.Count; i++)
                            {
                                Cell cell = entryRoe.Cells[i];
                                cell.CellFormat.Shading.BackgroundPatternColor = asColor;
                            }
                        }//if height = > 0
                    }
                    #endregion
                    //-----
                    else
                    {
                        // Data rows show the condition ID and an assignment in columns 0 and 1.
                        // Column 2 is filled only for eChapNum entries, and columns 3 to 8 only
                        // for eMEGL entries, so a row carries either a chapter number or the MEGL
                        // fields, never both.
                        for (int i = 0; i < entryRoe.Cells.Count; i++)
                        {
                            Cell cell = entryRoe.Cells[i];

                            Paragraph paraDataEntry = new Paragraph(aDoc);
                            cell.ChildNodes.Add(paraDataEntry);

                            //---
                            ParagraphAlignment pAlgn = ParagraphAlignment.Left;
                            string strColValue = null;
                            switch (i)
                            {
                                case 0:
                                    strColValue = sKondLinksData.d_itsKondID; pAlgn = ParagraphAlignment.Center;
                                    break;
                                case 1:
                                    // Auto-added links show the literal "autom." instead of a link
                                    // ID.
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eAutoAdded)
                                    {
                                        strColValue = "autom.";
                                    }
                                    else
                                    {
                                        strColValue = sKondLinksData.d_sLinkID; 
                                    }
                                    pAlgn = ParagraphAlignment.Center;
                                    break;
                                case 2:
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eChapNum)
                                    {
                                        strColValue = sKondLinksData.d_data01ChapNum; 
                                    }
                                    break;
                                case 3:
                                    // The MEGL fields are read only for eMEGL usage, so
                                    // d_data02MEGL is never touched for other entries.
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eMEGL)
                                    {
                                        strColValue = sKondLinksData.d_data02MEGL.sKA;
                                    }
                                    break;
                                case 4:
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eMEGL)
                                    {
                                        strColValue = sKondLinksData.d_data02MEGL.sOGLPSL;
                                    }
                                    break;
                                case 5:
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eMEGL)
                                    {
                                        strColValue = sKondLinksData.d_data02MEGL.sEG;
                                    }
                                    break;
                                case 6:
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eMEGL)
                                    {
                                        strColValue = sKondLinksData.d_data02MEGL.sErTYP;
                                    }
                                    break;
                                case 7:
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eMEGL)
                                    {
                                        strColValue = sKondLinksData.d_data02MEGL.sVAR;
                                    }
                                    break;
                                case 8:
                                    if (sKondLinksData.d_eUsage == KondLinkDetail.eUsage.eMEGL)
                                    {
                                        strColValue = sKondLinksData.d_data02MEGL.sPreisVB;
                                    }
                                    break;

                                default:
                                    strColValue = null;
                                    break;
                            }//switch

                            //---
                            paraDataEntry.ParagraphFormat.Alignment = pAlgn;
                            if (!string.IsNullOrEmpty(strColValue))
                            {
                                Run rdata = new Run(aDoc, strColValue);
                                // Data cells use the header setter, which gives 8 pt in the
                                // configured font; unlike the conditions rows, they have no bold
                                // or omit-symbol colouring.
                                ApplyKondColHeaderFontNameAndSize(rdata); //SIC SAME Setter
                                paraDataEntry.ChildNodes.Add(rdata);
                            }
                        }
                    }//end links translate
                    //---
                }//for

            }//if data
            #endregion

            #endregion
        }
    }
}
