/*
 * Builds one condition line of the main comparison table in an Aspose.Words document: label cells
 * for the condition go into the given row, a filler row follows, then each offer's prepared row
 * receives its ten data columns, and a second filler row closes the block. The label texts come
 * from ExtractLabelSubTexts, and the per-offer rows and print elements come from
 * BuildOffertSortedTableRowDicts, keyed by offer ID. Offers are visited through d_offDataMgr in
 * sort-ID order. A per-column decision, driven by the line role and by whether the offer's first
 * print element has data, chooses an empty cell, a text cell, a text-list cell, a sub-element
 * value or no cell at all. Totals rows can also get a rank text and, when d_opts enables it,
 * low-key or high-key shading. Inconsistent lookups (null offer data, absent element lists, a row
 * count other than one) stop the method with an ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
using static PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, System.IDisposable
    {
        /// <summary>
        /// Erzeugt entweder eine Zeile mit Titel-Daten oder eine Daten-Zeile für die Haupt-Konditionstabelle mit Preisdaten für alle zugehörigen Offerten
        /// </summary>
        /// <param name="eCtxMainTab"></param>
        /// <param name="pD"></param>
        /// <param name="pLn"></param>
        /// <param name="skipOffIDList"></param>
        private void GenerateKondDataLine(
                                Layout02Factory.eLay02ElemContext eCtxMainTab,
                                OffertCmpPrintData pD, PrintDataLine pLn, List<int> skipOffIDList, bool ignoreEmptyLabelTextlines,
                                PrintDataLine.Role eRole, Aspose.Words.Section sec, Aspose.Words.Tables.Table tab, Aspose.Words.Tables.Row row)
        {
            // *** Text für Label-Spalten puffern
            //
            String kondNamText, kondNrText, kondRowText;
            // Splits the label of pLn into name, number and row texts. Any of them may come back
            // null, and for roles other than the user comment entry a null text means its label
            // cell is not added at all, so the label row can hold one, two or three cells.
            ExtractLabelSubTexts(pLn, out kondNamText, out kondNrText, out kondRowText);

            // True only for the brutto and netto total roles. It makes the condition name bold in
            // the label row and is tested again when the netto rank list is built for column 10.
            bool addingTotalLine01 = (eRole == PrintDataLine.Role.eTotalBrutto || eRole == PrintDataLine.Role.eTotalNetto);

            // *** Zeile 1: Inhalt der Zelle(n) von Label-Spalten
            //
            switch (eRole)
            {
                // Only these four roles get label cells. For any other role the row stays
                // untouched here, but the filler rows and the per-offer data cells below are still
                // produced.
                case PrintDataLine.Role.eAreaKondEntry:
                case PrintDataLine.Role.eTotalBrutto:
                case PrintDataLine.Role.eTotalNetto:
                case PrintDataLine.Role.eOffertUserCommentEntry:
                    {
                        // The three label cells of non-comment roles use twice the factory's
                        // single line width as border width. The comment label cell instead uses a
                        // fixed 0.2.
                        double KondNameBorderWidth = d_fact02.cSingleLineWmm * 2.0;
                        var textNamLnFmt = new TextLineFmt(kondNamText);
                            // The names cross over: textKondNrLnFmt carries kondRowText and
                            // textKondRowLnFmt carries kondNrText. Below, the eLabelKondID cell
                            // gets kondRowText and the eLabelKondStufe cell gets kondNrText, each
                            // guarded by a null test on that same text, so any change must move
                            // the text, its format object and its guard together.
                            TextLineFmt textKondNrLnFmt = new TextLineFmt(kondRowText);
                            TextLineFmt textKondRowLnFmt = new TextLineFmt(kondNrText);

                            #region // *** Bereich 1 erzeugen ***
                            // A user comment entry gets a single cell in the eLabel column holding
                            // the name text. No null test is made on kondNamText in this branch,
                            // unlike the three cells in the else branch.
                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                            {
                                Aspose.Words.Tables.Cell celKondNam;
                                Aspose.Words.Paragraph parKondNam;
                                Aspose.Words.Run runKondNam;
                                // The cell, paragraph and run come back through out parameters.
                                // The border here is a single line of width 0.2 in the configured
                                // label border colour.
                                AddCellParaRunText(
                                            eCtxMainTab,
                                            textNamLnFmt,
                                            ignoreEmptyLabelTextlines,
                                            row,
                                            sec.PageSetup,
                                            Layout02Factory.eLay02ColumnContext.eLabel,
                                            BaseLayoutFactory.eFormatContext.eNotSet,
                                            out celKondNam,
                                            out parKondNam,
                                            out runKondNam,
                                            Aspose.Words.LineStyle.Single, 0.2 /*borderWidth*/,
                                            InternalConfig.ColorBorderBodyKonditionsLabel
                                        );
                            }
                            else
                            {

                                // The ID column cell is written only when the row text exists.
                                // Example: a label that yields only a name produces a label row
                                // with just the name cell.
                                if (kondRowText != null)
                                {
                                    Aspose.Words.Tables.Cell celKondNr;
                                    Aspose.Words.Paragraph parKondNr;
                                    Aspose.Words.Run runKondNr;
                                    AddCellParaRunText(
                                                eCtxMainTab,
                                                textKondNrLnFmt,
                                                ignoreEmptyLabelTextlines,
                                                row,
                                                sec.PageSetup,
                                                Layout02Factory.eLay02ColumnContext.eLabelKondID,
                                                BaseLayoutFactory.eFormatContext.eNotSet,
                                                out celKondNr,
                                                out parKondNr,
                                                out runKondNr,
                                                Aspose.Words.LineStyle.Single, KondNameBorderWidth,
                                                InternalConfig.ColorBorderBodyKonditionsLabel
                                            );

                                }
                                // The Stufe column cell is written only when the number text
                                // exists. It is added after the ID cell and before the name cell,
                                // which keeps the label cells in that order in the row.
                                if (kondNrText != null)
                                {
                                    Aspose.Words.Tables.Cell celKondRow;
                                    Aspose.Words.Paragraph parKondRow;
                                    Aspose.Words.Run runKondRow;
                                    AddCellParaRunText(
                                                eCtxMainTab,
                                                textKondRowLnFmt,
                                                ignoreEmptyLabelTextlines,
                                                row,
                                                sec.PageSetup,
                                                Layout02Factory.eLay02ColumnContext.eLabelKondStufe,
                                                BaseLayoutFactory.eFormatContext.eNotSet,
                                                out celKondRow,
                                                out parKondRow,
                                                out runKondRow,
                                                Aspose.Words.LineStyle.Single, KondNameBorderWidth,
                                                InternalConfig.ColorBorderBodyKonditionsLabel
                                            );
                                }

                                    // The name cell uses eLabelKondNameOrOffName, the same column
                                    // context that column 3 of each offer row uses below, so the
                                    // condition name lines up above the offer names.
                                    if (kondNamText != null)
                                    {
                                            Layout02Factory.eLay02ColumnContext eColCtx =
                                               Layout02Factory.eLay02ColumnContext.eNotSet;

                                            // The context set to eNotSet just above is replaced
                                            // here before any use, so this cell is always placed
                                            // in the name/offer-name column.
                                            eColCtx = Layout02Factory.eLay02ColumnContext.eLabelKondNameOrOffName;
                                            Aspose.Words.Tables.Cell celKondNam;
                                            Aspose.Words.Paragraph parKondNam;
                                            Aspose.Words.Run runKondNam;

                                        // Same border width and colour as the two preceding label
                                        // cells. The run returned through runKondNam is used right
                                        // below to change the font.
                                        AddCellParaRunText(
                                                    eCtxMainTab,
                                                    textNamLnFmt,
                                                    ignoreEmptyLabelTextlines,
                                                    row,
                                                    sec.PageSetup,
                                                    eColCtx,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out celKondNam,
                                                    out parKondNam,
                                                    out runKondNam,
                                                    Aspose.Words.LineStyle.Single, KondNameBorderWidth,
                                                    InternalConfig.ColorBorderBodyKonditionsLabel
                                                );
                                        // Only the two total roles print the condition name in
                                        // bold. Area entries keep the regular weight.
                                        if (addingTotalLine01)
                                        {
                                            runKondNam.Font.Bold = true;
                                        }
                                    }
                                }
                        #endregion
                    }
                    // Ends the label part for the four handled roles. The filler row below is
                    // added for every role.
                    break;
                // Roles not listed above add no label cells. Their offer rows are still filled
                // below.
                default:
                    break;
            }

            // Appends a filler row to tab between the label row and the offer rows. Compared with
            // the closing filler at the end, it passes the Kond element context and true where the
            // closing one passes the Pos context and false.
            AddFillerRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond,
                         Layout02Factory.eLay02ElemContext.eBodyMainTableKond,
                         sec,
                         tab,
                         2.0,
                         true
                        );

            // *** Zeile 2: Offertdaten für diese Kondition anhängen
            //
            Dictionary<int, List<Aspose.Words.Tables.Row>> rowsDict;
            Dictionary<int, List<PrintDataElement>> elemDataDict;
            // Fills two dictionaries keyed by offer ID: the Word rows prepared for each offer and
            // the print elements of pLn for that offer. It reads the d_pD field rather than the pD
            // parameter. The element dictionary is then ranked by GetDiffPercentRanking, giving an
            // offer ID to rank map used for the brutto rank text.
            BuildOffertSortedTableRowDicts(
                    d_pD, BaseLayoutFactory.eElemContext.eBodyMainTableKond,
                    pLn,
                    skipOffIDList,
                    sec, tab, 1,
                    out rowsDict, out elemDataDict
                );

            // *** Die Prozent-Rang-Werte der Preisunterschiede dieser Kondition der Offerterten bestimmen
            Dictionary<int, int> preisRangDic = GetDiffPercentRanking(elemDataDict);

            // Both total roles and the user comment entry skip the block below. Every other role,
            // including area entries, runs it.
            if (eRole == PrintDataLine.Role.eTotalBrutto ||
                    eRole == PrintDataLine.Role.eTotalNetto ||
                    eRole == PrintDataLine.Role.eOffertUserCommentEntry)
            {
                // do nothing
            }
            else
            {
                // Looks up the offer the label came from by the label's source offer ID. If the
                // lookup returns null, reading SName below throws a NullReferenceException, so the
                // label must name a known offer for these roles.
                OffertCmpDocGeneratorLay02.Lay02OffertDataMgr.OffertData ofdRef = d_offDataMgr.GetOffertDataByOffID(pLn.ItsLabel.LabelSrcOffertID);

                string s1 = $"{pLn.ItsLabel.LabelSrcOffertID}| ";
                string s2 = $"{ofdRef.SName}, {ofdRef.SPlzOrt}";
                string s3 = $"{ofdRef.TheSrcOffert.IRang.ToString()}";
            }
            // These are declared once outside the loop and overwritten for every offer that is
            // written. No value carries over from one offer to the next.
            PrintDataOffert ofdTemp;
            string itemNo, singleLabel;

            // GetCount is read once into i, and sort IDs run from 1 to that count inclusive.
            // Example: with three offers the loop fetches sort IDs 1, 2 and 3 in that order. With
            // zero offers the loop body never runs and only the two filler rows surround the label
            // row.
            for (int i = d_offDataMgr.GetCount(), iR = 1; iR <= i; iR++)
            {
                OffertCmpDocGeneratorLay02.Lay02OffertDataMgr.OffertData ofd;
                // A gap in the sort IDs, where a sort ID returns no offer data, is treated as an
                // inconsistency and aborts the whole line with an ArgumentException.
                ofd = d_offDataMgr.GetOffertDataBySortID(iR);
                if (ofd == null)
                {
                    string errMsg;
                    errMsg =
                        string.Format("GenerateKondData(): OffertData ofd aus d_offDataMgr.GetOffertDataBySortID[iR={0}] ist null!", iR);
                    throw new System.ArgumentException(errMsg);
                }
                //
                ofdTemp = ofd.TheSrcOffert;
                // The offer ID taken from the source offer is the key into both dictionaries built
                // above and into the rank map.
                int thisOffID = ofdTemp.TheOffID;
                List<Aspose.Words.Tables.Row> rowList = null;
                List<PrintDataElement> elemList = null;
                //
                if (elemDataDict.ContainsKey(thisOffID))
                {
                    // A missing key leaves elemList null. That case is rejected just below.
                    elemList = elemDataDict[thisOffID];
                }
                // A missing key leaves rowList null. That case is only rejected for offers that
                // are actually written.
                if (rowsDict.ContainsKey(thisOffID))
                {
                    rowList = rowsDict[thisOffID];
                }
                //
                if (elemList == null)
                {
                    string errMsg;
                    // This check runs before the skip list is consulted. An offer listed in
                    // skipOffIDList still needs an element list, or the line aborts.
                    errMsg = string.Format("GenerateKondDataLine(): ElemList ist null: elemDataDic[iOffID={0}] ist null!", thisOffID);
                    throw new System.ArgumentException(errMsg);
                }
                // isSkipOff is true when the list is null or does not contain this offer ID. Only
                // then are cells written, so every offer listed in skipOffIDList is left out of
                // the data cells.
                bool isSkipOff = true;
                if (skipOffIDList != null)
                {
                    if (skipOffIDList.Contains(thisOffID))
                    {
                        isSkipOff = false;
                    }
                }

                // Everything from here to the end of the offer loop applies only to offers that
                // are not in skipOffIDList.
                if (isSkipOff)
                {
                    // Exactly one prepared Word row per written offer is required. Null, empty or
                    // multi-row lists all throw an ArgumentException.
                    if ((rowList == null) || (rowList != null && rowList.Count != 1))
                    {
                        string errMsg;
                        errMsg =
                            string.Format("GenerateKondDataLine(): rowList aus rowsDict[iOffID={0}] ist null oder hat falsche Anzahl Rows!", thisOffID);
                        throw new System.ArgumentException(errMsg);
                    }
                    // Only the first print element of the offer is used. Its role decides, column
                    // by column, whether data is shown, marked as missing, or left out.
                    PrintDataElement elemData1 = elemList.FirstOrDefault();
                    if (elemData1 == null)
                    {
                        string errMsg;
                        errMsg =
                            string.Format("GenerateKondDataLine(): Erstes Elemen in ElemList ist null: elemDataDic[iOffID={0}] ist null!", thisOffID);
                        throw new System.ArgumentException(errMsg);
                    }

                    // Formats the offer ID followed by a bar and a space.
                    itemNo = $"{ofd.TheSrcOffert.TheOffID}| ";
                    // *** Kopfzeilen-Elemente

                    singleLabel = $"{ofd.SName}, {ofd.SPlzOrt}";
                    // Builds the rank and basis info lines from the offer's rank and its IsKV and
                    // IsCalcBasis flags, passing 2. These lines are read only when column 10 of a
                    // netto total row is filled.
                    List<string> labelLines =
                        BuildKvBasisRangInfo(ofd.IRang, ofd.IsKV, ofd.IsCalcBasis, 2);
                    // Indexing the rank map throws a KeyNotFoundException when this offer ID was
                    // not ranked. The resulting string is shown only in column 9 of a brutto total
                    // row.
                    string offRangStr =
                        string.Format("{0}", preisRangDic[thisOffID].ToString());

                    #region //MAKE lowKeyRow, highKeyRow
                    // MAKE lowKeyRow, highKeyRow
                    bool lowKeyRow = false;
                    // Both flags stay false unless the low-key/high-key option is on. In that case
                    // CheckLowKeyHighKeyDiffPercentValue sets them from this offer's difference
                    // percentage, the basis value and the configured low and high thresholds.
                    bool highKeyRow = false;
                    if (d_opts.d_applyLowKeyHighKeyMarkers)
                    {
                        // It receives the whole element dictionary, so it can compare this offer
                        // against the others, and it writes the result through the two out flags.
                        // Those flags drive the shading step at the end of each column.
                        CheckLowKeyHighKeyDiffPercentValue(
                            elemDataDict,
                            thisOffID,
                            d_basisWert,
                            d_opts.d_diffProzLowKey, d_opts.d_diffProzHighKey,
                            out lowKeyRow, out highKeyRow
                            );
                    }
                    #endregion

                    // *****************
                    // *** Zeilen-Elemente
                    // ************
                    for (int iRow = 0; iRow < rowList.Count; iRow++)
                    {
                        // Because rowList was checked to hold exactly one row, this loop makes a
                        // single pass with iRow = 0.
                        Aspose.Words.Tables.Row wordRow = rowList[iRow];

                        // *** Einzelne Spalten auffüllen
                        for (int iCol = 1; iCol <= 10; iCol++)
                        {
                            // Column numbers map one to one onto contexts: 1 ID, 2 Stufe, 3 name,
                            // 4 Menge, 5 Preis, 6 Betrag, 7 DiffBetrag, 8 DiffProz, 9 PosRang, 10
                            // OffRang. The cells are produced in this order, from 1 to 10.
                            Layout02Factory.eLay02ColumnContext eColCtx =
                                Layout02Factory.eLay02ColumnContext.eNotSet;

                            // Stays eNotSet unless columns 6 to 8 with present data on a
                            // non-comment line pick a sub-element role. The eAddSubElemCell branch
                            // looks up the sub-element by this role.
                            PrintDataSubElement.Role eSubElemRole = PrintDataSubElement.Role.eNotSet;

                            // Einzel-Spalten belegen
                            if (iCol == 1)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eLabelKondID;
                            }
                            if (iCol == 2)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eLabelKondStufe;
                            }
                            if (iCol == 3)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eLabelKondNameOrOffName;
                            }
                            if (iCol == 4)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eOfferteCol01Menge;
                            }
                            if (iCol == 5)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eOfferteCol02Preis;
                            }
                            if (iCol == 6)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eOfferteCol03Betrag;
                            }
                            if (iCol == 7)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag;
                            }
                            if (iCol == 8)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eOfferteCol05DiffProz;
                            }
                            if (iCol == 9)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eOfferteCol06PosRang;
                            }
                            if (iCol == 10)
                            {
                                eColCtx = Layout02Factory.eLay02ColumnContext.eOfferteCol07OffRang;
                            }

                            // An element whose role is neither eDataPresent nor eDataMissing skips
                            // all ten columns, so no cell at all is written into this offer's row.
                            if (elemData1.ItsRole != PrintDataElement.Role.eDataPresent
                                && elemData1.ItsRole != PrintDataElement.Role.eDataMissing)
                            {
                                continue;
                            }

                            // *** AddTextCell-Varianten
                            //
                            eAddCellTextKind eCellPopulateWay = eAddCellTextKind.eAddSubElemCell;
                            // The default text cell content is an empty, non-bold line. The
                            // branches below replace d_sT where a text cell needs content.
                            var textLineFmt = new TextLineFmt("", false);
                            // Filled only for eAddTextListCell cells: the user comment lines in
                            // column 4 and the rank lines in column 10.
                            var textListLinesFmt = new List<TextLineFmt>();
                            // Centre is the fallback alignment. The label, Betrag, difference and
                            // rank branches override it.
                            Aspose.Words.ParagraphAlignment eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Center;
                            // NaN is the default bottom margin handed to PostFormat. Only the two
                            // rank cells (column 9 on brutto, column 10 on netto) set it to 1.0.
                            double marginBottomLines = double.NaN;

                            #region // Spalten-Belegung
                            // *** Spalten-Art und Spalten-Inhalt festlegen
                            //
                            // 1. Zeile: Leer oder "nur Kondtionsnummer", "nur Kondtionsstufe",  nur Kondtions-Name"
                            //           eRole: eAreaKondEntry, eTotalBrutto, eTotalNetto, eOffertUserCommentEntry
                            //     [Zus-Angebotsnr]    | [Zus-Angebotsname]...
                            // 2. Zeile (Inhalt je Spalte)
                            //           1a. Daten vorhanden in dieser SubZeile (eDataPresent) => SubElem-Daten (eAddSubElem)
                            //           1b. Keine Daten in dieser SubZeile (eDataMissing) =>
                            //               a. bei eKonditionsEntry:      "keine Angabe"-Flag(i.d.R. rot) und roten Border
                            //               b. bei eOffertUserCommentEntry: leer
                            //
                            {
                                // *** Spalten 1..3 (ungeachtet sonstiger Techniken):
                                //
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eLabelKondID)
                                {
                                    // Columns 1 and 2 are set to empty cells unconditionally,
                                    // whatever the role or data state, because the ID and Stufe
                                    // appear only in the label row above.
                                    eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                }
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eLabelKondStufe)
                                {
                                    eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                }
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eLabelKondNameOrOffName)
                                {
                                    // Column 3 is always a text cell. On the first row it shows
                                    // the offer's name and PlzOrt joined by a comma and a space,
                                    // left aligned. Example: SName "X" and SPlzOrt "Y" print as
                                    // "X, Y".
                                    eCellPopulateWay = eAddCellTextKind.eAddTextCell;
                                    if (iRow == 0)
                                    {
                                        textLineFmt.d_sT = singleLabel;
                                        eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Left;
                                    }
                                    if (iRow == 1)
                                    {
                                        // For a second row the name column would hold a fixed
                                        // placeholder text, right aligned.
                                        textLineFmt.d_sT = @"((Zusatzzeile unbenutzt/ungedruckt))";
                                        eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Right;
                                    }
                                }

                                // *** Spalten 4..7 u. 10:
                                //

                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol01Menge)
                                {
                                    if (iRow == 0)
                                    {
                                        // On a user comment line, column 4 switches to the
                                        // eOffertenDatenOhneOffertrang context. The following
                                        // checks test only for the original column contexts, so no
                                        // later branch in this pass changes this cell again.
                                        if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                        {
                                            eColCtx = Layout02Factory.eLay02ColumnContext.eOffertenDatenOhneOffertrang;
                                            // An offer without comment lines gets an empty cell
                                            // under the switched context. Otherwise each comment
                                            // line becomes an italic, non-bold entry of a list
                                            // cell. Example: two comment lines give a list of two
                                            // italic lines.
                                            if (ofd.SUserCommentLines.Count == 0)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                            }
                                            else
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddTextListCell;
                                                foreach (var commentSingleLine in ofd.SUserCommentLines)
                                                {
                                                    textListLinesFmt.Add(
                                                        new TextLineFmt(commentSingleLine, false /* bold*/, true /*italic*/ ));
                                                }

                                                // The list is non-empty here because the Count was
                                                // checked above. Only the last entry has
                                                // d_addNewLine cleared, while the entries before it
                                                // keep their flag.
                                                textListLinesFmt.Last().d_addNewLine = false;
                                            }
                                            eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Left;
                                        }
                                        else
                                        {
                                            // On non-comment lines the Menge column of the first
                                            // row is an empty cell whether the data is present or
                                            // missing.
                                            if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                            }
                                            if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                            }
                                        }
                                    }
                                    if (iRow == 1)
                                    {
                                        // A second row would get an empty text cell in the
                                        // switched context.
                                        eColCtx = Layout02Factory.eLay02ColumnContext.eOffertenDatenOhneOffertrang;
                                        eCellPopulateWay = eAddCellTextKind.eAddTextCell;
                                        textLineFmt.d_sT = "";
                                    }
                                }
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol02Preis)
                                {
                                    if (iRow == 0)
                                    {
                                        // Preis column: on a comment line no cell is created
                                        // (eSkip), otherwise an empty cell, for both present and
                                        // missing data.
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                            }
                                        }
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                            }
                                        }
                                    }
                                    if (iRow == 1)
                                    {
                                        eCellPopulateWay = eAddCellTextKind.eSkip;
                                    }
                                }
                                // Betrag column: present data on a non-comment line keeps the
                                // default eAddSubElemCell and selects the ePos_Total sub-element.
                                // Comment lines get no cell.
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol03Betrag)
                                {
                                    if (iRow == 0)
                                    {
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                eSubElemRole = PrintDataSubElement.Role.ePos_Total;
                                            }
                                        }
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                // Missing data on a non-comment line prints "-"
                                                // under the eOffertenDatenOhneMengePreisOffertrang
                                                // context. Example: an area entry whose offer lacks
                                                // data gets cells for columns 1 to 6 and 10 only,
                                                // because columns 7, 8 and 9 are skipped, so the row
                                                // holds 7 cells instead of 10.
                                                eColCtx = Layout02Factory.eLay02ColumnContext.eOffertenDatenOhneMengePreisOffertrang;
                                                textLineFmt.d_sT = "-";
                                                eCellPopulateWay = eAddCellTextKind.eAddTextCell;
                                            }
                                        }
                                        // Right alignment is set for both data states. For the "-"
                                        // text of missing data, the eAddTextCell branch later
                                        // resets it to centre because of the switched context.
                                        eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Right;
                                    }
                                    if (iRow == 1)
                                    {
                                        eCellPopulateWay = eAddCellTextKind.eSkip;
                                    }
                                }
                                // DiffBetrag column: present data on a non-comment line shows the
                                // ePos_DiffBetrag sub-element. Missing data and comment lines
                                // create no cell.
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag)
                                {
                                    if (iRow == 0)
                                    {
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                eSubElemRole = PrintDataSubElement.Role.ePos_DiffBetrag;
                                            }
                                        }
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                        }
                                        eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Right;
                                    }
                                    if (iRow == 1)
                                    {
                                        eCellPopulateWay = eAddCellTextKind.eSkip;
                                    }
                                }
                                // DiffProz column: follows the same pattern as DiffBetrag but uses
                                // the ePos_DiffProz sub-element, and it is also right aligned.
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol05DiffProz)
                                {
                                    if (iRow == 0)
                                    {
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                eSubElemRole = PrintDataSubElement.Role.ePos_DiffProz;
                                            }
                                        }
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                        {
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                            else
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eSkip;
                                            }
                                        }
                                        eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Right;
                                    }
                                    if (iRow == 1)
                                    {
                                        eCellPopulateWay = eAddCellTextKind.eSkip;
                                    }
                                }

                                // PosRang column: with present data, a brutto total row shows this
                                // offer's rank from GetDiffPercentRanking in bold and left
                                // aligned, with a bottom margin of 1.0. Every other present-data
                                // line gets an empty cell, and missing data gets no cell.
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol06PosRang)
                                {
                                    if (iRow == 0)
                                    {
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                        {
                                            if (eRole == PrintDataLine.Role.eTotalBrutto)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddTextCell;
                                                textLineFmt.d_sT = offRangStr;
                                                textLineFmt.d_setBold = true;

                                                eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Left; 
                                                marginBottomLines = 1.0;
                                            }
                                            else
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                            }
                                        }
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                        {
                                            eCellPopulateWay = eAddCellTextKind.eSkip;
                                        }
                                    }
                                    if (iRow == 1)
                                    {
                                        eCellPopulateWay = eAddCellTextKind.eSkip;
                                    }
                                }
                                // OffRang column: with present data, only a netto total row gets a
                                // list cell. Other present-data lines and all missing-data cases
                                // get an empty cell.
                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol07OffRang)
                                {
                                    if (iRow == 0)
                                    {
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                        {
                                            if (eRole == PrintDataLine.Role.eTotalNetto)
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddTextListCell;

                                                // Inside the eTotalNetto branch this flag is always
                                                // true. It adds the first two lines from
                                                // BuildKvBasisRangInfo, the first bold and the
                                                // second plain.
                                                if (addingTotalLine01)
                                                {
                                                    if (labelLines.Count >= 2)
                                                    {
                                                        textListLinesFmt.Add(new TextLineFmt(labelLines[0], true, false));
                                                        textListLinesFmt.Add(new TextLineFmt(labelLines[1], false, false));
                                                    }
                                                    // Sets a 6-point font size on the last list entry,
                                                    // which is the second info line when two or more
                                                    // lines were returned.
                                                    textListLinesFmt.Last().IFontSize = 6;
                                                }
                                                eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Left;
                                                marginBottomLines = 1.0;
                                            }
                                            else
                                            {
                                                eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                            }
                                        }
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                        {
                                            eCellPopulateWay = eAddCellTextKind.eAddEmptyCell;
                                        }
                                    }
                                    if (iRow == 1)
                                    {
                                        eCellPopulateWay = eAddCellTextKind.eSkip;
                                    }
                                }
                            }
                            #endregion
                            // *** Spalten-Inhalt schreiben
                            //
                            Aspose.Words.Tables.Cell celSubElemData = null;
                            Aspose.Words.Paragraph parSubElemData = null;
                            Aspose.Words.Run runSubElemData = null;
                            List<Aspose.Words.Run> runSubElemDataList = null;

                            // Writes the cell in the way chosen above. Each branch that creates a
                            // cell returns it through celSubElemData and parSubElemData for the
                            // shared formatting after the switch.
                            switch (eCellPopulateWay)
                            {
                                    // ************
                                    // *** Leere Zelle erzeugen
                                    // ************
                                case eAddCellTextKind.eAddEmptyCell:
                                    {
                                        // Empty cells get an empty string, a single 0.1 black
                                        // border and the decided alignment, which is set directly
                                        // on the paragraph.
                                        var textLnFmt = new TextLineFmt(string.Empty);

                                            AddCellParaRunText(
                                                Layout02Factory.eLay02ElemContext.eBodyMainTableKond,
                                                textLnFmt,
                                                false /*ignoreEmptyLabelTextlines*/,
                                                wordRow,
                                                sec.PageSetup,
                                                eColCtx,
                                                BaseLayoutFactory.eFormatContext.eNotSet,
                                                out celSubElemData,
                                                out parSubElemData,
                                                out runSubElemData,
                                                Aspose.Words.LineStyle.Single, 0.1 /*borderWidth*/,
                                                System.Drawing.Color.Black
                                            );
                                        parSubElemData.ParagraphFormat.Alignment = eDefaultParaAlignment;
                                    }
                                    break;
                                // ************
                                // *** Zelle mit einfachem Zelleninhalt erzeugen
                                // ************
                                case eAddCellTextKind.eAddTextCell:
                                {
                                        // With present data the text cell is drawn like the empty
                                        // cell: a single 0.1 black border.
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                        {
                                            AddCellParaRunText(
                                                Layout02Factory.eLay02ElemContext.eBodyMainTableKond,
                                                    textLineFmt,
                                                false /*ignoreEmptyLabelTextlines*/,
                                                wordRow,
                                                sec.PageSetup,
                                                eColCtx,
                                                BaseLayoutFactory.eFormatContext.eNotSet,
                                                out celSubElemData,
                                                out parSubElemData,
                                                out runSubElemData,
                                                Aspose.Words.LineStyle.Single, 0.1 /*borderWidth*/,
                                                System.Drawing.Color.Black
                                            );
                                        }
                                        if (elemData1.ItsRole == PrintDataElement.Role.eDataMissing)
                                        {
                                            // With missing data the overload without border
                                            // arguments is used. Afterwards only the bottom border
                                            // is drawn, in the colour chosen below.
                                            AddCellParaRunText(
                                                Layout02Factory.eLay02ElemContext.eBodyMainTableKond,
                                                    textLineFmt,
                                                    false /*ignoreEmptyLabelTextlines*/,
                                                wordRow,
                                                sec.PageSetup,
                                                eColCtx,
                                                BaseLayoutFactory.eFormatContext.eNotSet,
                                                out celSubElemData,
                                                out parSubElemData,
                                                out runSubElemData,
                                                false /*isTest*/
                                            );
                                            // Missing data on condition and total lines uses the
                                            // configured missing-data text colour. On user comment
                                            // lines the bottom border is black and the run keeps
                                            // its normal format.
                                            System.Drawing.Color regionColor = InternalConfig.ColorTextDataMissing;
                                            if (eRole == PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                regionColor = System.Drawing.Color.Black;
                                            }
                                            List<Aspose.Words.BorderType> bords =
                                                new List<Aspose.Words.BorderType>() { Aspose.Words.BorderType.Bottom };
                                            d_fact02.FormatCellBorders(
                                                celSubElemData, bords,
                                                Aspose.Words.LineStyle.Single, 0.1 /*borderWidth*/,
                                                regionColor
                                            );
                                            if (eRole != PrintDataLine.Role.eOffertUserCommentEntry)
                                            {
                                                // Applies the missing-data run format. It is called
                                                // only for non-comment lines, so comment rows never
                                                // show the missing marker.
                                                d_fact02.FormatAsMissingDataRun(Layout02Factory.eLay02ElemContext.eBodyMainTableKond, eColCtx, celSubElemData, parSubElemData, runSubElemData);
                                                // The two switched contexts are centred here. The
                                                // alignment set at this point is the value later
                                                // handed to PostFormat, which overrides the right
                                                // alignment chosen for the Betrag "-".
                                                if (eColCtx == Layout02Factory.eLay02ColumnContext.eOffertenDatenOhneOffertrang
                                                   || eColCtx == Layout02Factory.eLay02ColumnContext.eOffertenDatenOhneMengePreisOffertrang)
                                                {
                                                    eDefaultParaAlignment = Aspose.Words.ParagraphAlignment.Center;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                // ************
                                // *** Zelle mit Listen-Inhalt (untereinander) erzeugen
                                // ************
                                case eAddCellTextKind.eAddTextListCell:
                                        // Unlike the other branches, this one passes the
                                        // eBodyMainTablePos element context. It receives one run
                                        // per list entry through runSubElemDataList instead of a
                                        // single run.
                                        AddCellParaRunText(
                                            Layout02Factory.eLay02ElemContext.eBodyMainTablePos,
                                            textListLinesFmt,
                                            false /*ignoreEmptyLabelTextlines*/,
                                            wordRow,
                                            sec.PageSetup,
                                            eColCtx,
                                            BaseLayoutFactory.eFormatContext.eNotSet,
                                            out celSubElemData, 
                                            out parSubElemData,
                                            out runSubElemDataList,
                                            Aspose.Words.LineStyle.Single, 0.1 /*borderWidth*/,
                                            System.Drawing.Color.Black
                                        );
                                    break;
                                // Sub-element cells are written only when data is present. With
                                // any other role no cell is created and the cell variables stay
                                // null.
                                case eAddCellTextKind.eAddSubElemCell:
                                    // ************
                                    // *** Zelle mit SubElem-Daten erzeegen
                                    // ************
                                    if (elemData1.ItsRole == PrintDataElement.Role.eDataPresent)
                                    {
                                        // Find returns the first sub-element whose role matches.
                                        // When eSubElemRole is still eNotSet, that is a
                                        // sub-element with eNotSet role or none.
                                        PrintDataSubElement subElem01 =
                                            elemData1.ItsSubElems.Find(p => p.ItsRole == eSubElemRole);
                                        if (subElem01 != null)
                                        {
                                            // The sub-element's SData string is printed as is,
                                            // with a single 0.1 black border.
                                            TextLineFmt textKondLnFmt = new TextLineFmt(subElem01.SData);

                                                AddCellParaRunText(
                                                    Layout02Factory.eLay02ElemContext.eBodyMainTableKond,
                                                    textKondLnFmt,
                                                    false /*ignoreEmptyLabelTextlines*/,
                                                    wordRow,
                                                    sec.PageSetup,
                                                    eColCtx,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out celSubElemData,
                                                    out parSubElemData,
                                                    out runSubElemData,
                                                    Aspose.Words.LineStyle.Single, 0.1 /*borderWidth*/,
                                                    System.Drawing.Color.Black
                                                );

                                        }
                                        else
                                        {
                                            // When no sub-element matches, a "?" is printed
                                            // instead, and the decided alignment is set directly
                                            // on its paragraph.
                                            TextLineFmt textKondLnFmt = new TextLineFmt("?");

                                                AddCellParaRunText(
                                                    Layout02Factory.eLay02ElemContext.eBodyMainTableKond,
                                                    textKondLnFmt,
                                                    false /*ignoreEmptyLabelTextlines*/,
                                                    wordRow,
                                                    sec.PageSetup,
                                                    eColCtx,
                                                    BaseLayoutFactory.eFormatContext.eNotSet,
                                                    out celSubElemData,
                                                    out parSubElemData,
                                                    out runSubElemData,
                                                    Aspose.Words.LineStyle.Single, 0.1 /*borderWidth*/,
                                                    System.Drawing.Color.Black
                                                );
                                            parSubElemData.ParagraphFormat.Alignment
                                                = eDefaultParaAlignment;
                                        }
                                    }
                                    break;
                                // ************
                                // *** Nichts tun
                                // ************
                                case eAddCellTextKind.eSkip:
                                    // eSkip creates nothing, so the null cell, paragraph and run
                                    // reach PostFormat unchanged. PostFormat then receives them
                                    // together with the alignment and the bottom margin decided
                                    // for this column.
                                    break;
                            }

                            // *** Gemeinsame Formatierungen
                            //
                            PostFormat(BaseLayoutFactory.eElemContext.eBodyMainTableKond,
                                celSubElemData, parSubElemData, eDefaultParaAlignment, true, marginBottomLines);

                            // *** Low-key/High-Key-Formatting
                            //
                            if (
                                d_opts.d_applyLowKeyHighKeyMarkers
                                && elemData1.ItsRole == PrintDataElement.Role.eDataPresent
                            )
                            {
                                // Shading applies only when the option is on, the offer's data is
                                // present, and the line is a brutto or netto total. Area entry and
                                // comment lines are never shaded.
                                if (eRole == PrintDataLine.Role.eTotalBrutto
                                    || eRole == PrintDataLine.Role.eTotalNetto)
                                {
                                    if (lowKeyRow || highKeyRow)
                                    {
                                        // Columns 1 and 2 are never shaded, and column 10 is
                                        // shaded only on netto lines. Example: a flagged offer on
                                        // a brutto line gets shading on columns 3 to 9, while on a
                                        // netto line columns 3 to 10 are shaded.
                                        if (eColCtx == Layout02Factory.eLay02ColumnContext.eLabelKondNameOrOffName
                                            || eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol01Menge
                                            || eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol02Preis
                                            || eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol03Betrag
                                            || eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag
                                            || eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol05DiffProz
                                            || eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol06PosRang
                                            || (eRole == PrintDataLine.Role.eTotalNetto &&
                                                eColCtx == Layout02Factory.eLay02ColumnContext.eOfferteCol07OffRang))
                                        {
                                            // Hervorhebungen ohne PresetFarben
                                            if (lowKeyRow)
                                            {
                                                // The cell background takes the low-key colour field
                                                // directly, not a preset colour.
                                                celSubElemData.CellFormat.Shading.BackgroundPatternColor = this.d_lowKeyCol;
                                            }
                                            if (highKeyRow)
                                            {
                                                // When both flags are set, this assignment runs
                                                // second, so the high-key colour wins.
                                                celSubElemData.CellFormat.Shading.BackgroundPatternColor = this.d_highKeyCol;
                                            }
                                        }
                                    }
                                }
                            }

                        } /* for */
                    } /* for */
                } /* if isCol */
            } /* for */

            // Closes the condition block with a filler row after all offer rows. It passes the Pos
            // element context and false, unlike the filler row added before the offers.
            AddFillerRow(BaseLayoutFactory.eElemContext.eBodyMainTableKond,
                         Layout02Factory.eLay02ElemContext.eBodyMainTablePos,
                         sec,
                         tab,
                         2.0,
                         false
                        );
        } /* GenerateKondData LINE */
    } /* class */
}
