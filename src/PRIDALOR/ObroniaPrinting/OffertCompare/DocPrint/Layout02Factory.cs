/*
 * Builds an offer-comparison Word document with Aspose.Words by adding table cells, paragraphs and
 * runs whose widths, borders, tab stops and fonts depend on two enums: an element context (which
 * table or page part) and a column context. Layout02Factory maps its own enums onto the base
 * factory's through FindBaseContext and then hands most of the work to BaseLayoutFactory. All
 * widths come from one nested MainTableCellWs instance. The constructor creates the first section,
 * and Init must run before any width or tab-stop lookup, because only SetupForFontSize fills the
 * font-size dependent values. Callers then add a cell, a paragraph inside it, and runs or line
 * breaks inside that paragraph.
 */
using System;
using System.Collections.Generic;
using Aspose.Words.Tables;
using Aspose.Words;
using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocGen;
using System.Drawing;
using PRIDALOR;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint {
    //factory class with a layout (=style) for an offer comparison document
    //including header and footer parts.
    //in each cell this factory organizes the content in a three fold structure
    //cell <-- paragraph <-- (inline character) run.

    /*
     *   ==========================================
     *   W I C H T I G  !
     *   
     *   Diese Factory hat keine eigene Berechnung der Breiten der Spalten wie in HomologFactory.
     *   Die Spaltenbreiten fuer alle in der Factory zusammengefassten Tabellen sind einheitlich und werden durch die Klasse
     *   MainTableCellWs verwaltet.
     * */

    #region Layout02Factory

    public class Layout02Factory : BaseLayoutFactory {


        #region Beschreibung der GRUndspur all der Breitenfestlegungen

        /// <summary>
        /// Holds millimetre widths for the label column, the position-number sub-column and the tab
        /// stops inside the label text, picked by font size. It also turns the fixed percentage
        /// tables below into point widths for the address, position and user-comment columns.
        /// </summary>
        public class MainTableCellWs : MainTableCellWsBase {

            //Klasse enthaelt Zellenbreitenvorgaben, je nach Schriftgroesse und Schriftbreite eingestellt.
            private double d_subColPosTextTabStopMM_Ln01KA = -1;
            /// <summary>
            /// Tab-stop positions in millimetres for the label text. Each starts at -1 and is
            /// overwritten by SetupWidthMM. SubColLabelTextTabStopMM reads them on first use.
            /// </summary>
            private double d_subColPosTextTabStopMM_Ln01OGLPSL = -1;
            private double d_subColPosTextTabStopMM_Ln01EA = -1;
            private double d_subColPosTextTabStopMM_Ln02Prefix = -1;
            private double d_subColPosTextTabStopMM_Ln02ETYP = -1;
            private double d_subColPosTextTabStopMM_Ln02VARGRP = -1;
            private double d_subColPosTextTabStopMM_Ln02PREISRELVB = -1;
            /// <summary>
            /// These five positions belong to paragraphs with no two-line format context. AddPara
            /// sets the first four as right-aligned stops and the Textzeile one as a left-aligned
            /// stop.
            /// </summary>
            private double d_subColPosTextTabStopMM_DiffCode = -1;
            private double d_subColPosTextTabStopMM_VarNr = -1;
            private double d_subColPosTextTabStopMM_ZNr = -1;
            private double d_subColPosTextTabStopMM_Marker = -1;
            private double d_subColPosTextTabStopMM_Textzeile = -1;


            /// <summary>
            /// Sets no widths. Every width field keeps its initial value until SetupForFontSize
            /// runs.
            /// </summary>
            public MainTableCellWs()
                : base() {
            }

            //Die Gesamtsumme muss 100% ergeben
            public static class TabCtxAdressen {
                /// <summary>
                /// Shares of the full print width for the three address columns: 40 + 35 + 25 =
                /// 100. With a print width of 500 pt this gives 200, 175 and 125 pt.
                /// </summary>
                public static readonly double
                    d_subCol01PartPROZALL = 40,
                    d_subCol02PartPROZALL = 35,
                    d_subCol03PartPROZALL = 25;
            }

            public static class TabCtxPositionen {
                /// <summary>
                /// Shares of the width left after the label column for the seven offer columns: 4 ×
                /// 17 + 12 + 7 + 13 = 100. With 400 pt left, Menge gets 68 pt, DiffProz 48 pt,
                /// PosRang 28 pt and OffRang 52 pt.
                /// </summary>
                public static readonly double
                    d_subCol01PartPROZALL = 17,
                    d_subCol02PartPROZALL = 17,
                    d_subCol03PartPROZALL = 17,
                    d_subCol04PartPROZALL = 17,
                    d_subCol05PartPROZALL = 12,
                    d_subCol06PartPROZALL = 7,
                    d_subCol07PartPROZALL = 13;
            }

            public static class TabCtxUserComment {
                /// <summary>
                /// Shares of the full print width for the user-comment row: 25 + 75 = 100. At 500
                /// pt the offer name gets 125 pt and the comment text 375 pt.
                /// </summary>
                public static readonly double
                    d_subCol01PartPROZALL = 25,
                    d_subCol02PartPROZALL = 75;
            }

            //Breiten (mm) der Label-Spalte, der Pos-Nummer und der Tabstopps im Positionstext
            //je nach Schriftgroesse und Schriftbreite
            public void SetupForFontSize(double iFontSize, UserPrintOptions.FontWidthKind fontW, bool posTextW60) {
                // The flag is false only when the font-width kind equals the enum's default (zero)
                // value, and true for any other value.
                bool nonDefaultFontWidth = true;
                if (fontW == default(UserPrintOptions.FontWidthKind)) {
                    nonDefaultFontWidth = false;
                }
                // The base class gets the same font size and width flag before this class picks
                // its own values.
                base.InitForFontSize(iFontSize, nonDefaultFontWidth);

                // Every width starts as NaN. With a font size above 12 neither branch below runs,
                // so NaN is stored for the label column and for every tab stop, including the two
                // derived line-end stops.
                double colLabel = double.NaN;
                double subColLabelPosNum = double.NaN;
                double subColPosTabStopLn01KA = double.NaN;
                double subColPosTabStopLn01OGLPSL = double.NaN;
                double subColPosTabStopLn01EA = double.NaN;
                double subColPosTabStopLn02Prefix = double.NaN;
                double subColPosTabStopLn02ETYP = double.NaN;
                double subColPosTabStopLn02VARGRP = double.NaN;
                double subColPosTabStopLn02PREISRELVB = double.NaN;
                // Gap in millimetres between the end of the label text area and the right-aligned
                // line-end tab stops. It is only used to derive those two stops.
                double diffX001 = 1;
                double subColPosTabStopDIFF = double.NaN;
                double subColPosTabStopVarNr = double.NaN;
                double subColPosTabStopZNr = double.NaN;
                double subColPosTabStopMarker = double.NaN;
                double subColPosTabStopTextZeile = double.NaN;

                // Font sizes up to 6 take the small set of widths. The PosNum sub-column and the
                // DiffCode, VarNr, ZNr, Marker and Textzeile stops do not depend on the width
                // kind.
                if (iFontSize <= 6) {
                    subColLabelPosNum = 18;
                    subColPosTabStopDIFF = 7;
                    subColPosTabStopVarNr = 10;
                    subColPosTabStopZNr = 13;
                    subColPosTabStopMarker = 17;
                    subColPosTabStopTextZeile = 18;

                    // A non-default font width gives smaller values for the label column and the
                    // line-1 and line-2 tab stops than the default width does (67 mm against 72 mm
                    // for the label column without posTextW60).
                    if (nonDefaultFontWidth) {
                        subColPosTabStopLn01KA = 8;
                        subColPosTabStopLn01OGLPSL = 24;
                        subColPosTabStopLn02Prefix = 2;
                        subColPosTabStopLn02ETYP = 10;
                        subColPosTabStopLn02VARGRP = 19.5;
                        // posTextW60 widens the label column and raises diffX001 by the same
                        // amount, so the line-end stops stay put. Non-default width: 76 − 18 − 24
                        // = 34 mm and 67 − 18 − 15 = 34 mm. Default width: 88 − 18 − 30 = 40 mm
                        // and 72 − 18 − 14 = 40 mm.
                        if (posTextW60) {
                            colLabel = 76;
                            diffX001 = 24;
                        } else {
                            colLabel = 67;
                            diffX001 = 15;
                        }
                    } else {
                        subColPosTabStopLn01KA = 9;
                        subColPosTabStopLn01OGLPSL = 28;
                        subColPosTabStopLn02Prefix = 1.6;
                        subColPosTabStopLn02ETYP = 11.4;
                        subColPosTabStopLn02VARGRP = 23.2;
                        if (posTextW60) {
                            colLabel = 88;
                            diffX001 = 30;
                        } else {
                            colLabel = 72;
                            diffX001 = 14;
                        }
                    }
                }

                // Font sizes above 6 up to 12 take the larger set. The fixed stops are roughly
                // doubled against the small set, for example PosNum 32 mm instead of 18 mm.
                if (6 < iFontSize && iFontSize <= 12) {
                    subColLabelPosNum = 32;
                    subColPosTabStopDIFF = 14;
                    subColPosTabStopVarNr = 20;
                    subColPosTabStopZNr = 26;
                    subColPosTabStopMarker = 34;
                    subColPosTabStopTextZeile = 35;

                    // As in the small branch, posTextW60 adds the same amount to the label column
                    // and to diffX001. Non-default width gives 128 − 32 − 44.5 = 51.5 mm and 118 −
                    // 32 − 34.5 = 51.5 mm for the line-end stop either way.
                    if (nonDefaultFontWidth) {
                        subColPosTabStopLn01KA = 11;
                        subColPosTabStopLn01OGLPSL = 37.5;
                        subColPosTabStopLn02Prefix = 4.2;
                        subColPosTabStopLn02ETYP = 17;
                        subColPosTabStopLn02VARGRP = 31.3;
                        if (posTextW60) {
                            colLabel = 128;
                            diffX001 = 44.5;
                        } else {
                            colLabel = 118;
                            diffX001 = 34.5;
                        }
                    } else {
                        // Default font width in this range. Without posTextW60: 128 − 32 − 34 = 62
                        // mm. With it: 144 − 32 − 50 = 62 mm. The label column grows by 16 mm, the
                        // line-end stop does not move.
                        subColPosTabStopLn01KA = 13;
                        subColPosTabStopLn01OGLPSL = 45;
                        subColPosTabStopLn02Prefix = 4;
                        subColPosTabStopLn02ETYP = 18.5;
                        subColPosTabStopLn02VARGRP = 36.2;
                        if (posTextW60) {
                            colLabel = 144;
                            diffX001 = 50;
                        } else {
                            colLabel = 128;
                            diffX001 = 34;
                        }
                    }
                }

                //die Tabstopps am Zeilenende liegen um diffX001 vor dem Ende der Textspalte
                double subColPosText = colLabel - subColLabelPosNum;
                // The text area is the label column minus the PosNum sub-column, and the line-end
                // stop sits diffX001 before its end. Font size 10, default width, no posTextW60:
                // 128 − 32 = 96 mm, then 96 − 34 = 62 mm.
                double subColPosTextEnd = subColPosText - diffX001;
                subColPosTabStopLn01EA = subColPosTextEnd;
                subColPosTabStopLn02PREISRELVB = subColPosTextEnd;

                // Stores the values in this order: label column, PosNum sub-column, then the seven
                // line-1/line-2 stops, then the five single-line stops. The parameter order of
                // SetupWidthMM must match.
                SetupWidthMM(colLabel, subColLabelPosNum,
                    subColPosTabStopLn01KA, subColPosTabStopLn01OGLPSL, subColPosTabStopLn01EA,
                    subColPosTabStopLn02Prefix, subColPosTabStopLn02ETYP, subColPosTabStopLn02VARGRP, subColPosTabStopLn02PREISRELVB,
                    subColPosTabStopDIFF, subColPosTabStopVarNr, subColPosTabStopZNr, subColPosTabStopMarker, subColPosTabStopTextZeile
                );
            }

            //label col and one parameter for pos-num and kond-zahl cell
            //+ tab-stop args fuer varnummers (und kondnummers)
            private void SetupWidthMM(double colLabel, double subColLabelPosNum,
                        double subColPosTextTabStop_Ln01KA, double subColPosTextTabStop_Ln01OGLPSL, double subColPosTextTabStop_Ln01EA,
                        double subColPosTextTabStop_Ln02Prefix, double subColPosTextTabStop_Ln02ETYP, double subColPosTextTabStop_Ln02VARGRP, double subColPosTextTabStop_Ln02PREISRELVB,
                        double subColPosTextTabStop_DiffCode, double subColPosTextTabStop_VarNr, double subColPosTextTabStop_ZNr, double subColPosTextTabStop_Marker, double subColPosTextTabStop_Textzeile) {
                // d_colLabelMM and d_subColLabelPosNumMM are base-class fields.
                // RestAreaWForOffertsPNTS subtracts the label column from the print width.
                d_colLabelMM = colLabel;

                d_subColLabelPosNumMM = subColLabelPosNum;

                // Fills the private tab-stop fields that SubColLabelTextTabStopMM reads by usage.
                d_subColPosTextTabStopMM_Ln01KA = subColPosTextTabStop_Ln01KA;
                d_subColPosTextTabStopMM_Ln01OGLPSL = subColPosTextTabStop_Ln01OGLPSL;
                d_subColPosTextTabStopMM_Ln01EA = subColPosTextTabStop_Ln01EA;
                d_subColPosTextTabStopMM_Ln02Prefix = subColPosTextTabStop_Ln02Prefix;
                d_subColPosTextTabStopMM_Ln02ETYP = subColPosTextTabStop_Ln02ETYP;
                d_subColPosTextTabStopMM_Ln02VARGRP = subColPosTextTabStop_Ln02VARGRP;
                d_subColPosTextTabStopMM_Ln02PREISRELVB = subColPosTextTabStop_Ln02PREISRELVB;

                d_subColPosTextTabStopMM_DiffCode = subColPosTextTabStop_DiffCode;
                d_subColPosTextTabStopMM_VarNr = subColPosTextTabStop_VarNr;
                d_subColPosTextTabStopMM_ZNr = subColPosTextTabStop_ZNr;
                d_subColPosTextTabStopMM_Marker = subColPosTextTabStop_Marker;
                d_subColPosTextTabStopMM_Textzeile = subColPosTextTabStop_Textzeile;
            }

            /// <summary>
            /// Returns the printable width of the section in points, as computed by ATools from the
            /// page setup. No width held by this instance takes part.
            /// </summary>
            public double AllColsFullSizePNTS(PageSetup secPgSetup) {
                double pnts100perc =
                    PRIDALOR.ObroniaPrinting.DocPrint.ATools.CalcPrintAreaWPnts(secPgSetup);
                return pnts100perc;
            }


            /// <summary>
            /// Example: with a printable width of 500 pt and a 128 mm label column (128 × 72 / 25.4
            /// ≈ 362.8 pt), about 137.2 pt remain for the offer columns. If the label column is
            /// NaN, the result is NaN too.
            /// </summary>
            public double RestAreaWForOffertsPNTS(PageSetup secPgSetup) {
                //Druckbreite abzueglich der Label-Spalte
                double pnts100perc =
                    PRIDALOR.ObroniaPrinting.DocPrint.ATools.CalcPrintAreaWPnts(secPgSetup);
                double restPnts100perc = pnts100perc - ConvertUtil.MillimeterToPoint(this.d_colLabelMM);

                return restPnts100perc;
            }

            /// <summary>
            /// Turns a column context into a point width by applying its percentage to the given
            /// total. Address and user-comment callers pass the full print width, offer callers the
            /// rest width. Example: 400 pt × 12 / 100 = 48 pt for DiffProz.
            /// </summary>
            public double OffSubColCtxPNTS(PageSetup secPgSetup, double pnts100Perc, eLay02ColumnContext eColCtx) {
                //Achtung: es werden pro Zelle hier Breiten berechnet, es wird aber nicht garantiert,
                //         dass die summe gleich 100% ist.
                double diffPart = double.NaN;
                // Only the three address, seven offer and two user-comment contexts set a share
                // here. Any other context leaves it NaN.
                switch (eColCtx) {
                    //Adressen
                    case eLay02ColumnContext.eAdressFirma:
                        diffPart = TabCtxAdressen.d_subCol01PartPROZALL;
                        break;
                    case eLay02ColumnContext.eAdressStrasse:
                        diffPart = TabCtxAdressen.d_subCol02PartPROZALL;
                        break;
                    case eLay02ColumnContext.eAdressPLZOrt:
                        diffPart = TabCtxAdressen.d_subCol03PartPROZALL;
                        break;

                    //Postionen / Konditionen
                    case eLay02ColumnContext.eOfferteCol01Menge:
                        diffPart = TabCtxPositionen.d_subCol01PartPROZALL;
                        break;
                    case eLay02ColumnContext.eOfferteCol02Preis:
                        diffPart = TabCtxPositionen.d_subCol02PartPROZALL;
                        break;
                    case eLay02ColumnContext.eOfferteCol03Betrag:
                        diffPart = TabCtxPositionen.d_subCol03PartPROZALL;
                        break;
                    case eLay02ColumnContext.eOfferteCol04DiffBetrag:
                        diffPart = TabCtxPositionen.d_subCol04PartPROZALL;
                        break;
                    case eLay02ColumnContext.eOfferteCol05DiffProz:
                        diffPart = TabCtxPositionen.d_subCol05PartPROZALL;
                        break;
                    case eLay02ColumnContext.eOfferteCol06PosRang:
                        diffPart = TabCtxPositionen.d_subCol06PartPROZALL;
                        break;
                    case eLay02ColumnContext.eOfferteCol07OffRang:
                        diffPart = TabCtxPositionen.d_subCol07PartPROZALL;
                        break;

                    //UserComment
                    case eLay02ColumnContext.eUserCommentOfferteName:
                        diffPart = TabCtxUserComment.d_subCol01PartPROZALL;
                        break;
                    case eLay02ColumnContext.eUserCommentText:
                        diffPart = TabCtxUserComment.d_subCol02PartPROZALL;
                        break;

                }

                // A context without a share returns NaN instead of a width, and GetCellWidthPNTS
                // passes that NaN on unchanged.
                if (!double.IsNaN(diffPart)) {
                    double rtnVal = pnts100Perc * diffPart / 100;

                    return rtnVal;
                } else
                    return double.NaN;
            }

            /// <summary>
            /// Returns a label-text tab stop in millimetres by usage. The first lookup of a usage
            /// reads the field and stores it in the base dictionary; later calls for that usage
            /// read the dictionary, not the field. A usage not matched by the switch is stored and
            /// returned as -1.
            /// </summary>
            public double SubColLabelTextTabStopMM(BaseLayoutFactory.eElemContext eCtx, LabelTextTabStopUsage eUsage) {
                if (!this.d_subColLabelTextTabStopDict.ContainsKey(eUsage)) {
                    double val = -1;
                    switch (eUsage) {
                        case LabelTextTabStopUsage.Ln01KA:
                            val = this.d_subColPosTextTabStopMM_Ln01KA;
                            break;
                        case LabelTextTabStopUsage.Ln01OGLPSL:
                            val = this.d_subColPosTextTabStopMM_Ln01OGLPSL;
                            break;
                        case LabelTextTabStopUsage.Ln01EA:
                            val = this.d_subColPosTextTabStopMM_Ln01EA;
                            break;
                        case LabelTextTabStopUsage.Ln02Prefix:
                            val = this.d_subColPosTextTabStopMM_Ln02Prefix;
                            break;
                        case LabelTextTabStopUsage.Ln02ETYP:
                            val = this.d_subColPosTextTabStopMM_Ln02ETYP;
                            break;
                        case LabelTextTabStopUsage.Ln02VARGRP:
                            val = this.d_subColPosTextTabStopMM_Ln02VARGRP;
                            break;
                        case LabelTextTabStopUsage.Ln02PREISRELVB:
                            val = this.d_subColPosTextTabStopMM_Ln02PREISRELVB;
                            break;


                        case LabelTextTabStopUsage.DiffResultCode:
                            val = this.d_subColPosTextTabStopMM_DiffCode;
                            break;
                        case LabelTextTabStopUsage.VarNr:
                            val = this.d_subColPosTextTabStopMM_VarNr;
                            break;
                        case LabelTextTabStopUsage.ZNr:
                            val = this.d_subColPosTextTabStopMM_ZNr;
                            break;
                        case LabelTextTabStopUsage.Marker:
                            val = this.d_subColPosTextTabStopMM_Marker;
                            break;
                        case LabelTextTabStopUsage.Textzeile:
                            val = this.d_subColPosTextTabStopMM_Textzeile;
                            break;
                    }

                    // Reached only when the key is absent, so Add never meets a duplicate key
                    // here.
                    d_subColLabelTextTabStopDict.Add(eUsage, val);
                }

                return this.d_subColLabelTextTabStopDict[eUsage];
            }

        }

        #endregion

        /// <summary>
        /// Column contexts with explicit int values. FindBaseContext maps the header columns (only
        /// within the document header) and eFullSize, eLabel, eLabelPosNum and
        /// eLabelPosTextOrOffName to base contexts. All other values map to the base eNotSet.
        /// </summary>
        public enum eLay02ColumnContext : int {
            eNotSet = 0,
            eFullSize = 1,
            eHeaderRw1ColL = 2,
            eHeaderRw1ColM = 3,
            eHeaderRw1ColRLabel = 4,
            eHeaderRw1ColRData = 5,
            eHeaderRw2ColL = 6,
            eHeaderRw2ColR = 7,
            eAdressFirma = 8,
            eAdressStrasse = 9,
            eAdressPLZOrt = 10,
            eLabelPosNum = 11,
            eLabelPosTextOrOffName = 12,
            eOfferteCol01Menge = 13,
            eOfferteCol02Preis = 14,
            eOfferteCol03Betrag = 15,
            eOfferteCol04DiffBetrag = 16,
            eOfferteCol05DiffProz = 17,
            eOfferteCol06PosRang = 18,
            eOfferteCol07OffRang = 19,
            eLabelKondID = 20,
            eLabelKondStufe = 21,
            eLabelKondNameOrOffName = 22,
            eLabel = 23,
            eOffertenDaten = 24,
            eOffertenDatenOhneOffertrang = 25,
            eOffertenDatenOhneMengePreisOffertrang = 26,
            eUserCommentOfferteName = 27,
            eUserCommentText = 28,
        }

        /// <summary>
        /// Element contexts. FindBaseContext gives the base eNotSet for eSecFooter, both
        /// user-comment contexts and both legend HEAD contexts, while FindDerivedContext does map
        /// the base footer and user-comment contexts back to these values.
        /// </summary>
        public enum eLay02ElemContext : int {
            eNotSet = 0,
            eSecHeaderPartDOC = 1,
            eSecHeaderPartSEC = 2,
            eSecFooter = 3,
            eBodyMainTableAddressHEAD = 4,
            eBodyMainTablePosHEAD = 5,
            eBodyMainTableKondHEAD = 6,
            eBodyMainTableUserCommentHEAD = 7,
            eBodyMainTableAddress = 8,
            eBodyMainTablePos = 9,
            eBodyMainTableKond = 10,
            eBodyMainTableUserComment = 11,
            eBodyMainTableLegendeDiffTextHEAD = 12,
            eBodyMainTableLegendeDiffText = 13,
            eBodyMainTableLegendeLowHighKeyMarkerHEAD = 14,
            eBodyMainTableLegendeLowHighKeyMarker = 15,
        }


        #region Neu im FACTORY von DEMO-1.2 (wir hier BasisFactory-2.0 genannt)

        //Verwaltung von Formater und sonstigen Angaben auf DocElementen
        private readonly MainTableCellWs d_mainTabCellWs = new MainTableCellWs();

        //Minimum Breite einer Linienbegrenzung. Duenn wie ein Haar
        public readonly double cSingleLineWmm = 0.1;

        #endregion
        #region Hier ist die Familien BasisFactory-2.0 "neu" ::: Layout01Factory  STYLE/DRUCKLAYOUT

        // Konstruktor liegt nur 1x vor, weil die Seite nur EINMAL eingerichtet wird fuer die Fabrik.
        public Layout02Factory(Aspose.Words.Document aDoc, Aspose.Words.DocumentBuilder aDocBld,
                                    InternalConfig config, UserPrintOptions pOpts, AppliedDataFilterInfo appliedDataFilter) {
            // Keeps the document, builder, configuration, print options and filter info in
            // base-class fields, which all later calls use.
            d_aDoc = aDoc;
            d_aDocBld = aDocBld;
            d_config = config;
            d_opts = pOpts;
            d_appliedDataFilter = appliedDataFilter;

            // Custom paper dimensions are used only when the configured custom paper kind is
            // eInternal. Otherwise the named paper size and orientation apply.
            bool custom = d_config.d_customPaperKind == InternalConfig.CustomPageSizeKind.eInternal;
            AddFirstSection(d_config.d_papSize, d_config.d_papOrient,
                                d_config.d_customPaperHpnts, d_config.d_customPaperWpnts, custom);
        }
        /// <summary>
        /// Must be called before any cell width or tab-stop lookup, because it fills the font-size
        /// dependent widths in d_mainTabCellWs.
        /// </summary>
        public override void Init(PageSetup secPgSetup) {
            InitMinLabelTextW(secPgSetup);
        }

        /// <summary>
        /// The body text font size picks the width set, the options' font-width kind picks the
        /// default or non-default values, and d_printDoubleWidth becomes the posTextW60 switch that
        /// widens the label column.
        /// </summary>
        private void InitMinLabelTextW(PageSetup secPgSetup) {
            d_mainTabCellWs.SetupForFontSize(
                d_config.d_bodyTextFontSize,

                d_opts.d_FontWidthKind,

                d_opts.d_printDoubleWidth
            );
        }

        //Breite einer Zelle je nach Element- und Spaltenkontext
        protected double GetCellWidthPNTS(eLay02ElemContext eCtx, eLay02ColumnContext eColCtx, PageSetup secPgSetup) {

            // Stays NaN for any element or column context not handled below, for example
            // eSecHeaderPartSEC or eSecFooter.
            double colW = double.NaN;

            BaseLayoutFactory.eElemContext eBaseElemCtx;
            BaseLayoutFactory.eColumnContext eBaseColCtx;

            // Only the base column context is used here, for the document-header case. The other
            // cases read the derived column context directly.
            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);

            double pnts100Perc, RestPnts100Perc, diffW_Menge, diffW_Preis, diffW_OffRang;

            switch (eCtx) {
            // Document-header widths come from the base factory, which gets the mapped header
            // column, such as eHeaderRw1ColL.
            case eLay02ElemContext.eSecHeaderPartDOC:
                colW = base.GetCellWidthPNTS(BaseLayoutFactory.eElemContext.eSecHeaderPartDOC, eBaseColCtx, secPgSetup);
                break;

            case eLay02ElemContext.eBodyMainTableAddressHEAD:
            case eLay02ElemContext.eBodyMainTableAddress:

                // Address rows use the full print width: eFullSize returns it whole, and the three
                // address columns get 40/35/25 percent of it.
                pnts100Perc = this.d_mainTabCellWs.AllColsFullSizePNTS(secPgSetup);
                switch (eColCtx) {
                case eLay02ColumnContext.eFullSize:
                    colW = pnts100Perc;
                    break;

                case eLay02ColumnContext.eAdressFirma:
                case eLay02ColumnContext.eAdressStrasse:
                case eLay02ColumnContext.eAdressPLZOrt:
                    colW = this.d_mainTabCellWs.OffSubColCtxPNTS(secPgSetup, pnts100Perc, eColCtx);
                    break;
                }
                break;

            case eLay02ElemContext.eBodyMainTableUserCommentHEAD:
            case eLay02ElemContext.eBodyMainTableUserComment:

                //100 Prozent-Breite fuer das UserKommentarFeld
                pnts100Perc = this.d_mainTabCellWs.AllColsFullSizePNTS(secPgSetup);
                // User-comment rows also use the full print width: eFullSize, or 25 percent for
                // the offer name and 75 percent for the text.
                switch (eColCtx) {
                case eLay02ColumnContext.eFullSize:
                    colW = pnts100Perc;
                    break;

                case eLay02ColumnContext.eUserCommentOfferteName:
                case eLay02ColumnContext.eUserCommentText:
                    colW = this.d_mainTabCellWs.OffSubColCtxPNTS(secPgSetup, pnts100Perc, eColCtx);
                    break;
                }
                break;

            case eLay02ElemContext.eBodyMainTablePosHEAD:
            case eLay02ElemContext.eBodyMainTableKondHEAD:
            case eLay02ElemContext.eBodyMainTablePos:
            case eLay02ElemContext.eBodyMainTableKond:
            case eLay02ElemContext.eBodyMainTableLegendeDiffText:
            case eLay02ElemContext.eBodyMainTableLegendeLowHighKeyMarker:
            case eLay02ElemContext.eBodyMainTableLegendeDiffTextHEAD:
            case eLay02ElemContext.eBodyMainTableLegendeLowHighKeyMarkerHEAD:
                //Main Pos-Kond Allgemein
                pnts100Perc = this.d_mainTabCellWs.AllColsFullSizePNTS(secPgSetup);
                // Position, condition and legend tables split into the label column and a rest
                // area for the offer columns. The offer percentages apply to the rest width, not
                // the full width.
                RestPnts100Perc = this.d_mainTabCellWs.RestAreaWForOffertsPNTS(secPgSetup);
                switch (eColCtx) {
                case eLay02ColumnContext.eFullSize:
                    colW = pnts100Perc;
                    break;
                case eLay02ColumnContext.eLabel:
                    // Label sub-column widths come from base-class methods in millimetres and are
                    // turned into points, with the mapped base element context passed along.
                    colW = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.ColLabelMM(eBaseElemCtx));
                    break;
                case eLay02ColumnContext.eLabelPosNum:
                    colW = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelPosNumMM(eBaseElemCtx));
                    break;
                case eLay02ColumnContext.eLabelPosTextOrOffName:
                    colW = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextMM(eBaseElemCtx));
                    break;
                case eLay02ColumnContext.eLabelKondID:
                    colW = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelKondIdMM(eBaseElemCtx));
                    break;
                case eLay02ColumnContext.eLabelKondStufe:
                    colW = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelKondStufeMM(eBaseElemCtx));
                    break;
                case eLay02ColumnContext.eLabelKondNameOrOffName:
                    colW = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelKondNameMM(eBaseElemCtx));
                    break;

                case eLay02ColumnContext.eOffertenDaten:
                    //wir geben auch hier die gesamte Restbreite zurueck
                    colW = RestPnts100Perc; break;
                // Leaves out the 13 percent OffRang column: with a 400 pt rest width the result is
                // 400 − 52 = 348 pt.
                case eLay02ColumnContext.eOffertenDatenOhneOffertrang:
                    colW = RestPnts100Perc - this.d_mainTabCellWs.OffSubColCtxPNTS(secPgSetup, RestPnts100Perc, eLay02ColumnContext.eOfferteCol07OffRang); break;
                case eLay02ColumnContext.eOffertenDatenOhneMengePreisOffertrang:
                    // Leaves out Menge, Preis and OffRang (17 + 17 + 13 = 47 percent): with a 400
                    // pt rest width, 400 − (68 + 68 + 52) = 212 pt.
                    diffW_Menge = this.d_mainTabCellWs.OffSubColCtxPNTS(secPgSetup, RestPnts100Perc, eLay02ColumnContext.eOfferteCol01Menge);
                    diffW_Preis = this.d_mainTabCellWs.OffSubColCtxPNTS(secPgSetup, RestPnts100Perc, eLay02ColumnContext.eOfferteCol02Preis);
                    diffW_OffRang = this.d_mainTabCellWs.OffSubColCtxPNTS(secPgSetup, RestPnts100Perc, eLay02ColumnContext.eOfferteCol07OffRang);
                    colW = RestPnts100Perc - (diffW_Menge + diffW_Preis + diffW_OffRang);
                    break;


                case eLay02ColumnContext.eOfferteCol01Menge:
                case eLay02ColumnContext.eOfferteCol02Preis:
                case eLay02ColumnContext.eOfferteCol03Betrag:
                case eLay02ColumnContext.eOfferteCol04DiffBetrag:
                case eLay02ColumnContext.eOfferteCol05DiffProz:
                case eLay02ColumnContext.eOfferteCol06PosRang:
                case eLay02ColumnContext.eOfferteCol07OffRang:
                    // Each single offer column gets its own share of the rest width, for example
                    // 17 percent of 400 pt = 68 pt for Betrag.
                    colW = this.d_mainTabCellWs.OffSubColCtxPNTS(secPgSetup, RestPnts100Perc, eColCtx);
                    break;
                }
                break;

            }

            return colW;
        }

        //erzeugt in die Zelle einen leeren Absatz, woran weiterer Inhalt angehaengt werden kann.
        //Randlinien werden nicht Zugewiesen
        public Cell AddCell(eLay02ElemContext eCtx, Row trgRow, eLay02ColumnContext eColCtx,

            PageSetup secPgSetup, bool applyDefaultBorders) {

            // The width is worked out first. A NaN width reaches the base AddCell unchanged for
            // contexts GetCellWidthPNTS does not handle.
            double colW = GetCellWidthPNTS(eCtx, eColCtx, secPgSetup);
            bool topBorderLeftCell = false;

            // Only the left cells of both document-header rows ask for a top border on the left
            // cell.
            if (eCtx == eLay02ElemContext.eSecHeaderPartDOC) {
                if (eColCtx == eLay02ColumnContext.eHeaderRw1ColL
                    ||
                    eColCtx == eLay02ColumnContext.eHeaderRw2ColL) {
                    topBorderLeftCell = true;
                }
            }

            // Every cell is top-aligned and uses the hairline width cSingleLineWmm (0.1 mm) for
            // the default borders the base AddCell may apply.
            Cell rtnVal = AddCell(trgRow, colW, CellVerticalAlignment.Top, applyDefaultBorders, cSingleLineWmm, topBorderLeftCell);

            return rtnVal;
        }

        //Zelle mit Randlinien der angegebenen Art, Dicke und Farbe
        public Cell AddCell(eLay02ElemContext eCtx, Row trgRow, eLay02ColumnContext eColCtx,
            PageSetup secPgSetup, LineStyle lnStyle, double lineWidthMM, System.Drawing.Color col) {

            // The cell is built without default borders, so only the borders chosen below, in the
            // given style, width and colour, end up on it.
            Cell rtnVal = AddCell(eCtx, trgRow, eColCtx, secPgSetup, false);

            BaseLayoutFactory.eElemContext eBaseElemCtx;
            BaseLayoutFactory.eColumnContext eBaseColCtx;

            // The base element context decides which border routine applies. Document-header cells
            // use the base header routine with the mapped header column.
            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);

            if (eBaseElemCtx == BaseLayoutFactory.eElemContext.eSecHeaderPartDOC) {
                FormatSecHeaderPartDocCellBorders(rtnVal, eBaseColCtx, lnStyle, lineWidthMM, col);
            } else {
                FormatCellBorders(eCtx, rtnVal, eColCtx, lnStyle, lineWidthMM, col);
            }

            return rtnVal;
        }

        /// <summary>
        /// Sets borders only for the position header, position and condition rows, and the two
        /// legend header rows. Other contexts, including the condition header, address, user
        /// comment and legend body rows, get no border here.
        /// </summary>
        protected void FormatCellBorders(eLay02ElemContext eCtx, Cell theCell, eLay02ColumnContext eColCtx,
            LineStyle lnStyle, double lineWidthMM, System.Drawing.Color col) {

            //Kopfzeile der Positionen: oben, links an der Pos-Nummer, rechts am Offertrang
            if (eCtx == eLay02ElemContext.eBodyMainTablePosHEAD) {
                List<BorderType> headBorders = new List<BorderType>();
                headBorders.Add(BorderType.Top);
                // The position header gets a top border on every column, plus a left border on the
                // PosNum column and a right border on the OffRang column, which close its outer
                // edges.
                if (eColCtx == eLay02ColumnContext.eLabelPosNum) {
                    headBorders.Add(BorderType.Left);
                }
                if (eColCtx == eLay02ColumnContext.eOfferteCol07OffRang) {
                    headBorders.Add(BorderType.Right);
                }
                PRIDALOR.ObroniaPrinting.DocPrint.ATools.AddBorders(theCell, headBorders, lnStyle, lineWidthMM, col);
            }

            //Positionen und Konditionen: unten, ausser in der Label- und Pos-Nummer-Spalte
            if (eCtx == eLay02ElemContext.eBodyMainTablePos || eCtx == eLay02ElemContext.eBodyMainTableKond) {
                // In position and condition rows only the listed text and offer columns get a
                // bottom border. eLabel, eLabelPosNum, eLabelKondID, eLabelKondStufe and
                // eOffertenDaten cells get none.
                bool withBottomBorder = false;
                switch (eColCtx) {
                case eLay02ColumnContext.eLabelPosTextOrOffName:
                case eLay02ColumnContext.eLabelKondNameOrOffName:
                case eLay02ColumnContext.eOfferteCol01Menge:
                case eLay02ColumnContext.eOfferteCol02Preis:
                case eLay02ColumnContext.eOfferteCol03Betrag:
                case eLay02ColumnContext.eOfferteCol04DiffBetrag:
                case eLay02ColumnContext.eOfferteCol05DiffProz:
                case eLay02ColumnContext.eOfferteCol06PosRang:
                case eLay02ColumnContext.eOfferteCol07OffRang:
                case eLay02ColumnContext.eOffertenDatenOhneOffertrang:
                case eLay02ColumnContext.eOffertenDatenOhneMengePreisOffertrang:
                    withBottomBorder = true;
                    break;
                }

                if (withBottomBorder) {
                    List<BorderType> bodyBorders = new List<BorderType>();
                    bodyBorders.Add(BorderType.Bottom);
                    PRIDALOR.ObroniaPrinting.DocPrint.ATools.AddBorders(theCell, bodyBorders, lnStyle, lineWidthMM, col);
                }
            }

            //Kopfzeile der Legenden
            if (eCtx == eLay02ElemContext.eBodyMainTableLegendeDiffTextHEAD || eCtx == eLay02ElemContext.eBodyMainTableLegendeLowHighKeyMarkerHEAD) {
                // Legend headers get a top border everywhere, a left border on PosNum and a right
                // border on the label text column, so their outline ends after the label text.
                List<BorderType> legendBorders = new List<BorderType>();
                legendBorders.Add(BorderType.Top);
                if (eColCtx == eLay02ColumnContext.eLabelPosNum) {
                    legendBorders.Add(BorderType.Left);
                }
                if (eColCtx == eLay02ColumnContext.eLabelPosTextOrOffName) {
                    legendBorders.Add(BorderType.Right);
                }
                PRIDALOR.ObroniaPrinting.DocPrint.ATools.AddBorders(theCell, legendBorders, lnStyle, lineWidthMM, col);
            }
        }

        //erzeugt in der Zelle einen Absatz und setzt je nach Spalte die Tabstopps bzw. die Ausrichtung
        public Paragraph AddPara(eLay02ElemContext eCtx, Cell trgCell, eLay02ColumnContext eColCtx, BaseLayoutFactory.eFormatContext eFmtCtx) {
            BaseLayoutFactory.eElemContext eBaseElemCtx;
            BaseLayoutFactory.eColumnContext eBaseColCtx;

            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);
            // The base paragraph is created with the mapped contexts, so contexts that map to
            // eNotSet reach the base with eNotSet.
            Paragraph rtnVal = base.AddPara(eBaseElemCtx, trgCell, eBaseColCtx, eFmtCtx);

            double tabStopPNTS;

            // Tab stops and alignment are added only in the address, position, condition and
            // user-comment contexts. Document header, footer and legend paragraphs keep the base
            // formatting.
            switch (eCtx) {
            case eLay02ElemContext.eBodyMainTableAddressHEAD:
            case eLay02ElemContext.eBodyMainTablePosHEAD:
            case eLay02ElemContext.eBodyMainTableKondHEAD:
            case eLay02ElemContext.eBodyMainTableUserCommentHEAD:

            case eLay02ElemContext.eBodyMainTableAddress:
            case eLay02ElemContext.eBodyMainTablePos:
            case eLay02ElemContext.eBodyMainTableKond:
            case eLay02ElemContext.eBodyMainTableUserComment:

                switch (eColCtx) {
                case eLay02ColumnContext.eLabelPosNum:
                    // The PosNum column gets one left-aligned tab stop whose millimetre position
                    // comes from the base class.
                    tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelPosNumLeftTabStop01MM(eBaseElemCtx));
                    rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                    break;

                case eLay02ColumnContext.eLabelPosTextOrOffName:
                    // The two format contexts eTmgDataPart01 and eTmgDataPart02 give the label
                    // text a two-line layout. Every other format context gets the single-line
                    // stops in the else branch.
                    if (eFmtCtx == eFormatContext.eTmgDataPart01 ||
                        eFmtCtx == eFormatContext.eTmgDataPart02) {
                        this.d_mainTabCellWs.SubColLabelTextMM(eBaseElemCtx);

                        switch (eFmtCtx) {
                        case eFormatContext.eTmgDataPart01:
                            tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln01KA));
                            rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                            tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln01OGLPSL));
                            rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                            tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln01EA));
                            rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Right, TabLeader.None));
                            break;

                        case eFormatContext.eTmgDataPart02:
                            tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02Prefix));
                            rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                            tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02ETYP));
                            rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                            tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02VARGRP));
                            rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                            tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Ln02PREISRELVB));
                            rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Right, TabLeader.None));
                            break;
                        }
                    } else {
                        // Single-line layout: right-aligned stops for DiffResultCode, VarNr, ZNr
                        // and Marker, then a left-aligned stop where the text begins. Font size
                        // 10: 14, 20, 26 and 34 mm, then 35 mm.
                        tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.DiffResultCode));
                        rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Right, TabLeader.None));
                        tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.VarNr));
                        rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Right, TabLeader.None));
                        tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.ZNr));
                        rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Right, TabLeader.None));
                        tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Marker));
                        rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Right, TabLeader.None));
                        tabStopPNTS = ConvertUtil.MillimeterToPoint(this.d_mainTabCellWs.SubColLabelTextTabStopMM(eBaseElemCtx, MainTableCellWsBase.LabelTextTabStopUsage.Textzeile));
                        rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                    }
                    break;

                case eLay02ColumnContext.eOffertenDaten:
                case eLay02ColumnContext.eOffertenDatenOhneOffertrang:
                case eLay02ColumnContext.eOffertenDatenOhneMengePreisOffertrang:
                    // Amounts in the combined offer-data columns get one left-aligned stop at a
                    // fixed 10 mm (about 28.3 pt), whatever the font size.
                    if (eFmtCtx == eFormatContext.eBetrag) {
                        tabStopPNTS = ConvertUtil.MillimeterToPoint(10);
                        rtnVal.ParagraphFormat.TabStops.Add(new TabStop(tabStopPNTS, TabAlignment.Left, TabLeader.None));
                    }
                    break;

                case eLay02ColumnContext.eOfferteCol01Menge:
                case eLay02ColumnContext.eOfferteCol02Preis:
                case eLay02ColumnContext.eOfferteCol03Betrag:
                case eLay02ColumnContext.eOfferteCol04DiffBetrag:
                case eLay02ColumnContext.eOfferteCol05DiffProz:
                case eLay02ColumnContext.eOfferteCol06PosRang:
                case eLay02ColumnContext.eOfferteCol07OffRang:
                    //Betraege und Prozente rechtsbuendig
                    if (eFmtCtx == eFormatContext.eBetrag || eFmtCtx == eFormatContext.eProzent) {
                        rtnVal.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                    }
                    break;
                }
                break;
            }
            return rtnVal;
        }

        //erzeugt im Absatz einen formatierten Run
        public Run AddRun(string sRawText, eLay02ElemContext eCtx, Paragraph trgPara, eLay02ColumnContext eColCtx, BaseLayoutFactory.eFormatContext eFmtCtx, bool forceBold, System.Drawing.Color forceFontCol, System.Drawing.Color forceBkgCol, Double forceFontSize, bool forceUnderline) {
            // The base creates the run. FormatRun then applies this layout's font and the caller's
            // overrides on top.
            Run rtnVal = base.AddRun(sRawText, trgPara, eFmtCtx);

            this.FormatRun(rtnVal, eCtx, eColCtx, eFmtCtx, forceBold, forceFontCol, forceBkgCol, forceFontSize, forceUnderline);

            return rtnVal;
        }

        //Variante fuer Leerzeilen, wo nur LineSpacing, sonst aber nichts im Inline-Run steht.
        public Run AddRun(string sT, eLay02ElemContext eCtx, Paragraph trgPara,

                                        eLay02ColumnContext eColCtx, BaseLayoutFactory.eFormatContext eFmtCtx,
                                        bool ignoreEmptyString, bool applyEmptyCellHeightWorkaround,
                                        bool forceBold,
                        System.Drawing.Color forceFontCol, System.Drawing.Color forceBkgCol, Double forceFontSize,
                                bool forceUnderline) {

            // Returns null when the text is null, or when it is empty and ignoreEmptyString is
            // true. In both cases nothing is added.
            Run rtnVal = null;
            if (sT != null) {
                if (sT != string.Empty || !ignoreEmptyString) {
                    rtnVal = this.AddRun(sT, eCtx, trgPara, eColCtx, eFmtCtx, forceBold, forceFontCol, forceBkgCol, forceFontSize, forceUnderline);

                    // A whitespace-only text, when asked for, sets the line spacing of the whole
                    // paragraph, not just this run, to the small body font size.
                    if (applyEmptyCellHeightWorkaround && sT.Trim() == string.Empty) {
                        //Workaround fuer zu schmale Leerzeilen..
                        trgPara.ParagraphFormat.LineSpacing = InternalConfig.BodyTextFontSizeSmall;
                    }
                }
            }
            return rtnVal;
        }

        private void FormatRun(Run r1, eLay02ElemContext eCtx, eLay02ColumnContext eColCtx, BaseLayoutFactory.eFormatContext eFmtCtx, bool forceBold, System.Drawing.Color forceFontCol, System.Drawing.Color forceBkgCol, Double forceFontSize, bool forceUnderline) {

            // Font name and size come from the element context. Contexts not listed, such as
            // eSecHeaderPartSEC and the legend HEAD contexts, keep whatever font the run already
            // has.
            switch (eCtx) {
            case eLay02ElemContext.eSecHeaderPartDOC:
                // In the document header, runs in label or offer columns use the minimum header
                // font size, and all other header columns use the configured header size.
                if (eColCtx == eLay02ColumnContext.eLabelPosNum ||
                        eColCtx == eLay02ColumnContext.eLabelPosTextOrOffName ||
                        eColCtx == eLay02ColumnContext.eOfferteCol01Menge ||
                        eColCtx == eLay02ColumnContext.eOfferteCol02Preis ||
                        eColCtx == eLay02ColumnContext.eOfferteCol03Betrag ||
                        eColCtx == eLay02ColumnContext.eOfferteCol04DiffBetrag ||
                        eColCtx == eLay02ColumnContext.eOfferteCol05DiffProz ||
                        eColCtx == eLay02ColumnContext.eOfferteCol06PosRang ||
                        eColCtx == eLay02ColumnContext.eOfferteCol07OffRang) {
                    r1.Font.Name = d_config.d_HdFontName; r1.Font.Size = InternalConfig.HeaderTextFontSizeMin;
                } else {
                    r1.Font.Name = d_config.d_HdFontName; r1.Font.Size = d_config.d_HdFontSize;
                }
                break;
            case eLay02ElemContext.eSecFooter:
                r1.Font.Name = d_config.d_FtFontName; r1.Font.Size = d_config.d_FtFontSize;
                break;

            case eLay02ElemContext.eBodyMainTableAddressHEAD:
            case eLay02ElemContext.eBodyMainTablePosHEAD:
            case eLay02ElemContext.eBodyMainTableKondHEAD:
            case eLay02ElemContext.eBodyMainTableUserCommentHEAD:

            case eLay02ElemContext.eBodyMainTableAddress:
            case eLay02ElemContext.eBodyMainTablePos:
            case eLay02ElemContext.eBodyMainTableKond:
            case eLay02ElemContext.eBodyMainTableUserComment:

            case eLay02ElemContext.eBodyMainTableLegendeDiffText:
            case eLay02ElemContext.eBodyMainTableLegendeLowHighKeyMarker:


                //Schriftart
                if (eCtx == eLay02ElemContext.eBodyMainTableUserComment) {
                    if (eColCtx == eLay02ColumnContext.eLabel) {
                        r1.Font.Name = d_config.d_BodyFontName;
                    }
                    if (eColCtx == eLay02ColumnContext.eUserCommentOfferteName) {
                        r1.Font.Name = d_config.d_BodyFontName;
                    }
                    if (eColCtx == eLay02ColumnContext.eUserCommentText) {
                        r1.Font.Name = d_config.d_BodyFontName;
                    }
                } else {
                    r1.Font.Name = d_config.d_BodyFontName;
                }

                //... unabhängig davon ist aber die Schriftgröße.
                switch (eFmtCtx) {
                case eFormatContext.eNotSet:
                    r1.Font.Size = d_config.d_bodyTextFontSize;
                    break;

                case eFormatContext.eBetrag:
                case eFormatContext.eProzent:
                    r1.Font.Size = d_config.d_bodyNumberFontSize;
                    break;

                case eFormatContext.eTmgDataPart01:
                case eFormatContext.eTmgDataPart02:
                    r1.Font.Size = d_config.d_bodyTextFontSize;
                    break;
                }
                break;
            }

            // Only the four HEAD contexts are bold by default. The legend HEAD contexts are not
            // made bold here.
            if (eCtx == eLay02ElemContext.eBodyMainTableAddressHEAD ||
                eCtx == eLay02ElemContext.eBodyMainTablePosHEAD ||
                eCtx == eLay02ElemContext.eBodyMainTableKondHEAD ||
                eCtx == eLay02ElemContext.eBodyMainTableUserCommentHEAD) {
                r1.Font.Bold = true;
            }
            // Overrides come last, so they win over the layout: forceBold can only switch bold on,
            // an empty Color means no change, and a font size of 0 or less keeps the layout size.
            if (forceBold) {
                r1.Font.Bold = true;
            }

            if (!forceFontCol.IsEmpty) {
                r1.Font.Color = forceFontCol;
            }
            if (!forceBkgCol.IsEmpty) {
                r1.Font.Shading.BackgroundPatternColor = forceBkgCol;
            }

            if (forceFontSize > 0) {
                r1.Font.Size = forceFontSize;
            }

            if (forceUnderline) {
                r1.Font.Underline = Underline.Single;
            }
        }

        /// <summary>
        /// The mapped contexts are computed, but the base call gets only the cell, paragraph and
        /// run.
        /// </summary>
        public void FormatAsMissingDataRun(eLay02ElemContext eCtx, eLay02ColumnContext eColCtx, Cell subCell, Paragraph subPara, Run subRun) {

            BaseLayoutFactory.eElemContext eBaseElemCtx;
            BaseLayoutFactory.eColumnContext eBaseColCtx;

            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);

            base.FormatAsMissingData(subCell, subPara, subRun);
        }
        /// <summary>
        /// Marks every run in the list the same way. An empty list changes nothing, and a null list
        /// throws when foreach starts.
        /// </summary>
        public void FormatAsMissingDataRunList(eLay02ElemContext eCtx, eLay02ColumnContext eColCtx, Cell subCell, Paragraph subPara, List<Run> subRunList) {
            BaseLayoutFactory.eElemContext eBaseElemCtx;
            BaseLayoutFactory.eColumnContext eBaseColCtx;

            FindBaseContext(eCtx, eColCtx, out eBaseElemCtx, out eBaseColCtx);
            foreach (Run subRun in subRunList) {
                base.FormatAsMissingData(subCell, subPara, subRun);
            }
        }

        //Fuege neue Textzeilen zum Dokument.
        //Jede Text-Zeile hat einen eigenen formatter.
        //Zusaetzlich kann je Zeile festgelegt werden, ob danach ein Zeilenumbruch hinzugefuegt wird.
        public List<Run> AddRunList(
                                     List<TextLineFmt> sTFmtList,
                                     eLay02ElemContext eCtx, Paragraph trgPara,
                                     eLay02ColumnContext eColCtx, BaseLayoutFactory.eFormatContext eFmtCtx,
                                     bool ignoreEmptyStrings) {
            // Returns the created runs in document order, line breaks included. A null input list
            // yields an empty list.
            List<Run> rtnVal = new List<Run>();

            if (sTFmtList != null) {
                bool doAdd;
                foreach (TextLineFmt lineInfoObj in sTFmtList) {
                    // Null entries and entries with null text are skipped. Empty text is skipped
                    // only when ignoreEmptyStrings is true, and a skipped entry also gets no line
                    // break.
                    if (lineInfoObj != null && lineInfoObj.d_sT != null) {
                        doAdd = true;
                        if (ignoreEmptyStrings && lineInfoObj.d_sT == string.Empty) {
                            doAdd = false;
                        }

                        if (doAdd) {
                            // Each line passes its own bold, colours, size and underline as
                            // overrides. A size of 0 or less keeps the layout size. This call does
                            // not use the empty-line spacing adjustment.
                            Run run1 = AddRun(
                                lineInfoObj.d_sT,
                                eCtx, trgPara, eColCtx, eFmtCtx,
                                lineInfoObj.d_setBold,
                                lineInfoObj.d_fontCol, lineInfoObj.d_backCol, lineInfoObj.IFontSize, lineInfoObj.SetUnderLine);
                            rtnVal.Add(run1);

                            if (lineInfoObj.d_addNewLine) {
                                // The line break run is formatted like the text runs but without
                                // overrides, and it is added to the result right after its line.
                                Run runN = AddNewLine(trgPara, eCtx, eColCtx, eFmtCtx);
                                rtnVal.Add(runN);
                            }
                        }
                    }
                }
            }
            return rtnVal;
        }

        /// <summary>
        /// Adds a line-break run through the base, then gives it the layout font with no overrides:
        /// empty colours, size -1 and no bold or underline.
        /// </summary>
        public Run AddNewLine(Paragraph trgPara,

                                    eLay02ElemContext eCtx, eLay02ColumnContext eColCtx,
                                    BaseLayoutFactory.eFormatContext eFmtCtx) {
            Run rtnVal = AddNewLine(trgPara, eFmtCtx);

            this.FormatRun(rtnVal, eCtx, eColCtx, eFmtCtx, false, System.Drawing.Color.Empty, System.Drawing.Color.Empty, -1, false);

            return rtnVal;
        }

        /// <summary>
        /// Maps derived contexts to base contexts in two passes. The element switch also maps
        /// header columns, but only for the document header. The column switch then sets eFullSize,
        /// eLabel, eLabelPosNum and eLabelPosTextOrOffName for any element.
        /// </summary>
        public static void FindBaseContext(eLay02ElemContext eCtx01, eLay02ColumnContext colCtx01,
                                    out BaseLayoutFactory.eElemContext eBaseElemCtx, out BaseLayoutFactory.eColumnContext eBaseColCtx) {

            // Both outputs start as eNotSet, so any unmatched value gives eNotSet. Example:
            // (eBodyMainTablePos, eOfferteCol02Preis) becomes (eBodyMainTablePos, eNotSet).
            eBaseElemCtx = BaseLayoutFactory.eElemContext.eNotSet;
            eBaseColCtx = BaseLayoutFactory.eColumnContext.eNotSet;

            switch (eCtx01) {
            case eLay02ElemContext.eSecHeaderPartDOC:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eSecHeaderPartDOC;
                switch (colCtx01) {
                case eLay02ColumnContext.eHeaderRw1ColL:
                    eBaseColCtx = BaseLayoutFactory.eColumnContext.eHeaderRw1ColL; break;
                case eLay02ColumnContext.eHeaderRw1ColM:
                    eBaseColCtx = BaseLayoutFactory.eColumnContext.eHeaderRw1ColM; break;
                case eLay02ColumnContext.eHeaderRw1ColRData:
                    eBaseColCtx = BaseLayoutFactory.eColumnContext.eHeaderRw1ColRData; break;
                case eLay02ColumnContext.eHeaderRw1ColRLabel:
                    eBaseColCtx = BaseLayoutFactory.eColumnContext.eHeaderRw1ColRLabel; break;
                case eLay02ColumnContext.eHeaderRw2ColL:
                    eBaseColCtx = BaseLayoutFactory.eColumnContext.eHeaderRw2ColL; break;
                case eLay02ColumnContext.eHeaderRw2ColR:
                    eBaseColCtx = BaseLayoutFactory.eColumnContext.eHeaderRw2ColR; break;
                default:
                    eBaseColCtx = BaseLayoutFactory.eColumnContext.eNotSet; break;
                }
                break;

            case eLay02ElemContext.eSecHeaderPartSEC:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eSecHeaderPartSEC;
                break;

            case eLay02ElemContext.eBodyMainTableAddressHEAD:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD;
                break;
            case eLay02ElemContext.eBodyMainTableAddress:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTableAddress;
                break;

            case eLay02ElemContext.eBodyMainTablePosHEAD:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTablePosHEAD;
                break;
            case eLay02ElemContext.eBodyMainTablePos:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTablePos;
                break;

            case eLay02ElemContext.eBodyMainTableKondHEAD:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD;
                break;
            case eLay02ElemContext.eBodyMainTableKond:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTableKond;
                break;

            case eLay02ElemContext.eBodyMainTableLegendeDiffText:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText;
                break;
            case eLay02ElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                eBaseElemCtx = BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker;
                break;
            }

            // This pass runs after the element switch and overwrites its column result. For
            // example, eFullSize in the document header becomes the base eFullSize.
            switch (colCtx01) {
            case eLay02ColumnContext.eFullSize:
                eBaseColCtx = BaseLayoutFactory.eColumnContext.eFullSize;
                break;

            case eLay02ColumnContext.eLabel:
                eBaseColCtx = BaseLayoutFactory.eColumnContext.eLabel;
                break;

            case eLay02ColumnContext.eLabelPosNum:
                eBaseColCtx = BaseLayoutFactory.eColumnContext.eLabelPosNum;
                break;

            case eLay02ColumnContext.eLabelPosTextOrOffName:
                // The combined label-text/offer-name column maps to the base eLabelPosText.
                eBaseColCtx = BaseLayoutFactory.eColumnContext.eLabelPosText;
                break;
            }
        }

        /// <summary>
        /// Maps a base element context back to this layout's element context. Base values not
        /// listed give eNotSet. It covers the footer and user-comment contexts, which
        /// FindBaseContext does not map.
        /// </summary>
        public static void FindDerivedContext(BaseLayoutFactory.eElemContext eBaseElemCtx,
                                    out eLay02ElemContext drvCtx01){

            drvCtx01 = eLay02ElemContext.eNotSet;

            switch (eBaseElemCtx) {
            case BaseLayoutFactory.eElemContext.eSecHeaderPartDOC:
                drvCtx01 = eLay02ElemContext.eSecHeaderPartDOC;
                break;
            case BaseLayoutFactory.eElemContext.eSecHeaderPartSEC:
                drvCtx01 = eLay02ElemContext.eSecHeaderPartSEC;
                break;
            case BaseLayoutFactory.eElemContext.eSecFooter:
                drvCtx01 = eLay02ElemContext.eSecFooter;
                break;


            case BaseLayoutFactory.eElemContext.eBodyMainTableAddressHEAD:
                drvCtx01 = eLay02ElemContext.eBodyMainTableAddressHEAD;
                break;
            case BaseLayoutFactory.eElemContext.eBodyMainTableAddress:
                drvCtx01 = eLay02ElemContext.eBodyMainTableAddress;
                break;

            case BaseLayoutFactory.eElemContext.eBodyMainTablePosHEAD:
                drvCtx01 = eLay02ElemContext.eBodyMainTablePosHEAD;
                break;
            case BaseLayoutFactory.eElemContext.eBodyMainTablePos:
                drvCtx01 = eLay02ElemContext.eBodyMainTablePos;
                break;

            case BaseLayoutFactory.eElemContext.eBodyMainTableKondHEAD:
                drvCtx01 = eLay02ElemContext.eBodyMainTableKondHEAD;
                break;
            case BaseLayoutFactory.eElemContext.eBodyMainTableKond:
                drvCtx01 = eLay02ElemContext.eBodyMainTableKond;
                break;

            case BaseLayoutFactory.eElemContext.eBodyMainTableUserCommentHEAD:
                drvCtx01 = eLay02ElemContext.eBodyMainTableUserCommentHEAD;
                break;
            case BaseLayoutFactory.eElemContext.eBodyMainTableUserComment:
                drvCtx01 = eLay02ElemContext.eBodyMainTableUserComment;
                break;

            case BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText:
                drvCtx01 = eLay02ElemContext.eBodyMainTableLegendeDiffText;
                break;
            case BaseLayoutFactory.eElemContext.eBodyMainTableLegendeLowHighKeyMarker:
                drvCtx01 = eLay02ElemContext.eBodyMainTableLegendeLowHighKeyMarker;
                break;

            }
        }

        #endregion
    }

    #endregion
}
