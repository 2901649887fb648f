/*
 * Builds the positions table in the body of an Aspose.Words document that compares offers. It adds
 * one repeating heading row taken from the first area header line, then the column headers. It
 * then walks the position lines again. Each position entry gets a four-cell label row and a filler
 * row, and level entries also get one nine-column row per offer with quantity, price, total,
 * difference amount and percent, rank and rank/basis info. State comes from instance fields: the
 * print data d_pD, the offer manager d_offDataMgr, the options d_opts, the layout factory d_fact02
 * and the shared text-diff statistics d_posTextDiffStats. All rows go into one table, and
 * EndCurMainTable closes it once every line is processed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using System.Windows;
using System.Windows.Media;

using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Aspose.Words.Fonts;
using Aspose.Words.Shaping;

using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
using static PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory;
using Lay02Factory = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.Layout02Factory;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{           
    ///<summary>
    /// OffertCmpDocGeneratorLay02 realisiert das Layout 02 der PridalorOffertCompare-Applikation
    ///</summary>
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable
    {
        /// <summary>
        /// Fills the positions table of section sec in two passes over the position lines. Lines
        /// whose role is in eIgnoreList are left out of both passes. Offers whose ID is in
        /// skipOffIDList get no per-offer row. ignoreEmptyLabelTextlines reaches only the
        /// multi-line text cells of the label row. pD supplies column headers, row building and
        /// rankings, while the lines themselves are read from the d_pD field. Inconsistent offer
        /// data raises ArgumentException.
        /// </summary>
        private void GeneratePosData(
        Section sec,
        OffertCmpPrintData pD,
        List<PrintDataLine.Role> eIgnoreList,
        List<int> skipOffIDList,
        bool ignoreEmptyLabelTextlines
        )
        {
          // Every row this method creates is appended to this single table, which is closed by
          // EndCurMainTable at the very end.
          Aspose.Words.Tables.Table curMainTable = GetNewTable(eElemContext.eBodyMainTablePos);
          // First pass: it only looks for the area header line that becomes the table's heading
          // row. All other roles are ignored here.
          foreach (PrintDataLine pLn in d_pD.PosData.DataLines)
          {  // Bodydaten werden tabellarisch aufgebaut
              // The Count == 0 test adds nothing beyond Contains, so the effect is just "role not
              // in eIgnoreList". The list must not be null, because Count is read before anything
              // else.
              if ((eIgnoreList.Count == 0) || 
                  ((eIgnoreList.Count >= 1) && (eIgnoreList.Contains(pLn.ItsRole) == false)))
              {
                  if (pLn.ItsRole == PrintDataLine.Role.eAreaPosHeader)
                  {
                      String sLabelAddSubText;
                      String sLabelPosNumText;
                      String sLabelBasisText;
                      // The header label is split into three sub-texts. Only sLabelAddSubText is
                      // written into the heading row below.
                      ExtractLabelSubTexts(pLn, out sLabelAddSubText, out sLabelPosNumText, out sLabelBasisText);
                      {
                          Row theLayoutRow = AddRow(eElemContext.eBodyMainTablePos, curMainTable, sec.PageSetup);
                          // HeadingFormat makes Aspose.Words repeat this row at the top of every
                          // page the table runs onto, so the area name stays visible on each page
                          // of the positions table.
                          theLayoutRow.RowFormat.HeadingFormat = true;
                          { // um Column-Span-Option zu aktivieren, müssen 4 Tabellenzellen manipulierbar sein !!
                              // Bereichsbezeichnung  kommt an dieser Stelle ...
                              {
                                  TextLineFmt qLabel = new TextLineFmt(sLabelAddSubText);
                                  Cell curCell; Paragraph curPara; Aspose.Words.Run curRun;
                                  // A single cell in the eFullSize column context carries the area
                                  // text. The empty-line flag is forced to false, so the heading
                                  // cell is added even when the text is empty.
                                  AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                     qLabel,
                                                     /*ignoreEmptyLabelTextlines*/ false,
                                                     theLayoutRow,
                                                     sec.PageSetup,
                                                     Lay02Factory.eLay02ColumnContext.eFullSize,
                                                     eFormatContext.eNotSet,
                                                     out curCell, out curPara, out curRun);
                              }
                              // This break leaves the enclosing foreach, not a block. Only the
                              // first non-ignored eAreaPosHeader line produces a heading row, and
                              // any later header lines are ignored.
                              break;
                          }
                      }
                  }
              }
          } // foreach all PrintDataLines

          // Kopf der Tabelle (Column-Header)
          {
              // The column headers come after the area heading row and before any entry rows. They
              // use their own element context (eBodyMainTablePosHEAD), separate from the body
              // rows.
              AddBodyTableColumnHeaders(sec, curMainTable,  pD, eElemContext.eBodyMainTablePosHEAD);
          }
          // Weitere Datenzeilen der Tabelle
          foreach (PrintDataLine pLn in d_pD.PosData.DataLines)
          {  // Bodydaten werden tabellarisch aufgebaut
              // Second pass over the same lines with the same ignore filter. Each surviving line
              // is handled by its role.
              if ((eIgnoreList.Count == 0)
              || ((eIgnoreList.Count >= 1) && (eIgnoreList.Contains(pLn.ItsRole) == false)))
              {
                  bool bDoLayout = false;
                 /* AbschlussTmgsbereich mit FillerLine */
                  if ((pLn.ItsRole == PrintDataLine.Role.eAreaPosFillerEndTmgs)
                      || (pLn.ItsRole == PrintDataLine.Role.eAreaPosFillerTheEnd))
                  {
                      bDoLayout = true;

                      // Of the two filler roles, only eAreaPosFillerEndTmgs adds a row here, with
                      // height argument 4.00 and flag false. eAreaPosFillerTheEnd adds no row in
                      // this method.
                      if (pLn.ItsRole == PrintDataLine.Role.eAreaPosFillerEndTmgs) // eAreaPosFillerEndTmgs
                      {  // Abschlußinformation der Tmg-Kapitel
                          AddFillerRow(eElemContext.eBodyMainTablePos, Lay02Factory.eLay02ElemContext.eBodyMainTablePos, sec, curMainTable, 4.00D, false);
                      }
                 }
                 // A position entry produces, in order: the label row, a filler row, for level
                 // labels the per-offer rows, and a closing filler row.
                 if (pLn.ItsRole == PrintDataLine.Role.eAreaPosEntry)
                 {  // einzelne Wertezeile

                     bDoLayout = true;
                    
                     Row theLayoutRow = AddRow(eElemContext.eBodyMainTablePos, curMainTable, sec.PageSetup);
                     // The label row may not be split between two pages, so its four cells always
                     // print together.
                     theLayoutRow.RowFormat.AllowBreakAcrossPages = false;
                     {  // Leerzeile vor den Blocktabellenzeilen
                         // Filler with height argument 2.00 and flag true. It is added after the
                         // label row and before BuildOffertSortedTableRowDicts creates the offer
                         // rows on the same table.
                         AddFillerRow(eElemContext.eBodyMainTablePos, Lay02Factory.eLay02ElemContext.eBodyMainTablePos, sec, curMainTable, 2.00D, true);
                     }

                     // Daten/ElemList ermitteln
                     Dictionary<int, List<Row>> rowDict;
                     Dictionary<int, List<PrintDataElement>> elemDataDic;
                     // Returns two dictionaries keyed by offer ID. rowDict holds the rows created
                     // for each offer, and elemDataDic holds that offer's data elements for this
                     // entry. The per-offer section writes into the first row of each rowDict
                     // list.
                     BuildOffertSortedTableRowDicts(pD, eElemContext.eBodyMainTablePos, pLn, skipOffIDList, sec, curMainTable, 1, out rowDict, out elemDataDic);
                     // Maps offer ID to its rank by difference percent. It is read with the
                     // indexer later, so an offer without an entry throws KeyNotFoundException
                     // when its row is built.
                     Dictionary<int, int> offIDSortRangDict = GetDiffPercentRanking(elemDataDic);

                     // When this returns a sub-element, the quantity is treated as uniform and
                     // printed once in the label row. When it returns null, each offer row prints
                     // its own quantity instead (see the two "NotSet" flags below).
                     PrintDataSubElement mengSubElemForUniform = GetUniformSubElemIf(elemDataDic, PrintDataSubElement.Role.ePos_Menge);

                     // The diff manager compares the position text of each offer with that of the
                     // label's source offer, leaving out the skipped offers. It also updates the
                     // shared d_posTextDiffStats, so every entry processed adds to the same
                     // statistics.
                     PosTextDiffMgr posTextDiffMgr = new PosTextDiffMgr(elemDataDic, pLn.ItsLabel.LabelSrcOffertID, skipOffIDList, pLn, d_posTextDiffStats, InternalConfig.TextDiffMgrIgnoreTrailingSpaces);

                     int dSrcOffertID = pLn.ItsLabel.LabelSrcOffertID;
                     // Looks up the offer data of the source offer that supplies this label.
                     Lay02OffertDataMgr.OffertData oD2 = d_offDataMgr.GetOffertDataByOffID(dSrcOffertID);

                     String s0 = String.Format("{0}| ", dSrcOffertID);
                     String s1 = String.Format("{0}, {1}", oD2.SName, oD2.SPlzOrt);

                     // The label's SMeH value. It is printed in the label row's price column, and
                     // only for PosUnterposition lines of kind ePos.
                     String s2 = String.Format("{0}", pLn.ItsLabel.SMeH);

                     // The source offer's quantity sub-element. Its SData is read only when the
                     // label row shows a quantity.
                     PrintDataSubElement subElemPosMengeSrc = GetSubDataElement(elemDataDic, pLn.ItsLabel.LabelSrcOffertID, PrintDataSubElement.Role.ePos_Menge);
                     GetSubDataElement(elemDataDic, pLn.ItsLabel.LabelSrcOffertID, PrintDataSubElement.Role.ePos_PreisKV);

                     // Each of these eight flags pairs one print level with one data kind, ePos or
                     // eTmg.
                     bool bDoLvLDocKw =      (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.LvDokument)       && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.ePos);
                     bool bDoLvLDocTmgKw =   (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.LvDokument)       && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.eTmg);
                     bool bDoLvLPosKapitelKw = (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosKapitel)     && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.ePos);
                     bool bDoLvLTmgKapitelKw = (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosKapitel)     && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.eTmg);
                     bool bDoLvLPosAbschnittKw = (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosAbschnitt) && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.ePos);
                     bool bDoLvLTmgAbschnittKw = (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosAbschnitt) && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.eTmg);
                     bool bDoLvLPosUnterPosKw = (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosUnterposition) && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.ePos);
                     bool bDoLvLTmgUnterPosKw = (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosUnterposition) && (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.eTmg);

                     // True for all four levels named here, PosUnterposition included. So "not
                     // Kapitel" below means a PrintLevel outside these four, and the per-offer
                     // rows are built only when this flag is true.
                     bool bIsDoLvLKapitelKw = (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.LvDokument) || (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosKapitel) || (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosAbschnitt) || (pLn.ItsLabel.PrintLevel == PrintDataLabel.ePrintLevel.PosUnterposition);
                     // Label row leaves quantity empty for Dokument, Kapitel and Abschnitt labels,
                     // or when no uniform quantity exists. Example: a PosUnterposition ePos line
                     // with uniform quantity gives false here, so the source quantity is shown in
                     // the label row.
                     bool bNotSetPosMengeDataValue = bDoLvLDocKw || bDoLvLDocTmgKw || bDoLvLPosKapitelKw || bDoLvLTmgKapitelKw || bDoLvLPosAbschnittKw || bDoLvLTmgAbschnittKw || mengSubElemForUniform == null;
                     bool bDoLvLPosUnterPos = bDoLvLPosUnterPosKw;
                     // Offer rows leave quantity empty for the same three levels, or when a
                     // uniform quantity exists. For a PosUnterposition ePos line, exactly one of
                     // the two flags is false, so the quantity appears either in the label row or
                     // in each offer row, never in both.
                     bool bNotSetOffertMengeDataValue = bDoLvLDocKw || bDoLvLDocTmgKw || bDoLvLPosKapitelKw || bDoLvLTmgKapitelKw || bDoLvLPosAbschnittKw || bDoLvLTmgAbschnittKw || mengSubElemForUniform != null;

                     // Zellenaufbau...
                     PrintDataLabel labelPosEntry = pLn.ItsLabel;
                     // Zellenaufbau...
                     {
                         Aspose.Words.Tables.Cell curCell = null;
                         Paragraph curPara = null;
                         Aspose.Words.Run curRun = null;
                         List<Aspose.Words.Run> curRunList = null;
                         // Four times the factory's single-line width. It is passed to the
                         // label-row cells in the same argument slot where the offer rows pass
                         // 0.1, together with LineStyle.Single and the border colour below.
                         double iCellShadingWidth = d_fact02.cSingleLineWmm * 4.00;

                         System.Drawing.Color theBorderColor = InternalConfig.ColorBorderBodyPositionsLabel;

                         // Declared outside the column loop, so the alignment and trailer size set
                         // for one column carry over to later columns unless they are overwritten.
                         // Example: a Right alignment set for the quantity cell is still in effect
                         // for an empty price cell.
                         ParagraphAlignment curParaAlignment = ParagraphAlignment.Left;
                         double curTrailerAddedSizePt = 0.00D;

                         // The label row always has four columns: position number, text, quantity
                         // and price.
                         for (int iC = 1; iC <= 4; iC++)
                         {
                             Lay02Factory.eLay02ColumnContext curElemCtxt = Lay02Factory.eLay02ColumnContext.eNotSet;

                             // These defaults are created fresh for each column, so content built
                             // for one cell never leaks into the next.
                             eAddCellTextKind eKindOfAdd = eAddCellTextKind.eAddEmptyCell;
                             TextLineFmt singleContentLine = new TextLineFmt(String.Empty);   // leere Inhaltszeile
                             List<TextLineFmt> contentLineList = new List<TextLineFmt>();     // leere Inhaltszeilen-Liste
                             eFormatContext textLineFmtLay02 = eFormatContext.eNotSet;        // leerer TextLineFmt-Layoutkontext
                             List<TextLineFmt> unstructTmgDataLinesFmtLay02 = null;  // leere Tmg-Unstrukt.-Datenzeilen-Liste
                             eFormatContext unstructTmgDataTextLineFmtLay02 = eFormatContext.eNotSet; // leerer TmgUnstructTextLineFmt-Layoutkontext

                             if (iC == 1) curElemCtxt = Lay02Factory.eLay02ColumnContext.eLabelPosNum;
                             if (iC == 2) curElemCtxt = Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName;
                             if (iC == 3) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol01Menge;
                             if (iC == 4) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol02Preis;

                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosNum)
                             {  // Labelname in LabelsPos-Wertezeile
                                 eKindOfAdd = eAddCellTextKind.eAddTextCell;
                                 // A label without a position number is shown as "\tDokument" in
                                 // the number cell.
                                 if (labelPosEntry.PosNum == null)
                                 {
                                     singleContentLine.d_sT = "\tDokument";
                                 }
                                 else
                                 { 
                                     singleContentLine.d_sT = labelPosEntry.PosNum;
                                 }
                             }

                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName)
                             {  // Text in LabelsPos-Wertezeile oder Anbieterdaten in Kond-Wertezeile
                                // An empty TextLines list leaves the text cell empty, even for Tmg
                                // labels. Both the ePos and eTmg handling depend on at least one
                                // text line.
                                if (pLn.ItsLabel.TextLines.Count > 0)
                                {
                                    eKindOfAdd = eAddCellTextKind.eAddTextListCell;
                                    if (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.ePos)
                                    {
                                        bool bExcludeSuchTitel = !d_opts.d_useSuchtitel;
                                        // The raw label lines are used only when the Suchtitel
                                        // option is on and no offer's text differs. In every other
                                        // case the text comes from the diff manager.
                                        bool bDontUseSuchTitel = bExcludeSuchTitel || posTextDiffMgr.HasOffertDiffs();
                                        if (!bDontUseSuchTitel)
                                        {
                                            foreach (String elemLine in pLn.ItsLabel.TextLines)
                                            {  // foreach elemLine in pLn.ItsLabel.TextLines
                                                // Each raw line is added as its own TextLineFmt,
                                                // unchanged.
                                                contentLineList.Add(new TextLineFmt(elemLine, false, true));
                                            }  // foreach elemLine in pLn.ItsLabel.TextLines
                                        }
                                        else
                                        {
                                            // Double width needs all three: the print option,
                                            // either no differences or differences caused only by
                                            // missing data, and the label's own permission.
                                            bool bPrintWithDoubleWidth = d_opts.d_printDoubleWidth && 
                                                                      (!posTextDiffMgr.HasOffertDiffs() || posTextDiffMgr.HasOffertDiffAllByMissingData()) && 
                                                                       pLn.ItsLabel.IsDoubleWidthPrintAllowed();
                                            // Normal width holds when no offer differs or all
                                            // differences come from missing data. Real text
                                            // differences give false here.
                                            bool bPrintWithNormalWidth = !posTextDiffMgr.HasOffertDiffs() || posTextDiffMgr.HasOffertDiffAllByMissingData();
                                            // The reference text of the source offer, formatted by
                                            // the diff manager according to the two width flags.
                                            List<TextLineFmt> refLines = posTextDiffMgr.FormatPosTextRef(bPrintWithNormalWidth, bPrintWithDoubleWidth);
                                            foreach (TextLineFmt refLine in refLines)
                                            {
                                                contentLineList.Add(refLine);
                                            }
                                            // Because bIsDoLvLKapitelKw covers all four known
                                            // levels, this listing of per-offer differences
                                            // applies only to lines of another PrintLevel whose
                                            // offers differ.
                                            if ((bIsDoLvLKapitelKw == false) && (posTextDiffMgr.HasOffertDiffs() == true))
                                            {  // an dieser Stelle müssen wir die Offert-Unterschiede drucken
                                                // Sets the new-line flag on the last reference line,
                                                // so the offer listing starts below the reference
                                                // text. Last() needs at least one reference line
                                                // here.
                                                contentLineList.Last().d_addNewLine = true; 

                                                int countOfOffers = d_offDataMgr.GetCount();
                                                // Offers are visited by sort ID from 1 to the count.
                                                // Example: with three offers and source offer ID 2,
                                                // the offers with IDs other than 2 are listed in
                                                // their sort order.
                                                for (int j = 1; j <= countOfOffers; j++)
                                                {
                                                    Lay02OffertDataMgr.OffertData offData2 = d_offDataMgr.GetOffertDataBySortID(j);
                                                    // A missing offer for a sort ID is skipped here. The
                                                    // per-offer section further down raises an exception
                                                    // in the same case.
                                                    if (offData2 == null) continue;
                                                    int curOffID2 = offData2.TheSrcOffert.TheOffID;
                                                    // The source offer is left out because its text is
                                                    // already shown as the reference above.
                                                    if (curOffID2 == pLn.ItsLabel.LabelSrcOffertID) continue;

                                                    String s02 = String.Format("{0}| ", curOffID2);
                                                    String s12 = String.Format("{0}, {1}", offData2.SName, offData2.SPlzOrt);
                                                    TextLineFmt qTxt02 = new TextLineFmt(s02, false, false);
                                                    // Each listed offer gets two lines: its "ID| "
                                                    // prefix and its "name, PLZ/Ort" line.
                                                    TextLineFmt qTxt12 = new TextLineFmt(s12, false, true);

                                                    contentLineList.Add(qTxt02);
                                                    contentLineList.Add(qTxt12);

                                                    // Find returns null when no element belongs to this
                                                    // offer. The role checks that follow read
                                                    // curElem2.ItsRole, so each listed offer is expected
                                                    // to have an element in pLn.ItsElems.
                                                    PrintDataElement curElem2 = pLn.ItsElems.Find(e => e.TheOffData.TheOffID == curOffID2);
                                                    // Only offers with data whose text differs get their
                                                    // own formatted text. A present offer without
                                                    // differences contributes just its ID and name
                                                    // lines.
                                                    if ((curElem2.ItsRole == PrintDataElement.Role.eDataPresent) && (posTextDiffMgr.HasOffertDiffs(curOffID2)))
                                                    {
                                                        List<TextLineFmt> diffListTxt = posTextDiffMgr.FormatPosText(curOffID2, bPrintWithNormalWidth);
                                                        foreach (TextLineFmt fmtTxt in diffListTxt)
                                                        {
                                                            contentLineList.Add(fmtTxt);
                                                        }
                                                        // Ends the offer's diff text with a line break, so
                                                        // the next offer's ID line starts on a new line.
                                                        contentLineList.Last().d_addNewLine = true;
                                                    }
                                                    else if (curElem2.ItsRole == PrintDataElement.Role.eDataMissing)
                                                    {
                                                        // An offer without data gets its ID and name lines
                                                        // in the missing-data format.
                                                        d_fact02.FormatAsMissingData(qTxt02);
                                                        d_fact02.FormatAsMissingData(qTxt12);
                                                        // Clears the new-line flag on the name line, so the
                                                        // dash marker below follows the name directly
                                                        // instead of starting a new line.
                                                        qTxt12.d_addNewLine = false; 

                                                        String s13 = String.Format(";      -");
                                                        TextLineFmt qTxt13 = new TextLineFmt(s13, false, true);
                                                        d_fact02.FormatAsMissingData(qTxt13);
                                                        contentLineList.Add(qTxt13);
                                                      //if else if curElem2.ItsRole == PrintDataElement.Role.eDataMissing
                                                    }
                                                  //foreach countOfOffers
                                                }
                                                // The cell's last line never ends with a break,
                                                // whichever offer closed the listing.
                                                contentLineList.Last().d_addNewLine = false;
                                             //if (bIsDoLvLKapitelKw == false) && posTextDiffMgr.HasOffertDiffs()
                                            }
                                        }
                                    //if (DataKind == ePos)
                                    }

                                    if (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.eTmg)
                                    {
                                        // Tmg text uses two format contexts: part 01 for the
                                        // structured lines and part 02 for the unstructured lines,
                                        // passed side by side to AddCellParasRunText.
                                        textLineFmtLay02 = eFormatContext.eTmgDataPart01;
                                        unstructTmgDataTextLineFmtLay02 = eFormatContext.eTmgDataPart02;

                                        // Only the source offer's element supplies the Tmg text.
                                        // If it has no element or no Tmg sub-element, the
                                        // structured list stays empty and the unstructured list
                                        // stays null.
                                        PrintDataElement tmgElem = pLn.ItsElems.Find(e => e.TheOffData.TheOffID == pLn.ItsLabel.LabelSrcOffertID);
                                        if (tmgElem != null)
                                        {
                                            PrintDataSubElement tmgDataElem = tmgElem.GetTmgDataSubElem();
                                            if (tmgDataElem != null)
                                            {
                                                // Adds the structured key text lines to
                                                // contentLineList and returns the unstructured lines
                                                // through the out parameter. The caller treats a
                                                // null result as "no unstructured part".
                                                FormatAsTmgKeyText(tmgDataElem, contentLineList, out unstructTmgDataLinesFmtLay02, false);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    eKindOfAdd = eAddCellTextKind.eAddEmptyCell;
                                }
                             }

                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol01Menge)
                             {  // Menge
                                 // See the flag above: quantity is hidden for Dokument, Kapitel
                                 // and Abschnitt labels, and whenever no uniform quantity exists.
                                 if (bNotSetPosMengeDataValue)
                                 {
                                     eKindOfAdd = eAddCellTextKind.eAddEmptyCell;
                                 }
                                 else
                                 {
                                     eKindOfAdd = eAddCellTextKind.eAddTextCell;
                                     // Shows the source offer's quantity, right-aligned. This
                                     // needs subElemPosMengeSrc to be non-null whenever the flag
                                     // allows the quantity.
                                     singleContentLine.d_sT = subElemPosMengeSrc.SData;
                                     curParaAlignment = ParagraphAlignment.Right;
                                 }
                             }

                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol02Preis)
                             {  // Preis
                                 // The price cell of the label row holds text only for
                                 // PosUnterposition ePos lines. All others get an empty bordered
                                 // cell.
                                 if (bDoLvLPosUnterPos == false)
                                 {
                                     eKindOfAdd = eAddCellTextKind.eAddEmptyCell;
                                 }
                                 else
                                 {
                                     eKindOfAdd = eAddCellTextKind.eAddTextCell;
                                     singleContentLine.d_sT = s2;
                                     curParaAlignment = ParagraphAlignment.Left;
                                     // For the unit text: left alignment and a trailer size of
                                     // 2.00 pt, which PostFormat applies to this last cell of the
                                     // row.
                                     curTrailerAddedSizePt = 2.00D;
                                 }
                             }


                             // The label row only ever produces the empty, single-text or
                             // text-list kinds. The eSkip and eAddSubElemCell branches are never
                             // reached in this loop.
                             switch (eKindOfAdd)
                             {
                                 case eAddCellTextKind.eAddEmptyCell:
                                     // Empty cells still get a paragraph, with the same border
                                     // style, width and colour as the text cells, so the row keeps
                                     // a uniform frame.
                                     TextLineFmt emptyLine = new TextLineFmt(String.Empty);
                                     AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                       emptyLine, /*ignoreEmptyLabelTextlines*/ false,
                                                       theLayoutRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                       out curCell, out curPara, out curRun,
                                                       LineStyle.Single, iCellShadingWidth, theBorderColor);

                                     break;

                                 case eAddCellTextKind.eAddTextCell:
                                     AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos, 
                                                        singleContentLine, /*ignoreEmptyLabelTextlines*/ false,
                                                        theLayoutRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                        out curCell, out curPara, out curRun,
                                                        LineStyle.Single, iCellShadingWidth, theBorderColor);
                                     if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosNum)
                                     {
                                         // The number run is styled from the label's properties in
                                         // the column context eLabelPosNum.
                                         MarkRunByLabelProperties(eElemContext.eBodyMainTablePos, eColumnContext.eLabelPosNum, labelPosEntry, curRun);
                                     }
                                     break;

                                 case eAddCellTextKind.eAddTextListCell:
                                     // ePos text goes into one paragraph of runs, one per
                                     // TextLineFmt. Those runs are then styled from the label as
                                     // position text.
                                     if (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.ePos)
                                     {
                                         AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos, 
                                                            contentLineList, /*ignoreEmptyLabelTextlines*/ ignoreEmptyLabelTextlines,
                                                             theLayoutRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                             out curCell, out curPara, out curRunList,
                                                             LineStyle.Single, iCellShadingWidth, theBorderColor);

                                         if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName)
                                         {
                                             MarkRunByLabelProperties(eElemContext.eBodyMainTablePos, eColumnContext.eLabelPosText, labelPosEntry, curRunList);
                                         }
                                     }
                                     if (pLn.ItsLabel.DataKind == PrintDataLabel.eDataKind.eTmg)
                                     {  // hierbei ist contentLineList die StrukturierteTmgTextDatenLine-Liste!
                                         // manyParas and manyLines are parallel lists: entry i of
                                         // manyLines is the format context for paragraph list i.
                                         // The unstructured part is appended only when it exists,
                                         // so there are one or two paragraphs.
                                         List<List<TextLineFmt>> manyParas = new List<List<TextLineFmt>>();
                                         manyParas.Add(contentLineList);

                                         List<eFormatContext> manyLines = new List<eFormatContext>();
                                         manyLines.Add(textLineFmtLay02);
                                         if (unstructTmgDataLinesFmtLay02 != null)
                                         { // hier sind die Unstrukturiertenlines enthalten
                                             manyParas.Add(unstructTmgDataLinesFmtLay02); 
                                             manyLines.Add(unstructTmgDataTextLineFmtLay02); 
                                         }

                                         List<Paragraph> curParaList;
                                         List<List<Aspose.Words.Run>> curRunLists;
                                         AddCellParasRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos, 
                                                             manyParas, /*ignoreEmptyLabelTextlines*/ ignoreEmptyLabelTextlines,
                                                             theLayoutRow, sec.PageSetup, curElemCtxt, manyLines,
                                                             out curCell, out curParaList, out curRunLists,
                                                             LineStyle.Single, iCellShadingWidth, theBorderColor);

                                         if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName)
                                         {
                                             foreach (System.Collections.Generic.List<Aspose.Words.Run> runList in curRunLists)
                                             {
                                                 // Each paragraph's runs are styled from the label,
                                                 // so structured and unstructured Tmg text get the
                                                 // same label marking.
                                                 MarkRunByLabelProperties(eElemContext.eBodyMainTablePos, eColumnContext.eLabelPosText, labelPosEntry, runList);
                                             }
                                         }
                                     }
                                     break;
                                 case eAddCellTextKind.eSkip:
                                     // do nothing
                                     break;
                                 case eAddCellTextKind.eAddSubElemCell:
                                     // do nothing
                                     break;
                             }
                            
                             bool doBodyTableIgnorePostFormat = true;
                             // Passed after each cell with the alignment and trailer size current
                             // at that point. These may still hold values from an earlier column,
                             // as noted above.
                             PostFormat(eElemContext.eBodyMainTablePos, curCell, curPara, curParaAlignment, doBodyTableIgnorePostFormat, curTrailerAddedSizePt);

                             // Position: auch Unterposition: nur wenn nicht Kapitel im Allgemeinen
                             if (((curCell != null) && (bIsDoLvLKapitelKw == false) &&
                                  ((curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol01Menge) ||
                                   (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol02Preis))) ||
                                 ((bDoLvLPosUnterPos == true) && 
                                  (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol02Preis)))

                             {  // es wird für Menge/Preis und Unterposition einfach unden kein Rand gesetzt!! 
                                // Clears the bottom border of the quantity and price cells on
                                // non-level lines, and of the price cell on PosUnterposition ePos
                                // lines. Example: for such a PosUnterposition line,
                                // bIsDoLvLKapitelKw is true, so only the second condition applies
                                // and just the price cell loses its bottom border.
                                curCell.CellFormat.Borders.Bottom.ClearFormatting();
                             }
                         } // for iC

                         // Non-level lines get nothing more after the label row, and that includes
                         // lines whose offers differ. Lines of the four known levels continue with
                         // one row per offer.
                         if (bIsDoLvLKapitelKw == false)
                         {
                             if (posTextDiffMgr.HasOffertDiffs())
                             {
                               /*- entfallen (ehemals direkt unter Pos-Label), da jetzt sichtbarer FillerLine vorhanden ! */
                             }
                         }
                         else
                         {
                             int countOfOffers = d_offDataMgr.GetCount();
                             // Offers are processed by sort ID from 1 to the count. So the offer
                             // rows are filled in sort order, each into its own row from rowDict.
                             for (int i = 1; i <= countOfOffers; i++)
                             {
                                 Lay02OffertDataMgr.OffertData oD = d_offDataMgr.GetOffertDataBySortID(i);
                                 if (oD == null)
                                 {
                                     String x = String.Format("GeneratePosData(): OffertData ofd aus d_offDataMgr.GetOffertDataBySortID[iR={0}] ist null!",i);
                                     // Unlike the difference listing above, a missing offer for a
                                     // sort ID is an error here and stops the whole document
                                     // generation.
                                     throw new ArgumentException(x);
                                 }

                                 PrintDataOffert srcOffert = oD.TheSrcOffert;
                                 int iOffID = srcOffert.TheOffID;
                                 Row curResHeadRow = null;
                                 List<PrintDataElement> elemList = null;

                                 // The element list is fetched and checked before the skip list is
                                 // consulted. So even a skipped offer must have an entry in
                                 // elemDataDic, or an exception is raised.
                                 if (elemDataDic.ContainsKey(iOffID))
                                 {
                                     elemList = elemDataDic[iOffID];
                                 }

                                 if (rowDict.ContainsKey(iOffID))
                                 {
                                     List<Row> rowList = rowDict[iOffID];
                                     curResHeadRow = rowList.First();
                                 }

                                 if (elemList == null)
                                 {
                                     String x = String.Format("GeneratePosData(): ElemList ist null: elemDataDic[iOffID={0}] ist null!", iOffID);
                                     throw new ArgumentException(x);
                                 }

                                 bool doOffData = true;

                                 // A null skip list means no offer is skipped. Skipped offers get
                                 // no cells written into their row.
                                 if (skipOffIDList != null)
                                 {  // Keine Ausgabe, wenn iOffID in der Liste enthalten ist !
                                     if (skipOffIDList.Contains(iOffID))
                                     {
                                         doOffData = false;
                                     }
                                 }

                                 if (doOffData == true)
                                 {  // doOffData == true
                                     // A row is required only for offers that are actually
                                     // printed. Its absence is reported only after the skip test
                                     // has passed.
                                     if (curResHeadRow == null)
                                     {
                                         String x = String.Format("GeneratePosData(): Row aus rowDict[iOffID={0}] ist null!", iOffID);
                                         throw new ArgumentException(x);
                                     }

                                     // All cells of the offer row are taken from the first element
                                     // of the list. An empty list is an error for a printed offer.
                                     PrintDataElement firstElemInElemList = elemList.FirstOrDefault();
                                     if (firstElemInElemList == null)
                                     {
                                         String x = String.Format("GeneratePosData(): Erstes Elemen in ElemList ist null: elemDataDic[iOffID={0}] ist null!", iOffID);
                                         throw new ArgumentException(x);
                                     }

                                     String s01 = String.Format("{0}| ", srcOffert.TheOffID);
                                     String s11 = String.Format("{0}, {1}", oD.SName, oD.SPlzOrt);

                                     TextLineFmt qTxt01 = new TextLineFmt(s01, false, false);
                                     TextLineFmt qTxt11 = new TextLineFmt(s11, false, true);

                                     // Rank, KV and calculation-basis details of the offer,
                                     // requested as two lines. They fill the last column of the
                                     // row.
                                     List<String> rangBaInfoList = BuildKvBasisRangInfo(oD.IRang, oD.IsKV, oD.IsCalcBasis, 2);  // rangInfo == 'sElemRang' erhält zwei Zeilen...

                                     // The offer's rank by difference percent, printed bold in the
                                     // position-rank column.
                                     String sRang = offIDSortRangDict[iOffID].ToString();

                                     // Price is hidden in the offer rows for Dokument, Kapitel and
                                     // Abschnitt labels of both kinds. Among the four levels, only
                                     // PosUnterposition shows a price per offer.
                                     bool bNoPriceCol02 = bDoLvLDocKw || bDoLvLDocTmgKw || bDoLvLPosKapitelKw || bDoLvLTmgKapitelKw || bDoLvLPosAbschnittKw || bDoLvLTmgAbschnittKw;

                                     bool doLowKeyMarker = false;
                                     bool doHiKeyMarker  = false;
                                     if (d_opts.d_applyLowKeyHighKeyMarkers)
                                     {
                                        // Decides from the offer's difference percent, the base
                                        // value d_basisWert and the two option thresholds whether
                                        // this row is marked as low or high. Both flags stay false
                                        // when the option is off.
                                        CheckLowKeyHighKeyDiffPercentValue(elemDataDic, iOffID, d_basisWert, d_opts.d_diffProzLowKey, d_opts.d_diffProzHighKey, out doLowKeyMarker, out doHiKeyMarker);
                                     }

                                     firstElemInElemList.GetPosTextSubElems();

                                     // Nine columns per offer row: number, name/text, quantity,
                                     // price, total, difference amount, difference percent,
                                     // position rank and offer rank.
                                     for (int iC = 1; iC <= 9; iC++)
                                     {  // Spaltenzellen von LayoutRow (Layout02)
                                         PrintDataSubElement.Role eSubElemRole = PrintDataSubElement.Role.eNotSet;
                                         Lay02Factory.eLay02ColumnContext curElemCtxt = Lay02Factory.eLay02ColumnContext.eNotSet;

                                         if (iC == 1) curElemCtxt = Lay02Factory.eLay02ColumnContext.eLabelPosNum;
                                         if (iC == 2) curElemCtxt = Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName;
                                         if (iC == 3) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol01Menge;
                                         if (iC == 4) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol02Preis;
                                         if (iC == 5) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol03Betrag;
                                         if (iC == 6) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag;
                                         if (iC == 7) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol05DiffProz;
                                         if (iC == 8) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol06PosRang;
                                         if (iC == 9) curElemCtxt = Lay02Factory.eLay02ColumnContext.eOfferteCol07OffRang;

                                         // Only the two roles present and missing produce cells.
                                         // Any other role of the first element leaves the offer
                                         // row without cells.
                                         if ((firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent) ||
                                            (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing))
                                         {  // Daten vorhanden..
                                             // Defaults per column: the value comes from a
                                             // sub-element, alignment is centred, and a NaN
                                             // trailer size tells PostFormat to leave the spacing
                                             // alone.
                                             eAddCellTextKind eKindOfAdd = eAddCellTextKind.eAddSubElemCell;
                                             TextLineFmt singleContentLine = new TextLineFmt(String.Empty, false);   // leere Inhaltszeile
                                             List<TextLineFmt> contentLineList = new List<TextLineFmt>();     // leere Inhaltszeilen-Liste
                                             ParagraphAlignment paraAlignment = ParagraphAlignment.Center;    // default
                                             double addTrailingSizePt = Double.NaN;                           // NaN == DoIgnore! 

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosNum)
                                             {   // leere Zelle vor DatenSpalten, nur bei neuer Position...
                                                 // The number column of an offer row is always empty,
                                                 // so the number appears only in the label row above.
                                                 eKindOfAdd = eAddCellTextKind.eAddEmptyCell;
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName)
                                             {
                                                 eKindOfAdd = eAddCellTextKind.eAddTextListCell;  // hier nicht addEmptyCell: kommt nicht vor, jedenfalls nicht für Pos-Data

                                                 // The "ID| " prefix line is optional. When it is
                                                 // left out, the name line becomes the first run of
                                                 // the cell.
                                                 if (d_config.d_optPrefixOffertByID)
                                                 {
                                                     contentLineList.Add(qTxt01);
                                                 }
                                                 contentLineList.Add(qTxt11);

                                                 // For present offers whose text differs from the
                                                 // source, the name is followed by the offer's own
                                                 // formatted text at normal width.
                                                 if ((firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent) && (posTextDiffMgr.HasOffertDiffs(iOffID)))
                                                 {
                                                     contentLineList.Last().d_addNewLine = true;
                                                     List<TextLineFmt> diffListTxt = posTextDiffMgr.FormatPosText(iOffID, false);
                                                     foreach (TextLineFmt fmtTxt in diffListTxt)
                                                     {
                                                         contentLineList.Add(fmtTxt);
                                                     }
                                                 }

                                                 paraAlignment = ParagraphAlignment.Left;
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol01Menge)
                                             {
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                 {
                                                     if (bNotSetOffertMengeDataValue)
                                                     {  // defaokt, d.h. kein Ansatz...
                                                         // The quantity is left empty when it is already
                                                         // shown once in the label row (uniform), or when the
                                                         // label is Dokument, Kapitel or Abschnitt.
                                                         eKindOfAdd = eAddCellTextKind.eAddEmptyCell;
                                                     }
                                                     else
                                                     {  // erster Teil(Text) des Ansatzes für Menge
                                                         eSubElemRole = PrintDataSubElement.Role.ePos_Menge;
                                                     }

                                                     paraAlignment = ParagraphAlignment.Right;
                                                 }
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                 {
                                                     eKindOfAdd = eAddCellTextKind.eAddTextCell;
                                                     singleContentLine.d_sT = "---";
                                                     // A missing offer shows "---" in the quantity column
                                                     // under the context eOffertenDatenOhneOffertrang.
                                                     // Because curElemCtxt changes, none of the later
                                                     // column checks match during this iteration.
                                                     curElemCtxt = Lay02Factory.eLay02ColumnContext.eOffertenDatenOhneOffertrang;
                                                     paraAlignment = ParagraphAlignment.Center;
                                                 }
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol02Preis)
                                             {
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                 {
                                                     // No per-offer price for the three upper levels. The
                                                     // cell is still added, but empty.
                                                     if (bNoPriceCol02)
                                                     {  // wir lassen keinen Preis in dieser Zelle zu: 
                                                         eKindOfAdd = eAddCellTextKind.eAddEmptyCell;
                                                     }
                                                     else
                                                     {  // zweiter Teil (ZahlenTeil) des PreisAnsatzes für KV
                                                         eSubElemRole = PrintDataSubElement.Role.ePos_PreisKV;
                                                         paraAlignment = ParagraphAlignment.Right;
                                                     }
                                                 }
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                 {
                                                     // For missing offers the price through position-rank
                                                     // columns add no cell at all (eSkip). Only the "---"
                                                     // cell and the rank info column are written.
                                                     eKindOfAdd = eAddCellTextKind.eSkip;
                                                 }
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol03Betrag)
                                             {
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                 {
                                                     // Total, difference amount and difference percent
                                                     // come straight from the sub-elements with the
                                                     // matching roles, right-aligned.
                                                     eSubElemRole = PrintDataSubElement.Role.ePos_Total;
                                                 }
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                 {
                                                     eKindOfAdd = eAddCellTextKind.eSkip;
                                                 }
                                                 paraAlignment = ParagraphAlignment.Right;
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag)
                                             {
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                 {
                                                     eSubElemRole = PrintDataSubElement.Role.ePos_DiffBetrag;
                                                 }
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                 {
                                                     eKindOfAdd = eAddCellTextKind.eSkip;
                                                 }
                                                 paraAlignment = ParagraphAlignment.Right;
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol05DiffProz)
                                             {
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                 {
                                                     eSubElemRole = PrintDataSubElement.Role.ePos_DiffProz;
                                                 }
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                 {
                                                     eKindOfAdd = eAddCellTextKind.eSkip;
                                                 }
                                                 paraAlignment = ParagraphAlignment.Right;
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol06PosRang)
                                             {
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                 {
                                                     eKindOfAdd = eAddCellTextKind.eAddTextCell;
                                                     singleContentLine.d_sT = sRang;
                                                     // The rank number is the only value cell printed
                                                     // bold.
                                                     singleContentLine.d_setBold = true;
                                                 }
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                 {
                                                     eKindOfAdd = eAddCellTextKind.eSkip;
                                                 }
                                                 paraAlignment = ParagraphAlignment.Center;
                                             }

                                             if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol07OffRang)
                                             {
                                                 // The offer-rank column is filled the same way for
                                                 // present and missing offers, from rangBaInfoList.
                                                 // Its last line is set to 6 pt and the cell gets a
                                                 // 1.00 pt trailer.
                                                 eKindOfAdd = eAddCellTextKind.eAddTextListCell;
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                 {
                                                     foreach (String rangBaInfoLine in rangBaInfoList)
                                                     {  // foreach rangBaInfoLine in rangBaInfoList
                                                         contentLineList.Add(new TextLineFmt(rangBaInfoLine, false));
                                                     }  // foreach rangBaInfoLine in rangBaInfoList
                                                 }
                                                 if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                 {
                                                     foreach (String rangBaInfoLine in rangBaInfoList)
                                                     {  // foreach rangBaInfoLine in rangBaInfoList
                                                         contentLineList.Add(new TextLineFmt(rangBaInfoLine, false));
                                                     }  // foreach rangBaInfoLine in rangBaInfoList
                                                 }
                                                 // Last() needs at least one line from
                                                 // BuildKvBasisRangInfo.
                                                 contentLineList.Last().IFontSize = 6.00D;

                                                 paraAlignment = ParagraphAlignment.Left;
                                                 addTrailingSizePt = 1.00D;
                                             }

                                             if (contentLineList.Count != 0)
                                             {
                                                 // No list cell in an offer row ends with a line
                                                 // break.
                                                 contentLineList.Last().d_addNewLine = false;
                                             }

                                             // Resets the outputs so a skipped column passes null
                                             // to PostFormat instead of the cell or paragraph of
                                             // the previous column.
                                             curCell = null;
                                             Paragraph inlineParagraph = null;
                                             curRun = null;
                                             curRunList = null;

                                             switch (eKindOfAdd)
                                             {
                                                 case eAddCellTextKind.eAddEmptyCell:
                                                     TextLineFmt emptyLine = new TextLineFmt(String.Empty);
                                                     // Offer rows use a fixed 0.1 border width in black,
                                                     // unlike the label row's computed width and
                                                     // configured colour.
                                                     AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                                       emptyLine, /*ignoreEmptyLabelTextlines*/ false,
                                                                       curResHeadRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                                       out curCell, out inlineParagraph, out curRun,
                                                                       LineStyle.Single, 0.1, System.Drawing.Color.Black);

                                                     inlineParagraph.ParagraphFormat.Alignment = paraAlignment;
                                                     break;

                                                 case eAddCellTextKind.eAddTextCell:
                                                     if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                     {
                                                         AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                                           singleContentLine, /*ignoreEmptyLabelTextlines*/ false,
                                                                           curResHeadRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet, 
                                                                           out curCell, out inlineParagraph, out curRun,
                                                                           LineStyle.Single, 0.1, System.Drawing.Color.Black);
                                                     }
                                                     if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                     {
                                                         // Missing-data text cells are added without border
                                                         // arguments. Only their bottom border is then drawn
                                                         // in the missing-data colour, and the runs get the
                                                         // missing-data format.
                                                         AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                                           singleContentLine, /*ignoreEmptyLabelTextlines*/ false,
                                                                           curResHeadRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                                           out curCell, out inlineParagraph, out curRun);

                                                         List<BorderType> whichBorders = new List<BorderType>();
                                                         whichBorders.Add(BorderType.Bottom);
                                                         System.Drawing.Color theSpecialCol = InternalConfig.ColorTextDataMissing;
                                                         d_fact02.FormatCellBorders(curCell, whichBorders, LineStyle.Single, 0.1, theSpecialCol);

                                                         d_fact02.FormatAsMissingDataRun(Lay02Factory.eLay02ElemContext.eBodyMainTablePos, curElemCtxt, curCell, inlineParagraph, curRun);

                                                         if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOffertenDatenOhneOffertrang)
                                                         {
                                                             paraAlignment = ParagraphAlignment.Center;
                                                         }
                                                         if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol06PosRang)
                                                         {
                                                             paraAlignment = ParagraphAlignment.Center;
                                                         }
                                                     }

                                                     break;

                                                 case eAddCellTextKind.eAddTextListCell:
                                                     if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                     {
                                                         AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                                           contentLineList, /*ignoreEmptyLabelTextlines*/ false,
                                                                           curResHeadRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                                           out curCell, out inlineParagraph, out curRunList,
                                                                           LineStyle.Single, 0.1, System.Drawing.Color.Black);

                                                         if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName)
                                                         {
                                                             // The first run is greyed out. That run is the ID
                                                             // prefix when d_optPrefixOffertByID is set,
                                                             // otherwise the offer name.
                                                             Aspose.Words.Run qrn = curRunList[0]; // erste Zeile im Hellgrau!!
                                                             qrn.Font.Color = System.Drawing.Color.LightGray;
                                                         }
                                                     }
                                                     if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataMissing)
                                                     {
                                                         // Missing offers in a list cell get the same bottom
                                                         // border in the missing-data colour as the
                                                         // single-text cells, and their runs get the
                                                         // missing-data format.
                                                         AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                                           contentLineList, /*ignoreEmptyLabelTextlines*/ false,
                                                                           curResHeadRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                                           out curCell, out inlineParagraph, out curRunList,
                                                                           LineStyle.Single, 0.1, System.Drawing.Color.Black);

                                                         List<BorderType> whichBorders = new List<BorderType>();
                                                         whichBorders.Add(BorderType.Bottom);
                                                         System.Drawing.Color theSpecialCol = InternalConfig.ColorTextDataMissing;
                                                         d_fact02.FormatCellBorders(curCell, whichBorders, LineStyle.Single, 0.1, theSpecialCol);

                                                         d_fact02.FormatAsMissingDataRunList(Lay02Factory.eLay02ElemContext.eBodyMainTablePos, curElemCtxt, curCell, inlineParagraph, curRunList);

                                                         if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOffertenDatenOhneOffertrang)
                                                         {
                                                             paraAlignment = ParagraphAlignment.Center;
                                                         }
                                                         if (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol06PosRang)
                                                         {
                                                             paraAlignment = ParagraphAlignment.Center;
                                                         }
                                                     }

                                                     break;

                                                 case eAddCellTextKind.eAddSubElemCell:
                                                     if (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent)
                                                     {
                                                         // The value shown is the SData of the first
                                                         // sub-element with the role chosen for this column.
                                                         // Present offers lacking that sub-element show ".?."
                                                         // instead.
                                                         PrintDataSubElement curSubElem = firstElemInElemList.ItsSubElems.Find(p => p.ItsRole == eSubElemRole);
                                                         if (curSubElem != null)
                                                         {
                                                             TextLineFmt sVal = new TextLineFmt(curSubElem.SData);
                                                             AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                                               sVal, /*ignoreEmptyLabelTextlines*/ false,
                                                                               curResHeadRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                                               out curCell, out inlineParagraph, out curRun,
                                                                               LineStyle.Single, 0.1, System.Drawing.Color.Black);
                                                         }
                                                         else
                                                         {
                                                             TextLineFmt notFoundLine = new TextLineFmt(".?.");
                                                             AddCellParaRunText(Lay02Factory.eLay02ElemContext.eBodyMainTablePos,
                                                                               notFoundLine, /*ignoreEmptyLabelTextlines*/ false,
                                                                               curResHeadRow, sec.PageSetup, curElemCtxt, eFormatContext.eNotSet,
                                                                               out curCell, out inlineParagraph, out curRun,
                                                                               LineStyle.Single, 0.1, System.Drawing.Color.Black);
                                                             // Alignment is set directly only for the ".?."
                                                             // placeholder. The found value gets its alignment
                                                             // through PostFormat below.
                                                             inlineParagraph.ParagraphFormat.Alignment = paraAlignment;
                                                         }
                                                     }
                                                     break;
                                                 case eAddCellTextKind.eSkip:
                                                     // do nothing
                                                     break;
                                             }

                                             bool doBodyTableIgnorePostFormat = true;
                                             // Offer-row cells are post-formatted in the
                                             // eBodyMainTableKond context, while the label-row
                                             // cells use eBodyMainTablePos.
                                             PostFormat(eElemContext.eBodyMainTableKond, curCell, inlineParagraph, paraAlignment, doBodyTableIgnorePostFormat, addTrailingSizePt);

                                             if ((d_opts.d_applyLowKeyHighKeyMarkers) && (firstElemInElemList.ItsRole == PrintDataElement.Role.eDataPresent))
                                             {
                                                 if (doLowKeyMarker || doHiKeyMarker)
                                                 {
                                                     // Shading covers the name column through the
                                                     // position-rank column. The empty number column and
                                                     // the rank info column are never shaded.
                                                     if ((curElemCtxt == Lay02Factory.eLay02ColumnContext.eLabelPosTextOrOffName) ||
                                                         (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol01Menge) ||
                                                         (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol02Preis) ||
                                                         (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol03Betrag) ||
                                                         (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol04DiffBetrag) ||
                                                         (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol05DiffProz) ||
                                                         (curElemCtxt == Lay02Factory.eLay02ColumnContext.eOfferteCol06PosRang))
                                                     { // HighlightLowKeyHighKey-Markers berücksichtigen
                                                         if (doLowKeyMarker)
                                                         {
                                                             curCell.CellFormat.Shading.BackgroundPatternColor = d_lowKeyCol;
                                                         }
                                                         if (doHiKeyMarker)
                                                         {
                                                             // The high marker is assigned after the low marker,
                                                             // so if both flags are set, the high colour is the
                                                             // one that remains.
                                                             curCell.CellFormat.Shading.BackgroundPatternColor = d_highKeyCol;
                                                         }
                                                     }
                                                 }
                                             }

                                         }
                                     }
                                     // end of doOffData == true
                                 }
                             }
                         }
                     }
                     // Each position entry closes with a 2.00 filler row, flag false, after its
                     // label and offer rows.
                     AddFillerRow(eElemContext.eBodyMainTablePos, Lay02Factory.eLay02ElemContext.eBodyMainTablePos, sec, curMainTable, 2.00D, false);
                  }
              }
          } // foreach all PrintData-Entries
          // Finishes the table once all lines are processed. This is the only place the table
          // built across both passes is ended.
          EndCurMainTable(sec, curMainTable, eElemContext.eBodyMainTablePos);
        }
    }
}
