/*
 * Lays out one catalogue or tender position as a Word table with Aspose.Words. An outer one-row
 * table holds the formatted position number, the variation texts and, in catalogue mode, a unit
 * cell and a margin cell. A nested table inside it has one row per CRB variation. The calls must
 * run in order: SetMainText parses the position into d_printTxPos, the marker dictionaries and the
 * optional sub-blocks; BuildDocElements creates the empty tables from those counts; AppendPrint
 * attaches the tables to the last section and fills them. The sub-blocks for position files,
 * product details and quantity breakdown get this instance and follow the same build-then-append
 * order below the outer table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Aspose.Words;
using Aspose.Words.Tables;


using PRIDALOR.LANLAVIK;
using PRIDALOR.D5Constants;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALOR.LIB;
using PRIDALOR.ObroniaPrinting;
using PRIDALOR.ObroniaPrinting.DocPrint;




namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// StandardTableWithCRBVarsPrintBlock
    /// </summary>
    public class StandardTableWithCRBVarsPrintBlock : PosPrintBlock, IPrintableBlock
    {
        #region Class Members from /devis/spezpos
        #endregion

        #region Class Members for specific for StandardTableWithCRBVarsPrintBlock
        /// <summary>
        /// Outer table. Cell 0 of its first row takes the position number and the marker lines, and
        /// cell 1 hosts d_subTab. In catalogue mode cells 2 and 3 take the unit and the margin
        /// table.
        /// </summary>
        Table d_tab1;
        /// <summary>
        /// Nested table built with d_printTxPos.VarCount rows, so row r belongs to the r-th
        /// variation item. AppendPrint checks this match when variation numbers are printed.
        /// </summary>
        Table d_subTab;

        /// <summary>
        /// Position-files block. It stays null when its print option is off, when the position is
        /// not a DevisPosition, or when it collected no data.
        /// </summary>
        POSDateienPrintBlock d_printBlockPOSDAT;

        /// <summary>
        /// Product-detail block. It is null under the same three conditions as the position-files
        /// block.
        /// </summary>
        PRDDetailPrintBlock d_printBlockPRDDETAIL;

        /// <summary>
        /// Quantity-breakdown part. It is created only when SetMainText is told the position has
        /// one, and it is kept only if it yields data.
        /// </summary>
        MengengliederungPrintBlockPart d_printBlockPartMEGL;

        /// <summary>
        /// Index of the item numbered 0 in d_printTxPos, or -1 when there is none. FindParaAndCells
        /// lays out that row as a single text cell.
        /// </summary>
        int d_iRowIdxOfVar00 = -1;

        /// <summary>
        /// Holds variation numbers, not row indices: one entry for each run of equal numbers in
        /// item order.
        /// </summary>
        List<int> d_iRowIdxOfVarsList = new List<int>();
        #endregion
        

        #region Constructors and SetMainText
        /// <summary>
        /// this class handles the common properties for tables conatiaing the typical CRB variations:
        /// the 2+N Cell Layout
        /// see also: DirectATextOnlyPrintBlock 
        /// </summary>
        /// <param name="dPosLv"></param>
        public StandardTableWithCRBVarsPrintBlock(LANLAVIK.ePosLevel dPosLv)
        {
            // Source level of the position, stored in the inherited field.
            d_srcLevel = dPosLv;
            // Each block starts with its own empty line list.
            d_sPosLines = new System.Collections.Generic.List<PrintTextLine>();
        }
        //-----------------------------------------------------------------------------


        /// <summary>
        /// Configure the actual position text to be printed and stoe it in a DataMember
        /// </summary>
        /// <param name="dPos">LANLAVIK.KatalogPosition</param>
        public void SetMainText(KatalogPosition dPos, bool hasMEGL) //20200731
        {
            // OBRONIA Anforderung Ausgabe CRB Variationsnummer - TAB als zweites Zeichen
            ExtractPosNum(dPos);

            // CRB Variationsnummer geparst in Liste
            if (d_writeCRBVarNums)
            {
                // Empty list for the variation numbers, created only when they are to be printed.
                this.d_sCRBVarNumPosLines = new List<System.String>();
            }

            //  Variablen mit ECO-Markierungen vorbereiten
            ExtractEcoDevisMarkers(dPos); // parse out all Markers

            //  Variablen mit IS-99-Markierungen vorbereiten
            ExtractIsVar99Markers(dPos); // parse out all Markers

            // In Druckformat umwandeln OHNE Inhalt
            // der Variablen einzufügen
            ConvertToPrintTxPos(dPos);

            // Both index scans read d_printTxPos, so they must come after ConvertToPrintTxPos.
            FindAndSetIndexOfVar00();
            FindAndSetIndexOfVarsAll();


            //20200731
            DevisPosition devisPos = dPos as DevisPosition;


            // Sub-blocks are built only for DevisPosition inputs. An empty result is discarded, so
            // BuildDocElements and AppendPrint can skip it with a null test.
            if (devisPos != null && d_kontextDatenOpts.d_posDateienOpts.WantPrint)
            {
                d_printBlockPOSDAT = new POSDateienPrintBlock(this);
                d_printBlockPOSDAT.SetPosDateien(devisPos);

                // DataListCount of 0 means nothing to print for this position.
                if (d_printBlockPOSDAT.DataListCount == 0)
                {
                    d_printBlockPOSDAT = null;
                }
            }



            // Built under the same pattern as the position-files block, but governed by its own
            // print option.
            if (devisPos != null && d_kontextDatenOpts.d_prdDetailOpts.WantPrint)
            {
                d_printBlockPRDDETAIL = new PRDDetailPrintBlock(this);
                d_printBlockPRDDETAIL.SetPrdDetails(devisPos);

                if (d_printBlockPRDDETAIL.DataListCount == 0)
                {
                    d_printBlockPRDDETAIL = null;
                }
            }



            // The hasMEGL argument from the caller decides this block; there is no print option
            // here.
            if (hasMEGL && devisPos != null)
            {
                d_printBlockPartMEGL = new MengengliederungPrintBlockPart(this);
                d_printBlockPartMEGL.SetMengenText(devisPos);

                if (d_printBlockPartMEGL.DataListCount == 0)
                {
                    d_printBlockPartMEGL = null;
                }
            }




            // Abschnitt: Rand-Druck-Block nach Durchfuerung der Variablenzuordnung für den Positionstext(rückwärtig wg. Höhe) auch die Dateninhalte zuordnen
            if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKATALOG &&
                d_randPrintBlock != null)
            {
                // The margin block gets its data only for catalogue documents, after the text
                // variables have been assigned.
                d_randPrintBlock.SetData(dPos);
            }


        }


        /// <summary>
        /// Scans every item and keeps the last index whose variation number is 0. For example,
        /// numbers 0,1,2 give 0, while numbers 1,2 leave -1.
        /// </summary>
        private void FindAndSetIndexOfVar00() //20200719
        {
            // Reset first, so a position without a 0 item does not keep an earlier index.
            d_iRowIdxOfVar00 = -1;

            for (int v = 0; v < d_printTxPos.VarCount; v++)
            {
                PrintTxPosItem item = d_printTxPos.GetPosItemByIndex(v);

                if (item.d_iVarNum == 0)
                {
                    d_iRowIdxOfVar00 = v;
                }
            }
                
        }



        /// <summary>
        /// Appends each variation number that differs from the one before it: items 0,1,1,2 add
        /// 0,1,2. A number that repeats after a different one is added again, and the list is not
        /// cleared between calls.
        /// </summary>
        private void FindAndSetIndexOfVarsAll() //20200719
        {
            // Starts at -1, so the first item's number is added unless it is itself -1.
            int iVarLast = -1;

            for (int v = d_printTxPos.VarCount, i = 0; i < v; i++)
            {
                PrintTxPosItem item = d_printTxPos.GetPosItemByIndex(i);

                if (item.d_iVarNum != iVarLast)
                {
                    iVarLast = item.d_iVarNum;
                    d_iRowIdxOfVarsList.Add(iVarLast);
                }
            }

        }


        //-------------------------------------------------------------------

        protected override void ExtractPosNum(KatalogPosition dPos)
        {
            // Builds d_sPosNum, the text of the number cell, from the position number and the ECO
            // and variation-99 state of the first variation.
            String sEcoDE = "";
            String sEcoInternational = "";

            sEcoDE = ExtractFirstEcoMarkerOfPosition(dPos, out sEcoInternational);
            // An empty or null German marker counts as no ECO marker.
            bool hasEco = !String.IsNullOrEmpty(sEcoDE);

            bool isVar99 = IsFirstPosVar99(dPos);
            String sPosNum = dPos.Posnum.ToString(LANLAVIK.eToStringFormat.ePretty);

            // The formatter combines the pretty position number with the reserve-window,
            // special-position, ECO and variation-99 flags into the tab-separated string that
            // AppendPrint puts in cell 0.
            d_sPosNum = DartusToolBox02.PosNumPrintFormatter.FormatUsingTabStop(sPosNum, dPos.Posnum.IsReservefenster(), dPos.Postext.IsSpezialposition, hasEco, sEcoDE, isVar99);
        }




        /// <summary>
        /// Fills d_sCRBVarNumEcoMarkers, keyed by variation number, only when the position has
        /// context data. Otherwise the field keeps whatever it held, and AppendPrint treats a null
        /// dictionary as no ECO markers.
        /// </summary>
        private void ExtractEcoDevisMarkers(KatalogPosition dPos) //20200211
        {
            if (dPos.Kontextdaten != null)
            {
                this.d_sCRBVarNumEcoMarkers = new Dictionary<System.Int32, System.String>();


                List<EcoDevisStruct> eco_markers_list = new List<EcoDevisStruct>();

                ExtractEcoMarkersAllOfPosition(dPos, ref eco_markers_list);

                foreach (EcoDevisStruct eco in eco_markers_list)
                {
                    // Dictionary.Add throws ArgumentException if two markers carry the same
                    // variation number.
                    d_sCRBVarNumEcoMarkers.Add(eco.d_iCRBVarNum, eco.d_sEcoMarker);
                }
            }
        }



        private void ExtractIsVar99Markers(KatalogPosition dPos) //20200221
        {
            // Replaces the variation-99 dictionary with a new one before the base helper fills it
            // by reference. AppendPrint removes entries as it prints them.
            this.d_sCRBVarNumIs99Markers = new Dictionary<System.Int32, System.String>();
            ExtractIsVar99AllOfPositions(dPos, ref d_sCRBVarNumIs99Markers);
        }
        #endregion

        #region BuildDocElements
        /// <summary>
        /// Creates the empty table structure. It must run after SetMainText, because the row count,
        /// the var-00 row and the long-version flag all come from d_printTxPos.
        /// </summary>
        public void BuildDocElements(Document aDoc)
        {
            // Long version when the text has more lines than the keep-together limit. Both table
            // builders receive this flag.
            bool bLongVersion = (d_printTxPos.TotalLineCount > d_maxPosTextLinesKeepTogether);

            // Aufbau des Tabelle1 mit den Cellen für Pos und VarText 
            // des Positionstextes
            double outCellPosBreite_MM = 0.0;
            double outCellVarBreite_MM = 0.0;
            double dCellAllBreite_MM = 0.0;
            double dCellRandBreite_MM = 0.0;


            // Catalogue layout. The configured margin width is passed in, and the builder's out
            // parameter then overwrites dCellRandBreite_MM with the width it actually used.
            if (d_isKatalog)
            {
                dCellRandBreite_MM = GenDocPrintInternalConfig.d_katalogPosSingleWidthLongVersionAddMM;
                // Tabelle 1 beginnt außen bis dCellRandBreite_MM = GenDocPrintInternalConfig.d_posSingleWidth now:66,5mm
                // (20200304) [myStandPath]/x4_katalogCRB/vars/var1060/c_44.06.03.0010.004.doc
                // geht nicht auf 66.5mm sonder endet bei (20200304) 51.6mm, d.h. dDiff = 14.9 mm
                // (20200325) Neue Druckkonfigurationswerte wie [myStandDevPath]/x4_katalogCRB/vars/var1060/c_44.06.03.0010.004.doc
                // geht gut auf : 58.5mm. d.h keine zusätzliche Randbreite mehr notwendig
                //  GenDocPrintInternalConfig.d_katalogPosSingleWidthLongVersionAddMM = 0.0

                d_tab1 = BuildKatalogStandardPosTable1Row3Cells(aDoc, false, false, false, dCellRandBreite_MM, bLongVersion,
                                                                out outCellPosBreite_MM,
                                                                out outCellVarBreite_MM,
                                                                out dCellAllBreite_MM,
                                                                out dCellRandBreite_MM);
            }
            else
            {
                // Tender layout: a two-cell row with no margin cell.
                dCellRandBreite_MM = 0.0;
                d_tab1 = BuildDevisStandardPosTable1Row2Cells(aDoc, false, false, false, dCellRandBreite_MM, bLongVersion,
                                                                out outCellPosBreite_MM,
                                                                out outCellVarBreite_MM);
            }





            // Subtable ( kann auch nur eine Zeile haben )
            // die erste Spalte erhält die Nummerierung, die zweite Spalte den Text
            // es wird immer eine zusammenhängende Tabelle aufgebaut, auch wenn man eigentlich zwei Tabellen braucht
            bool formatWithCRBVarNum = (!d_writeCRBVarNums); // !Fehlerkorrektur_seit20141202
            // Left offset of the variation table inside the text cell. It shrinks from 6.0 to 0.5
            // mm when markers are printed before the text. Note that the builders below receive
            // the negated d_writeCRBVarNums flag as formatWithCRBVarNum.
            double vtPosTablePosition_MM = 6.0;

            if (d_prependMarkers)
            {
                //wenn Marker vorweg nur kleinen Rand rechts lassen
                vtPosTablePosition_MM = 0.5;
            }

            
            if (d_isKatalog)
            {
                double varTabPost = 6.0;
                // Text width is what remains after the fixed 6.0 mm column, the offset and a 6.0
                // mm trailing gap. For example, a 100 mm cell gives 100 − 6 − 6 − 6 = 82 mm, or
                // 87.5 mm with prepended markers.
                double varTabWidth = outCellVarBreite_MM - 6.0 - vtPosTablePosition_MM - varTabPost;

                d_subTab = BuildVarTableWithNRow3or4Cells(aDoc, d_printTxPos.VarCount, formatWithCRBVarNum, 6.0, vtPosTablePosition_MM, varTabWidth, varTabPost, d_iRowIdxOfVar00, bLongVersion);
            }
            else
            {
                double varTabPost = 0.0;
                // The tender layout has no trailing gap, so a 100 mm cell gives 88 mm, or 93.5 mm
                // with prepended markers.
                double varTabWidth = outCellVarBreite_MM - 6.0 - vtPosTablePosition_MM - varTabPost;
                
                d_subTab = BuildVarTableWithNRow3or4Cells(aDoc, d_printTxPos.VarCount, formatWithCRBVarNum, 6.0, vtPosTablePosition_MM, varTabWidth, varTabPost, d_iRowIdxOfVar00, bLongVersion);
            }

            

            // 0.5 padding on both sides of the nested table.
            ATools.SetTablePadding(this.d_subTab, 0.5, 0.5); // 20200717: hier muss der "erste" margin von links nicht so groß sein, soll konform mit zweitem VarTable sein


            // The nested table goes into cell 1 of the outer row. Later steps reach the
            // per-variation cells through d_subTab, not through this cell.
            Cell cellVar = d_tab1.Rows[0].Cells[1];
            cellVar.Tables.Add(d_subTab);


            //20200728
            if (d_printBlockPOSDAT != null)
            {
                // Sub-blocks build their own elements here and are appended later in the same
                // order.
                d_printBlockPOSDAT.BuildDocElements(aDoc);
            }

            //20200807
            if (d_printBlockPRDDETAIL != null)
            {
                d_printBlockPRDDETAIL.BuildDocElements(aDoc);
            }

            //20200731
            if (d_printBlockPartMEGL != null)
            {
                d_printBlockPartMEGL.BuildDocElements(aDoc);
            }


            // Abschnitt: Rand-Druck-Block - Tabelle 1 vor Text
            if (d_randPrintBlock != null)
            {
                // The margin block builds its table now; AppendPrint later nests that table in
                // cell 3.
                d_randPrintBlock.BuildDocElements(aDoc);
            }
        }
        #endregion

        #region AppendPrint
        /// <summary>
        /// Attaches and fills the tables built by BuildDocElements; called without that step first,
        /// d_tab1 is null. The outer table goes to the body of the document's last section. The
        /// sub-block outputs and a spacer paragraph follow it.
        /// </summary>
        public void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
        {
            Section wSection = aDoc.Sections[aDoc.Sections.Count - 1];
            Body body = wSection.Body;

            body.ChildNodes.Add(d_tab1);
            Cell cellPosNum = d_tab1.Rows[0].Cells[0];

            Cell cellMengenEinheit = null; //20200717
            Cell cellRandPrintBlock = null;
            if (d_isKatalog)
            {
                // The unit cell is used only when the unit text is not blank. Its padding is
                // removed so the unit fills the narrow cell.
                if (d_sPosMengenEinheit.Trim().Length != 0)
                {
                    cellMengenEinheit = d_tab1.Rows[0].Cells[2];
                    cellMengenEinheit.CellFormat.LeftPadding = 0.0;
                    cellMengenEinheit.CellFormat.RightPadding = 0.0;
                }

                // The margin cell is index 3, with 1.0 padding on each side. It is looked up only
                // in catalogue mode.
                if (d_randPrintBlock != null)
                {
                    cellRandPrintBlock = d_tab1.Rows[0].Cells[3];
                    cellRandPrintBlock.CellFormat.LeftPadding = 1.0;
                    cellRandPrintBlock.CellFormat.RightPadding = 1.0;
                }
            }
            /////////////////////////////////////////////////////////////////////
            Paragraph paraPosNum = new Paragraph(aDoc);
            cellPosNum.ChildNodes.Add(paraPosNum);

            /////////////////////////////////////////////////////////////////////
            Paragraph paraMengenEinheit = null; //20200717
            if (cellMengenEinheit != null) 
            {
                paraMengenEinheit = new Paragraph(aDoc);
                cellMengenEinheit.ChildNodes.Add(paraMengenEinheit);
            }
            /////////////////////////////////////////////////////////////////////

            paraPosNum.ParagraphFormat.TabStops.Add(new TabStop(d_posNumTabStopDistPnts, TabAlignment.Left, TabLeader.None));

            // Position number string from ExtractPosNum. Its tab aligns to the stop just added to
            // the paragraph.
            Run runPosNum = new Run(aDoc, d_sPosNum);
            ApplyFontNameAndSize(runPosNum, false);

            // Times New Roman 9pt fett = für den OZ-Nummerierungsblock aus dem Katalog Version 1
            // bzw im neuen Katalog Version 2: auch die Ecomarkierung wird in dieser Formatierung gedruckt

            paraPosNum.ChildNodes.Add(runPosNum);


            /////////////////////////////////////////////////////////////////////
            // sofern im WPF-GUI fuer den Positionsausdruck die Checkbox ECO-Kennzeichen ausgewaehlt wurde
            // trage den ECO-Text des Positionstextes (aus dem Positionstext extrahiert) in den Ausdruck von Devis ein 
            if (d_sCRBVarNumEcoMarkers != null || d_sCRBVarNumIs99Markers != null)
            {
                // The marker column is written when at least one marker dictionary exists.
                int iVarCount = d_printTxPos.VarCount; //< Anzahl der CRB-Variationen
                // With zero or one variation, no marker lines are printed.
                bool bOnlyVar00 = (iVarCount == 0) || (iVarCount == 1); //< nur eine Variation von CRB gelesen?

                bool bIsSpecialCase0V1 = false;
                PrintTxPosItem vItem1 = d_printTxPos.GetPosItemByIndex(0);

                if (d_sCRBVarNumIs99Markers != null)
                {
                    // Variation-99 special case: the first item's number has an is99 entry. In
                    // that case the whole marker column below the number is skipped.
                    bIsSpecialCase0V1 = d_sCRBVarNumIs99Markers.ContainsKey(vItem1.d_iVarNum); //< liegt ein IS 99-Spezial-Fall vor
                }

                // wenn mehr als eine VarNum bzw CRB-Variation in einer Position vorliegt
                // und Eco-Marker in der Position sind - dann den Eco-Text erstmalig drucken
                //  TEST-Möglichkeit - testPosition 44.83.0055.0026.008 
                //  mit den Varietäten 001, 002 und 003
                if (bOnlyVar00 == false && bIsSpecialCase0V1 == false)
                {
                    string sLB_BeginLine = "";
                    string sLB_EndLine = "";

                    bool bSpecLB = false; //< im zweiten 2+n-Table Lückenfüllmodell 
                    // bSpecLB is fixed false, so the begin and end texts stay empty and lines
                    // without a marker print as blank lines.
                    if (bSpecLB)
                    {

                        sLB_BeginLine = "x1";
                        sLB_EndLine = "xN";
                    }

                    // Index of the last variation. Its last line gets no break, so the number
                    // column ends together with the text.
                    int iVarLastIdx = d_printTxPos.VarCount - 1;

                    // Parsing der Eco-Marker
                    // Nehme die Vars aus der hierfuer extra erzeugten Liste "CRBVarNumEcoMarkers" heraus, 
                    // die die ursprünglich aus var1061 extrahierte Eco-Marker-Liste reduzieren.  
                    for (int v = 0; v < iVarCount; v++)
                    {
                        PrintTxPosItem item = d_printTxPos.GetPosItemByIndex(v);
                        int varTLC = item.TotalLineCount();

                        //20200430: var EcoMarker 
                        bool bEcoMarkerExist = false;
                        if (d_sCRBVarNumEcoMarkers != null)
                        {
                            bEcoMarkerExist = d_sCRBVarNumEcoMarkers.ContainsKey(item.d_iVarNum);
                        }

                        //20200430: var Is99Marker 
                        bool bIs99MarkerExist = false;

                        if (d_sCRBVarNumIs99Markers != null)
                        {
                            bIs99MarkerExist = d_sCRBVarNumIs99Markers.ContainsKey(item.d_iVarNum); 
                        }




                        string s1 = "";
                        if (v == 0)
                        {
                            // The first variation gets a single line break under the position
                            // number instead of a marker.
                            AddLineBreakRuns(1, paraPosNum, this.d_sFontName, d_fontSize);    //20131231  eine Leerzeile (vormals zwei) am Anfang der footnote 
                        }
                        else
                        {

                            // notwendig, damit der Zeilenindex (si) stimmt
                            if (! bEcoMarkerExist && ! bIs99MarkerExist)
                            {
                                // No marker: an empty run still marks the line where this
                                // variation starts.
                                s1 = sLB_BeginLine;
                            }
                            else
                            {
                                if (bEcoMarkerExist)
                                {
                                    string sEco = d_sCRBVarNumEcoMarkers[item.d_iVarNum];
                                    s1 = sEco;


                                    d_sCRBVarNumEcoMarkers.Remove(item.d_iVarNum);
                                }

                                // If both markers exist, the is99 text overwrites the ECO text.
                                // Both entries are removed, so a later item with the same number
                                // prints an empty run there.
                                if (bIs99MarkerExist)
                                {
                                    string sIs99 = d_sCRBVarNumIs99Markers[item.d_iVarNum];
                                    s1 = sIs99;


                                    d_sCRBVarNumIs99Markers.Remove(item.d_iVarNum);
                                }
                            }

                            Run run1 = new Run(aDoc, s1);
                            ApplyFontNameAndSize(run1, false);
                            // These runs go into the number paragraph, so they appear in the
                            // number column and not in the nested table.
                            paraPosNum.ChildNodes.Add(run1); //20200713: run1 werden im paraPosNum untergebracht (damit in den tabNum Spalte)

                            //20131231 eine Zeile Abstand statt zwei
                            if (v != iVarLastIdx) 
                                AddLineBreakRuns(1, paraPosNum, this.d_sFontName, d_fontSize);
                        }

                        //20200719: Variante LineMarker w7
                        int iF1 = varTLC - 1;
                        // Pads the remaining varTLC − 1 lines of the variation with empty runs.
                        // Three variations with 2, 3 and 1 lines give: a break and 1 pad; a
                        // marker, a break and 2 pads; then a marker with no pad.
                        int iS1 = varTLC - 1;
                        for (int fi = 0; fi < iF1; fi++)
                        {

                            string sLB_w0 = sLB_EndLine;

                            Run run2 = new Run(aDoc, sLB_w0);
                            ApplyFontNameAndSize(run2, false);
                            paraPosNum.ChildNodes.Add(run2);

                            // fi stays below iS1 in this loop, so each padding run is followed by
                            // a break.
                            if (v != iVarLastIdx || fi != iS1) //20131231 schluss mit doppelzeilig
                                AddLineBreakRuns(1, paraPosNum, this.d_sFontName, d_fontSize);

                        }
                    }
                }
            }
            /////////////////////////////////////////////////////////////////////

            // zwischenspeichern des Runs zur Einstellung der VAriablenspitzen erfolgt unten:
            //    in AppendPrintSingleW
            // vorher erfolgt nur die Anzeige des CrbVarNums und der Eco-Marker bzw Is99-Varieties
            this.d_devisPosRunObj = runPosNum;


            /////////////////////////////////////////////////////////////////////

            if (d_writeCRBVarNums &&
                d_subTab.Rows.Count != d_printTxPos.VarCount)
            {
                // When numbers are printed, rows and variations must agree, because
                // FindParaAndCells indexes d_subTab.Rows by variation index. A mismatch throws
                // System.Exception with both counts and the position number.
                String sErr1 = String.Format("AppendPrint: Unexpected Setup Error. Row Count {0} differs from Variable Count {1} [PosNum = {2}]",
                                              d_subTab.Rows.Count,
                                              d_printTxPos.VarCount,
                                              d_sPosNum);


                throw new Exception(sErr1); //Das dürfte eigentlich nicht mehr passieren
            }



            // Fills the nested table cells row by row.
            AppendPrintSingleW(aDoc);


            // Sub-block outputs go into the body after the outer table, in the order position
            // files, product details, quantity breakdown.
            if (d_printBlockPOSDAT != null)
            {
                d_printBlockPOSDAT.AppendPrint(body, aDoc, aDocBld);
            }

            if (d_printBlockPRDDETAIL != null)
            {
                d_printBlockPRDDETAIL.AppendPrint(body, aDoc, aDocBld);
            }

            if (d_printBlockPartMEGL != null)
            {
                d_printBlockPartMEGL.AppendPrint(body, aDoc, aDocBld);
            }


            if (paraMengenEinheit != null)
            {
                // The unit run gets the eMengenEinheit format context on top of the base font.
                Run runPosEinheit = new Run(aDoc, this.d_sPosMengenEinheit);
                ApplyFontNameAndSize(runPosEinheit, false);
                ApplyPrintFormat(runPosEinheit, true, PosTextContext.eMengenEinheit);
                paraMengenEinheit.ChildNodes.Add(runPosEinheit);


            }


            if (d_randPrintBlock != null)
            {
                // Insertion is switched off before the margin block's AppendPrint, and its table
                // is nested in cell 3 instead. cellRandPrintBlock is set only in catalogue mode.
                d_randPrintBlock.SetDoInsert(false);
                d_randPrintBlock.AppendPrint(aDoc, aDocBld, aParams);

                Table randTable = d_randPrintBlock.GetRandTable();

                cellRandPrintBlock.AppendChild(randTable);
            }

            //wohl noetig am Ende fuer die describer
            Paragraph paraLast = new Paragraph(aDoc);
            double vSize = this.d_fontSize;
            // Spacer height is 20 % of the font size, so a 9 pt font gives 1.8 pt.
            double ptSpace = vSize * 0.2;
            ATools.FormatAsDistanceHolderEmptyParagraph(ref paraLast, ptSpace, false);
            body.ChildNodes.Add(paraLast);
        }
        #endregion


        /// <summary>
        /// Fills each nested row. For each item, FindParaAndCells first adds fresh paragraphs to
        /// the row's cells. The item's lines are then written from iFirstTextLineNummer through
        /// TotalLineCount inclusive, separated by line-break runs, with no break after the last
        /// line.
        /// </summary>
        private void AppendPrintSingleW(Document aDoc) //20200703
        {
            Paragraph paraForText = null; //< Abschnitt mit Variationstext
            Cell cellForText = null; //< Zelle für den Variationstext

            for (int r = 0; r < d_printTxPos.VarCount; r++)
            {
                PrintTxPosItem item = d_printTxPos.GetPosItemByIndex(r);

                Paragraph paraForVarNum;
                Cell subCellForMarker;
                Cell cellForChoiceVarMarker;

                
                // The out values are replaced on every row. paraForText can change within a row
                // when a new paragraph starts.
                FindParaAndCells(aDoc, r, out paraForText, out cellForText, out paraForVarNum, out subCellForMarker, out cellForChoiceVarMarker);
                





                // Fixed-text items: all parts of a line are joined into a single run.
                if (item is PrintTxPosItemAllFixText)
                {
                    PrintTxPosItemAllFixText item1 = (PrintTxPosItemAllFixText)item;

                    // The variation number is printed only when numbers are enabled and the row
                    // has a number paragraph; the var-00 row has none.
                    if (d_writeCRBVarNums && paraForVarNum != null)
                    {
                        Run runv = new Run(aDoc, DartusToolBox02.IntToDartusVarNummer(item.d_iVarNum));
                        ApplyFontNameAndSize(runv, false);
                        paraForVarNum.ChildNodes.Add(runv);
                    }


                    int lineMx = item1.TotalLineCount();
                    int beginPrtLine = PrintDevisPosKonverter.iFirstTextLineNummer;



                    for (int li = beginPrtLine; li <= item1.TotalLineCount(); li++)
                    {
                        PrintTxPosLineItem line = item1.GetLine(li);

                        string sFullLine = "";
                        
                        for (int i3 = 0; i3 < line.TextPartCount; i3++)
                        {
                            IPrintTxPosTextPart part = line.GetTextPartAtIndex(i3);
                            sFullLine += part.GetText();
                        }

                        if (sFullLine.StartsWith(PosPrintBlock.d_crbIsNewAbsatzMarker) && li > 1)
                        {
                            if (paraForText.LastChild is Run)
                            {
                                Run lastRun = (Run)paraForText.LastChild;

                                if (lastRun.Text == ControlChar.LineBreak)
                                {
                                    paraForText.ChildNodes.Remove(paraForText.LastChild);
                                }
                            }


                            
                            Paragraph pNext = new Paragraph(aDoc);
                            cellForText.ChildNodes.Add(pNext);
                            paraForText = pNext;

                        }


                        Run runline = new Run(aDoc, sFullLine);
                        ApplyFontNameAndSize(runline, false);
                        paraForText.ChildNodes.Add(runline);

                        PosTextContext ctx = PosTextContext.eAllFixTextVar;

                        // Repeat positions use their own format context for fixed text.
                        if (d_isRepeatPos)
                        {
                            ctx = PosTextContext.eFullFixTextRepeatPos;
                        }

                        ApplyPrintFormat(runline, d_isKatalog, ctx);
                        paraForText.ParagraphFormat.WidowControl = true;

                        if (li != lineMx)
                        {
                            Run runln = new Run(aDoc, ControlChar.LineBreak);
                            paraForText.ChildNodes.Add(runln);
                        }
                    }
                }
                else
                {
                    // Every other item is cast to PrintTxPosItemWithVarText; any other type throws
                    // InvalidCastException.
                    PrintTxPosItemWithVarText item1 = (PrintTxPosItemWithVarText)item;

                    if (d_writeCRBVarNums && paraForVarNum != null)
                    {
                        Run runv = new Run(aDoc, DartusToolBox02.IntToDartusVarNummer(item.d_iVarNum));
                        ApplyFontNameAndSize(runv, false);
                        paraForVarNum.ChildNodes.Add(runv);
                    }

                    int lineMx = item1.TotalLineCount();
                    int beginPrtLine = PrintDevisPosKonverter.iFirstTextLineNummer;



                    for (int li = beginPrtLine; li <= item1.TotalLineCount(); li++)
                    {
                        PrintTxPosLineItem line = item1.GetLine(li);

                        // Each text part becomes its own run, so fixed and variable parts get
                        // different format contexts.
                        for (int i2 = 0; i2 < line.TextPartCount; i2++)
                        {
                            IPrintTxPosTextPart part = line.GetTextPartAtIndex(i2);
                            string sLine = part.GetText();

                            // A user-insert marker sign goes to the first paragraph of the marker
                            // cell, created if missing. This is skipped when markers are prepended
                            // or the row has no marker cell.
                            if (part.HasUserInsertMarker() && !d_prependMarkers && subCellForMarker != null)
                            {
                                Paragraph parax = subCellForMarker.FirstParagraph;
                                if (parax == null)
                                {
                                    parax = new Paragraph(aDoc);
                                    paraForText.ParagraphBreakFont.Name = Names.sFontNameArial; paraForText.ParagraphBreakFont.Size = d_fontSize;
                                    subCellForMarker.ChildNodes.Add(parax);
                                }

                                Run runEco = new Run(aDoc, part.GetUserInserMarkerSign());
                                ApplyFontNameAndSize(runEco, false);
                                parax.ChildNodes.Add(runEco);
                            }

                            Run runline = new Run(aDoc, sLine);
                            ApplyFontNameAndSize(runline, false);

                            PosTextContext ctx = PosTextContext.eNotSet;
                            if (part.IsFixTextPart())
                                ctx = PosTextContext.eFixTextPart;
                            else
                                ctx = PosTextContext.eVarTextPart;

                            ApplyPrintFormat(runline, d_isKatalog, ctx);
                            paraForText.ParagraphFormat.WidowControl = true;

                            paraForText.ChildNodes.Add(runline);
                        }

                        if (li != lineMx)
                        {
                            Run runln = new Run(aDoc, ControlChar.LineBreak);
                            paraForText.ChildNodes.Add(runln);
                        }
                    }

                    // The alternate sign is added when the item has an alternate group code, is an
                    // alternate variation, and markers are not prepended. A space goes before it
                    // if the marker paragraph already has runs, for example a user-insert sign.
                    if (!String.IsNullOrEmpty(item1.AlternateGroup.Code) && item1.IsAlternateVar && !d_prependMarkers)
                    {
                        string sMarkAlt = DartusToolBox02.SPrintingAlternVarSign;
                        Paragraph paraForLastText = null;
                        if (subCellForMarker.FirstParagraph == null)
                        {
                            paraForLastText = new Paragraph(aDoc);
                            paraForText.ParagraphBreakFont.Name = Names.sFontNameArial; paraForText.ParagraphBreakFont.Size = d_fontSize;
                            subCellForMarker.ChildNodes.Add(paraForLastText);
                        }
                        else
                        {
                            paraForLastText = subCellForMarker.FirstParagraph;
                            if (paraForLastText.Runs.Count > 0)
                            {
                                sMarkAlt = sMarkAlt.Insert(0, " ");
                            }
                        }

                        Run runAlt = new Run(aDoc, sMarkAlt);
                        ApplyFontNameAndSize(runAlt, false);
                        paraForLastText.ChildNodes.Add(runAlt);
                    }

                    // Catalogue only: the group code is printed in the choice cell. Rows built
                    // without that cell get none.
                    if (d_isKatalog && cellForChoiceVarMarker != null)
                    {
                        string sMarkAlt = item1.AlternateGroup.Code;

                        bool addMark = !String.IsNullOrEmpty(sMarkAlt);

                        if (addMark == true)
                        {
                            Paragraph paraForLastAlt = cellForChoiceVarMarker.FirstParagraph;
                            if (paraForLastAlt == null)
                            {
                                paraForLastAlt = new Paragraph(aDoc);
                                paraForLastAlt.ParagraphBreakFont.Name = Names.sFontNameArial; paraForLastAlt.ParagraphBreakFont.Size = d_fontSize;
                                cellForChoiceVarMarker.ChildNodes.Add(paraForLastAlt);
                            }

                            Run runAlt = new Run(aDoc, sMarkAlt);
                            ApplyFontNameAndSize(runAlt, false);
                            paraForLastAlt.ChildNodes.Add(runAlt);
                        }
                    }

                }




            }

        }


        /// <summary>
        /// Picks the cells of nested row idxV and adds new paragraphs to them, with the layout
        /// chosen by the var-00 row and d_writeCRBVarNums. With numbers, a 4-cell row maps number,
        /// marker, text and choice to cells 0–3. Without numbers, cells 0–2 map marker, text and
        /// choice.
        /// </summary>
        private void FindParaAndCells(Document aDoc,
                                      int idxV, 
                                      out Paragraph paraForText,    /* Paragraph Für Var-Text */
                                      out Cell cellForText,         /* Cell Für Var-Text */
                                      out Paragraph paraForVarNum,  /* Paragraph for 'A' < idxV <= 26 */
                                      out Cell subCellForMarker,    /* Cell Für Markierung im Var-Table bei nTable3-Modell in der dritten Zelle */
                                      out Cell cellForChoiceVarMarker /* Cell Für Markierung im Wahl-Fenster bei nTable4-Modell */) //20200720
        {
            // All outputs start null, so callers see null for any cell this layout lacks.
            paraForText = null; //< Für Var-Text Paragraph 
            cellForText = null; //< Für Var-Text Cell 
            paraForVarNum = null; //< Für A_zu_Z nur im 2+N Modell
            subCellForMarker = null; //< Für "subCell" mit Marker im nTable3 Fall
            cellForChoiceVarMarker = null; //< Für Wahl-fenster-Marker im Tabelle4-Modell

            if (idxV == d_iRowIdxOfVar00) //< Var0 (der Fall) kommt ohne 2-Cell-Format und nur in der Langversion vor 
                                          //< es gibt auch keine Marker (ECO z.B.) zu finden
            {
                // The var-00 row puts its text straight into cell 0, with no number, marker or
                // choice cell.
                Cell cell = d_subTab.Rows[idxV].Cells[0];
                
                paraForVarNum = null;

                paraForText = new Paragraph(aDoc);

                paraForText.ParagraphBreakFont.Name = Names.sFontNameArial;
                paraForText.ParagraphBreakFont.Size = d_fontSize;
 
                cell.ChildNodes.Add(paraForText);

                subCellForMarker = null;
                cellForText = cell;
            }
            else
            {
                int index1 = -1; //< VarNum
                int index2 = -1; //< subCellForMarker
                int index3 = -1; //< Var-Text
                int index4 = -1; //< 4-Cell-Format für Alternativen/Wahlmöglichkeiten

                if (d_writeCRBVarNums)
                {
                    index1 = 0;
                    index2 = 1;
                    index3 = 2;
                    index4 = 3;

                    //...wir suchen vorzugsweise die erste Zelle, index1, aus der Row idxV, mit idxV: 0 <= idxV < VarCount = d_printTxPos.VarCount
                    Cell cell0 = d_subTab.Rows[idxV].Cells[index1];
                    // Every non-var-00 row gets a marker cell, which AppendPrintSingleW uses for
                    // user-insert and alternate signs.
                    subCellForMarker = d_subTab.Rows[idxV].Cells[index2]; //< 2. Zelle für den ECO-Marker

                    Cell cell2 = d_subTab.Rows[idxV].Cells[index3];

                    //ist "Wahl-Modell" und eine 4. Zelle vorhanden, dann erzeuge einen Paragraph dafür

                    if (d_subTab.Rows[idxV].Cells.Count == 4) //muss nicht immer eine 4. zeile sein
                    {
                        cellForChoiceVarMarker = d_subTab.Rows[idxV].Cells[index4]; //< 4. Zelle für den Wahl-Marker im 2+Wahl-Modell

                        Paragraph para4 = new Paragraph(aDoc);

                        para4.ParagraphBreakFont.Name = Names.sFontNameArial;
                        para4.ParagraphBreakFont.Size = d_fontSize;
                        cellForChoiceVarMarker.ChildNodes.Add(para4);
                    }


                    paraForVarNum = new Paragraph(aDoc);
                    Paragraph para1 = new Paragraph(aDoc);
                    paraForText = new Paragraph(aDoc);

                    paraForText.ParagraphBreakFont.Name = Names.sFontNameArial;
                    paraForText.ParagraphBreakFont.Size = d_fontSize;

                    para1.ParagraphBreakFont.Name = Names.sFontNameArial;
                    para1.ParagraphBreakFont.Size = d_fontSize;

                    // Each call adds one paragraph to each cell it uses, so a second call for the
                    // same row leaves extra paragraphs.
                    cell0.ChildNodes.Add(paraForVarNum);
                    subCellForMarker.ChildNodes.Add(para1);
                    cell2.ChildNodes.Add(paraForText);

                    cellForText = cell2;
                }
                else
                {
                    index2 = 0;
                    index3 = 1;
                    index4 = 2;

                    subCellForMarker = d_subTab.Rows[idxV].Cells[index2];
                    Cell cell2 = d_subTab.Rows[idxV].Cells[index3];

                    // Without numbers, a 3-cell row has a choice cell at index 2.
                    if (d_subTab.Rows[idxV].Cells.Count == 3)
                        cellForChoiceVarMarker = d_subTab.Rows[idxV].Cells[index4];

                    Paragraph para1 = new Paragraph(aDoc);
                    paraForText = new Paragraph(aDoc);

                    paraForText.ParagraphBreakFont.Name = Names.sFontNameArial;
                    paraForText.ParagraphBreakFont.Size = d_fontSize;

                    para1.ParagraphBreakFont.Name = Names.sFontNameArial;
                    para1.ParagraphBreakFont.Size = d_fontSize;

                    subCellForMarker.ChildNodes.Add(para1);
                    cell2.ChildNodes.Add(paraForText);

                    cellForText = cell2;
                }
            }

        }


        public Table BuildTablePRDDETAIL(Document aDoc, List<DataPRDDETAIL> dataList)
        {
            Table outTable = null;


            // Delegates to the inherited table builder unchanged.
            outTable = BuildPRDDETAIL_Table(aDoc, dataList);
           

            return outTable;
        }

        public Table BuildTableMEGL(Document aDoc, bool withGroup03and04, List<DataMEGL> dataList)
        {
            Table outTable = null;

            // withGroup03and04 is passed negated as the third argument of BuildMEGLTable.
            if (withGroup03and04 == false)
            {
                outTable = BuildMEGLTable(aDoc, dataList, true);
            }
            else
            {
                outTable = BuildMEGLTable(aDoc, dataList, false);
            }


            return outTable;
        }


    }
}
