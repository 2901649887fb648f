/*
 * Prints one catalogue or specification position as a table row: position number, text lines and,
 * for catalogues, unit and margin cells. SetMainText extracts the formatted number and text lines.
 * It may also attach sub-blocks for position files and product details, dropping any without data.
 * For catalogues it fills the margin block and composes a table-of-contents entry according to
 * level. BuildDocElements creates the table and lets the sub-blocks build theirs. AppendPrint then
 * appends everything to the last section body, adds a small spacer paragraph and inserts TC
 * fields. The calls must follow that order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;

using PRIDALOR.LANLAVIK;

using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALOR.LIB;

#endregion Using Directives

using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Saving;
using Aspose.Words.Tables;
using Aspose.Words.Layout;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    public class StandardTablePrintBlock : PosPrintBlock, IPrintableBlock
    {
        public Boolean d_posNumBold = false;
        public Boolean d_posTextBold = false;
        public Boolean d_printDoubledWidth = false;

        // for devis docs
        public Boolean d_posTextCellFrameBottom = false;
        public Boolean d_posTextCellLongVersion = false;

        // for catalogs (normally = 30) mm
        public Double d_posTextCellLongVersionAddMM = 0.0;

        /// <summary>
        /// Created in BuildDocElements; AppendPrint reads its first row and therefore needs
        /// BuildDocElements to have run.
        /// </summary>
        private Table d_tab1 = null;

        private POSDateienPrintBlock d_printBlockPOSDAT = null;
        private PRDDetailPrintBlock d_printBlockPRDDETAIL = null;
        public StandardTablePrintBlock(ePosLevel dPosLv)
        {
            d_srcLevel = dPosLv;
            d_sPosLines = new List<PrintTextLine>();
        }


        public void SetMainText(KatalogPosition dPos)
        {
            ExtractPosNum(dPos);
            // Fills d_sPosLines and the CRB variant lines and count by reference, using the
            // doubled-width flag and content type set on this block.
            ExtractPosTextlines(dPos, false, d_printDoubledWidth, d_theContentTypeToPrint, d_autoReplaceInvalidSuchtitel, ref d_sPosLines, ref d_sCRBVarNumPosLines, ref d_iNumCRBVars);

            DevisPosition dPosD = dPos as DevisPosition;
            if (dPosD != null && d_kontextDatenOpts.d_posDateienOpts.WantPrint == true)
            {
                d_printBlockPOSDAT = new POSDateienPrintBlock(this);
                d_printBlockPOSDAT.SetPosDateien(dPosD);

                // A sub-block with an empty data list is discarded, so the later null checks skip
                // it entirely.
                if (d_printBlockPOSDAT.DataListCount == 0)
                    d_printBlockPOSDAT = null;
            }

            if (dPosD != null && d_kontextDatenOpts.d_prdDetailOpts.WantPrint == true)
            {
                d_printBlockPRDDETAIL = new PRDDetailPrintBlock(this);
                d_printBlockPRDDETAIL.SetPrdDetails(dPosD);

                if (d_printBlockPRDDETAIL.DataListCount == 0)
                    d_printBlockPRDDETAIL = null;
            }

            // Margin data and table-of-contents entries are prepared only for catalogue documents.
            if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKATALOG)
            {

                if (d_randPrintBlock != null)
                {
                    d_randPrintBlock.SetData(dPos);
                }

                if (d_srcLevel == ePosLevel.eAbschnitt || d_srcLevel == ePosLevel.eHauptabschnitt)
                {
                    string sTextline1 = HeaderFooterPrintBlock.GetAbschnittPrintNummer(dPos);
                    // Section-level text for the TOC entry is limited to 60 characters by the
                    // helper; lower levels use the position text extraction instead.
                    int iMaxStringLen = 60;
                    string sTextline2 = HeaderFooterPrintBlock.GetAbschnittPrintTextline(dPos, d_printDoubledWidth, d_theContentTypeToPrint, iMaxStringLen);

                    d_sPosTOCEntry = string.Format("{0}  {1}", sTextline1, sTextline2);

                }

                if (d_srcLevel == ePosLevel.eUnterabschnitt)
                {
                    string sTextline1 = HeaderFooterPrintBlock.GetAbschnittPrintNummer(dPos);
                    string sTextline2 = ExtractKatalogTOCEntryPosTextlines(dPos, d_printDoubledWidth, d_theContentTypeToPrint, false);

                    d_sPosTOCEntry = string.Format("{0}  {1}", sTextline1, sTextline2);

                }

                if (d_srcLevel == ePosLevel.eHauptposition)
                {
                    string sTextline1 = HeaderFooterPrintBlock.GetAbschnittPrintNummer(dPos);
                    string sTextline2 = ExtractKatalogTOCEntryPosTextlines(dPos, d_printDoubledWidth, d_theContentTypeToPrint, true);

                    d_sPosTOCEntry = string.Format("{0}  {1}", sTextline1, sTextline2);

                }

                // Trailing new lines are stripped so the TC field entry ends with text.
                d_sPosTOCEntry = ATools.RemoveTrailingNewLinesIf(d_sPosTOCEntry);

            }
        }

        // ==========================================================================================
        protected override void ExtractPosNum(KatalogPosition dPos)
        {
            string sMarker = "";
            string dMarker = "";

            // Only the first eco marker is used; a non-empty marker switches the formatter into
            // its marker variant.
            sMarker = ExtractFirstEcoMarkerOfPosition(dPos, out dMarker);
            bool markerExist = !String.IsNullOrEmpty(sMarker);

            bool IsVar99 = IsFirstPosVar99(dPos);

            var rawPosnumStr1 = dPos.Posnum.ToString(eToStringFormat.ePrint);

            // The formatted number contains a tab, which the tab stop set in AppendPrint aligns
            // inside the number cell.
            this.d_sPosNum = PRIDALOR.LIB.DartusToolBox02.PosNumPrintFormatter.FormatUsingTabStop(rawPosnumStr1, dPos.Posnum.IsReservefenster(), dPos.Postext.IsSpezialposition, markerExist, sMarker, IsVar99);
        }

        // ==========================================================================================
        public void BuildDocElements(Document aDoc)
        {
            double maxTextCellWidth;
            double colWTextCell;
            double maxMarkerCellWidth;
            double maxRandCellWidth;

            bool IsHighContextLineCount = false;
            // More than 10 text lines marks the position as long, and both table builders receive
            // this flag.
            if (d_sPosLines.Count > 10)
            {
                IsHighContextLineCount = true;
            }

            // Catalogues and specifications use different table builders; only the catalogue
            // builder reports marker and margin cell widths.
            if (d_isKatalog)
            {
                d_tab1 = BuildKatalogStandardPosTable1Row3Cells(aDoc, d_printDoubledWidth, d_posTextCellFrameBottom, d_posTextCellLongVersion, d_posTextCellLongVersionAddMM, IsHighContextLineCount, out maxTextCellWidth, out colWTextCell, out maxMarkerCellWidth, out maxRandCellWidth);
            }
            else
            {
                d_tab1 = BuildDevisStandardPosTable1Row2Cells(aDoc, d_printDoubledWidth, d_posTextCellFrameBottom, d_posTextCellLongVersion, d_posTextCellLongVersionAddMM, IsHighContextLineCount, out maxTextCellWidth, out colWTextCell);
            }

            if (d_printBlockPOSDAT != null)
            {
                d_printBlockPOSDAT.BuildDocElements(aDoc);
            }

            if (d_printBlockPRDDETAIL != null)
            {
                d_printBlockPRDDETAIL.BuildDocElements(aDoc);
            }

            if (d_randPrintBlock != null)
            {
                d_randPrintBlock.BuildDocElements(aDoc);
            }
        }

        // ==========================================================================================
        public void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
        {
            // The table goes into the body of the last section, so sections must be created before
            // positions are appended.
            Body body = aDoc.Sections[aDoc.Sections.Count - 1].Body;

            body.ChildNodes.Add(d_tab1);

            Cell cellPosNum = d_tab1.Rows[0].Cells[0];
            Cell cellPosText = d_tab1.Rows[0].Cells[1];
            Cell cellPosMEinheit = null;
            Cell cellRand = null;

            if (d_isKatalog)
            {
                // The unit cell (index 2) gets a paragraph only when the unit text is non-blank;
                // otherwise it stays untouched.
                if (d_sPosMengenEinheit.Trim().Length != 0)
                {
                    cellPosMEinheit = d_tab1.Rows[0].Cells[2];
                    cellPosMEinheit.CellFormat.LeftPadding = 0;
                    cellPosMEinheit.CellFormat.RightPadding = 0;
                }

                if (d_randPrintBlock != null)
                {
                    // The margin cell (index 3) is fetched under the same condition that later
                    // appends the margin table into it.
                    cellRand = d_tab1.Rows[0].Cells[3];
                    cellRand.CellFormat.LeftPadding = 1;
                    cellRand.CellFormat.RightPadding = 1;
                }
            }

            Paragraph paraPosNum = new Paragraph(aDoc);
            Paragraph paraText = new Paragraph(aDoc);

            cellPosNum.ChildNodes.Add(paraPosNum);
            cellPosText.ChildNodes.Add(paraText);

            Paragraph paraPosMEinheit = null;
            if (cellPosMEinheit != null)
            {
                paraPosMEinheit = new Paragraph(aDoc);
                cellPosMEinheit.ChildNodes.Add(paraPosMEinheit);
            }

            paraPosNum.ParagraphFormat.TabStops.Add(new TabStop(d_posNumTabStopDistPnts, TabAlignment.Left, TabLeader.None));

            Run runPosNum = new Run(aDoc, d_sPosNum);
            ApplyFontNameAndSize(runPosNum, false);

            runPosNum.Font.Bold = d_posNumBold;
            paraPosNum.ChildNodes.Add(runPosNum);

            // The number run is remembered so the builder can return to it for TC field insertion
            // after the rest is appended.
            d_devisPosRunObj = runPosNum;

            Paragraph lastTLParagraph = paraText;
            // Each text line becomes one run; lines are joined by line breaks in the current
            // paragraph, except after the last line.
            for (int ip = 0; ip < d_sPosLines.Count; ip++)
            {
                PrintTextLine pLine = d_sPosLines[ip];

                Run runPosText = new Run(aDoc, pLine.d_sText);
                ApplyFontNameAndSize(runPosText);

                runPosText.Font.Bold = d_posTextBold;

                PosTextContext pTCtx = PosTextContext.eFullFixText;
                ApplyPrintFormat(runPosText, d_isKatalog, pTCtx);

                lastTLParagraph.ChildNodes.Add(runPosText);

                bool AddBreakLine = (ip != (d_sPosLines.Count - 1));

                if (pLine.d_doUnderline == true)
                {

                    lastTLParagraph.ParagraphFormat.Borders.Bottom.LineWidth = ConvertUtil.MillimeterToPoint(0.5);

                    lastTLParagraph.ParagraphFormat.Borders.Bottom.LineStyle = LineStyle.Single;

                    if (ip != d_sPosLines.Count - 1)
                    {
                        Paragraph paraText1 = new Paragraph(aDoc);
                        cellPosText.ChildNodes.Add(paraText1);
                        lastTLParagraph = paraText1;

                        AddBreakLine = false;
                    }
                }

                // Set on whichever paragraph is current after a possible switch, so every
                // paragraph created in the loop gets widow control.
                lastTLParagraph.ParagraphFormat.WidowControl = true;

                if (AddBreakLine == true)
                {
                    Run runBreak = new Run(aDoc, ControlChar.LineBreak);

                    lastTLParagraph.ChildNodes.Add(runBreak);
                }
            }

            // mengeneinheit - Paragraph

            if (paraPosMEinheit != null)
            {
                Run runPosMEinheit = new Run(aDoc, d_sPosMengenEinheit);
                ApplyFontNameAndSize(runPosMEinheit);

                runPosMEinheit.Font.Bold = false;

                PosTextContext pTCtx = PosTextContext.eMengenEinheit;
                ApplyPrintFormat(runPosMEinheit, d_isKatalog, pTCtx);

                paraPosMEinheit.ChildNodes.Add(runPosMEinheit);
            }

            // prd detail model data (devis POSDat)
            if (d_printBlockPOSDAT != null && d_printBlockPOSDAT.DataListCount > 0)
            {
                d_printBlockPOSDAT.AppendPrint(body, aDoc, aDocBld);
            }

            // prd detail model data (devis PRDDetail)
            if (d_printBlockPRDDETAIL != null && d_printBlockPRDDETAIL.DataListCount > 0)
            {
                d_printBlockPRDDETAIL.AppendPrint(body, aDoc, aDocBld);
            }

            if (d_randPrintBlock != null)
            {
                AppendPrintParams prmsLocal = aParams;

                d_randPrintBlock.AppendPrint(aDoc, aDocBld, prmsLocal);

                Table randTable = d_randPrintBlock.GetRandTable();

                // The margin block's table is nested in the margin cell after that block has
                // appended its own content.
                cellRand.AppendChild(randTable);
            }

            // --------------------------------

            Paragraph endPara = new Paragraph(aDoc);

            double fSizeInPnts = d_fontSize;
            // Spacer height is a fifth of the font size. Example: a 10 pt font gives a 2 pt empty
            // paragraph after the table.
            double aDistHolderEmptyPara = fSizeInPnts * 0.2;

            ATools.FormatAsDistanceHolderEmptyParagraph(ref endPara, aDistHolderEmptyPara, false);
            body.ChildNodes.Add(endPara);

            // TC fields are inserted at the position number run, so the table-of-contents entry
            // points to the start of the position.
            aDocBld.MoveTo(d_devisPosRunObj);

            if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKATALOG)
            {

                // Each level goes to the TOC only when its own flag is set, and each uses its own
                // configured TOC level; specification documents get no TC fields here.
                if (d_srcLevel == ePosLevel.eHauptabschnitt || d_srcLevel == ePosLevel.eAbschnitt)
                {
                    if (d_katalogAbsToTOC == true)
                        GenDocTOCGenerator.InsertTCFieldForKatalogAbschnitt(aDocBld, d_katalogAbsToTOCLevel, d_sPosTOCEntry);
                }

                if (d_srcLevel == ePosLevel.eUnterabschnitt && d_katalogUnterAbsToTOC == true)
                {
                    GenDocTOCGenerator.InsertTCFieldForKatalogAbschnitt(aDocBld, d_katalogUnterAbsToTOCLevel, d_sPosTOCEntry);
                }

                if (d_srcLevel == ePosLevel.eHauptposition && d_katalogHauptPosToTOC == true)
                {
                    GenDocTOCGenerator.InsertTCFieldForKatalogAbschnitt(aDocBld, d_katalogHauptPosToTOCLevel, d_sPosTOCEntry);
                }
            }
        }
    }
}
