/*
 * Builds Aspose.Words nodes (header/footers, tables, rows, cells, paragraphs and runs) for the
 * document in d_aDoc. Widths, borders, alignment and fonts are picked from two values: an element
 * context naming the part of the document, and a column context naming the column. Callers build
 * from the outside in: AddRow, then AddCell, then AddPara, then AddRun or AddRunList. Each of
 * these creates a node and attaches it to the parent passed in. Cell widths come from three width
 * helpers; the main-table and legend helpers are initialised with a section's PageSetup whenever
 * SetupSectionPage runs. Layout01 supplies the document, builder, config and options, and prepares
 * the first section.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.Words;
using Aspose.Words.Tables;
using PRIDALOR.ObroniaPrinting.AsmDevis.DocGen;
using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint
{
  //////////////////////////////////////////////////////////////////////////
  public abstract class LayoutFactory
  {
    /// <summary>
    /// Column context: picks the cell width in AddCell, the border tweaks in FormatCellBorders, the
    /// paragraph alignment in AddPara and the font size in FormatRun.
    /// </summary>
    public enum eColumnContext { eNotSet, eFullSize, eHeaderColL, eHeaderColRLabel, eHeaderColRData,
      eLabel, eDataText, eLabelAsmNo, 
      eDataEtappeNo, eDataEtappeStatusVer, eDataEtappeStatusUnv, eDataEtappeStatusInaktiv,
      eDataPosNum, eDataTmgKey, eDataDesc, eDataFormel, eDataMenge, eDataBetrag, eColLegend,
      eLegendeEtappeNo, eLegendeEtappeStatus, eLegendeEtappeDatum, eLegendeEtappeDesc};

    /// <summary>
    /// Element context: the part of the document a node belongs to; it picks which width helper and
    /// which font pair from the config apply.
    /// </summary>
    public enum eElemContext
    {
      eNotSet,
      eSecHeaderPartDOC, eSecHeaderPartSECMain, eSecHeaderPartSECEtapLegende,
      eSecFooter,
      eBodyMainTable, eBodyEtapLegendeTable
    };
    public enum eFormatContext { eNotSet, eDevisPosNum, eText };

    /// <summary>
    /// Set by the Layout01 constructor; every node created here is owned by this document.
    /// </summary>
    protected Document d_aDoc;
    protected DocumentBuilder d_aDocBld;

    /// <summary>
    /// Header width helper; its width methods take the PageSetup at each call, so Init does not
    /// touch it.
    /// </summary>
    private readonly HeaderDocPartTableCellWs d_hdTabCellWs = new HeaderDocPartTableCellWs();
    /// <summary>
    /// These two helpers are initialised through Init with the PageSetup of the section last set up
    /// by SetupSectionPage.
    /// </summary>
    private readonly MainTableCellWs d_mainTabCellWs = new MainTableCellWs();
    private readonly LegendeEtappenTableCellWs d_etapLegendTabCellWs = new LegendeEtappenTableCellWs();
    /// <summary>
    /// Defaults only; the Layout01 constructor replaces both with the caller's objects before any
    /// section is set up.
    /// </summary>
    protected InternalConfig d_config = new InternalConfig();
    protected UserPrintOptions d_opts = new UserPrintOptions();

    protected LayoutFactory()
    {
    }

    //////////////////////////////////////////////////////////////////////////
    protected void Init(PageSetup secPgSetup)
    {
      // Called only from SetupSectionPage, after that section's paper size and margins have been
      // applied.
      d_mainTabCellWs.Init(secPgSetup);
      d_etapLegendTabCellWs.Init(secPgSetup);
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual HeaderFooter GetNewHeaderFooter(HeaderFooterType hdftType) 
    {
      // Created for d_aDoc but not attached; the caller must add it to a section's HeadersFooters.
      HeaderFooter hf = new HeaderFooter(d_aDoc, hdftType);
      return hf;
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Table GetNewTable(eElemContext eCtx) {
      // Returns an empty table owned by d_aDoc and not yet attached; the caller inserts it and
      // fills it through AddRow.
      Table newTab = new Table(d_aDoc);

      return newTab;
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Paragraph GetNewParagraph(eElemContext eCtx)
    {
      // Only the paragraph break font is set here; footer and eNotSet contexts keep the document
      // defaults.
      Paragraph newPara = new Paragraph(d_aDoc);

      switch (eCtx)
      {
        case eElemContext.eSecHeaderPartDOC:
        case eElemContext.eSecHeaderPartSECMain:
        case eElemContext.eSecHeaderPartSECEtapLegende:
          newPara.ParagraphBreakFont.Name = d_config.d_HdFontName;
          newPara.ParagraphBreakFont.Size = d_config.d_HdFontSize;
          break;
        case eElemContext.eBodyMainTable:
        case eElemContext.eBodyEtapLegendeTable:
          newPara.ParagraphBreakFont.Name = d_config.d_BodyFontName;
          newPara.ParagraphBreakFont.Size = d_config.d_BodyFontSize;
          break;
      }//switch (eCtx)

      return newPara;
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Row AddRow(eElemContext eCtx, Table trgTab, PageSetup secPgSetup)
    {
      // Only rows of the main section header get a fixed height; all other rows keep the automatic
      // height.
      Row newRow = new Row(d_aDoc);
      switch (eCtx)
      {
        case eElemContext.eSecHeaderPartSECMain:
          newRow.RowFormat.HeightRule = HeightRule.Exactly;
          // Exact height in points, converted from the helper's millimetre value, so the rows stay
          // the same height whatever text they hold.
          newRow.RowFormat.Height = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SecHeaderRowHeightMM());
          break;
      }

      // Appended after the table's existing rows, so rows must be added in display order.
      trgTab.Rows.Add(newRow);
      return newRow;
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Cell AddCell(eElemContext eCtx, Row trgRow, eColumnContext eColCtx, PageSetup secPgSetup, bool applyDefaultBorders)
    {
      // The cell is already attached to trgRow; the width stays NaN when the element and column
      // combination matches no case below, for example any column in eSecFooter.
      Cell newCell = ATools.AddNewCell(d_aDoc, trgRow);
      double newCellWidth = Double.NaN;

      switch (eCtx)
      {
        case eElemContext.eSecHeaderPartDOC:
          switch (eColCtx)
          {
            // The three document-header columns are computed in points directly from the section's
            // page setup.
            case eColumnContext.eHeaderColL:
              newCellWidth = d_hdTabCellWs.ColHdDocLeftPNTS(secPgSetup);
              break;
            case eColumnContext.eHeaderColRLabel:
              newCellWidth = d_hdTabCellWs.ColHdDocRightLabelPNTS(secPgSetup);
              break;
            case eColumnContext.eHeaderColRData:
              newCellWidth = d_hdTabCellWs.ColHdDocRightDataPNTS(secPgSetup);
              break;
          }//switch (eColCtx)

          break;

        // Main section header and main body share the same widths, so header captions line up over
        // the body columns.
        case eElemContext.eSecHeaderPartSECMain:
        case eElemContext.eBodyMainTable:
          switch (eColCtx)
          {
            case eColumnContext.eFullSize:
              newCellWidth = d_mainTabCellWs.AllColsFullSize(secPgSetup);
              break;

            case eColumnContext.eLabel:
              // The label width depends on eCtx, so it may differ between the header and the body.
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.ColLabelMM(eCtx));
              break;

            case eColumnContext.eLabelAsmNo:
              // Fixed-width columns come from the helper in millimetres and are converted to
              // points; text, description and full-size widths are already in points.
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelNoMM());
              break;

            case eColumnContext.eDataText:
              newCellWidth = d_mainTabCellWs.ColDataTextPNTS(secPgSetup);
              break;
            case eColumnContext.eDataEtappeNo:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelEtappeNoMM());
              break;
            case eColumnContext.eDataEtappeStatusVer:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelEtappeStatusVerMM());
              break;
            case eColumnContext.eDataEtappeStatusUnv:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelEtappeStatusVerMM());
              break;
            case eColumnContext.eDataEtappeStatusInaktiv:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelEtappeStatusInaktivMM());
              break;

            case eColumnContext.eDataPosNum:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelPosNumMM());
              break;
            case eColumnContext.eDataTmgKey:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelPosTmgKeyMM());
              break;
            case eColumnContext.eDataDesc:
              newCellWidth = d_mainTabCellWs.SubColLabelDescPNTS(secPgSetup);
              break;
            case eColumnContext.eDataFormel:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelFormelMM());
              break;
            case eColumnContext.eDataMenge:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelMengeMM());
              break;
            case eColumnContext.eDataBetrag:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLabelBetragMM());
              break;
            // A legend row inside the main table spans the full table width.
            case eColumnContext.eColLegend:
              newCellWidth = d_mainTabCellWs.AllColsFullSize(secPgSetup);
              break;
          }//switch (eColCtx)
          break;

        // The legend table uses its own helper, both for its header row and for its body rows.
        case eElemContext.eSecHeaderPartSECEtapLegende:
        case eElemContext.eBodyEtapLegendeTable:
          switch (eColCtx)
          {
            case eColumnContext.eFullSize:
              newCellWidth = d_etapLegendTabCellWs.AllColsFullSizePNTS(secPgSetup);
              break;

            case eColumnContext.eLegendeEtappeNo:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_etapLegendTabCellWs.SubColNummerMM());
              break;

            case eColumnContext.eLegendeEtappeStatus:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_etapLegendTabCellWs.SubColStatusMM());
              break;

            case eColumnContext.eLegendeEtappeDatum:
              newCellWidth = ConvertUtil.MillimeterToPoint(d_etapLegendTabCellWs.SubColDatumMM());
              break;

            case eColumnContext.eLegendeEtappeDesc:
              newCellWidth = d_etapLegendTabCellWs.SubColDescPNTS(secPgSetup);
              break;
          }//switch (eColCtx)
          break;
      }//switch (eCtx)

      // If ATools.AddNewCell returns null, no formatting is applied and null is returned to the
      // caller.
      if (newCell != null)
      {
        newCell.CellFormat.Width = newCellWidth;
        // Top alignment keeps the first line of multi-line cells aligned across a row.
        newCell.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
        if (applyDefaultBorders)
        {
          // deflt: color: Black, lineWidth = 0.1 mm
          ATools.AddBorders(newCell, LineStyle.Single, 0.1, Color.Black);
        }

        // Removing the right border of the left header column leaves no line between it and the
        // right-hand columns.
        if (eCtx == eElemContext.eSecHeaderPartDOC)
        {
          if (eColCtx == eColumnContext.eHeaderColL)
            newCell.CellFormat.Borders.Right.ClearFormatting();
        }
      }

      return newCell;
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Cell AddCell(eElemContext eCtx, Row trgRow, eColumnContext eColCtx, PageSetup secPgSetup, LineStyle lnStyle, double lineWidthMM, Color col)
    {
      // Default borders are turned off so that only the caller's style, width and colour are
      // applied.
      Cell newCell = AddCell(eCtx, trgRow, eColCtx, secPgSetup, false);

      FormatCellBorders(newCell, eCtx, eColCtx, lnStyle, lineWidthMM, col);
      return newCell;
    }

    //////////////////////////////////////////////////////////////////////////
    private void FormatCellBorders(Cell theCell, eElemContext eCtx, eColumnContext eColCtx, LineStyle lnStyle, double lineWidthMM, Color col)
    {
      // All sides get the given style first; the steps below only adjust single sides afterwards.
      ATools.AddBorders(theCell, lnStyle, lineWidthMM, col);

        // je nach <eColCtx> dann Extra-Änderungen
        if (eColCtx == eColumnContext.eDataPosNum)
        {
          // Position-number cells get a right border half as wide: 0.2 mm becomes 0.1 mm,
          // converted to points.
          BorderCollection borders = theCell.CellFormat.Borders;
          borders.Right.LineWidth = ConvertUtil.MillimeterToPoint(lineWidthMM / 2);
        }

      if (eColCtx == eColumnContext.eLabel || eColCtx == eColumnContext.eDataTmgKey)
      {
        BorderCollection borders = theCell.CellFormat.Borders;
        // Label and TMG-key columns get a doubled right border, for example 0.2 mm becomes 0.4 mm,
        // to set off column groups.
        borders.Right.LineWidth = ConvertUtil.MillimeterToPoint(lineWidthMM  * 2);
      }

      // In the document header the inner vertical borders are cleared: the left column loses its
      // right side, the label column loses both sides, and the data column loses its left side.
      // Only the outer frame remains.
      if (eCtx == eElemContext.eSecHeaderPartDOC)
      {
        if (eColCtx == eColumnContext.eHeaderColL)
          theCell.CellFormat.Borders.Right.ClearFormatting();

        if (eColCtx == eColumnContext.eHeaderColRLabel)
        {
          theCell.CellFormat.Borders.Left.ClearFormatting();
          theCell.CellFormat.Borders.Right.ClearFormatting();
        }

        if (eColCtx == eColumnContext.eHeaderColRData)
          theCell.CellFormat.Borders.Left.ClearFormatting();
      }

      if (eCtx == eElemContext.eSecHeaderPartSECMain)
      {
        // Narrow columns in the main section header rotate their caption downward, so text longer
        // than the column width still fits.
        if (eColCtx == eColumnContext.eLabelAsmNo)
        {
          theCell.CellFormat.Orientation = TextOrientation.Downward;
        }

        if (eColCtx == eColumnContext.eDataEtappeNo ||
            eColCtx == eColumnContext.eDataEtappeStatusVer ||
            eColCtx == eColumnContext.eDataEtappeStatusUnv ||
            eColCtx == eColumnContext.eDataEtappeStatusInaktiv)
        {
          theCell.CellFormat.Orientation = TextOrientation.Downward;
        }
      }

    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Paragraph AddPara(eElemContext eCtx, Cell trgCell, eColumnContext eColCtx, eFormatContext eFmtCtx)
    {
      // GetNewParagraph sets the break font for the context; the paragraph is attached before
      // alignment and tab stops are set.
      Paragraph newPara = GetNewParagraph(eCtx);
      trgCell.ChildNodes.Add(newPara);

      switch (eCtx)
      {
        case eElemContext.eSecHeaderPartDOC:
          switch (eColCtx)
          {
            // The left header column keeps the default paragraph alignment.
            case eColumnContext.eHeaderColL:
              break;
            case eColumnContext.eHeaderColRLabel:
              newPara.ParagraphFormat.Alignment = ParagraphAlignment.Left;
              break;
            case eColumnContext.eHeaderColRData:
              newPara.ParagraphFormat.Alignment = ParagraphAlignment.Left;
              break;
          }//switch (eColCtx)
          break;

        case eElemContext.eSecHeaderPartSECMain:
          switch (eColCtx)
          {
            // Amount captions are right-aligned, matching the right-aligned values in the body
            // below.
            case eColumnContext.eDataMenge:
            case eColumnContext.eDataBetrag:
              newPara.ParagraphFormat.Alignment = ParagraphAlignment.Right;
              break;
          }//switch (eColCtx)
          break;

        case eElemContext.eBodyMainTable:
          switch (eColCtx)
          {
            // column <label> represents position nr.
            // column <DataText> represents asm text
            case eColumnContext.eLabel:
            case eColumnContext.eDataText:
            case eColumnContext.eLabelAsmNo:
            case eColumnContext.eDataEtappeNo:
              break;
            case eColumnContext.eDataEtappeStatusVer:
            case eColumnContext.eDataEtappeStatusUnv:
            case eColumnContext.eDataEtappeStatusInaktiv:
              // Status columns are centred in the body rows.
              newPara.ParagraphFormat.Alignment = ParagraphAlignment.Center;
              break;

            case eColumnContext.eDataPosNum:
              // A left tab stop is placed at a context-dependent offset, so text after a tab
              // character in the position number starts at that point.
              double pnLeftTabStopNoMM = ConvertUtil.MillimeterToPoint(d_mainTabCellWs.SubColLablePosNumLeftTabStop01MM(eCtx));
              newPara.ParagraphFormat.TabStops.Add(new TabStop(pnLeftTabStopNoMM, TabAlignment.Left, TabLeader.None));
              break;

              case eColumnContext.eDataMenge:
            case eColumnContext.eDataBetrag:
              newPara.ParagraphFormat.Alignment = ParagraphAlignment.Right;
              break;
          }//switch (eColCtx)
          break;
        // Paragraphs in the legend table body get no extra formatting.
        case eElemContext.eBodyEtapLegendeTable:
          break;
      }//switch (eCtx)

      return newPara;
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Run AddRun(string sRawText, eElemContext eCtx, Paragraph trgPara, eColumnContext eColCtx, eFormatContext eFmtCtx)
    {
      // The run is formatted before it is attached and is appended after any runs already in the
      // paragraph.
      Run newRun = new Run(d_aDoc, sRawText);
      FormatRun(newRun, eCtx, eColCtx, eFmtCtx);

      trgPara.ChildNodes.Add(newRun);
      return newRun;
    }

    /// <summary>
    /// A null text adds nothing and returns null; an empty text is skipped only when
    /// ignoreEmptyString is set. Both cases leave the paragraph unchanged.
    /// </summary>
    public Run AddRun(String sT, eElemContext eCtx, Paragraph trgPara, eColumnContext eColCtx, eFormatContext eFmtCtx, bool ignoreEmptyString, bool applyEmptyCellHeightWorkaround)
    {
      Run r = null;

      if (sT != null)
      {
        if (!(sT == String.Empty && ignoreEmptyString))
        {
          r = AddRun(sT, eCtx, trgPara, eColCtx, eFmtCtx);

          // Whitespace-only text such as two spaces counts as empty after Trim; with the
          // workaround flag set, the paragraph line spacing shrinks to the small body size, so the
          // row keeps a visible but lower line.
          bool b = (sT.Trim() == String.Empty && InternalConfig.ApplyWorkaroundEmptyCellHeight);
          if (b)
          {
            // new line mit kleinerer fontsize im Paragraph, damit space beibehalten werden kann, aber die line erkennbar ist
            trgPara.ParagraphFormat.LineSpacing = InternalConfig.BodyTextFontSizeSmall;
          }
        }
      }
      return r;
    }

    //////////////////////////////////////////////////////////////////////////
    public List<Run> AddRunList(List<string> sTList, eElemContext eCtx, Paragraph trgPara, eColumnContext eColCtx, eFormatContext eFmtCtx, bool ignoreEmptyStrings, bool insertNLs)
    {
      // Returns the text runs and newline runs in the order they were added.
      List<Run> rL = new List<Run>();

      if (sTList != null)
      {
        bool bInsert;
        Run ergR;

        foreach (string str in sTList)
        {
          // Null entries are always skipped; empty entries are skipped only with
          // ignoreEmptyStrings.
          if (str != null)
          {
            bInsert = true;
            if (ignoreEmptyStrings && str == String.Empty)
              bInsert = false;

            if (bInsert)
            {
              // every but the first time: applay newLine
              if (trgPara.Runs.Count >= 1)
              {
                if (insertNLs)
                {
                  ergR = AddNewLine(trgPara, eCtx, eColCtx, eFmtCtx);
                  rL.Add(ergR);
                }
              }

              ergR = AddRun(str, eCtx, trgPara, eColCtx, eFmtCtx);
              rL.Add(ergR);
            }
          }
        }
      }
      return rL;
    }

    //////////////////////////////////////////////////////////////////////////
    public virtual Run AddNewLine(Paragraph trgPara, eElemContext eCtx, eColumnContext eColCtx, eFormatContext eFmtCtx)
    {
      // The newline run gets the same font as the text, so the line height of the break matches
      // the text.
      Run newNLRun = ATools.AddRunNewLineChar(d_aDoc, trgPara);
      FormatRun(newNLRun, eCtx, eColCtx, eFmtCtx);
      return newNLRun;
    }

    //////////////////////////////////////////////////////////////////////////
    // stays the same for all instance types
    private void FormatRun(Run r1, eElemContext eCtx, eColumnContext eColCtx, eFormatContext eFmtCtx)
    {
      // The font depends on eCtx; the column context matters only in the two header contexts, and
      // eNotSet leaves the run's font untouched. The method is private and not virtual, so
      // subclasses cannot change it.
      double fontSz;

      switch (eCtx)
      {
        case eElemContext.eSecHeaderPartDOC:
        case eElemContext.eSecHeaderPartSECMain:
          // Narrow data columns in the header use the small header size and the legend column uses
          // the small body size; every other column, such as eHeaderColL or eLabel, gets the full
          // header size.
          if (eColCtx == eColumnContext.eLabelAsmNo || 
              eColCtx == eColumnContext.eDataEtappeNo || 
              eColCtx == eColumnContext.eDataEtappeStatusVer || 
              eColCtx == eColumnContext.eDataEtappeStatusUnv || 
              eColCtx == eColumnContext.eDataEtappeStatusInaktiv || 
              eColCtx == eColumnContext.eDataPosNum || eColCtx == eColumnContext.eDataTmgKey || 
              eColCtx == eColumnContext.eDataDesc || eColCtx == eColumnContext.eDataFormel ||
              eColCtx == eColumnContext.eDataMenge || eColCtx == eColumnContext.eDataBetrag || eColCtx == eColumnContext.eColLegend)
          {
            r1.Font.Name = d_config.d_HdFontName;
            if (eColCtx == eColumnContext.eColLegend)
              fontSz = InternalConfig.BodyTextFontSizeSmall;
            else
              fontSz = InternalConfig.HeaderTextFontSizeSmall;

            r1.Font.Size = fontSz;
          }
          else
          {
            r1.Font.Name = d_config.d_HdFontName;
            r1.Font.Size = d_config.d_HdFontSize;
          }
          break;
        case eElemContext.eSecHeaderPartSECEtapLegende:
          r1.Font.Name = d_config.d_HdFontName;
          r1.Font.Size = InternalConfig.HeaderTextFontSizeSmall;
          break;
        case eElemContext.eSecFooter:
          r1.Font.Name = d_config.d_FtFontName;
          r1.Font.Size = d_config.d_FtFontSize;
          break;
        case eElemContext.eBodyMainTable:
          r1.Font.Name = d_config.d_BodyFontName;
          r1.Font.Size = d_config.d_BodyFontSize;
          break;
        case eElemContext.eBodyEtapLegendeTable:
          r1.Font.Name = d_config.d_BodyFontName;
          r1.Font.Size = d_config.d_BodyFontSize;
          break;
      }//switch (eCtx)
    }

    //////////////////////////////////////////////////////////////////////////
    protected Section AddFirstSection(PaperSize aPapSize, Orientation aPapOrient)
    {
      // Acts only when the document has exactly one section, as a fresh Document does; otherwise
      // it returns null, and neither the page setup nor Init runs.
      Section fSec = null;

      if (d_aDoc.Sections.Count == 1)
      {
        fSec = d_aDoc.Sections[0];
        SetupSectionPage(fSec, aPapSize, aPapOrient);
      }

      return fSec;
    }

    //////////////////////////////////////////////////////////////////////////
    private void SetupSectionPage(Section sec, PaperSize aPapSize, Orientation aPapOrient)
    {
      // Margins come from the user options in millimetres; paper size and orientation come from
      // the arguments.
      ATools.SetupSectionPage(sec, aPapSize, aPapOrient, d_opts.d_margLmm, d_opts.d_margTmm, d_opts.d_margRmm, d_opts.d_margBmm);

      // Init runs after the page setup so the width helpers see this section's paper size and
      // margins.
      Init(sec.PageSetup);
    }

    //////////////////////////////////////////////////////////////////////////
    public Section AddNextSection()
    {
      // The new section goes after all existing ones and uses the config's paper size and
      // orientation.
      Section nxtSec = new Section(d_aDoc);
      d_aDoc.Sections.Add(nxtSec);

      SetupSectionPage(nxtSec, d_config.d_papSize, d_config.d_papOrient);

      // add Body-Element to section => if not, military error @ d_aDoc.Save
      Body nxtSecBody = new Body(d_aDoc);
      nxtSec.AppendChild(nxtSecBody);
      return nxtSec;
    }

    //////////////////////////////////////////////////////////////////////////
    public Paragraph GetDistanceHolderEmptyParagraph(double distMM, bool pageBreak)
    {
      // The paragraph is owned by d_aDoc but not attached; the caller places it.
      Paragraph rPara = new Paragraph(d_aDoc);
      FormatAsDistanceHolderEmptyParagraph(ref rPara, distMM, pageBreak);
      return rPara;
    }

    //////////////////////////////////////////////////////////////////////////
    public void FormatAsDistanceHolderEmptyParagraph(ref Paragraph pE, double distMM, bool pageBreak)
    {
      // distanceHolderparagraph: just the distance and empty, no singleWord !!!!!!
      pE.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
      // Exact spacing makes the empty line exactly distMM high, for example 5 mm gives about 14.17
      // pt.
      pE.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(distMM);

      if (pageBreak)
      {
        // With pageBreak set, the spacer starts a new page, so any gap it adds is at the top of
        // that page.
        pE.ParagraphFormat.PageBreakBefore = true;
      }

      // okay, be safe, add the run fix
      AddRun(pE, "");
    }

    /// <summary>
    /// Unlike the formatted overload, this run gets no FormatRun call and keeps the paragraph's
    /// default font.
    /// </summary>
    public Run AddRun(Paragraph trgPara, string sRawText)
    {
      Run newRun = new Run(d_aDoc, sRawText);
      trgPara.ChildNodes.Add(newRun);
      return newRun;
    }

    #region print separate text entries

    //////////////////////////////////////////////////////////////////////////
    public void PrintThePrintDateToCell(int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos, Color textCol)
    {
      // Writes the print date from the user options, in the header font, into a cell addressed by
      // section, header/footer type, table, row, cell and position in the cell, using the shared
      // document builder.
      ATools.PrintThePrintDateToCell(
        d_aDoc, d_aDocBld, 
        secIdx, hdftType, 
        tabIdx, rowIdx, cellIdx, cellPos, 
        textCol,
        d_opts.d_thePrintDate, d_config.d_HdFontName, d_config.d_HdFontSize
      );
    }

    //////////////////////////////////////////////////////////////////////////
    public void PrintThePagesInfoToCell(int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos, Color textCol)
    {
      // Receives the page-count field from ATools; it is not used after the call.
      Aspose.Words.Fields.Field totPgF;

      // Page count kind eAuto, with -1 passed as the explicit value.
      ATools.PrintThePagesInfoToCell(
        d_aDoc, d_aDocBld, 
        secIdx, hdftType, 
        tabIdx, rowIdx, cellIdx, cellPos, 
        textCol,
        ATools.NumPagesKind.eAuto, -1,
        out totPgF
      );
    }

    #endregion

    #region zusammenfassung layoutabhängiger Lesezugriff auf outLayout-Variablen

    /// <summary>
    /// Static, so they are shared by all layout instances; assigning them changes the value for
    /// every caller.
    /// </summary>
    public static int CellPosStart = 0;
    public static int CellPosEnd = -1; //// letzte Zeichenposition
    #endregion
  }//public class LayoutFactory

  //////////////////////////////////////////////////////////////////////////
  public class Layout01 : LayoutFactory
  {
    /// <summary>
    /// The fields must be set before AddFirstSection, which uses d_aDoc, the config paper settings
    /// and the margins from d_opts.
    /// </summary>
    public Layout01(Document aDoc, DocumentBuilder aDocBld,  InternalConfig config, UserPrintOptions pOpts)
      : base()
    {
      d_aDoc = aDoc;
      d_aDocBld = aDocBld;

      d_config = config;
      d_opts = pOpts;

      // Sets up the single default section and runs Init, so AddCell widths are available as soon
      // as construction ends.
      AddFirstSection(d_config.d_papSize, d_config.d_papOrient);
    }
  }//public Layout01
}//namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint
