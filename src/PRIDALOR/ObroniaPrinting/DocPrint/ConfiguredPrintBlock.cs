/*
 * Turns the quantities, prices, amounts and condition values of a Devis into Aspose.Words print
 * specs, tab stops and fonts for table cells. InitializeFrom copies fonts, colours, omit-line
 * counts and table-of-contents outline levels from the internal config and the user print options
 * into public fields. The value getters and formatting helpers read these fields later, so
 * InitializeFrom must run first. The getters pick which figure of an ITeilmenge, IKondition or
 * NPKDevis to show, based on the print context and the document capabilities. The *ToPrintNumSpec
 * methods wrap those figures in PrintNumberSpec objects, and BuildSumString turns a spec into tab
 * stops on a paragraph plus the text that lines the number up in its cell.
 */
using System;
using System.Collections.Generic;

using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.D5Constants;
using static PRIDALOR.LIB.DartusToolBox02;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.DocGen;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

using System.Drawing;


namespace PRIDALOR.ObroniaPrinting.DocPrint
{
  /// <summary>
  /// Abstract base for print blocks. Each public d_ field is shared state that InitializeFrom fills
  /// and that the number-building and font methods below read, so a derived block must be
  /// initialized before any of them is used.
  /// </summary>
  public abstract class ConfiguredPrintBlock
  {

    /// <summary>
    /// Reports whether a print context is a total row, so that MengeToPrintNumSpec_IfA18 uses the
    /// total formatting of the converter instead of the per-Mengenart formatting. Data entry lines,
    /// the geplant group total, the detail-of-total contexts, eAbschnittSubTotal, conditions and
    /// legends all return false.
    /// </summary>
    public  static bool  IsSomeTotalContext( PrintContext ePrintCtx)
    {
      bool b =   (   (ePrintCtx==PrintContext.eASMZDataEtpGroupTotalBisher)
                  || (ePrintCtx==PrintContext.eASMZDataEtpGroupTotalNeu)
                  || (ePrintCtx==PrintContext.eMEGLDataTotalLine)
                  || (ePrintCtx==PrintContext.eAbschnittTotal)
                  || (ePrintCtx==PrintContext.eKapitelTotal)
                  || (ePrintCtx==PrintContext.eKapitelSubTotal)
                  || (ePrintCtx==PrintContext.eDokumentTotal)
                  || (ePrintCtx==PrintContext.eKapitelSubTotal)
                 );

      return b;
    }// end of IsSomeTotalContext(ctx)



    /// <summary>
    /// Font name from the internal config. AddLineBreakRuns only applies it to the inserted line
    /// breaks when it is non-empty; otherwise the runs keep the paragraph's font.
    /// </summary>
    public string d_sFontName = "";

    /// <summary>
    /// Header and footer colours start at these defaults. InitializeFrom overwrites each footer
    /// colour with the matching header colour only when the config asks for it, so otherwise the
    /// footer keeps the default shown here.
    /// </summary>
    public Color d_headerBackgroundColor = Color.LightGray;
    public Color d_footerBackgroundColor = Color.LightGray;

    public Color d_headerTextColor       = Color.Black;
    public Color d_footerTextColor       = Color.Black;

    public Color d_headerFrameColor      = Color.Gray;
    public Color d_footerFrameColor      = Color.Gray;

    /// <summary>
    /// Print time stamp taken from the user options. It stays at DateTime.MinValue until
    /// InitializeFrom runs.
    /// </summary>
    public DateTime d_printDateTime = DateTime.MinValue;
    /// <summary>
    /// Copied from config.d_writeKondBruttoEntry; the next flag is filled from
    /// config.d_writeTotalvRGLine, despite the different name.
    /// </summary>
    public bool d_writeKondBruttoEntry   = true;
    public bool d_writeKondvRGEntry      = true;

    public bool  d_prependMarkers = true;

    /// <summary>
    /// Colour given to omit symbols by ApplyFontNameAndSize when it is called with isOmitSym set to
    /// true.
    /// </summary>
    public Color d_omitSymColor = Color.Black;

    public string d_sAusmassFormelLineBreak = "";


    /// <summary>
    /// Outline levels for elements that go into the table of contents. Each one keeps BodyText,
    /// which puts the paragraph in no outline, unless its matching d_...ToTOC flag is true after
    /// InitializeFrom.
    /// </summary>
    public OutlineLevel d_chapterToTOCLevel = OutlineLevel.BodyText;
    public OutlineLevel d_totalToTOCLevel = OutlineLevel.BodyText;
    public OutlineLevel d_kondsToTOCLevel = OutlineLevel.BodyText;
    public OutlineLevel d_entryBruttoNettoToTOCLevel = OutlineLevel.BodyText;
    public OutlineLevel d_legendsToTOCLevel = OutlineLevel.BodyText;


    /// <summary>
    /// Document type and capabilities. Nearly every value and formatting method dereferences it, so
    /// it has to be set by InitializeFrom before those methods are called.
    /// </summary>
    public PrintDokTypeInfo d_thePrintDokTypeInfo;
    public PrintContentType               d_theContentTypeToPrint;

    /// <summary>
    /// Font size chosen by the user options for the config. ApplyFontNameAndSize and
    /// BuildOmittableGenTextString use it, while BuildSumString and the ASMZ and POSDAT helpers use
    /// a fixed 8 pt instead.
    /// </summary>
    public double d_fontSize;

    public  DocHeaderFrameKindE    d_headerFrameKind;

    /// <summary>
    /// Width of the page print area in points, taken from the factory that creates the block.
    /// </summary>
    public double d_printAreaWPnts;

    /// <summary>
    /// Number of empty lines inserted before an omit placeholder: the Kond value for the three
    /// eKondition contexts, the Other value for every other context.
    /// </summary>
    public int    d_omitNumFreeLinesKond;
    public int    d_omitNumFreeLinesOther;

    /// <summary>
    /// Each ...ToTOC flag records whether the user's table-of-contents options contain an outline
    /// level for that element. The Level fields are read only when the flag is true.
    /// </summary>
    public  bool  d_chapterToTOC;

    public  bool  d_totalToTOC;

    public  bool  d_kondsToTOC;

    public  bool  d_entryBruttoNettoToTOC;

    public  bool  d_legendsToTOC;
    
    public  bool  d_katalogAbsToTOC; 
    public  OutlineLevel d_katalogAbsToTOCLevel = OutlineLevel.BodyText;
    
    public  bool  d_katalogUnterAbsToTOC;
    public  OutlineLevel d_katalogUnterAbsToTOCLevel = OutlineLevel.BodyText;

    public  bool  d_katalogHauptPosToTOC;
    public  OutlineLevel d_katalogHauptPosToTOCLevel = OutlineLevel.BodyText;



    /// <summary>
    /// Identifies which kind of row is being printed. The value getters use it to choose between
    /// the planned, billed and unbilled figures, the font helpers use it to vary styling, and the
    /// tab-stop code uses it to detect condition rows.
    /// </summary>
    public enum PrintContext  { 
                                eNotSet, 
                                eMEGLDataEntryLine,
                                eMEGLDataTotalLine,
                                eMEGLTotalAsDetailOfTotal,
                                // MEGL: Betragsverteilung (Kalkulation) wird nur beim Devis  HeaderRecord zurückgegeben

                                eASMZDataSoll,             // ASMZ
                                eASMZDataEtpGroupHeader,
                                eASMZDataEntryLine,
                                eASMZDataEtpGroupTotalGeplant,
                                eASMZDataEtpGroupTotalBisher,
                                eASMZDataEtpGroupTotalNeu,
                                eASMZTotalAnyDetailOfTotal,

                                eASMZTotalSollAsDetailOfTotal,
                                eASMZTotalGeplantAsDetailOfTotal,
                                eASMZTotalBisherAsDetailOfTotal,
                                eASMZTotalNeuAsDetailOfTotal,

                                eAbschnittTotal,                     // BTRGV 
                                eKapitelTotal,                       // BTRGV
                                eAbschnittSubTotal,                  // BTRGV
                                eDokumentTotal,                      // BTRGV
                                eKapitelSubTotal,                    // BTRGV

                                eLegende,

                                eKonditionBrutto,
                                eKonditionRegular,
                                eKonditionNetto,

                                eEtappen,


                                ePOSDATALine,  // POSDAT
                                ePRDDETAILLine // POSDAT
                              };


    /// <summary>
    /// Kind of content in a cell. ApplayFontNameAndSizePOSDAT and ApplyFontNameAndSizeASMZ read it
    /// to adjust styling within a row context.
    /// </summary>
    public enum CellContext
                              { 
                                eNotSet, 
                                eText,
                                eNumAny,
                                eNumMenge,
                                eNumPreis,
                                eNumBetrag,

                                ePosDateienSingleImage,
                                ePosDateienMultiImage,
                                ePosDateienFileName,

                                ePrdDetailAddress,
                                ePrdDetailTextbaustein,
                                ePrdDetailSingleImage,
                                ePrdDetailMultiImage,
                                ePrdDetailFileName,
                                ePrdDetailFileNameAndTypeFile,
                                ePrdDetailFileNameAndTypeType,
                                ePrdDetailOderGlwProd
                              };


    /// <summary>
    /// Selects which ITeilmenge or IKondition figure the private GetDecimalValue and GetCondValue
    /// helpers return.
    /// </summary>
    private enum ePrintDecimalValueT { eMenge, ePreisKV, eBetrag };
    private enum ePrintConditionDecValueT { eAmount, eNet, eGross };


    /// <summary>
    /// Fills the shared fields from the internal config and the user print options. Colours are
    /// rebuilt from their alpha, red, green and blue components, and footer colours follow the
    /// header colours only when the config flag is true. Each table-of-contents outline level is
    /// asked for only after HasOutlineLevel has confirmed that the element is in the options, so
    /// elements that are absent keep BodyText.
    /// </summary>
    public virtual void InitializeFrom( PosPrintBlockFactory itsFact, 
                                        GenDocPrintInternalConfig config,
                                        GenDocUserPrintOptions pOpts )
    {
      d_thePrintDokTypeInfo = pOpts.ItsDokTypeInfo;
      d_theContentTypeToPrint = pOpts.d_contentType;

      d_sFontName = config.d_FontName;
      // The font size depends on both the options and the config, so it is resolved through the
      // options object rather than copied directly.
      d_fontSize = pOpts.GetSelectedFontSize( config );

      d_printDateTime = pOpts.d_printDateTime;

      d_headerBackgroundColor = Color.FromArgb( pOpts.d_headerBkgColor.A,
                                                pOpts.d_headerBkgColor.R, 
                                                pOpts.d_headerBkgColor.G, 
                                                pOpts.d_headerBkgColor.B 
                                              );
      // When this flag is false the footer background keeps its current value, which is LightGray
      // unless it was set before.
      if (config.d_footerBackColorSameAsHeader == true)
        this.d_footerBackgroundColor = d_headerBackgroundColor;


      d_headerTextColor = Color.FromArgb( pOpts.d_headerTxtColor.A,
                                          pOpts.d_headerTxtColor.R, 
                                          pOpts.d_headerTxtColor.G, 
                                          pOpts.d_headerTxtColor.B 
                                        );
      if (config.d_footerTextColorSameAsHeader == true)
        this.d_footerTextColor = d_headerTextColor;


      d_headerFrameColor = Color.FromArgb( pOpts.d_headerFrmColor.A,
                                          pOpts.d_headerFrmColor.R, 
                                          pOpts.d_headerFrmColor.G, 
                                          pOpts.d_headerFrmColor.B 
                                        );
      if (config.d_footerFrameColorSameAsHeader == true)
        this.d_footerFrameColor = d_headerFrameColor;

      this.d_headerFrameKind = pOpts.d_headerFrameKind;

      this.d_writeKondBruttoEntry = config.d_writeKondBruttoEntry;
      this.d_writeKondvRGEntry    = config.d_writeTotalvRGLine;
      
      // The print area width comes from the factory, not from the config or the options.
      this.d_printAreaWPnts     = itsFact.d_pagePrintAreaWPnts;

      this.d_prependMarkers     = config.d_prependMarkers;


      this.d_omitNumFreeLinesKond   = pOpts.d_omitNumFreeLinesKond;
      this.d_omitNumFreeLinesOther  = pOpts.d_omitNumFreeLinesOther;

      this.d_omitSymColor = pOpts.d_omitSymColor;
      this.d_sAusmassFormelLineBreak = config.d_sAusmassFormelLineBreak;

      // Reads the TOC membership flags first; the following block fetches a level only for the
      // elements whose flag is set.
      d_chapterToTOC = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eDevisChapter );
      d_totalToTOC   = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eTotalSummary );
      d_kondsToTOC   = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eKondsSummary );
      d_entryBruttoNettoToTOC   = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eTotalBruttoNetto );
      d_legendsToTOC = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eLegends );
      d_katalogAbsToTOC = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eKatAbschnitt );
      d_katalogUnterAbsToTOC = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eKatUnterAbschnitt );
      d_katalogHauptPosToTOC = pOpts.d_tocOpts.HasOutlineLevel( DocElement2TOC.eKatHauptposition );

      if (d_chapterToTOC == true)
         d_chapterToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eDevisChapter );
      if (d_totalToTOC == true)
         d_totalToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eTotalSummary );
      if (d_kondsToTOC == true)
         d_kondsToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eKondsSummary );
      if (d_entryBruttoNettoToTOC == true)
         d_entryBruttoNettoToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eTotalBruttoNetto );
      if (d_legendsToTOC == true)
         d_legendsToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eLegends );
      if (d_katalogAbsToTOC == true)
         d_katalogAbsToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eKatAbschnitt );
      if (d_katalogUnterAbsToTOC == true)
         d_katalogUnterAbsToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eKatUnterAbschnitt );
      if (d_katalogHauptPosToTOC == true)
         d_katalogHauptPosToTOCLevel = pOpts.d_tocOpts.GetOutlineLevelOf( DocElement2TOC.eKatHauptposition );


    }// end of InitializeFrom(...)



    
    /// <summary>
    /// Joins the text lines of a position text into one string and skips every line equal to the
    /// CRB underline text. Joins follow three rules. A trailing "-" is dropped when the next line
    /// starts with a lower-case letter, so "Beton-" and "platte" give "Betonplatte". If the next
    /// line starts with an upper-case letter, a digit or is empty, a space is added instead, so
    /// "Beton-" and "Platte" give "Beton- Platte". Otherwise a single space separates the lines
    /// unless one is already there. No lines gives "".
    /// </summary>
    public static  string  GetAsOneCRBLine( IPositionstext iPosText )
    {
      string  sText = "";

      for (int ix=0;ix<iPosText.CountTextzeilen;ix++)
      {
        string tzText = iPosText.GetTextzeile(ix).ToString();

        // The underline line only separates text visually, so it is left out of the joined text.
        if( tzText.CompareTo(PosPrintBlock.d_crbUnderline30Text) != 0 )
        {
          if( sText.Length > 0 )
          {
            // An empty line yields an empty first character. Its upper-case form is equal to it,
            // so the line counts as upper-cased and a space is added rather than a hyphen removed.
            string firstChar = (tzText.Length > 0) ? tzText.Substring( 0, 1 ) : "";
            string firstCharUpperCased = firstChar.ToUpper();
            bool   isFirstCharUpperCased = (firstChar == firstCharUpperCased) ? true : false;
            
            if( sText.EndsWith( "-" ) && !isFirstCharUpperCased )
            {
              sText = sText.Remove( sText.Length - 1, 1 );
            }
            else if( !sText.EndsWith( " " ) )
            {
              sText = sText + " ";
            }
          }

          sText = sText + tzText;

        }// first, ignore possible  "____'30'" line
      }// end of for(ix)

      return  sText;
    }// end of GetAsOneCRBLine(...)


    /// <summary>
    /// Quantity to print for the row. It can be null when the chosen ITeilmenge figure is null;
    /// MengeToPrintNumSpec_IfA18 handles that case.
    /// </summary>
    public  Decimal?  GetDecimalMenge( PrintContext eCtx, ITeilmenge iTmg )
    {
      System.Nullable<decimal>  decValue = GetDecimalValue( eCtx, ePrintDecimalValueT.eMenge, iTmg );
      return  decValue;
    }// end of GetDecimalMenge(...)


    /// <summary>
    /// Returns the price only when all parts of the Teilmenge share one price; otherwise it returns
    /// null, so no single price is printed.
    /// </summary>
    public  Decimal?  GetUniformDecimalPreisIf( PrintContext eCtx, ITeilmenge iTmg )
    {
      if (iTmg.IsUniformPreisKV==true)
      {
        System.Nullable<decimal>  decValue = GetDecimalValue( eCtx, ePrintDecimalValueT.ePreisKV, iTmg );
        return  decValue;
      }// else we return null


      return  null;
    }// end of GetUniformDecimalPreisIf(...)


    /// <summary>
    /// Amount to print for the row. Unlike the quantity, the amount must exist, and a null from
    /// GetDecimalValue raises ArgumentOutOfRangeException.
    /// </summary>
    public  Decimal  GetDecimalBetrag( PrintContext eCtx, ITeilmenge iTmg )
    {
      System.Nullable<decimal>  decValue = GetDecimalValue( eCtx, ePrintDecimalValueT.eBetrag, iTmg );

      if (decValue.HasValue == false)
      {
        string sErr = string.Format( "Unerwartet: ConfiguredPrintBlock::GetDecimalBetrag() Methode hat 'null' zurückgegeben!");
        throw new ArgumentOutOfRangeException(sErr);
      }

      return  decValue.Value;
    }// end of GetDecimalBetrag(...)
    

    /// <summary>
    /// Chooses the figure to print from the context and the document capabilities. The result
    /// starts at 0, so any combination without a matching case, such as ePreisKV in an ASMZ group
    /// context, returns 0 rather than null.
    /// </summary>
    private  Decimal?  GetDecimalValue( PrintContext eCtx, ePrintDecimalValueT eValueT, ITeilmenge iTmg )
    {
      System.Nullable<decimal>  decimalValue = 0.0M;
      bool  bAssertThrow = false;

      // Documents without measurements take the plain figures. The MEGL total line uses
      // MengenTotal and every other context uses Menge, while price and amount are the same in
      // both.
      if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintAusmasse == false)
      {
        switch( eCtx )
        {
          case PrintContext.eMEGLDataTotalLine:
          {
            switch( eValueT )
            {
              case ePrintDecimalValueT.eMenge: decimalValue = iTmg.MengenTotal; break;
              case ePrintDecimalValueT.ePreisKV: decimalValue = iTmg.PreisKV; break;
              case ePrintDecimalValueT.eBetrag: decimalValue = iTmg.Betrag; break;
            }
          }
          break;

          default:
          {
            switch( eValueT )
            {
              case ePrintDecimalValueT.eMenge: decimalValue = iTmg.Menge; break;
              case ePrintDecimalValueT.ePreisKV: decimalValue = iTmg.PreisKV; break;
              case ePrintDecimalValueT.eBetrag: decimalValue = iTmg.Betrag; break;
            }
          }
          break;
        }// end of switch( eCtx )

        return  decimalValue;
      }// else Ausmass valid


      // For documents with measurements, MEGL and BTRGV rows pick the figure set in capability
      // order: planned (totals) first, then billed to date (Rechnung), then unbilled.
      switch( eCtx )
      {
        case PrintContext.eMEGLDataEntryLine:
        case PrintContext.eMEGLDataTotalLine:
        case PrintContext.eMEGLTotalAsDetailOfTotal:
        case PrintContext.eAbschnittTotal:
        case PrintContext.eKapitelTotal:
        case PrintContext.eAbschnittSubTotal:
        case PrintContext.eDokumentTotal:
        case PrintContext.eKapitelSubTotal:
        {
          // BTRGV stops at 'Bisher verrechnet', unless user requests 'Neu' too!
          if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintEtpGeplant)
          {
            switch( eValueT )
            {
              case ePrintDecimalValueT.eMenge: decimalValue = iTmg.MengenTotal; break;
              case ePrintDecimalValueT.ePreisKV: decimalValue = iTmg.PreisKV; break;
              case ePrintDecimalValueT.eBetrag: decimalValue = iTmg.Betrag; break;
            }
          }
          else if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintEtpBisher)
          {
            switch( eValueT )
            {
              case ePrintDecimalValueT.eMenge: decimalValue = iTmg.MengenTotalRechnung; break;
              case ePrintDecimalValueT.ePreisKV: decimalValue = iTmg.PreisKV; break;
              case ePrintDecimalValueT.eBetrag: decimalValue = iTmg.BetragTotalRechnung; break;
            }
          }
          else  // if(..) not geplant
          {
            switch( eValueT )
            {
              case ePrintDecimalValueT.eMenge:    decimalValue = iTmg.MengenTotalUnverrechnet; break;
              case ePrintDecimalValueT.ePreisKV:  decimalValue = iTmg.PreisKV;                 break;
              case ePrintDecimalValueT.eBetrag:   decimalValue = iTmg.BetragTotalUnverrechnet; break;
            }
            
          }
        }
        break;

        // The ASMZ contexts set only quantity and amount. A price request keeps the initial 0.
        case PrintContext.eASMZDataSoll:
        {
          switch( eValueT )
          {
            case ePrintDecimalValueT.eMenge:   decimalValue = iTmg.MengenTotal; break;
            case ePrintDecimalValueT.eBetrag:  decimalValue = iTmg.Betrag; break;
          }
        }
        break;

        case PrintContext.eASMZDataEtpGroupTotalGeplant:
        {
          switch( eValueT )
          {
            case ePrintDecimalValueT.eMenge:   decimalValue = iTmg.MengenTotal; break;
            case ePrintDecimalValueT.eBetrag:  decimalValue = iTmg.Betrag;      break;
          }
        }
        break;

        // The billed-to-date group total shows the Verrechnet figures and the new group total
        // shows the Unverrechnet ones, so the two rows split the planned total.
        case PrintContext.eASMZDataEtpGroupTotalBisher:
        {
          switch( eValueT )
          {
            case ePrintDecimalValueT.eMenge:   decimalValue = iTmg.MengenTotalVerrechnet;  break;
            case ePrintDecimalValueT.eBetrag:  decimalValue = iTmg.BetragTotalVerrechnet;  break;
          }
        }
        break;

        case PrintContext.eASMZDataEtpGroupTotalNeu:
        {
          switch( eValueT )
          {
            case ePrintDecimalValueT.eMenge:   decimalValue = iTmg.MengenTotalUnverrechnet;  break;
            case ePrintDecimalValueT.eBetrag:  decimalValue = iTmg.BetragTotalUnverrechnet;  break;
          }
        }
        break;

        // The detail-of-total contexts carry only amounts, so a quantity or price request returns
        // 0.
        case PrintContext.eASMZTotalSollAsDetailOfTotal:
          if (eValueT == ePrintDecimalValueT.eBetrag) decimalValue = iTmg.Betrag;
          break;

        case PrintContext.eASMZTotalGeplantAsDetailOfTotal:
          if (eValueT == ePrintDecimalValueT.eBetrag) decimalValue = iTmg.Betrag;
          break;

        case PrintContext.eASMZTotalBisherAsDetailOfTotal:
          if (eValueT == ePrintDecimalValueT.eBetrag) decimalValue = iTmg.BetragTotalVerrechnet;
          break;

        case PrintContext.eASMZTotalNeuAsDetailOfTotal:
          if (eValueT == ePrintDecimalValueT.eBetrag) decimalValue = iTmg.BetragTotalUnverrechnet;
          break;

        // Any context not listed, such as legends, conditions or POSDAT lines, falls through here
        // with the value still 0.
        default:
          bAssertThrow = true;
        break;

      }// end of switch(..)

      // The exception is thrown and caught within this block, so execution continues and the
      // method returns the 0 held in decimalValue.
      if (bAssertThrow == true) try
      {
        string sErr = string.Format( "ConfiguredPrintBlock::GetDecimalValue(): Unbehandeltes Print Context Argument '{0}' angetroffen!", eCtx.ToString() );

        throw new ArgumentException(sErr);
      } catch( Exception ) {}

      return  decimalValue;
    }// end of GetDecimalValue(...)


    /// <summary>
    /// The three condition getters are thin wrappers that pick amount, net or gross through
    /// GetCondValue.
    /// </summary>
    public  Decimal?  GetCondAmount( IKondition cond )
    {
      return  GetCondValue( ePrintConditionDecValueT.eAmount, cond );
    }// end of GetCondAmount(...)

    public  Decimal?  GetCondNetto( IKondition cond )
    {
      return  GetCondValue( ePrintConditionDecValueT.eNet, cond );
    }// end of GetCondNetto(...)
    
    public  Decimal?  GetCondGross( IKondition cond )
    {
      return  GetCondValue( ePrintConditionDecValueT.eGross, cond );
    }// end of GetCondGross(...)
    
    
    /// <summary>
    /// Condition counterpart of GetDecimalValue. Without measurements the plain condition values
    /// are returned. With measurements, the planned capability wins over billed-to-date, and
    /// billed-to-date wins over unbilled. The value starts at 0, but the result can still be null
    /// when the chosen IKondition property is null.
    /// </summary>
    private  Decimal?  GetCondValue( ePrintConditionDecValueT eValueT, IKondition cond )
    {
      System.Nullable<decimal>  decimalValue = 0.0M;

      if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintAusmasse == false)
      {
        switch( eValueT )
        {
          case ePrintConditionDecValueT.eAmount: decimalValue = cond.ConditionAmount; break;
          case ePrintConditionDecValueT.eNet: decimalValue = cond.NetConditionValue; break;
          case ePrintConditionDecValueT.eGross: decimalValue = cond.GrossConditionValue; break;
        }

        return  decimalValue;
      }// else Ausmass valid


      // BTRGV stops at 'Bisher verrechnet', unless user requests 'Neu' too!
      if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintEtpGeplant)
      {
        switch( eValueT )
        {
          case ePrintConditionDecValueT.eAmount: decimalValue = cond.ConditionAmount; break;
          case ePrintConditionDecValueT.eNet: decimalValue = cond.NetConditionValue; break;
          case ePrintConditionDecValueT.eGross: decimalValue = cond.GrossConditionValue; break;
        }
      }
      else if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintEtpBisher)
      {
        switch( eValueT )
        {
          case ePrintConditionDecValueT.eAmount: decimalValue = cond.ConditionAmountRechnung; break;
          case ePrintConditionDecValueT.eNet: decimalValue = cond.NetConditionValueRechnung; break;
          case ePrintConditionDecValueT.eGross: decimalValue = cond.GrossConditionValueRechnung; break;
        }
      }
      else  // if(..) not geplant
      {
        switch( eValueT )
        {
          case ePrintConditionDecValueT.eAmount: decimalValue = cond.ConditionAmountUnverrechnet; break;
          case ePrintConditionDecValueT.eNet:    decimalValue = cond.NetConditionValueUnverrechnet; break;
          case ePrintConditionDecValueT.eGross:  decimalValue = cond.GrossConditionValueUnverrechnet; break;
        }
      }

      return  decimalValue;
    }// end of GetCondValue(...)
  

    /// <summary>
    /// Produces the gross and net total specs of the whole Devis. Both out values start as null,
    /// and each one stays null when its source is missing. For eLEIST documents no number is
    /// printed: a "." placeholder spec is used instead.
    /// </summary>
    public  void  ExtractNPKDevisTotalBetrag( NPKDevis   d5Devis,
                                              CRBBetragAngabeConverter  betragConv,
                                              out PrintNumberSpec psNumBruttoBetrag,
                                              out PrintNumberSpec psNumNettoBetrag
                                             )
    {
      psNumBruttoBetrag = null;
      psNumNettoBetrag = null;

      // The gross total needs both a total and a converter. Otherwise psNumBruttoBetrag stays
      // null, and for eLEIST the net spec is not set by this block either.
      if ( (d5Devis.HasTotal==true) && (betragConv!=null) )
      {
        if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST)
        {
          psNumBruttoBetrag = new PrintNumberSpec();
          psNumBruttoBetrag.d_sMainOmitSymbol = ".";
          psNumBruttoBetrag.d_eMainT = PrintNumberSpec.PrintTypeMainPart.eOmittedPlaceholder;

          // Here both out parameters refer to the same placeholder object. If a net amount exists,
          // the block below replaces the net one with a separate instance.
          psNumNettoBetrag = psNumBruttoBetrag;
        }
        else
        {
          // The gross amount goes through GetDecimalBetrag with the document-total context, so it
          // follows the same planned, billed or unbilled choice as the rows and throws if that
          // figure is null.
          decimal decBetrag = GetDecimalBetrag( PrintContext.eDokumentTotal, d5Devis.Total );
          psNumBruttoBetrag = betragConv.BetragTotalToPrintString( decBetrag );
        }
      }// end of if (is total support)


      // The net total is handled even when the Devis has no gross total. It calls betragConv
      // without the null check used above.
      if (d5Devis.TotalNettoBetrag.HasValue==true)
      {
        if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST)
        {
          psNumNettoBetrag = new PrintNumberSpec();
          psNumNettoBetrag.d_sMainOmitSymbol = ".";
          psNumNettoBetrag.d_eMainT = PrintNumberSpec.PrintTypeMainPart.eOmittedPlaceholder;

          return;
        }// else process normally

        // The net figure is picked in the same capability order as GetDecimalValue: no
        // measurements first, then planned, then billed to date, then unbilled.
        System.Nullable<decimal> nullableBetrag = new System.Nullable<decimal>( 0.0M );

        if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintAusmasse == false)
        {
          nullableBetrag = new System.Nullable<decimal>( d5Devis.TotalNettoBetrag.Value );
        }
        else if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintEtpGeplant)
        {
          nullableBetrag = d5Devis.TotalNettoBetrag;
        }
        else if (d_thePrintDokTypeInfo.ItsDokCaps.CanPrintEtpBisher)
        {
          nullableBetrag = d5Devis.TotalNettoBetragRechnung;
        }
        else  // if(..) not geplant
        {
          nullableBetrag = d5Devis.TotalNettoBetragUnverrechnet;
        }

        // A net total that exists but has no value for the chosen variant is printed as 0 rather
        // than left empty.
        if (nullableBetrag.HasValue==false)
        {
          psNumNettoBetrag = betragConv.BetragTotalToPrintString( 0.0M );
          return;
        }

        psNumNettoBetrag = betragConv.BetragTotalToPrintString( nullableBetrag.Value );
      }// else there is no NETTO Betrag!

    }// end of ExtractNPKDevisTotalBetrag(...)



    /// <summary>
    /// Produces the vRG total spec of the Devis. It stays null unless there is a total, a converter
    /// and a vRG value. For eLEIST documents the "." placeholder is used instead of the number.
    /// </summary>
    public  void  ExtractNPKDevisTotalVRG( NPKDevis   d5Devis,
                                           CRBBetragAngabeConverter  betragConv,
                                           out PrintNumberSpec psNumBetrag
                                         )
    {
      psNumBetrag = null;


      if ( (d5Devis.HasTotal==true) && (betragConv!=null) )
      {
        if (d5Devis.Total.vRG.HasValue == true)
        {
          if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST)
          {
            psNumBetrag = new PrintNumberSpec();
            psNumBetrag.d_sMainOmitSymbol = ".";
            psNumBetrag.d_eMainT = PrintNumberSpec.PrintTypeMainPart.eOmittedPlaceholder;
          
            return;
          }


          // Unlike the gross total, vRG is printed directly from Total.vRG without the planned,
          // billed or unbilled choice.
          decimal decBetrag = d5Devis.Total.vRG.Value;
          psNumBetrag = betragConv.BetragTotalToPrintString( decBetrag );
        }// else no vRG available at all!

      }// end of if (is total support)

    }// end of ExtractNPKDevisTotalVRG(...)


    /// <summary>
    /// Draws a dotted grey vertical line on the left of a MEGL key cell. The width is set in
    /// millimetres and converted to points.
    /// </summary>
    public static void ApplyBorderMEGLKeyCellSeparatorL( BorderCollection bdrs)
    {
      bdrs.Left.LineWidth = ConvertUtil.MillimeterToPoint( FormattingElements.MEGL_KeyElemVertLineMM );
      bdrs.Left.LineStyle = LineStyle.Dot;

      bdrs.Left.Color = Color.Gray;
    }// end of ApplyBorderMEGLKeyCellSeparatorL(..)

    /// <summary>
    /// Same dotted grey separator as the left-only variant, applied to both the left and right
    /// borders of the cell.
    /// </summary>
    public static void ApplyBorderMEGLKeyCellSeparatorLR( BorderCollection bdrs)
    {
      bdrs.Left.LineWidth = ConvertUtil.MillimeterToPoint( FormattingElements.MEGL_KeyElemVertLineMM );
      bdrs.Left.LineStyle = LineStyle.Dot;
      bdrs.Left.Color = Color.Gray;

      bdrs.Right.LineWidth = ConvertUtil.MillimeterToPoint( FormattingElements.MEGL_KeyElemVertLineMM );
      bdrs.Right.LineStyle = LineStyle.Dot;
      bdrs.Right.Color = Color.Gray;
    }// end of ApplyBorderMEGLKeyCellSeparatorLR(..)

    /// <summary>
    /// Formats a MEGL total cell with a solid black bottom line and a solid black top line set
    /// apart from the text. Widths and distance are given in millimetres and converted to points.
    /// </summary>
    public static void ApplyBorderMEGLTotalUnderline( BorderCollection bdrs)
    {
      bdrs.Bottom.LineWidth = ConvertUtil.MillimeterToPoint(FormattingElements.MEGL_TotalHorzUnderLineMM);
      bdrs.Bottom.LineStyle = LineStyle.Single;
      bdrs.Bottom.Color     = Color.Black;

      bdrs.Top.DistanceFromText = ConvertUtil.MillimeterToPoint(FormattingElements.MEGL_TotalHorzOverDistToTextMM);
      bdrs.Top.LineWidth        = ConvertUtil.MillimeterToPoint(FormattingElements.MEGL_TotalHorzOverLineMM);
      bdrs.Top.LineStyle        = LineStyle.Single;
      bdrs.Top.Color            = Color.Black;
    }// end of ApplyBorderMEGLTotalUnderline(..)

    public static void ApplyBorderMEGLDataListEndUnderline( BorderCollection bdrs)
    {
    }// end of ApplyBorderMEGLDataListEndUnderline(..)



    /// <summary>
    /// Sets style, colour and width of one border. lineWmm is in millimetres and is converted to
    /// points with the Aspose conversion (72 points per 25.4 mm, so 0.5 mm gives about 1.42 pt).
    /// </summary>
    public static  void  SetCellBorder( Border theBorder, LineStyle lnStyle, Color col, double lineWmm )
    {
      theBorder.LineStyle = lnStyle;
      theBorder.Color = col;
      theBorder.LineWidth = ConvertUtil.MillimeterToPoint( lineWmm );
    }// end of SetCellBorder(...)



    /// <summary>
    /// Gives the paragraph mark of an ASMZ paragraph 8 pt Arial, the same size
    /// ApplyFontNameAndSizeASMZ gives the text runs. The context argument does not affect the
    /// result.
    /// </summary>
    public static void ApplyBreakFontNameAndSizeASMZ( PrintContext eCtx, Paragraph asmzPara )
    {
      asmzPara.ParagraphBreakFont.Size = 8;
      asmzPara.ParagraphBreakFont.Name = Names.sFontNameArial;
    }// end of ApplyBreakFontNameAndSizeASMZ(..)


    /// <summary>
    /// Styles a POSDAT or PRDDETAIL run. Every run gets 8 pt Arial, italic and not bold. The only
    /// variation is that text cells in a ePOSDATALine row are grey instead of black; all other
    /// context and cell combinations keep the defaults.
    /// </summary>
    public static  void  ApplayFontNameAndSizePOSDAT( PrintContext eCtx, CellContext eCellCtx, Inline aInl )
    {
      string sFontName = Names.sFontNameArial;
      Color  textColor = Color.Black;
      bool   isItalic = true;
      bool   isBold   = false;


      switch( eCtx ) 
      {
        default:

        break;

        /* Only multiline POSDAT cells wil be different, cf. below */

        
        case PrintContext.ePOSDATALine:
        {
          switch( eCellCtx ) 
          {
            default: 
              break;

            case CellContext.ePosDateienSingleImage:
            case CellContext.ePosDateienMultiImage:
              break;

            case CellContext.eText:
              textColor = System.Drawing.Color.Gray;
              break;

            case CellContext.ePosDateienFileName:
              isItalic = true;
              break;
          }

          break;
        }

      }// end of switch(..)


      aInl.Font.Name = sFontName;
      aInl.Font.Size = 8;
    
      aInl.Font.Color  = textColor;
      aInl.Font.Italic = isItalic;
      aInl.Font.Bold   = isBold;
    }// end of ApplayFontNameAndSizePOSDAT(...)



    /// <summary>
    /// Styles an ASMZ run as 8 pt grey italic Arial. The only variation is bold for the
    /// billed-to-date and new group totals; all other listed contexts and any unlisted one keep the
    /// defaults.
    /// </summary>
    public static  void  ApplyFontNameAndSizeASMZ( PrintContext eCtx, CellContext eCellCtx, Inline aInl )
    {
      string sFontName = Names.sFontNameArial;
      Color  foregrCol = Color.Gray;
      bool   isItalic=true;
      bool   isBold=false;

      switch( eCtx ) 
      {
        default:

        break;

        case PrintContext.eASMZDataEntryLine:
        {
          switch( eCellCtx )
          { 
            case CellContext.eText:
            break;

            case CellContext.eNumAny:
            case CellContext.eNumMenge:
            case CellContext.eNumPreis:
            case CellContext.eNumBetrag:
            break;
          }

        break;
        }

        
        case PrintContext.eASMZDataEtpGroupTotalBisher:
        case PrintContext.eASMZDataEtpGroupTotalNeu:
        {
          isBold = true;
        break;
        }

        case PrintContext.eASMZDataSoll:
        break;

        /* Aside from Data rows, there wil be new cells for the ETP-Groups.
         * Accordingly we have the eASMZDataEtpGroupHeader and TOTAL kases
         * below
         */

        case PrintContext.eASMZDataEtpGroupHeader:
        break;

        case PrintContext.eASMZTotalAnyDetailOfTotal:
        break;

        case PrintContext.eASMZTotalSollAsDetailOfTotal:
        break;

        case PrintContext.eASMZTotalGeplantAsDetailOfTotal:
        break;

        case PrintContext.eASMZTotalBisherAsDetailOfTotal:
        break;

        case PrintContext.eASMZTotalNeuAsDetailOfTotal:
        break;

      }// end of switch(..)


      aInl.Font.Name = sFontName;
      aInl.Font.Size = 8;
    
      aInl.Font.Color  = foregrCol;
      aInl.Font.Italic = isItalic;
      aInl.Font.Bold   = isBold;
    }// end of ApplyFontNameAndSizeASMZ(...)



    /// <summary>
    /// Builds the quantity spec for a row. A null quantity becomes 0 for a Mengenart that is a
    /// standard value per position, and the fixed text "n/a" otherwise. Totals use the total
    /// formatting of the converter without brackets. Other rows use the Mengenart formatting, and
    /// parentheses are added when MengenArtInfo asks for them.
    /// </summary>
    public  PrintNumberSpec  MengeToPrintNumSpec_IfA18(  PrintContext ePrintCtx,
                                                         Decimal? decMenge, string sMeART, 
                                                         CRBMengenAngabeConverter conv 
                                                       )
    {
      PrintNumberSpec psNum=null;


      if (!decMenge.HasValue) 
      {
        string sMengenart;
        bool isStdWperPos = MengenArtInfo.Is_Std_W_PerPosition( sMeART, out sMengenart );

        if (isStdWperPos == true)
        {
          // A per-position Mengenart still gets a formatted number, here 0.
          psNum = conv.MengeToPrintString_IfA18( sMeART, 0.0M );
        }
        else
        {
          psNum = new PrintNumberSpec( PrintNumberSpec.ItemUsage.Menge );
          psNum.d_eMainT = PrintNumberSpec.PrintTypeMainPart.eNumber;
          psNum.d_sMainNumberIsFixText = true;
          psNum.d_sMainNumber = "n/a";
          // This ConvInfo marks the spec as a Mengenart without a quantity. BuildSumString only
          // treats MengeAlsText and MengenWieBeimRecherchORD specially, so this spec gets no tab
          // stop and the text sits at the paragraph's start.
          psNum.d_convInfoAngabe = CRBAngabeConverter.ConvInfo.MengenartOhneMengenangabe;
        }

      }
      else
      {
        Decimal decNumber = decMenge.Value;

        if (IsSomeTotalContext( ePrintCtx )==true)
        {
          psNum = conv.MengeTotalToPrintString( decNumber );
        }
        else
        {
          psNum = conv.MengeToPrintString_IfA18( sMeART, decNumber );

          // returns true, if Mengenart demands brackets around Menge or Summe
          string sUNProdBracketNr, sUNProdBracketText;
          bool hasParent = MengenArtInfo.CRBApplyParentheses_OnMenge_ForMengenart( sMeART, out sUNProdBracketNr, out sUNProdBracketText );
          if (hasParent==true)
          {
            // Parentheses replace whatever prefix/postfix setting the converter returned.
            // BuildSumString later places them on their own tab stops.
            psNum.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.ePrefAndPostfixParts;
            psNum.d_sPrefix    = "(";
            psNum.d_sPostfix   = ")";
          }
        }
        
      }

      return  psNum;
    }// end of MengeToPrintNumSpec_IfA18( Decimal decMenge, CRBMengenAngabeConverter conv )



    /// <summary>
    /// Picks the price to print by document type. eKOST and eOFFERT use preisKV; eVERTRAG and the
    /// four invoice types use preisWV. For eLEIST, a price type without a number prints a "."
    /// placeholder, a fixed planner price prints preisKV, and any other price type prints only its
    /// symbol. A document type not listed keeps the defaults and prints price type preisArt with 0.
    /// preisOFF does not affect the result.
    /// </summary>
    public  PrintNumberSpec  PriceTypeToPrintNumSpec( PrintContext ePrintCtx,
                                                      decimal preisKV, decimal preisWV, decimal preisOFF,
                                                      char preisArt, CRBPriceTypeConverter conv )
    {
      PrintNumberSpec psPreis = null;

      bool drinStehtPreis=true, drinStehtSymbol=false;
      decimal decPreis=0.0M;


      if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKOST)
      {
        decPreis=preisKV;
        drinStehtPreis = true;
        drinStehtSymbol = false;
      }

      if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST)
      {
        // Planung RW Preise in den Teildok speichern. 
        // Schlussdokumente werden intern zu einem Planungsteildoc verrechnet. Auch die neuen Preise
        // dort eintragen. Das auswertende Programm muss sehen, dass hier planung vorliegt.
        // D.H. alle drei Preise sind evtl.  bei einem Planungsteildokument zu finden. WZW

        if (CRBPriceTypeConverter.HasNoPriceNumber(preisArt))
        {
          drinStehtPreis = false;
          drinStehtSymbol = false;
        }
        else if (CRBPriceTypeConverter.IstFestpreisPlaner(preisArt))
        {
          decPreis=preisKV;
          drinStehtPreis = true;
          drinStehtSymbol = false;
        }
        else 
        {
          drinStehtPreis = false;
          drinStehtSymbol = true;
        }
      }

      if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eOFFERT)
      {
        decPreis=preisKV;
        drinStehtPreis = true;
        drinStehtSymbol=false;
      }

      if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eVERTRAG)
      {
        decPreis=preisWV;
        drinStehtPreis = true;
        drinStehtSymbol=false;
      }

      if (    (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_TEIL)
          ||  (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_SITUATION) 
          ||  (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_SCHLUSS_TEIL) 
          ||  (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_SCHLUSS_SITUATION) 
         )
      {
        decPreis=preisWV;
        drinStehtPreis = true;
        drinStehtSymbol=false;
      }
                  
      // The three outcomes are exclusive. The number wins when it is set, then the symbol-only
      // form (the value 0 with the symbol flag true), then the "." placeholder.
      if (drinStehtPreis == true)
      {
        psPreis = conv.PriceTypeToPrintString( preisArt, decPreis, false );        
      }
      else if (drinStehtSymbol == true)
      {
        psPreis = conv.PriceTypeToPrintString( preisArt, 0, true );
      }
      else // neither number nor Symbol
      {
        psPreis = new PrintNumberSpec( PrintNumberSpec.ItemUsage.Preis );
        psPreis.d_eMainT = PrintNumberSpec.PrintTypeMainPart.eOmittedPlaceholder;
        psPreis.d_sMainOmitSymbol = ".";
      }

      return psPreis;
    }// end of PriceTypeToPrintNumSpec( decimal preisKV, char preisArt, CRBPriceTypeConverter conv )



    /// <summary>
    /// Picks the amount to print by document type. eKOST, eOFFERT and eVERTRAG print decBetrag with
    /// brackets depending on the Mengenart. The invoice types print decBetrag without brackets. For
    /// eLEIST, a fixed planner price prints decBetrag, a per-position Mengenart yields a
    /// print-string spec with no number set, and anything else yields a "." placeholder, possibly
    /// in brackets. Other types print 0 through the converter.
    /// </summary>
    public  PrintNumberSpec  BetragToPrintNumSpec_IfA18( PrintContext ePrintCtx, decimal decBetrag, char preisArt, 
                                                         string sMeART, CRBBetragAngabeConverter conv )
    {
      PrintNumberSpec psBetrag=null;
      
      // The defaults assume the symbol/converter route with a value of 0. Each document-type block
      // below changes only what differs from that.
      bool drinStehtBetrag=false, drinStehtSymbol=true, printParentheses=false;
      decimal decBetragToPrintConvert=0.0M;

      // Planung WZW Betrag aus Einzelpreis * Menge

      if (  (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKOST)
         || (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eOFFERT)
         || (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eVERTRAG)
         )
      {
        decBetragToPrintConvert=decBetrag;
        printParentheses = MengenArtInfo.CRBApplyParentheses_OnBetrag_ForMengenart( sMeART );    
      }

      if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eLEIST)
      {
        string sMengenart;
        bool isStdWperPos = MengenArtInfo.Is_Std_W_PerPosition( sMeART, out sMengenart );

        bool bIstFestpreisPlaner
                     = CRBPriceTypeConverter.IstFestpreisPlaner(preisArt);
        
        if (bIstFestpreisPlaner == true)
        {
         decBetragToPrintConvert=decBetrag;
        }
        else if (isStdWperPos==true)
        {
          // This route skips the converter and any parentheses. The spec returned has only its
          // usage and main type set.
          drinStehtBetrag=true;
        }
        else
        {
          drinStehtSymbol=false;
          printParentheses = MengenArtInfo.CRBApplyParentheses_OnBetrag_ForMengenart( sMeART );    
        }
      }
      
      if (    (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_TEIL) 
          ||  (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_SITUATION) 
          ||  (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_SCHLUSS_TEIL) 
          ||  (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eRECH_SCHLUSS_SITUATION)
         )
      {
         decBetragToPrintConvert=decBetrag;
         printParentheses = false;
      }
      

      
      // The per-position case returns early in effect. Parentheses are applied only on the
      // converter and placeholder routes.
      if (drinStehtBetrag == true)
      {
        psBetrag = new PrintNumberSpec( PrintNumberSpec.ItemUsage.Betrag );
        psBetrag.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
      }
      else
      {
        if (drinStehtSymbol == true)
          psBetrag = conv.BetragToPrintString( sMeART, decBetragToPrintConvert );
        else
        {
          psBetrag = new PrintNumberSpec( PrintNumberSpec.ItemUsage.Betrag );
          psBetrag.d_sMainOmitSymbol = ".";
          psBetrag.d_eMainT = PrintNumberSpec.PrintTypeMainPart.eOmittedPlaceholder;
        }

        if (printParentheses == true)
        {
          psBetrag.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.ePrefAndPostfixParts;
          psBetrag.d_sPrefix    = "(";
          psBetrag.d_sPostfix   = ")";
        }

      }

      return  psBetrag;
    }// end of BetragToPrintNumSpec_IfA18(...)


    
    /// <summary>
    /// Returns the position, in points from the cell's left edge, of the decimal tab stop for a
    /// number. It is the cell width minus an offset in millimetres that depends on usage. For a 100
    /// pt cell and a 5 mm offset, the result is 100 − 14.17 = 85.83 pt. Usages without a case
    /// return −1, which BuildSumString uses to skip the extra tab stop.
    /// </summary>
    private  static  Double  GetMainDecTabStopPnts( Cell c1, PrintNumberSpec.ItemUsage eItemUsage, PrintContext ePrintCtx )
    {
      Double mainDecTabPoints = -1.0;

      switch( eItemUsage )
      {
        default:
          break;
        
        case PrintNumberSpec.ItemUsage.Menge:
        {
          mainDecTabPoints = c1.CellFormat.Width - ConvertUtil.MillimeterToPoint( CommonCellWs.d_3decOffsetMM );
        }
        break;
        
        case PrintNumberSpec.ItemUsage.Preis:
        {
          mainDecTabPoints = c1.CellFormat.Width - ConvertUtil.MillimeterToPoint( CommonCellWs.d_2decOffsetMM );
        }
        break;
        
        case PrintNumberSpec.ItemUsage.Betrag:
        {
          // Condition rows and other amount rows take the same offset here, so the context does
          // not change the result.
          if (  (ePrintCtx == PrintContext.eKonditionBrutto) 
             || (ePrintCtx == PrintContext.eKonditionRegular) 
             || (ePrintCtx == PrintContext.eKonditionNetto) 
             )
          {
            mainDecTabPoints = c1.CellFormat.Width - ConvertUtil.MillimeterToPoint( CommonCellWs.d_2decOffsetAndPostfixSignMM );
          }
          else
            mainDecTabPoints = c1.CellFormat.Width - ConvertUtil.MillimeterToPoint( CommonCellWs.d_2decOffsetAndPostfixSignMM );
        }
        break;
      }// end of switch( eItemUsage )

      return  mainDecTabPoints;
    }// end of  GetMainDecTabStopPnts(...)




    /// <summary>
    /// Distance in millimetres of the prefix tab stop, defined only for quantities and amounts.
    /// Prices and others return −1, so BuildMainPrePostSumString never places a prefix for them.
    /// </summary>
    private  static  Double  GetPreRightTabStopMM( PrintNumberSpec.ItemUsage eItemUsage )
    {
      Double rightTabStopPreMM = -1.0;

      switch( eItemUsage )
      {
        default:
        break;
        
        case PrintNumberSpec.ItemUsage.Menge:
        {
          rightTabStopPreMM = DevisPosCellWs.d_cell04PreTabStopPosMM;
        }
        break;
        
        case PrintNumberSpec.ItemUsage.Betrag:
        {
          rightTabStopPreMM = DevisPosCellWs.d_cell07PreTabStopPosMM;
        }
        break;
      }// end of switch( eItemUsage )

      return  rightTabStopPreMM;
    }// end of  GetPreRightTabStopMM(...)
    



    /// <summary>
    /// Distance in millimetres, from the cell's right edge, of the postfix tab stop, defined only
    /// for quantities and amounts. Other usages return −1, so no postfix stop is added and the
    /// placeholder end tab uses only the 4 mm margin.
    /// </summary>
    private  static  Double  GetPostLeftTabStopMM( PrintNumberSpec.ItemUsage eItemUsage )
    {
      Double leftTabStopPostMM = -1.0;

      switch( eItemUsage )
      {
        default:

        break;
        
        case PrintNumberSpec.ItemUsage.Menge:
        {
          leftTabStopPostMM = DevisPosCellWs.d_cell04PostTabStopPosMM;
        }
        break;
        
        case PrintNumberSpec.ItemUsage.Betrag:
        {
          leftTabStopPostMM = DevisPosCellWs.d_cell07PostTabStopPosMM;
        }
        break;
      }// end of switch( eItemUsage )

      return  leftTabStopPostMM;
    }// end of  GetPostLeftTabStopMM(...)



    /// <summary>
    /// Builds the text for a generic text item that may be omitted. A print-string spec returns its
    /// text unchanged. An omit-symbols spec first appends empty lines to the paragraph, then adds a
    /// right-aligned dotted tab stop 2 mm inside the cell's right edge, and returns a single tab.
    /// In a 100 pt cell the dots run up to 94.33 pt. Any other print type returns "".
    /// </summary>
    public  string  BuildOmittableGenTextString( Paragraph p1, Cell c1, PrintContext ePrintCtx, 
                                                 PrintOmittableGenericTextSpec psOmittableGenText )
    {
      if (psOmittableGenText == null) throw new ArgumentException(
        "ConfiguredPrintBlock::BuildOmittableGenTextString Parameter psOmittableGenText ist null" );

      string  sText = "";


      if (psOmittableGenText.d_ePrintT == PrintOmittableGenericTextSpec.PrintType.ePrintString)
      {
        sText = psOmittableGenText.d_sT;
      }


      if (psOmittableGenText.d_ePrintT == PrintOmittableGenericTextSpec.PrintType.ePrintOmitSymbols)
      {
        int iNumFreeLines = 0;

        if (  (ePrintCtx == PrintContext.eKonditionBrutto) 
           || (ePrintCtx == PrintContext.eKonditionRegular) 
           || (ePrintCtx == PrintContext.eKonditionNetto) 
           )
        {
          iNumFreeLines = d_omitNumFreeLinesKond;
        }
        else
        {
          iNumFreeLines = d_omitNumFreeLinesOther;
        }

        // The empty lines use the configured font name and size. The condition rows use the Kond
        // count, every other context uses the Other count.
        AddLineBreakRuns( iNumFreeLines, p1, d_sFontName, d_fontSize );
        
        // set End!
        double dCellWidthPntsMinusPost = c1.CellFormat.Width - ConvertUtil.MillimeterToPoint( 2 );
        TabStop tsDec = new TabStop( dCellWidthPntsMinusPost, TabAlignment.Right, TabLeader.Dots );
        p1.ParagraphFormat.TabStops.Add( tsDec );

        sText = sText + ControlChar.Tab; 

      }


      return  sText;
    }// end of BuildOmittableGenTextString(...)



    /// <summary>
    /// Turns a number spec into cell text and adds the tab stops it needs directly to p1, so each
    /// call on the same paragraph adds further stops. eNumber specs get a decimal or right tab when
    /// one applies, then optional prefix and postfix on their own stops. eOmittedPlaceholder specs
    /// get empty lines and a dotted tab. Any other main type, such as ePrintString, returns "" and
    /// adds no stops.
    /// </summary>
    public  string  BuildSumString( Paragraph p1, Cell c1, PrintContext ePrintCtx, PrintNumberSpec psNumText )
    {
      if (psNumText == null) throw new ArgumentException("ConfiguredPrintBlock:BuildSumString: Parameter psNumText ist null");

      string  sText = "";

      // All three positions depend only on the spec's usage, plus the context for condition
      // amounts. Prices have no pre or post positions (both −1).
      double decTabStopPnts = GetMainDecTabStopPnts( c1, psNumText.d_eUsage, ePrintCtx );

      Double rightTabStopPreMM = GetPreRightTabStopMM( psNumText.d_eUsage );
      Double leftTabStopPostMM = GetPostLeftTabStopMM( psNumText.d_eUsage );

      bool   addDummyTabStpAsDecAlign=true;

      Double decTabStopDummyPnts=-1;
      Double dummyDecTabStopOffsetMM = 0.0;
      // The extra stop sits a fixed millimetre offset to the right of the main decimal stop, and
      // is computed only when the main stop exists.
      if (decTabStopPnts>0)
      {
        dummyDecTabStopOffsetMM = DevisPosCellWs.d_dummyDecTabStopOffsetMM;
        decTabStopDummyPnts = decTabStopPnts + ConvertUtil.MillimeterToPoint( dummyDecTabStopOffsetMM );
      }


      if ( psNumText.d_eMainT == PrintNumberSpec.PrintTypeMainPart.eNumber )
      {
        
        TabStop tsDec=null;

        // Quantities are aligned only for two converter results: a decimal stop for
        // MengenWieBeimRecherchORD, and a right stop for quantities rendered as text. Other
        // quantities get no stop and start at the paragraph's beginning.
        if (psNumText.d_eUsage == PrintNumberSpec.ItemUsage.Menge)
        {
          bool addDecAlignTabStpAsCenter=false, doeNotAddTabStpAsDecAlign=false;

          switch (psNumText.d_convInfoAngabe)
          {
            case CRBAngabeConverter.ConvInfo.MengeAlsText:
              doeNotAddTabStpAsDecAlign = true;
              break;               
            
            case CRBAngabeConverter.ConvInfo.MengenWieBeimRecherchORD:
              addDecAlignTabStpAsCenter = true;
              break;
          }// end of switch (convInfo)!

          if (addDecAlignTabStpAsCenter==true)
          {
            tsDec = new TabStop( decTabStopPnts, TabAlignment.Decimal, TabLeader.None );
          }

          if (doeNotAddTabStpAsDecAlign==true)
          {
            tsDec = new TabStop( decTabStopPnts, TabAlignment.Right, TabLeader.None );
          }
        }// end of if (...=Menge) 
        

        // Prices get a decimal stop only for DezimalpreisOhneMenge. Otherwise they are written
        // untabbed.
        if (psNumText.d_eUsage == PrintNumberSpec.ItemUsage.Preis)
        {
          bool addDecAlignTabStpAsCenter=false;

          switch (psNumText.d_convInfoPrice)
          {
            case CRBPriceTypeConverter.ConvInfo.DezimalpreisOhneMenge:
              addDecAlignTabStpAsCenter = true;
            break;
          }

          if (addDecAlignTabStpAsCenter == true)
          {
            tsDec = new TabStop( decTabStopPnts, TabAlignment.Decimal, TabLeader.None );
          }
          
        }// end of if (...=Preis) 

         
        // Amounts always get a decimal stop, for any converter result.
        if (psNumText.d_eUsage == PrintNumberSpec.ItemUsage.Betrag)
        {
          tsDec = new TabStop( decTabStopPnts, TabAlignment.Decimal, TabLeader.None );
        }
        

        string sTabAndDummyDecNumberForRightAlign="";  
        
        if(tsDec != null)
        {
          p1.ParagraphFormat.TabStops.Add( tsDec );

          // When the main stop is decimal, a second decimal stop is added at the dummy position.
          // addDummyTabStpAsDecAlign is true throughout, so this depends only on the alignment.
          if ((tsDec.Alignment == TabAlignment.Decimal) 
              && 
              (addDummyTabStpAsDecAlign ==  true)
             )
          { 
            p1.ParagraphFormat.TabStops.Add(
              new TabStop( decTabStopDummyPnts, TabAlignment.Decimal, TabLeader.None ) 
              );
          }
          
          // The leading tab is added only when a stop exists. Without one, a tab would jump to a
          // default position instead of aligning the number.
          sTabAndDummyDecNumberForRightAlign = ControlChar.Tab + psNumText.d_sMainNumber;
        }
        else
          sTabAndDummyDecNumberForRightAlign = psNumText.d_sMainNumber;

        
        // add both or none (=left alignment!) prefix|postfix parts
        string sPrefix="";
        // The prefix is kept for prefix-only and both-parts specs, and the postfix for
        // postfix-only and both-parts specs. BuildMainPrePostSumString still drops either one when
        // its tab position is not positive.
        if((psNumText.d_ePrefPostT == PrintNumberSpec.PrintTypePrePostParts.ePrintPrefixOnly)
           || (psNumText.d_ePrefPostT == PrintNumberSpec.PrintTypePrePostParts.ePrefAndPostfixParts))
        {            
          sPrefix = psNumText.d_sPrefix;
        }

        // postfix parts
        string sPostfix="";
        if((psNumText.d_ePrefPostT == PrintNumberSpec.PrintTypePrePostParts.ePrintPostfixOnly)
           || (psNumText.d_ePrefPostT == PrintNumberSpec.PrintTypePrePostParts.ePrefAndPostfixParts))
        {
          sPostfix = psNumText.d_sPostfix;
        }

        
        sText = BuildMainPrePostSumString( sTabAndDummyDecNumberForRightAlign, 
                                           sPrefix, rightTabStopPreMM, 
                                           sPostfix, leftTabStopPostMM,
                                           c1.CellFormat.Width, 
                                           p1.ParagraphFormat.TabStops
                                          );
      }// end of if ( PrintNumberSpec.PrintTypeMainPart.eNumber )





      // A placeholder is drawn as dots. Empty lines first push it down, then a dotted right tab
      // ends 4 mm (plus the post offset, if any) inside the cell. For a 100 pt cell with a 5 mm
      // post offset, the stop is at 100 − MillimeterToPoint(9) = 74.49 pt; without a post offset
      // it is at 88.66 pt.
      if ( psNumText.d_eMainT == PrintNumberSpec.PrintTypeMainPart.eOmittedPlaceholder )
      {
        int iNumFreeLines = 0;

        if (  (ePrintCtx == PrintContext.eKonditionBrutto) 
           || (ePrintCtx == PrintContext.eKonditionRegular) 
           || (ePrintCtx == PrintContext.eKonditionNetto) 
           )
        {
          iNumFreeLines = d_omitNumFreeLinesKond;
        }
        else
        {
          iNumFreeLines = d_omitNumFreeLinesOther;
        }

        // These empty lines are fixed at 8 pt, unlike the configured size used by
        // BuildOmittableGenTextString.
        AddLineBreakRuns( iNumFreeLines, p1, d_sFontName, 8.0 );
        
        // set End!
        double dCellWidthPntsMinusPost=0.0;
        if (leftTabStopPostMM > 0)
        {
          dCellWidthPntsMinusPost = c1.CellFormat.Width - ConvertUtil.MillimeterToPoint( leftTabStopPostMM + 4 );
        }
        else
        {
          dCellWidthPntsMinusPost = c1.CellFormat.Width - ConvertUtil.MillimeterToPoint( 4 );          
        }

        TabStop tsDec = new TabStop( dCellWidthPntsMinusPost, TabAlignment.Right, TabLeader.Dots );
        p1.ParagraphFormat.TabStops.Add( tsDec );


        string sText2 = "";
        // The placeholder text is just the tab that draws the dots. Prefix and postfix are passed
        // through as they are in the spec, without checking d_ePrefPostT.
        sText2 = BuildMainPrePostSumString(  ControlChar.Tab, 
                                             psNumText.d_sPrefix, rightTabStopPreMM, 
                                             psNumText.d_sPostfix, leftTabStopPostMM,
                                             c1.CellFormat.Width, 
                                             p1.ParagraphFormat.TabStops
                                          );

        sText = sText2;
      }// end of if ( PrintNumberSpec.PrintType.eOmittedPlaceholder )


      return  sText;

    }// end of BuildSumString(...)
    

    
    /// <summary>
    /// Appends iNum line-break runs to the paragraph; zero or a negative count adds nothing. The
    /// font is set only when a name is given and the size is not negative. Otherwise the runs
    /// inherit the paragraph's formatting.
    /// </summary>
    public static void  AddLineBreakRuns( int iNum, Paragraph p1, string sFontName, double iFontSize )
    {
      for (int ix=0;ix<iNum;ix++)
      {
        Run r1;        
        r1 = new Run( p1.Document, ControlChar.LineBreak );
        if (string.IsNullOrEmpty(sFontName) == false  &&  iFontSize >= 0.0)
        {
          r1.Font.Name = sFontName;
          r1.Font.Size = iFontSize;
        }// else it will have the Font/Size of the review cell, eg. Font 10pt Devis Pos Txt
        
        p1.ChildNodes.Add( r1 );
      }// end of for(ix)
    }// end of AddLineBreakRuns(...)



    /// <summary>
    /// Wraps the main text with an optional prefix and postfix, each on its own tab stop added to
    /// tabStopColl. The prefix gets a left-aligned stop at rightTabStopPreMM from the cell's left
    /// edge, and the text becomes tab + prefix + main. The postfix gets a right-aligned stop that
    /// many millimetres inside the right edge, and tab + postfix is appended. For a 100 pt cell and
    /// a 5 mm post offset, that stop is at 85.83 pt. Each part is skipped when its text is empty or
    /// its position is not positive.
    /// </summary>
    public static  string   BuildMainPrePostSumString(  string sT,
                                                        string sTPre, Double rightTabStopPreMM, 
                                                        string sTPost, Double leftTabStopPostMM,
                                                        Double cellWidthPnts, TabStopCollection tabStopColl
                                                     )
    {
      string sText = sT;

      if ((rightTabStopPreMM > 0) && (string.IsNullOrEmpty(sTPre)==false))
      {
        Double rightTabStopPreP = ConvertUtil.MillimeterToPoint( rightTabStopPreMM );
        
        tabStopColl.Add(
          new TabStop( rightTabStopPreP, TabAlignment.Left, TabLeader.None ) 
                       );
        
        sText =  ControlChar.Tab + sTPre + sText;
      }


      
      if ((leftTabStopPostMM > 0) && (string.IsNullOrEmpty(sTPost)==false))
      {
        Double leftTabStopPostP = ConvertUtil.MillimeterToPoint( leftTabStopPostMM );

        tabStopColl.Add(
          new TabStop( cellWidthPnts  - leftTabStopPostP, TabAlignment.Right, TabLeader.None ) 
                        );

        sText = sText + ControlChar.Tab + sTPost; 
      }        
      
      return  sText;
    }// end of BuildMainPrePostSumString(...)



    /// <summary>
    /// Applies the configured font name. Omit symbols (isOmitSym true) get a fixed 8 pt and the
    /// omit colour. Null or false use the configured size and leave the run's colour unchanged.
    /// </summary>
    protected virtual void  ApplyFontNameAndSize( Inline aInl, bool? isOmitSym = null )
    {
      aInl.Font.Name = this.d_sFontName;

      if ((isOmitSym==true) && (isOmitSym.HasValue==true))
      {
        aInl.Font.Size = 8;
        aInl.Font.Color = this.d_omitSymColor;
        return;
      }//else

      aInl.Font.Size = this.d_fontSize;

    }// end of ApplyFontNameAndSize(...)


    /// <summary>
    /// Creates a hanging indent: the left indent moves every line in by indMM, and the negative
    /// first-line indent pulls the first line back to the margin. For 5 mm, the left indent is
    /// 14.17 pt and the first-line indent −14.17 pt. The section argument does not affect the
    /// result.
    /// </summary>
    protected void  ApplyHangingIndentInTablePara( Section sec, Paragraph p1, double indMM )
    {
      p1.ParagraphFormat.FirstLineIndent  = ConvertUtil.MillimeterToPoint( -indMM );
      p1.ParagraphFormat.LeftIndent       = ConvertUtil.MillimeterToPoint(  indMM );
    }// end of ApplyHangingIndentInTablePara(..)


  }// end of class Configured..
}
