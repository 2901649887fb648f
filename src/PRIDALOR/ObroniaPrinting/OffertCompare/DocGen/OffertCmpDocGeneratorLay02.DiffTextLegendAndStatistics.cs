/*
 * Builds two optional tables in a section of the offer comparison document with Aspose.Words: a
 * legend that pairs each text-difference code string with a German explanation, and a statistics
 * table with one row per difference code. Each method first appends a spacer paragraph whose
 * height and new-page flag come from the options. It then takes a new table from d_fact02, adds a
 * full-width title row and a column header row, fills the body rows, and closes the table with
 * EndCurMainTable. Legend cells and all heading cells go through AddLegendeDiffTextMarkerRow,
 * which maps column index 0, 1 or 2 to a layout column, an alignment and shading. Statistics body
 * rows go through AddStatisticsDiffTextRow. The line style, width and colour chosen at the start
 * of each method are passed unchanged to every cell, so all borders in a table match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Drawing;
using ASp = Aspose.Words;
using AspHFY = Aspose.Words.HeaderFooterType;
using AspTa = Aspose.Words.Tables;
using AspR = Aspose.Words.Rendering;
using AspParaProp = Aspose.Words.ParagraphFormat;
using sysTxtEnc = System.Text.Encoding;
using AspBCol = System.Drawing.Color;
using AspPAln = Aspose.Words.ParagraphAlignment;
using AspOr = Aspose.Words.Orientation;
using AspPSize = Aspose.Words.PaperSize;
using AspSStart = Aspose.Words.SectionStart;
using AspNBrCont = Aspose.Words.Notes.FootnoteNumberingRule;
using AspSaveOptions = Aspose.Words.Saving.SaveOptions;
using AspPdfSaveOptions = Aspose.Words.Saving.PdfSaveOptions;
using AspHRulF = Aspose.Words.HeaderFooterType;
using AspUnderStyle = Aspose.Words.Underline;

using AspLineS = Aspose.Words.LineStyle;
using AspBorder = Aspose.Words.BorderType;
using AspBreakType = Aspose.Words.ControlChar;




using PRIDALOR.ObroniaPrinting;
using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;






using PRIDALOR.ObroniaPrinting.DocGen;


namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen {
 public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable {
  /// <summary>
  ///  Generate the graphical legend of the textdiffs
  /// </summary>
  /// <param name="sec"></param>
  private void GenerateLegendeDiffTextMarkers(ASp.Section sec) {
   // The whole legend, spacer included, depends on this option; when it is off the section is left
   // untouched.
   if(d_opts.d_printTextDiffLegend) {
    //...................
    // normal more compressed variant ( for other parts of the find bigger)
    var lineWidthMM = d_fact02.cSingleLineWmm * 2.0;
    // Together with the width on the line above (twice the factory's single line width, in
    // millimetres), this black colour is handed to every cell, so all legend borders are drawn
    // alike.
    var lineCol = AspBCol.Black;
    //...................

    // some distance to start
    double cDistanceParaHeight = 1.0;
    // The initial 1.0 is always overwritten. When the option asks for a new page, height 1 is
    // passed along with the flag to GetDistanceHolderEmptyParagraph; otherwise height 10 is used
    // without it.
    bool bAddNewPageFrom1st100 = d_opts.d_textDiffLegendOnNewPage;
    if( bAddNewPageFrom1st100) {
     cDistanceParaHeight = 1f;
    }else {
     cDistanceParaHeight = 10f;
    }
    // The spacer is appended to the section body before any table work starts.
    ASp.Paragraph retPara = GetDistanceHolderEmptyParagraph(cDistanceParaHeight, bAddNewPageFrom1st100);
    sec.Body.ChildNodes.Add(retPara);

    // The table, every AddRow call and EndCurMainTable all use the same legend element context, so
    // the factory applies one layout to the whole legend.
    AspTa.Table curTable = d_fact02.GetNewTable(
             BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText);
    // Both lists are reused for every row: the first holds the runs for the code column, the
    // second those for the explanation column. Each row clears both before filling them, since the
    // list itself is passed on and runs left from the previous row would otherwise be written
    // again.
    var TextLineFmtList = new List<BaseLayoutFactory.TextLineFmt>();
    var TextLineFmtList2 = new List<BaseLayoutFactory.TextLineFmt>();

    //................
    AspTa.Row curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    // AddRow may return null; each row block checks for this and is skipped, while the following
    // rows are still attempted.
    if(curRow != null) {
     // A heading row is repeated by Word at the top of every page the table spans;
     // AddLegendeDiffTextMarkerRow also reads this flag to decide on shading.
     curRow.RowFormat.HeadingFormat = true;
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt("LEGENDE POSITIONSTEXT-UNTERSCHIEDE", false, false));
     // Column 0 is the full-size layout column, so the title spans the row instead of sitting in
     // the code column; as column 0 it stays unshaded even though the row is a heading.
     AddLegendeDiffTextMarkerRow(sec, curRow, 0, TextLineFmtList, AspLineS.Single, 
                lineWidthMM, lineCol , false);
    }
    //................
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow!=null) {
     // Second heading row: its cells in columns 1 and 2 get light gray shading, because the row is
     // a heading and the column index is not 0.
     curRow.RowFormat.HeadingFormat = true;
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt("Kennzeichen", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Erläuterung", true, false));
     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);
     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }
    // 2. pos-Var added
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow!=null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     // The marker text comes from CodeToString rather than a literal, so a change to a code's
     // string there is reflected in the legend.
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eVarAdded);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     // The explanation is split into runs so that a single letter can carry a different flag from
     // the text around it: "Zusätzliche " and "ariable in der Offerte" are false, "V" is true, and
     // joined they read "Zusätzliche Variable in der Offerte".
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Zusätzliche ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("V", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("ariable in der Offerte", false, false));

     // Both cells of this row are written with isLastRow false, so no bottom border is added here;
     // the code goes to column 1 (centered) and the explanation to column 2 (left).
     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
             lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
             lineWidthMM, lineCol , false);
    }
    // 3. pos-Var missing
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eVarMissing);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("V", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("ariable fehlt in der Offerte", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }
    // 4. pos-Var changed allowed
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eVarAltChangedAllowed);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Alternativ-", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("V", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("ariable ersetzt", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
             lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }
    // 5. pos-Var changed forbidden
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow!=null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eVarAltChangedForbidden);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("V", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("ariable unzulässig ersetzt", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
             lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
             lineWidthMM, lineCol , false);
    }
    // 6. pos-Var all missing
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eVarAllMissing);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     // Two letters are set apart here, the "a" of "alle" and the "V" of "Variablen", giving four
     // runs that read "alle Variablen fehlen in der Offerte".
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("a", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("lle ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("V", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("ariablen fehlen in der Offerte", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }
    // 7. pos-Text ZNr
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow!=null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eZNr);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Z", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("eile stimmt nicht überein", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }
    // USERMARKER missing
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eUserMarker);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     // "Der " stays unflagged and only the "E" of "Einfügepunkt" is flagged, so the flagged letter
     // is not at the start of the explanation.
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Der ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("E", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("infügepunkt Unternehmer stimmt nicht überein", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
             lineWidthMM, lineCol , false);
    }

    // PosTextDiffElement.PosTextDiffCode.eTextDiffAllowed
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eTextDiffAllowed);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Erlaubter ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("T", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("ext-Unterschied (z.B. nach Einfügepunkt Unternehmer)", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
             lineWidthMM, lineCol , false);
    }
    // PosTextDiffElement.PosTextDiffCode.eTextDiffForbidden
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eTextDiffForbidden);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Nicht erlaubter ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("T", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("ext-Unterschied", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
             lineWidthMM, lineCol , false);
    }
    // PosTextDiffElement.PosTextDiffCode.eTextLineAddedAllowed
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eTextLineAddedAllowed);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Zusätzliche ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("T", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("extzeile erlaubt", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
          lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
          lineWidthMM, lineCol , false);
    }
    // PosTextDiffElement.PosTextDiffCode.eTextLineAddedForbidden
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow!=null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eTextLineAddedForbidden);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Zusätzliche ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("T", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("extzeile unerlaubt", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }

    // PosTextDiffElement.PosTextDiffCode.eTextLineMissing
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow!=null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eTextLineMissing);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Die ", false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("T", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("extzeile fehlt", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }

    // PosTextDiffElement.PosTextDiffCode.eTextLineAllMissing
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    if(curRow != null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.eTextLineAllMissing);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("A", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("lle Textzeilen fehlen", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }
    // PosTextDiffElement.PosTextDiffCode.ePositionMissing
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    // ePositionMissing is the final legend row, so both of its cells get isLastRow true and with
    // it a bottom border. A row appended after this one would need that flag moved to it, and if
    // AddRow returns null here no bottom border is drawn at all.
    if(curRow!=null) {
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     var sCode = PosTextDiffElement.CodeToString(PosTextDiffElement.PosTextDiffCode.ePositionMissing);
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt(sCode, false, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("P", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("osition fehlt!", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , true);

     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , true);// curRow is lastOne its bolow vert lines should be added
    }
    // there should be a stat collected
    List<PosTextStatistics.StatEntry> entr = d_posTextDiffStats.GetEntriesByCode(PosTextDiffElement.PosTextDiffCode.eTextDiffForbidden);
    if(entr!=null) {
     int c = entr.Count;
    }
    // The table is closed with the same context it and its rows were created with.
    EndCurMainTable(sec, curTable, BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText);
   }
  }
  /// <summary>
  /// Writes one cell of a row. Index 0 maps to the full-size column (left), 1 to the
  /// position-number column (centered) and 2 to the position-text column (left). The statistics
  /// method also uses this for its two heading rows, so changes here affect both tables.
  /// </summary>
  private void AddLegendeDiffTextMarkerRow(ASp.Section sec, AspTa.Row row, int iCol, 
    List<BaseLayoutFactory.TextLineFmt> sTFmtList,
    AspLineS lineStyle, double lineWidthMM, AspBCol lineCol , bool isLastRow = false) {

   if(sec != null && row != null) {
    // Indices outside 0 to 2 are ignored; for example iCol 3 returns without creating a cell, as
    // does a null section or row.
    if(iCol == 0 || iCol == 1 || iCol == 2) {
     // Heading state is read from the row, so callers must set HeadingFormat before writing the
     // row's cells, as both generators do.
     bool isHeader = row.RowFormat.HeadingFormat;
     // eNotSet and Left are only defaults; each of the three accepted indices overwrites the
     // context, and only index 1 changes the alignment.
     var colContext = Layout02Factory.eLay02ColumnContext.eNotSet;
     AspPAln algn = AspPAln.Left;
     if(iCol == 0) {
      colContext = Layout02Factory.eLay02ColumnContext.eFullSize;
     }
     if(iCol == 1) { 
      colContext = Layout02Factory.eLay02ColumnContext.eLabelPosNum;
      algn = AspPAln.Center;
     }
     if(iCol == 2) {
      colContext = Layout02Factory.eLay02ColumnContext.eLabelPosTextOrOffName;
     }
     AspTa.Cell cell; ASp.Paragraph para; var runList = new List<ASp.Run>();
     // AddCellParaRunText builds the cell from the format list with the given border style and
     // returns the cell, its paragraph and the runs through out parameters. The run list is not
     // used here, and cell and paragraph are each checked for null before use.
     AddCellParaRunText(Layout02Factory.eLay02ElemContext.eBodyMainTableLegendeDiffText,
                 sTFmtList,
                 false, row, sec.PageSetup, colContext,
                 BaseLayoutFactory.eFormatContext.eNotSet, out cell, out para, out runList,
                 lineStyle, lineWidthMM, lineCol );
     if(cell != null) {
      // Only the bottom edge is added, with the same style, width and colour as the other borders,
      // so the last row closes the table's vertical lines.
      if(isLastRow) {
       var bordList = new List<AspBorder>();
       bordList.Add(AspBorder.Bottom);
       ATools.AddBorders(cell, bordList, lineStyle, lineWidthMM, lineCol);
      }
      // Column 0 is excluded so the full-width title row stays white while the column header row
      // is gray.
      if(isHeader && iCol != 0) {
       cell.CellFormat.Shading.BackgroundPatternColor = AspBCol.LightGray;
      }
     }
     if(para != null) {
      // KeepWithNext makes Word keep each paragraph on the same page as the following one, which
      // holds the rows together across page breaks where the layout allows.
      para.ParagraphFormat.KeepWithNext = true;
      para.ParagraphFormat.Alignment = algn;
     }
    }
   }
  }

  /// <summary>
  /// Builds the statistics table. After the same spacer and the two heading rows as the legend, it
  /// adds one row for each value of PosTextDiffCode except eNone. The code and occurrence texts
  /// come from FormatStatEntriesOfCode, and AddStatisticsDiffTextRow writes them into the row.
  /// </summary>
  private void GenerateStatisticsDiffTextMarkers(ASp.Section sec) {
   /* Normal(best): para 100% wid 100% col in col2 align left --> but problems for lists so generated into col 3
   * <para>
   * INFO:        Neuer Text der Ausschreibung 1. Stelle in Positionen und in NochmalKeineProtokollierung
   * </para>
   * <para2> para style: "ObroniaStandard"
   * Stat-Vorkommen	3
   * Stat-Summe Position	137
   * Stat-Summe Vorkomme	454
   * Stat-Summe Wert Position	3
   * Stat-Summe Wert Vorkomme	65665
   * Stat-Liste: PG:4 = Pos:1, Var:22: 20 | ALT--> Neuer Text der Ausschreibung 1. Stelle in Positionen und in NochmalKeineProtokollierung
   * </para2>
   */
   if(d_opts.d_printTextDiffStats) {
    // some distance to start
    double cDistanceParaHeight = 1.0;
    // Same spacer rule as the legend, controlled by its own option: height 1 together with the
    // new-page flag, height 10 without it.
    bool bAddNewPageFrom1st100 = d_opts.d_textDiffStatsdOnNewPage;
    if( bAddNewPageFrom1st100) {
     cDistanceParaHeight = 1f;
    }else {
     cDistanceParaHeight = 10f;
    }
    ASp.Paragraph retPara = GetDistanceHolderEmptyParagraph(cDistanceParaHeight, bAddNewPageFrom1st100);
    sec.Body.ChildNodes.Add(retPara);

    // normal more compressed variant ( for other parts of the find bigger)
    var lineWidthMM = d_fact02.cSingleLineWmm * 2.0;
    var lineCol = AspBCol.Black;
    // The statistics table reuses the legend element context for creation, rows and closing, so
    // both tables share one layout.
    AspTa.Table curTable = d_fact02.GetNewTable(
             BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText);
    var TextLineFmtList = new List<BaseLayoutFactory.TextLineFmt>();
    var TextLineFmtList2 = new List<BaseLayoutFactory.TextLineFmt>();
    //...................
    AspTa.Row curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    // Title row in column 0, marked as heading so it repeats on each page; being column 0 it is
    // not shaded.
    if(curRow != null) {
     curRow.RowFormat.HeadingFormat = true;
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt("STATISTIK POSITIONSTEXT-UNTERSCHIEDE", false, false));

     AddLegendeDiffTextMarkerRow(sec, curRow, 0, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }
    //................
    curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
    // Column header row, shaded gray in both columns by AddLegendeDiffTextMarkerRow because it is
    // a heading.
    if(curRow!=null) {
     curRow.RowFormat.HeadingFormat = true;
     TextLineFmtList.Clear(); TextLineFmtList2.Clear();
     TextLineFmtList.Add(new BaseLayoutFactory.TextLineFmt("Kennzeichen", true, false));
     TextLineFmtList2.Add(new BaseLayoutFactory.TextLineFmt("Vorkommen", true, false));
     AddLegendeDiffTextMarkerRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , false);
     AddLegendeDiffTextMarkerRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , false);
    }

    // expand empty here
    Array enumListOfPosTextDiffCodes = Enum.GetValues(typeof(PosTextDiffElement.PosTextDiffCode));
    // count includes eNone, and so does iNum1, which is incremented before the eNone check.
    int count = enumListOfPosTextDiffCodes.Length;
    int iNum1 = 0;
    foreach(PosTextDiffElement.PosTextDiffCode pCode in enumListOfPosTextDiffCodes) {
     iNum1 ++;
     // eNone gets no row but still advances iNum1.
     if(pCode != PosTextDiffElement.PosTextDiffCode.eNone) {
      int iii = d_posTextDiffStats.CodesToGather.Count;
      // A code that is not in CodesToGather is flagged empty but still gets a row, so every code
      // except eNone appears in the table.
      bool bCodeEntryEmpty = !d_posTextDiffStats.CodesToGather.Contains(pCode);

      // bIsLastOne is true only for the last value in the array; with 16 values it is true at
      // iNum1 16 only. If that last value is eNone, no row is given the flag.
      bool bIsLastOne = iNum1 == count ;
      curRow = AddRow(BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText, curTable, sec.PageSetup);
      if(curRow != null) {
       // FormatStatEntriesOfCode receives the code, the empty flag and both shared lists; what the
       // lists hold afterwards is written into columns 1 and 2 of this row.
       FormatStatEntriesOfCode(pCode, bCodeEntryEmpty, TextLineFmtList, TextLineFmtList2);

       // The last-row flag goes in the same position as isLastRow in the legend calls, and both
       // cells of the row get the same value.
       AddStatisticsDiffTextRow(sec, curRow, 1, TextLineFmtList, AspLineS.Single, 
            lineWidthMM, lineCol , bIsLastOne);
       AddStatisticsDiffTextRow(sec, curRow, 2, TextLineFmtList2, AspLineS.Single, 
            lineWidthMM, lineCol , bIsLastOne);
      }
     }
    }
    // The table is closed with the same context it was created with.
    EndCurMainTable(sec, curTable, BaseLayoutFactory.eElemContext.eBodyMainTableLegendeDiffText);
   }
  }
 }
}
