/*
 * Turns a Devis's conditions (Konditionen) into print-ready row data and builds the Aspose.Words
 * table skeletons that show them. ExtractMainKondsData walks the condition list once. It fills one
 * KondData per condition and a flat list of KondLinkDetail rows for each condition's links and
 * spacers, and can append a virtual vRG total entry. BuildTableKonditionen and
 * BuildTableKondLinkDetails create empty rows with fixed cell widths and borders and hand those
 * rows back through out parameters for the caller to fill. InitializeFrom must run first, because
 * the extraction reads d_kondOpts and the shared omit specs it sets up.
 */
using Aspose.Words;
using Aspose.Words.Tables;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Windows.Controls;

using PRIDALOR.LANLAVIK;
using static PRIDALOR.LIB.DartusToolBox02;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    //----------------------------------------------------------------------------------------------------------------------------
    public abstract class KonditionenPrintBlock : ConfiguredPrintBlock
    {
        /// <summary>
        /// Data for one row of the conditions table: the plain strings are copied from the
        /// condition, and the print specs are computed by ExtractMainKondsData. A spec left null
        /// prints as an empty string through BuildTotalBetragPrintString or
        /// BuildOmittableGenTextPrintString.
        /// </summary>
        public class KondData
        {
            /// <summary>
            /// Kind of row this entry feeds; ExtractMainKondsData creates only eEntryKond and
            /// eEntryKondVirtVRG entries.
            /// </summary>
            public enum Usage
            {
                eNotSet = 0,
                eHeader,
                eEntryBrutto,
                eEntryKond,
                eEntryKondVirtVRG,
                eEntryNetto,
            }

            public Usage d_eUsg;
            /// <summary>
            /// Index of the source condition in Konditionen.Liste, or -1 for the virtual vRG total
            /// entry.
            /// </summary>
            public int d_origLineIdx = -1;

            /// <summary>
            /// Set to false when the condition's Considered flag is anything other than "+". That
            /// changes how the calculated amounts are formatted, or whether they are set at all.
            /// </summary>
            public bool d_considered = true;

            //---- Tabelliert (initial) ---------------------------------------------------
            public string d_sStufe = "";
            //
            public string d_sBezug = "";
            //
            public string d_sID = "";
            //
            public string d_sName = "";
            //
            public string d_sArt = "";
            //
            //----- Kalkuliert (zur Druckzeit eingetragen) -------------------------------
            public PrintOmittableGenericTextSpec d_psFrist;

            /// <summary>
            /// Stays null for eLEIST documents or when GetCondNetto yields no value, so that cell
            /// prints empty.
            /// </summary>
            public PrintNumberSpec d_psNumBasisBetrag;

            //---- Der eigentliche Betrag (denke %/Menge) ---------------------------------
            public PrintNumberSpec d_psNumBetrag;
            //
            public string d_sCalcType = "";

            /// <summary>
            /// For eLEIST documents this holds the shared omit spec; otherwise it holds the
            /// formatted condition amount, or 0 when no amount exists.
            /// </summary>
            public PrintNumberSpec d_psNumKondCalcKondBetrag;
            //

            public PrintNumberSpec d_psNumCalcNettoBetrag;

            /// <summary>
            /// Only usage and index are set here; every other field keeps its default until
            /// ExtractMainKondsData fills it.
            /// </summary>
            public KondData(Usage eUsg, int iOrigIdx)
            {
                d_eUsg = eUsg;
                d_origLineIdx = iOrigIdx;
            }
        }

        /// <summary>
        /// One row of the link-details table, tied to its condition through d_itsKondID. Depending
        /// on d_eUsage it carries a chapter number, a MEGL payload, or nothing (spacers and
        /// auto-added rows).
        /// </summary>
        public class KondLinkDetail
        {
            public enum eUsage
            {
                eNotSet = 0,
                eAutoAdded,
                eChapNum,
                eMEGL,
                eSpacerBeforeNextKond,
                eSpacerBeforeNextLink,
            }

            //---------------------------------------------
            public eUsage d_eUsage;
            //
            //--- ## 1 ---
            public string d_data01ChapNum;
            //
            //--- ## 2 ---
            public DataMEGL d_data02MEGL;

            /// <summary>
            /// Condition ID as text, shared by every detail row produced for the same condition,
            /// spacers included.
            /// </summary>
            public string d_itsKondID = "";
            /// <summary>
            /// Derived from the row index: link rows get the link index j ("0", "1", …), link
            /// spacers get "-2" and condition spacers get "-1".
            /// </summary>
            public string d_sLinkID = "";
            public int d_origLineIdx = -1;

            public KondLinkDetail(eUsage eUsg, int iOrigIdx, string sItsKondID)
            {
                d_eUsage = eUsg;
                d_origLineIdx = iOrigIdx;
                d_sLinkID = d_origLineIdx.ToString();
                d_itsKondID = sItsKondID;

                // Only the payload matching the usage is allocated; the other payload field stays
                // null. FillLinkDetail therefore needs an eMEGL instance, because it writes into
                // d_data02MEGL.
                switch (d_eUsage)
                {
                    case eUsage.eSpacerBeforeNextKond:
                        break;
                    case eUsage.eSpacerBeforeNextLink:
                        break;
                    case eUsage.eChapNum:
                        d_data01ChapNum = "";
                        break;
                    case eUsage.eMEGL:
                        d_data02MEGL = new DataMEGL(DataMEGL.Usage.eKondLinkDetail, iOrigIdx);
                        break;
                    case eUsage.eAutoAdded:
                        break;
                }
            }
        }

        //--------------------------------------------------
        private readonly PrintNumberSpec d_numOmitSpec = new PrintNumberSpec();
        /// <summary>
        /// Shared instances: the same d_numOmitSpec object is assigned to many KondData entries, so
        /// changing it through one entry changes how all of them print.
        /// </summary>
        private readonly PrintOmittableGenericTextSpec d_genTextOmitSpec = new PrintOmittableGenericTextSpec();

        //--------------------------------------------
        private const double d_borderWidthNormal = 0.2;
        /// <summary>
        /// Bold width is used for header-row cells and the outer table frame; normal width is used
        /// for the bottom separator of ordinary rows.
        /// </summary>
        private const double d_borderWidthBold = 0.4;

        //--------
        protected GenDocUserPrintOptions.TotalPrintOptions d_totalOpts;
        /// <summary>
        /// Both option references are set in InitializeFrom; before that call they are null and
        /// ExtractMainKondsData fails on d_kondOpts.
        /// </summary>
        protected GenDocUserPrintOptions.KonditionenPrintOption d_kondOpts;

        //--------------------------------------------------
        protected KonditionenPrintBlock() { ; }

        //--------------------------------------------
        private double GetCellsRegion01WPnts()
        {
            // Width of the fixed left region in points, converted from the millimetre constant.
            return Aspose.Words.ConvertUtil.MillimeterToPoint(KonditionenCellWs.d_cellsRegion01MM);
        }
        //--------------------------------------------
        private double GetCellsRegion02WPnts()
        {
            return Aspose.Words.ConvertUtil.MillimeterToPoint(KonditionenCellWs.d_cellsRegion02MM);
        }
        //--------------------------------------------
        private double GetCellsRegion03WPnts()
        {
            // The right region takes whatever is left of the print area after regions 1 and 2. For
            // example, an area of 480 points with regions of 120 and 200 points leaves 160 points.
            return d_printAreaWPnts -
                                      (
                                        GetCellsRegion01WPnts()
                                        + 
                                        GetCellsRegion02WPnts()
                                      );
        }
        //--------------------------------------------
        private double GetFullWidthPnts()
        {
            return d_printAreaWPnts;
        }

        //--------------------------------------------------
        public override void InitializeFrom(PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {
            // Base initialization runs first, then this block picks its own option groups and
            // configures the shared omit specs.
            base.InitializeFrom(itsFact, config, pOpts);

            d_kondOpts = pOpts.d_totals.d_kondOpts;
            d_totalOpts = pOpts.d_totals;

            // Numbers given d_numOmitSpec print only the omit symbol "." instead of a value.
            d_numOmitSpec.d_sMainOmitSymbol = ".";
            d_numOmitSpec.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintOmitSymbols;

            // Text given d_genTextOmitSpec uses the omit-string print type.
            d_genTextOmitSpec.d_ePrintT = PrintOmittableGenericTextSpec.PrintType.eOMITSTRING;
        }

        //--------------------------------------------------
        public void ExtractMainTotalData( NPKDevis d5Devis, PrintContext ePrintCtx,
                                          CRBBetragAngabeConverter betragConv,
                                          out PrintNumberSpec psNumBruttoBetrag,
                                          out PrintNumberSpec psNumNettoBetrag)
        {
            // Delegates to the base helper, which writes the Devis's gross and net totals straight
            // into the out parameters.
            ExtractNPKDevisTotalBetrag(d5Devis, betragConv,
                                       out psNumBruttoBetrag,
                                       out psNumNettoBetrag);
        }

        //--------------------------------------------------
        public void ExtractMainKondsData(NPKDevis d5Devis, bool doAddvRGEntry, CRBBetragAngabeConverter betragConv,
                                         List<KondData> kondDataList,
                                         List<KondLinkDetail> linkDataList)
        {
            // Fills kondDataList with one entry per condition in list order, then optionally the
            // vRG entry. Each condition's link rows are added to linkDataList at the same time, so
            // the link list is grouped by condition in the same order.
            Konditionen kondsList = d5Devis.Konditionen;

            // Only the condition list and kondDataList are checked; either being null raises an
            // ArgumentException.
            if (kondsList == null || kondDataList == null)
            {
                throw new ArgumentException("KonditionenPrintBlock: Konditionen sind null");
            }

            int i;

            // Index of the last condition, or 0 for an empty list. It is used below to leave out
            // the spacer after the first and the last condition's links.
            int iOrigLiMaxIdx = 0;
            if (kondsList.CountKonditionen >= 1)
            {
                iOrigLiMaxIdx = kondsList.CountKonditionen - 1;
            }

            for (i = 0; i < kondsList.CountKonditionen; i++)
            {
                IKondition itsKond = kondsList.Liste[i];
                // The loop index becomes d_origLineIdx, tying the entry back to Liste[i].
                KondData kd = new KondData(KondData.Usage.eEntryKond, i);

                //--- ## 1 --------------------------------------------------------
                if (itsKond.Considered != "+")
                {
                    kd.d_considered = false;
                }
                //--- ## 2 --------------------------------------------------------
                kd.d_sStufe = itsKond.Level.ToString();
                //--- ## 3 --------------------------------------------------------
                kd.d_sBezug = itsKond.RefLevel.ToString();
                //--- ## 4 --------------------------------------------------------
                kd.d_sID = itsKond.ConditionID.ToString();
                //--- ## 5 --------------------------------------------------------
                kd.d_sArt = d_kondOpts.KondTypeToPrintString(itsKond.ConditionType);
                //--- ## 6 --------------------------------------------------------
                kd.d_sName = itsKond.Name;

                //--- ## 7 --------------------------------------------------------
                PrintOmittableGenericTextSpec psFrist = new PrintOmittableGenericTextSpec(PrintOmittableGenericTextSpec.ItemUsage.eIsFrist);
                psFrist.d_sOmitSymbol = ".";

                // Validity (Frist) rules: with neither date nor period the cell is kept empty. On
                // eLEIST documents, conditions that are not material-bound are omitted. Otherwise
                // the value is printed.
                if (itsKond.ValidDate == null && itsKond.ValidPeriod == null)
                {
                    psFrist.d_ePrintT = PrintOmittableGenericTextSpec.PrintType.eKeepEmpty;
                }
                else
                {
                    if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST && itsKond.Pflicht != eKonditionPflicht.MaterialPflichtig)
                    {
                        psFrist.d_ePrintT = PrintOmittableGenericTextSpec.PrintType.eOMITSTRING;
                    }
                    else
                    {
                        psFrist.d_ePrintT = PrintOmittableGenericTextSpec.PrintType.ePrintString;
                        // A date takes precedence over a period when both are present.
                        // ToShortDateString follows the current culture's short date pattern.
                        if (itsKond.ValidDate != null)
                        {
                            psFrist.d_sT = itsKond.ValidDate.Value.ToShortDateString();
                        }
                        else
                        {
                            if (itsKond.ValidPeriod != null)
                            {
                                // A period of 30 prints as "30 Tage".
                                psFrist.d_sT = string.Format("{0} Tage", itsKond.ValidPeriod.Value.ToString());
                            }
                        }
                    }
                }
                kd.d_psFrist = psFrist;

                //--- ## 8 ------------------------------------------
                Nullable<decimal> ndk;

                // The net basis amount is shown only outside eLEIST documents; a null result
                // leaves the field null.
                ndk = GetCondNetto(itsKond);
                if (ndk != null)
                {
                    if (d_thePrintDokTypeInfo.ItsDokType != DokumentType.eLEIST)
                    {
                        kd.d_psNumBasisBetrag = betragConv.BetragTotalToPrintString(ndk.Value);
                    }
                }

                //--- ## 9 -------------------------------
                if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST && itsKond.Pflicht != eKonditionPflicht.MaterialPflichtig)
                {
                    kd.d_psNumBetrag = d_numOmitSpec;
                }
                else
                {
                    kd.d_psNumBetrag = betragConv.BetragTotalToPrintString(itsKond.ConditionValue);
                }

                //--- ## 10 ------------------------------
                if (itsKond.CalcType == "%")
                {
                    kd.d_sCalcType = "%";
                }
                else
                {
                    kd.d_sCalcType = "P";
                }

                //--- ## 11 ----------------------------------------------
                if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST)
                {
                    kd.d_psNumKondCalcKondBetrag = d_numOmitSpec;
                }
                else
                {
                    //---
                    ndk = GetCondAmount(itsKond);
                    // A missing amount prints as a formatted zero, not as an empty cell.
                    if (ndk == null)
                    {
                        kd.d_psNumKondCalcKondBetrag = betragConv.BetragTotalToPrintString(0.0m);
                    }
                    else
                    {
                        // Unconsidered conditions format their amount as quantity type "Q" instead
                        // of a total. When MengenArtInfo reports that "Q" amounts take
                        // parentheses, the value is wrapped as "(…)" via prefix and postfix.
                        if (kd.d_considered == false)
                        {
                            kd.d_psNumKondCalcKondBetrag = betragConv.BetragToPrintString("Q", ndk.Value);
                            bool b = MengenArtInfo.CRBApplyParentheses_OnBetrag_ForMengenart("Q");
                            if (b == true)
                            {
                                kd.d_psNumKondCalcKondBetrag.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.ePrintPrefixAndPostifx;

                                kd.d_psNumKondCalcKondBetrag.d_sPrefix = "(";
                                kd.d_psNumKondCalcKondBetrag.d_sPostfix = ")";
                            }
                        }
                        else
                        {
                            kd.d_psNumKondCalcKondBetrag = betragConv.BetragTotalToPrintString(ndk.Value);
                        }
                    }

                }


                //--- ## 12 -------------------------------
                if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST)
                {
                    kd.d_psNumCalcNettoBetrag = d_numOmitSpec;

                }
                else
                {
                    // The null test is on GrossConditionValue while the printed value comes from
                    // GetCondGross. A condition with a gross value that is not considered leaves
                    // d_psNumCalcNettoBetrag null, so its cell prints empty.
                    ndk = GetCondGross(itsKond);
                    if (itsKond.GrossConditionValue == null)
                    {
                        kd.d_psNumCalcNettoBetrag = betragConv.BetragTotalToPrintString(0.0m);
                    }
                    else
                    {
                        if (kd.d_considered == true)
                        {
                            kd.d_psNumCalcNettoBetrag = betragConv.BetragTotalToPrintString(ndk.Value);
                        }
                    }
                }

                // The entry is added before its link rows are produced; link generation below does
                // not touch kd.
                kondDataList.Add(kd);

                //---------------------------------------------
                if (itsKond.CountLink > 0)
                {
                    // Conditions linked to a Teilmenge produce one eAutoAdded row per link instead
                    // of chapter-number and MEGL detail rows.
                    bool isTeilMngKond = itsKond.IsLinkedToTeilmenge;
                    string sMeKoID = itsKond.ConditionID.ToString();

                    for (int j = 0; j < itsKond.CountLink; j++)
                    {
                        // From the second link on, a spacer row with index -2 separates
                        // consecutive links of the same condition.
                        if (j > 0)
                        {
                            KondLinkDetail lks = new KondLinkDetail(KondLinkDetail.eUsage.eSpacerBeforeNextLink, -2, sMeKoID);
                            linkDataList.Add(lks);
                        }

                        Konditionszuordnung kz = itsKond.GetLink(j);
                        // A null link still got its preceding spacer but adds no detail row.
                        if (kz != null)
                        {
                            if (isTeilMngKond == true)
                            {
                                KondLinkDetail na = new KondLinkDetail(KondLinkDetail.eUsage.eAutoAdded, j, sMeKoID);
                                linkDataList.Add(na);
                            }
                            else
                            {
                                // One eChapNum row per position number, holding its chapter-number
                                // text.
                                if (kz.PosnumList != null)
                                {
                                    foreach (IPositionsnummer i_Pos in kz.PosnumList)
                                    {
                                        KondLinkDetail lklc = new KondLinkDetail(KondLinkDetail.eUsage.eChapNum, j, sMeKoID);

                                        lklc.d_data01ChapNum = i_Pos.ToString(eToStringFormat.ChapNum);

                                        linkDataList.Add(lklc);
                                    }
                                }

                                // A single Teilmenge wins over the list; only when it is null is
                                // each entry of TeilmengeList turned into its own MEGL row.
                                if (kz.Teilmenge != null || kz.TeilmengeList != null)
                                {
                                    if (kz.Teilmenge != null)
                                    {
                                        KondLinkDetail lm = new KondLinkDetail(KondLinkDetail.eUsage.eMEGL, j, sMeKoID);
                                        FillLinkDetail(lm, kz.Teilmenge, true);

                                        linkDataList.Add(lm);
                                    }
                                    else
                                    {
                                        foreach (Teilmenge tmRef in kz.TeilmengeList)
                                        {
                                            KondLinkDetail lm = new KondLinkDetail(KondLinkDetail.eUsage.eMEGL, j, sMeKoID);
                                            FillLinkDetail(lm, tmRef, false);

                                            linkDataList.Add(lm);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Spacer with index -1 after this condition's link block. It is skipped for
                    // the first and the last condition, for example with 3 conditions only i = 1
                    // gets one, and only when that condition has links at all.
                    if (i != 0 && i != iOrigLiMaxIdx)
                    {
                        KondLinkDetail lks = new KondLinkDetail(KondLinkDetail.eUsage.eSpacerBeforeNextKond, -1, sMeKoID);
                        linkDataList.Add(lks);
                    }
                }

            }

            // The optional virtual vRG total entry always comes last, with index -1. Only its
            // name, type text and calculated net amount are set; its other specs stay null and
            // print empty.
            if (doAddvRGEntry == true)
            {
                KondData kd = new KondData(KondData.Usage.eEntryKondVirtVRG, -1);

                kd.d_sName = d_kondOpts.d_sKondvRGTotalEntryName;
                kd.d_sArt = d_kondOpts.KondTypeToPrintString(eKonditionArt.virtuell_Gesch);

                // The base helper writes the vRG total directly into the entry's net amount field.
                ExtractNPKDevisTotalVRG(d5Devis, betragConv,
                                         out kd.d_psNumCalcNettoBetrag);

                kondDataList.Add(kd);
            }
        }

        //------------------------------------------------------
        private void FillLinkDetail(KondLinkDetail curLk, ITeilmenge tm, bool isJokerLine)
        {
            // Copies the Teilmenge's key fields into the MEGL payload; curLk must have been built
            // with eUsage.eMEGL so d_data02MEGL exists.
            curLk.d_data02MEGL.sKA           = tm.KostenArt;
            curLk.d_data02MEGL.sOGLPSL       = tm.ObjPos;
            curLk.d_data02MEGL.sEG           = tm.ElementArt;
            curLk.d_data02MEGL.sErTYP        = tm.EinrTyp;
            curLk.d_data02MEGL.sVAR          = tm.VarGr;

            if(tm.PreisRelVB == null)
            {
                curLk.d_data02MEGL.sPreisVB   = null;
            }
            else
            {
                // Formatted with the invariant decimal format, so the text does not depend on the
                // current culture; a null price stays null.
                curLk.d_data02MEGL.sPreisVB   = tm.PreisRelVB.ToString(eToStringFormat.InvariantDecimal); 
            }
        }

        //--------------------------------------------------
        public Table BuildTableKonditionen( Document aDoc, int iEntryCount, bool doAddBruttoEntry,
                                            Color tableBorderColor,
                                            out Row rowKondsTitle, out Row rowColumnsHeader, out Row rowEntryBrutto, out List<Row> rowsEntryList, out Row rowEntryNetto)
        {
            // Row order: title, column header, optional gross row, iEntryCount condition rows, net
            // row. The rows are returned empty through out parameters so the caller can write text
            // into their cells.
            Table aTable = new Table(aDoc);

            // These stay null when no gross row is requested or iEntryCount is zero or negative;
            // callers must check before use.
            rowEntryBrutto = null;
            rowsEntryList = null;

            //--- ## 1 --------------------------------
            //---------------------------------
            Row rx = new Row(aDoc);
            // Each row stays on one page instead of splitting across a page break.
            rx.RowFormat.AllowBreakAcrossPages = false;    //!
            // HeadingFormat makes the row repeat at the top of every page the table runs onto; the
            // title, column header and gross rows repeat, condition and net rows do not.
            rx.RowFormat.HeadingFormat = true;

            aTable.Rows.Add(rx);
            rowKondsTitle = rx;

            Cell cx1 = ATools.AddNewCell(aDoc, rx);

            double fullW = GetFullWidthPnts();

            // The title row is a single cell spanning the whole print width.
            double first_w = fullW;
            cx1.CellFormat.Width = first_w;
            SetCellBorder(cx1.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);

            //--- ## 2 ---
            rx = new Row(aDoc);
            rx.RowFormat.AllowBreakAcrossPages = false;    //!
            rx.RowFormat.HeadingFormat = true;

            aTable.Rows.Add(rx);
            rowColumnsHeader = rx;

            // The column header uses the same 11-cell layout as the condition rows, with bold
            // borders on every side.
            AddColsForAllCells(aDoc, rx, true, tableBorderColor);

            if (doAddBruttoEntry == true)
            {
                rx = new Row(aDoc);
                rx.RowFormat.AllowBreakAcrossPages = false;    //!
                rx.RowFormat.HeadingFormat = true;

                aTable.Rows.Add(rx);
                rowEntryBrutto = rx;

                // Gross and net rows use the coarse 3-region layout instead of the 11 cells.
                AddColsForBruttoNettoEntry(aDoc, rx, false, tableBorderColor);
            }

            if (iEntryCount > 0)
            {
                rowsEntryList = new List<Row>();

                for (int i = 0; i < iEntryCount; i++)
                {
                    rx = new Row(aDoc);
                    rx.RowFormat.AllowBreakAcrossPages = false;    //!

                    aTable.Rows.Add(rx);
                    rowsEntryList.Add(rx);

                    AddColsForAllCells(aDoc, rx, false, tableBorderColor);
                }
            }

            rx = new Row(aDoc);
            rx.RowFormat.AllowBreakAcrossPages = false;    //!

            aTable.Rows.Add(rx);
            rowEntryNetto = rx;

            AddColsForBruttoNettoEntry(aDoc, rx, true, tableBorderColor);

            // Padding and the bold outer frame are applied once all rows exist, so the frame
            // covers the net row as well.
            ATools.SetTablePadding(aTable, 0.5, 0.5);
            ATools.DrawTableBorders(aTable, LineStyle.Single, LineStyle.Single, LineStyle.Single, LineStyle.Single, d_borderWidthBold, tableBorderColor);

            return aTable;
        }

        //--------------------------------------------------
        private void AddColsForAllCells(Document aDoc, Row rx, bool isHeaderRow, Color tableBorderColor)
        {
            Cell cx1 = null;
            double runW = 0.0;
            double currentW;

            for (int i = 0; i < 11; i++)
            {
                cx1 = ATools.AddNewCell(aDoc, rx);
                //---------------------------------
                double part_wMM = 0.0;
                switch (i)
                {
                    case 0:
                        part_wMM = KonditionenCellWs.d_reg01Cell01MM;
                        break;
                    case 1:
                        part_wMM = KonditionenCellWs.d_reg01Cell02MM;
                        break;
                    case 2:
                        part_wMM = KonditionenCellWs.d_reg01Cell03MM;
                        break;
                    case 3:
                        part_wMM = KonditionenCellWs.d_reg01Cell04MM;
                        break;
                    //
                    case 4:
                        part_wMM = KonditionenCellWs.d_reg02TempCell01MM;
                        break;
                    case 5:
                        part_wMM = KonditionenCellWs.d_reg02TempCell02MM;
                        break;
                    case 6:
                        part_wMM = KonditionenCellWs.d_reg02TempCell03MM;
                        break;
                    case 7:
                        part_wMM = KonditionenCellWs.d_reg02TempCell04MM;
                        break;
                    case 8:
                        part_wMM = KonditionenCellWs.d_reg02TempCell05MM;
                        break;
                    case 9:
                        part_wMM = KonditionenCellWs.d_reg02TempCell06MM;
                        break;
                    //
                    case 10:
                        part_wMM = KonditionenCellWs.d_reg03Cell01MM;
                        break;
                }
                // The last cell gets the remaining width, so the row totals exactly
                // d_printAreaWPnts. For example, an area of 480 points with 400 points used by
                // cells 0 to 9 gives the last cell 80 points.
                if (i == 10)
                {
                    cx1.CellFormat.Width = d_printAreaWPnts - runW;
                }
                else
                {
                    currentW = Aspose.Words.ConvertUtil.MillimeterToPoint(part_wMM);

                    cx1.CellFormat.Width = currentW;
                }
                // Running sum of the widths already placed, read only by the last cell.
                runW += cx1.CellFormat.Width;

                cx1.CellFormat.VerticalAlignment = CellVerticalAlignment.Bottom;

                // Header cells get bold borders on all four sides; ordinary rows get only a thin
                // bottom separator.
                if (isHeaderRow == true)
                {
                    SetCellBorder(cx1.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cx1.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cx1.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cx1.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                }
                else
                {
                    SetCellBorder(cx1.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
                }
            }
        }

        //--------------------------------------------------
        private void AddColsForBruttoNettoEntry(Document aDoc, Row rx, bool isLastRowOfTable, Color tableBorderColor)
        {
            Cell cx1 = null;

            // Three cells matching regions 1 to 3. Because region 3 takes the remainder, the row
            // width also equals d_printAreaWPnts.
            for (int i = 0; i < 3; i++)
            {
                cx1 = ATools.AddNewCell(aDoc, rx);

                double part_w = 0.0;
                switch (i)
                {
                    case 0:
                        part_w = GetCellsRegion01WPnts();
                        break;
                    case 1:
                        part_w = GetCellsRegion02WPnts();
                        break;
                    case 2:
                        part_w = GetCellsRegion03WPnts();
                        break;
                }
                cx1.CellFormat.Width = part_w;
                cx1.CellFormat.VerticalAlignment = CellVerticalAlignment.Bottom;

                SetCellBorder(cx1.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
            }
        }

        //--------------------------------------------------
        protected string BuildOmittableGenTextPrintString(Paragraph p1, Cell c1, PrintContext ePrintCtx, PrintOmittableGenericTextSpec psOmittableText)
        {
            // Returns "" for a null spec, so fields left null by the extraction print as empty
            // cells.
            string retString = "";

            if (psOmittableText != null)
            {
                retString = BuildOmittableGenTextString(p1, c1, ePrintCtx, psOmittableText);
            }
            return retString;
        }

        //--------------------------------------------------
        protected string BuildTotalBetragPrintString(Paragraph p1, Cell c1, PrintContext ePrintCtx, PrintNumberSpec psNumText)
        {
            // Same null handling as above, for number specs formatted as sums.
            string retString = "";
            
            if(psNumText != null)
            {
                retString = BuildSumString(p1, c1, ePrintCtx, psNumText);
            }

            return retString;
        }


        //--------------------------------------------------
        public Table BuildTableKondLinkDetails( Document aDoc, int iEntryCount,
                                                       Color tableBorderColor,
                                                       out Row rowLinksColumnsHeader, out List<Row> rowsLinkDetailsList)
        {
            // Same row pattern as the conditions table, without title, gross and net rows: one
            // repeating header followed by iEntryCount detail rows. rowsLinkDetailsList stays null
            // when the count is zero or negative.
            Table aTable = new Table(aDoc);

            rowLinksColumnsHeader = null;
            rowsLinkDetailsList = null;

            //--- ## 1 --------------------------------
            Row rx = new Row(aDoc);
            rx.RowFormat.AllowBreakAcrossPages = false;    //!
            rx.RowFormat.HeadingFormat = true;

            aTable.Rows.Add(rx);
            rowLinksColumnsHeader = rx;

            AddLinkDetailColsForAllCells(aDoc, rx, true, tableBorderColor);

            //
            if (iEntryCount > 0)
            {
                rowsLinkDetailsList = new List<Row>();

                for (int i = 0; i < iEntryCount; i++)
                {
                    rx = new Row(aDoc);
                    rx.RowFormat.AllowBreakAcrossPages = false;    //!

                    aTable.Rows.Add(rx);
                    rowsLinkDetailsList.Add(rx);

                    AddLinkDetailColsForAllCells(aDoc, rx, false, tableBorderColor);
                }
            }

            ATools.SetTablePadding(aTable, 0.5, 0.5);
            ATools.DrawTableBorders(aTable, LineStyle.Single, LineStyle.Single, LineStyle.Single, LineStyle.Single, d_borderWidthBold, tableBorderColor);

            return aTable;
        }

        //--------------------------------------------------
        private void AddLinkDetailColsForAllCells(Document aDoc, Row rx, bool isHeaderRow, Color tableBorderColor)
        {
            Cell cx1 = null;
            double currentW;

            // Nine cells: two in region 0, one in region 1, then the three region-2 widths used
            // twice (cells 3–5 and 6–8). All widths come from constants, so the row width does not
            // follow the print area.
            for (int i = 0; i < 9; i++)
            {
                cx1 = ATools.AddNewCell(aDoc, rx);
                //---------------------------------
                double part_wMM = 0.0;
                switch (i)
                {
                    case 0:
                        part_wMM = KondLinkDetailCellWs.d_reg00Cell01MM;
                        break;
                    case 1:
                        part_wMM = KondLinkDetailCellWs.d_reg00Cell02MM;
                        break;
                    //
                    case 2:
                        part_wMM = KondLinkDetailCellWs.d_reg01Cell01MM;
                        break;
                    //
                    case 3:
                        part_wMM = KondLinkDetailCellWs.d_reg02Cell01MM;
                        break;
                    case 4:
                        part_wMM = KondLinkDetailCellWs.d_reg02Cell02MM;
                        break;
                    case 5:
                        part_wMM = KondLinkDetailCellWs.d_reg02Cell03MM;
                        break;
                    //
                    case 6:
                        part_wMM = KondLinkDetailCellWs.d_reg02Cell01MM;
                        break;
                    case 7:
                        part_wMM = KondLinkDetailCellWs.d_reg02Cell02MM;
                        break;
                    case 8:
                        part_wMM = KondLinkDetailCellWs.d_reg02Cell03MM;
                        break;
                }
                currentW = Aspose.Words.ConvertUtil.MillimeterToPoint(part_wMM);

                cx1.CellFormat.Width = currentW;

                // Same border scheme as the condition rows: bold on every side in the header, a
                // thin bottom line otherwise.
                if (isHeaderRow == true)
                {
                    SetCellBorder(cx1.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cx1.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cx1.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                    SetCellBorder(cx1.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthBold);
                }
                else
                {
                    SetCellBorder(cx1.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
                }
            }
        }
    }
}
