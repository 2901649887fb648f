/*
 * Builds the print blocks of a position document (devis or catalog) into one Aspose.Words
 * document, and draws the column header table above the positions. The constructor stores the
 * target document, measures the printable width of its first section, and writes the column
 * caption strings into static fields of the base factory. MakeGenericPosTableForHeader later reads
 * those captions. Each Build method creates a block, calls InitializeFrom with this factory, gives
 * it data where needed, and has it call BuildDocElements on the shared document, so blocks enter
 * the document in the order the caller requests them.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;
using System.Drawing;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Layout variant that measures the page print-area width once, at construction. All header
    /// cell widths are given in millimetres and converted to points, except the last cell, which
    /// takes whatever is left of that width.
    /// </summary>
    public class PosPrintBlockFactoryLayout01 : PosPrintBlockFactory
    {
        public PosPrintBlockFactoryLayout01(Document aDoc, eDocContent eDocContent)
        {
            d_aDoc = aDoc;
            d_eDocContent = eDocContent;
            // Only section 0 is read, so the document must have at least one section; its page
            // setup feeds CalcPrintArea on the next line.
            d_sec01PageSetup = d_aDoc.Sections[0].PageSetup;
            CalcPrintArea();

            // The caption strings are static on the base class, so every factory instance shares
            // them and the last factory constructed decides what any later header table shows. For
            // a content kind other than devis or catalog they keep their previous values.
            if( d_eDocContent == eDocContent.eDocIsDevis )
            {
                PosPrintBlockFactory.S_sT1LongVersCol00 = "POSITION";
                PosPrintBlockFactory.S_sT1LongVersCol01 = "TEXT / MENGENGLIEDERUNG";
                PosPrintBlockFactory.S_sT1LongVersCol04 = "ME";

                // Captions for the second, gray header row that MakeGenericPosTableForHeader adds
                // when measurement labels are requested.
                PosPrintBlockFactory.S_ASM_sT1LongVersCol00 = "ETAPPE/ZEILE";
                PosPrintBlockFactory.S_ASM_sT1LongVersCol01 = "BESCHREIBUNG / FORMEL";
                PosPrintBlockFactory.S_ASM_sT1LongVersCol04 = "";

                PosPrintBlockFactory.S_SHORT_COL0 = "KAPITEL";
                PosPrintBlockFactory.S_SHORT_COL1 = "TEXT / MENGENGLIEDERUNG";
                PosPrintBlockFactory.S_SHORT_COL2 = "BETRAG";
            }

            // The catalog sets S_SHORT_COL2Kat and S_SHORT_COL3Kat instead of S_SHORT_COL2,
            // because the short catalog header has four cells instead of three.
            if( d_eDocContent == PosPrintBlockFactory.eDocContent.eDocIsKatalog )
            {
                PosPrintBlockFactory.S_sT1LongVersCol00 = "POSITION";
                PosPrintBlockFactory.S_sT1LongVersCol01 = "TEXT";
                PosPrintBlockFactory.S_sT1LongVersCol04 = "ME";

                // Empty measurement captions produce header cells that hold a paragraph but no
                // text run.
                PosPrintBlockFactory.S_ASM_sT1LongVersCol00 = "";
                PosPrintBlockFactory.S_ASM_sT1LongVersCol01 = "";
                PosPrintBlockFactory.S_ASM_sT1LongVersCol04 = "";

                PosPrintBlockFactory.S_SHORT_COL0 = "POSITION";
                PosPrintBlockFactory.S_SHORT_COL1 = "TEXT";
                PosPrintBlockFactory.S_SHORT_COL2Kat = "ME";
                PosPrintBlockFactory.S_SHORT_COL3Kat = ""; // beim Katalog gibt es noch keinen Einheitspreis
            }//if( d_eDocContent == PosPrintBlockFactory.eDocContent.eDocIsKatalog )

        }//public PosPrintBlockFactoryLayout01( eDocContent eDocContent )

        /// <summary>
        /// The header block takes its settings from the arguments and from this factory, then
        /// writes its nodes into the shared document, so the block returned is already built.
        /// </summary>
        public override HeaderPrintBlock BuildHeaderPrintBlock(
            HeaderFooterPrintBlock.HdFtKind hdFtKind,
            KatalogPosition dPosKap,
            int iKap,
            string sHeaderIfPosIsNull,
            int iKapCount,
            HeaderFooterPrintBlock.DocHeaderData docData,
            TeilmengenFilterDescription fltDesc,
            TeilmengenUNDKapitelFilter fltDescTmgAndChap,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            HeaderPrintBlock hd = new HeaderPrintBlock();
            hd.InitializeFrom(this, hdFtKind, dPosKap, iKap, sHeaderIfPosIsNull, iKapCount, docData, fltDesc, fltDescTmgAndChap, config, pOpts);
            hd.BuildDocElements(d_aDoc);
            return hd;
        }//public HeaderPrintBlock BuildHeaderPrintBlock()


        /// <summary>
        /// Same create, initialize and build sequence as the header; the current section is
        /// additionally handed on to InitializeFrom.
        /// </summary>
        public override FooterPrintBlock BuildFooterPrintBlock(
            HeaderFooterPrintBlock.HdFtKind hdFtKind,
            KatalogPosition dPosKap,
            int iKap,
            int iKapCount,
            HeaderFooterPrintBlock.DocHeaderData docData,
            TeilmengenFilterDescription fltDesc,
            TeilmengenUNDKapitelFilter fltDescTmgAndChap,
            Section curSec,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            FooterPrintBlock ft = new FooterPrintBlock();
            ft.InitializeFrom(this, hdFtKind, dPosKap, iKap, iKapCount, docData, fltDesc, fltDescTmgAndChap, curSec, config, pOpts);
            ft.BuildDocElements(d_aDoc);
            return ft;
        }//public FooterPrintBlock BuildFooterPrintBlock()


        /// <summary>
        /// Returns null for the Abschnitt, Kapitel and Etappe levels, so the caller must handle a
        /// missing block for these; every other level gets a table block that is already written
        /// into the document.
        /// </summary>
        public override PosPrintBlock BuildPrintBlockFor(
            KatalogPosition dPos,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            PosPrintBlock zPPB = null;

            ePosLevel level = dPos.Posnum.Level();
            bool isLevelStandard = false;
            if( level == ePosLevel.Abschnitt ||
                level == ePosLevel.Kapitel ||
                level == ePosLevel.Etappe )
                isLevelStandard = true;
        
            if( isLevelStandard )
                return zPPB;

            //##	Tag91Start Doppelspaltiger Text in Reihe - für Überschriften und Reservfenster
            bool hasLangText;
            bool hasShortText; //... nicht relevant bei Etappen und Zeilen
            bool hasReservFenster; //... nicht relevant bei Etappen und Zeilen
            bool hasMEGL;
            bool hasTextString;
            // The out values report which texts the position carries; the return value says
            // whether the position itself permits double-width printing.
            bool d_printDoubledWidth =
                PrintToolBox03.DoubleWidthPrintingAllowed(dPos, out hasLangText, out hasShortText, out hasReservFenster, out hasMEGL, out hasTextString);

            // Reihe and Reservefenster positions get the long text cell variant further below.
            bool isCheckedByUserSetting = level == ePosLevel.Reihe || level == ePosLevel.Reservefenster;
            bool isHeader = hasLangText;
            // Reservefenster positions get four test lines instead of two.
            int numTestLines = 2;
            if( hasReservFenster )
                numTestLines = 4;
            // Double width needs both the user option and the position's own permission; for
            // example, option on but DoubleWidthPrintingAllowed false gives false.
            bool userSingleSwitch = !pOpts.d_printDoubledWidth ? false : d_printDoubledWidth;
            // Any long or short text forces the double-width table. For Ausmass and Ordnungszahl
            // positions without such texts, the combined user switch decides; all other levels go
            // to the CRB table.
            bool printDoubledWidth = hasLangText || hasShortText || ((level == ePosLevel.Ausmass || level == ePosLevel.Ordnungszahl) ? userSingleSwitch : false);

            bool printMEGL = false;
            // Catalog detection here uses the document type from the print options, not the
            // d_eDocContent stored by the constructor.
            bool isInCatalog = pOpts.ItsDokTypeInfo.ItsDokType == DokumentType.eKATALOG;
            // The quantity breakdown is never printed in a catalog. In a devis it is printed only
            // when the position has one and HasPosMEGL finds a filtered Teilmenge.
            if( isInCatalog )
                printMEGL = false;
            else if( hasMEGL )
                printMEGL = HasPosMEGL(dPos as DevisPosition);

            //##	Tag91Start


            if( printDoubledWidth )
            {
                dPos.Posnum.IsReservefenster();
                StandardTablePrintBlock t = new StandardTablePrintBlock(level);
                t.InitializeFrom(this, dPos, config, pOpts);
                t.d_srcLevel = level;
                // Positions with a long text are treated as headings: their number and text are
                // printed bold.
                t.d_posNumBold = isHeader;
                t.d_posTextBold = isHeader;
                t.NumTestLines = numTestLines;

                // The block's d_printDoubledWidth follows the combined user switch, not
                // printDoubledWidth, so a block that reached this branch through its texts can
                // still be laid out single width.
                t.d_printDoubledWidth = userSingleSwitch;
                // The extra millimetres for the long text cell come from four settings, chosen by
                // catalog versus devis and by double versus single width. The catalog single-width
                // value is a static of GenDocPrintInternalConfig; the others come from the config
                // instance.
                if( isInCatalog )
                {
                    if( userSingleSwitch )
                        t.d_posTextCellLongVersionAddMM = config.d_katalogPosDoubleWidthLongVersionAddMM;
                    else
                        t.d_posTextCellLongVersionAddMM = GenDocPrintInternalConfig.d_katalogPosSingleWidthLongVersionAddMM;
                }
                else
                {
                    if( userSingleSwitch )
                        t.d_posTextCellLongVersionAddMM = config.d_devisPosDoubleWidthLongVersionAddMM;
                    else
                        t.d_posTextCellLongVersionAddMM = config.d_devisPosSingleWidthLongVersionAddMM;
                }
                // The text cell of a double-width block is drawn without a bottom border.
                t.d_posTextCellFrameBottom = false;
                //##	Tag91Ende


                t.d_posTextCellLongVersion = isCheckedByUserSetting;

                // Text and flags must be set before BuildDocElements, because that call writes the
                // block into the document.
                t.SetMainText(dPos);
                t.BuildDocElements(d_aDoc);
                zPPB = t;
            }
            else
            {
                // Table for positions that do not print double width; the MEGL flag decided above
                // is handed to SetMainText.
                StandardTableWithCRBVarsPrintBlock t = new StandardTableWithCRBVarsPrintBlock(level);
                t.InitializeFrom(this, dPos, config, pOpts);
                t.NumTestLines = numTestLines;
                //wenn t.d_printDoubledWidth == false dann Vaiable Texstteil durch Klassenabfrage konfigurierbar §§§§§§§§§§§§§§
                t.SetMainText(dPos, printMEGL);
                t.BuildDocElements(d_aDoc);
                zPPB = t;
            }
            return zPPB;
        }//public PosPrintBlock BuildPrintBlockForPos()

        /// <summary>
        /// True only when the position has Teilmengen and at least one of them is filtered; a null
        /// list or a zero count gives false. The loop stops at the first filtered entry.
        /// </summary>
        private bool HasPosMEGL(DevisPosition dPos)
        {
            bool resultFalsch = false;
            if( dPos.Teilmengen == null )
                resultFalsch = false;
            else if( dPos.Teilmengen.CountTeilmengen == 0 )
                resultFalsch = false;
            else
            {
                resultFalsch = false;
                bool hasFiltered = false;
                for( int i = 0; i < dPos.Teilmengen.CountTeilmengen; i++ )
                {
                    ITeilmenge t = dPos.Teilmengen.GetTeilmenge(i);
                    if( t.IsFiltered )
                    {
                        hasFiltered = true;
                        break;
                    }
                }//for( int i = 0; i < dPos.Teilmengen.CountTeilmengen; i++ )
                resultFalsch = hasFiltered;
            }
            return resultFalsch;
        }



        /// <summary>
        /// Returns null when d5Devis is null. Otherwise the document total is built first. If the
        /// devis has totals, a conditions block is then built after it and linked through
        /// d_kondPrintBlock, so in the document the conditions follow the total.
        /// </summary>
        public override TotalPrintBlock BuildTotalPrintBlockFor(
            NPKDevis d5Devis,
            List<DevisPosition> dSubDetails,
            List<List<DevisPosition>> dSubSubDetails,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            TotalPrintBlock zTotalPB = null;
            if( d5Devis != null )
            {
                DocumentTotalPrintBlock zTotalDevisPB = new DocumentTotalPrintBlock();
                zTotalDevisPB.InitializeFrom(this, config, pOpts);
                zTotalDevisPB.SetData(d5Devis, dSubDetails, dSubSubDetails);
                zTotalDevisPB.BuildDocElements(d_aDoc);
                if( d5Devis.HasTotale )
                {
                    DocumentKonditionenPrintBlock zKondPB = new DocumentKonditionenPrintBlock();
                    zKondPB.InitializeFrom(this, config, pOpts);
                    zKondPB.SetData(d5Devis);
                    zKondPB.BuildDocElements(d_aDoc);
                    zTotalDevisPB.d_kondPrintBlock = zKondPB;
                }//if( d5Devis.HasTotale )
                zTotalPB = zTotalDevisPB;
            }//if( d5Devis != null )
            return zTotalPB;
        }


        /// <summary>
        /// Only Kapitel positions (chapter total) and Reservefenster positions
        /// (AbschnittTotalPrintBlock) get a total block; every other level returns null.
        /// dSubDetails is passed only to the chapter total.
        /// </summary>
        public override TotalPrintBlock BuildTotalPrintBlockFor(
            DevisPosition dPos,
            List<DevisPosition> dSubDetails,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            TotalPrintBlock zTotalPB = null;
            ePosLevel level = dPos.Posnum.Level();
            if( level == ePosLevel.Kapitel )
            {
                KapitelTotalPrintBlock zKapTotalPB = new KapitelTotalPrintBlock();
                zKapTotalPB.InitializeFrom(this, config, pOpts);
                zKapTotalPB.SetData(dPos, dSubDetails);
                zKapTotalPB.BuildDocElements(d_aDoc);
                zTotalPB = zKapTotalPB;
            }//if( level == ePosLevel.Kapitel )
            if( level == ePosLevel.Reservefenster )
            {
                AbschnittTotalPrintBlock zAbschTotalPB = new AbschnittTotalPrintBlock();
                zAbschTotalPB.InitializeFrom(this, config, pOpts);
                zAbschTotalPB.SetData(dPos);
                zAbschTotalPB.BuildDocElements(d_aDoc);
                zTotalPB = zAbschTotalPB;
            }//if( level == ePosLevel.Reservefenster )
            return zTotalPB;
        }//public TotalPrintBlock BuildTotalPrintBlockForPos()


        /// <summary>
        /// The three legend builders take no data of their own; each block gets what it needs from
        /// the config and options during InitializeFrom.
        /// </summary>
        public override MengenartLegendePrintBlock BuildPrintBlockForLegendeMengenrarten(
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            MengenartLegendePrintBlock zMengenartLegendePB = new MengenartLegendePrintBlock();
            zMengenartLegendePB.InitializeFrom(this, config, pOpts);
            zMengenartLegendePB.BuildDocElements(d_aDoc);
            return zMengenartLegendePB;
        }//public PosTotalPrintBlock BuildPrintBlockForLe... 


        public override PreisartLegendePrintBlock BuildPrintBlockForLegendePreisarten(
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            PreisartLegendePrintBlock zPreisartLegendePB = new PreisartLegendePrintBlock();
            zPreisartLegendePB.InitializeFrom(this, config, pOpts);
            zPreisartLegendePB.BuildDocElements(d_aDoc);
            return zPreisartLegendePB;
        }//public PosTotalPrintBlock BuildPrintBlockForLe... 

        public override MengeneinheitLegendePrintBlock BuildPrintBlockForLegendeMengeneinheiten(
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            MengeneinheitLegendePrintBlock zMengeneinheitLegendePB = new MengeneinheitLegendePrintBlock();
            zMengeneinheitLegendePB.InitializeFrom(this, config, pOpts);
            zMengeneinheitLegendePB.BuildDocElements(d_aDoc);
            return zMengeneinheitLegendePB;
        }//public MengeneinheitLegendePrintBlock BuildPrintBlockFoLegendeMengeneinheiten(     



        /// <summary>
        /// Same create, initialize, SetData and build order as the document total, with the devis
        /// supplying the stage data.
        /// </summary>
        public override DocumentAsmEtappenPrintBlock
            BuildPrintBlockForAusmassEtappenListe(
                NPKDevis d5Devis,
                GenDocPrintInternalConfig config,
                GenDocUserPrintOptions pOpts)
        {
            DocumentAsmEtappenPrintBlock zAsmEtappenDocPB = new DocumentAsmEtappenPrintBlock();
            zAsmEtappenDocPB.InitializeFrom(this, config, pOpts);
            zAsmEtappenDocPB.SetData(d5Devis);
            zAsmEtappenDocPB.BuildDocElements(d_aDoc);
            return zAsmEtappenDocPB;
        }//public PosPrintBlock BuildPrintBlockForLegende(       








        /// <summary>
        /// Stores the width between the left and right margins of section 0, in points. For
        /// example, a 595-point page with 56.7-point margins on each side gives 595 - 113.4 = 481.6
        /// points. MakeGenericPosTableForHeader sizes the last header cell from this value, so it
        /// must run before any header table is made.
        /// </summary>
        void CalcPrintArea()
        {
            //Page width is the whole paper width, but writeable area is texual area 
            //of the page (much smaller)  

            //Page setup properties provided in points
            //1 cm = 28.346 points
            double w;
            double m;
            w = d_sec01PageSetup.PageWidth;
            m = d_sec01PageSetup.LeftMargin + d_sec01PageSetup.RightMargin;
            d_pagePrintAreaWPnts = w - m;
            return;
        }//	void CalcPrintArea()



        /// <summary>
        /// Appends one or two header rows to theTab. Cells are added left to right with widths
        /// taken from DevisPosCellWs in millimetres. The last cell gets the rest of the stored
        /// print-area width, so each row spans exactly that width whatever the other columns add up
        /// to. Labels use sFontName at a fixed size of 8.
        /// </summary>
        public override void MakeGenericPosTableForHeader(
            PageSetup secPgSetup,
            Aspose.Words.Tables.Table theTab,
            string sFontName,
            double iFontSize,
            bool makeVersShort,
            bool isKatalog,
            bool addAusmassLables)
        {
            // Page width is the width of the paper, but writable area is textual area of the page (much smaller)
            double pageW = secPgSetup.PageWidth;
            double margins = secPgSetup.LeftMargin + secPgSetup.RightMargin;
            int headRowCount = 1;

            Row headRow;

            //==================================================================================
            //	Attention skipRowKn
            //==================================================================================
            int skipRowKn = -1;
            // With measurement labels a second row is planned, and skipRowKn marks it as row 1.
            // Without them skipRowKn stays -1 and matches no row.
            if( addAusmassLables )
            {
                headRowCount = 2;
                skipRowKn = 1;
            }//if( addAusmassLables ) 
            for( int kRow = 0; kRow < headRowCount; kRow++ )
            {
                bool doAddHead = true;
                // The short version never prints the measurement row, so with makeVersShort only
                // one row is added even when addAusmassLables is set.
                if( makeVersShort && kRow == skipRowKn )
                    doAddHead = false;

                if( doAddHead )
                {
                    headRow = new Row(d_aDoc);
                    theTab.Rows.Add(headRow);

                    Color fgCol = Color.Black;
                    Color fontColor = Color.Black;
                    double lblsSize = 8;
                    String headP0 = S_sT1LongVersCol00;
                    String headP1 = S_sT1LongVersCol01;
                    String headP4 = S_sT1LongVersCol04;
                    // Default text column width; the measurement row replaces it with text plus
                    // ART width.
                    double xLblsP1 = DevisPosCellWs.d_mmTEXTorMEGL;
                    bool isForAssemNumbers = false;
                    // The measurement row is drawn gray, uses the ASM captions, and widens the
                    // text column by the ART width, because the ART cell is left out of that row.
                    if( kRow == skipRowKn )
                    {
                        fgCol = Color.Gray;
                        fontColor = Color.Gray;
                        headP0 = S_ASM_sT1LongVersCol00;
                        headP1 = S_ASM_sT1LongVersCol01;
                        headP4 = S_ASM_sT1LongVersCol04;
                        xLblsP1 = DevisPosCellWs.d_mmTEXTorMEGL + DevisPosCellWs.d_mmART;
                        isForAssemNumbers = true;
                    }//if( kRow == skipRowKn )

                    // Short version: 4 cells for a catalog and 3 for a devis. Long version: 7
                    // cells (position, text, ART, quantity, unit, price, amount).
                    int headCellCount;
                    if( makeVersShort )
                    {
                        if( isKatalog )
                            headCellCount = 4;
                        else
                            headCellCount = 3;
                    }//if( makeVersShort )
                    else
                        headCellCount = 7;
                    double x = 0;
                    double xSum = 0;
                    for( int icAdd = 0; icAdd < headCellCount; icAdd++ )
                    {
                        // lasticAdd comes from the planned count, not from the cells actually
                        // added in the measurement row.
                        int lasticAdd = headCellCount - 1;
                        bool dontAddCol = false;
                        // In the measurement row the cell at index d_icART is not created at all.
                        if( isForAssemNumbers && (icAdd == DevisPosCellWs.d_icART) )
                            dontAddCol = true;

                        if( !dontAddCol )
                        {
                            Cell hCell = ATools.AddNewCell(d_aDoc, headRow);
                            BorderCollection bd = hCell.CellFormat.Borders;
                            // Cell borders are 0.25 mm single lines, gray in the measurement row
                            // and black otherwise.
                            bd.LineWidth = ConvertUtil.MillimeterToPoint(0.25);
                            bd.LineStyle = LineStyle.Single;
                            bd.Color = fgCol;
                            //#########################################################
                            double wcSetCW = 0;
                            String lblMainTxt = "";
                            ParagraphAlignment pa = new ParagraphAlignment();
                            if( makeVersShort )
                            {
                                switch( icAdd )
                                {
                                    case 0:
                                        wcSetCW = DevisPosCellWs.d_mmPOS;
                                        lblMainTxt = S_SHORT_COL0;
                                        break;
                                    case 1:
                                        if( isKatalog )
                                        {
                                            // The catalog short text cell spans the text, ART and
                                            // quantity columns, minus d_mmKatalogTEXTvsRAND_Shift,
                                            // plus 4 mm.
                                            wcSetCW = DevisPosCellWs.d_mmTEXTorMEGL + DevisPosCellWs.d_mmART +
                                                      DevisPosCellWs.d_mmMENGE - DevisPosCellWs.d_mmKatalogTEXTvsRAND_Shift;
                                            wcSetCW += 4; //d_mmKatalogTEXTvsRAND_Shift - bisschen weiter rechts als sonst 
                                        }
                                        else
                                            wcSetCW = DevisPosCellWs.d_mmTEXTorMEGL;
                                        lblMainTxt = S_SHORT_COL1;
                                        break;
                                    case 2:
                                        if( isKatalog )
                                        {
                                            wcSetCW = DevisPosCellWs.d_mmMEH;
                                            lblMainTxt = S_SHORT_COL2Kat;
                                            pa = ParagraphAlignment.Right;
                                        }
                                        else
                                        {
                                            // wcSetCW stays 0 here. Index 2 is the last of the
                                            // three devis cells, so its width comes from the
                                            // remaining print area instead.
                                            lblMainTxt = S_SHORT_COL2;
                                            pa = ParagraphAlignment.Right;
                                        }
                                        break;
                                    // Catalog case 3 is the last of four cells, so it likewise
                                    // gets the remaining width; its caption is the empty
                                    // unit-price label.
                                    case 3:
                                        if( isKatalog )
                                        {
                                            lblMainTxt = S_SHORT_COL3Kat;
                                            pa = ParagraphAlignment.Right;
                                        }
                                        break;
                                }//switch( icAdd )
                            }//if( makeVersShort )

                            else
                            {
                                switch( icAdd )
                                {
                                    case 0:
                                        wcSetCW = DevisPosCellWs.d_mmPOS;
                                        lblMainTxt = headP0;
                                        break;
                                    case 1:
                                        wcSetCW = xLblsP1;
                                        lblMainTxt = headP1;
                                        break;
                                    case 2:
                                        wcSetCW = DevisPosCellWs.d_mmART;
                                        lblMainTxt = "ART";
                                        break;
                                    case 3:
                                        wcSetCW = DevisPosCellWs.d_mmMENGE;
                                        lblMainTxt = "MENGE";
                                        pa = ParagraphAlignment.Right;
                                        break;
                                    case 4:
                                        wcSetCW = DevisPosCellWs.d_mmMEH;
                                        lblMainTxt = headP4;
                                        break;
                                    case 5:
                                        wcSetCW = DevisPosCellWs.d_mmPREIS;
                                        lblMainTxt = "PREIS";
                                        pa = ParagraphAlignment.Right;
                                        break;
                                    // BETRAG is the last of the seven cells, so it needs no fixed
                                    // width.
                                    case 6:
                                        lblMainTxt = "BETRAG";
                                        pa = ParagraphAlignment.Right;
                                        break;
                                }//switch( icAdd )
                            }//else - if( makeVersShort )
                            // Set cell width

                            if( icAdd != lasticAdd )
                                hCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(wcSetCW);
                            else
                                hCell.CellFormat.Width = d_pagePrintAreaWPnts - xSum;
                            // xSum adds up the point widths already placed; for example, with
                            // 481.6 points of print area and 400 points used, the last cell gets
                            // 81.6 points.
                            xSum = xSum + hCell.CellFormat.Width;

                            // Parameters below are actual defaults for Word 2007 generated tables, enable them to match these defaults.
                            hCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;

                            // We need to build paragraph with the text
                            Paragraph par = new Paragraph(d_aDoc);
                            // The paragraph is added even for an empty caption, so every header
                            // cell holds one paragraph.
                            hCell.ChildNodes.Add(par);

                            // The paragraph mark gets the label font and size, so empty cells are
                            // formatted like labelled ones.
                            par.ParagraphBreakFont.Name = sFontName;
                            par.ParagraphBreakFont.Size = lblsSize;
                            par.ParagraphFormat.Alignment = pa;

                            if( !String.IsNullOrEmpty(lblMainTxt) )
                            {
                                Run theTxtRun = new Run(d_aDoc, lblMainTxt);
                                theTxtRun.Font.Name = sFontName;
                                theTxtRun.Font.Size = 8;
                                theTxtRun.Font.Color = fontColor;
                                par.ChildNodes.Add(theTxtRun);
                            }//if( !String.IsNullOrEmpty(lblMainTxt) )
                            //#########################################################
                            x = x + wcSetCW;
                        }//if( !dontAddCol )
                    }//for( int icAdd = 0; icAdd < headCellCount; icAdd++ )
                }//if( doAddHead )
            }//for( int kRow = 0; kRow < headRowCount; kRow++ )
            // Padding is applied once, after all rows are in place.
            ATools.SetTablePadding(theTab, 0.5, 0.5);
        }//void MakeGenericHeader()


    }//class PosPrintBlockFactoryLayout01 : PosPrintBlockFactory

}//namespace PRIDALOR.ObroniaPrinting.DocPrint
