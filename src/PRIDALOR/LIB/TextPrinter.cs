/*
 * Turns quantities, amounts, prices and position numbers into print descriptions. A
 * PrintNumberSpec records whether the main part is a number, blank or an omit symbol, which prefix
 * and postfix surround it, and, through WantTabStops, which tab stops the printer should set. The
 * converters take a code letter and a decimal, format the value with the current culture, and fill
 * a new spec. The quantity-type rules come from MengenArtInfo, and unknown codes cause an
 * exception. PrintGenericTextSpec splits a text into a first line and extra lines.
 * PosNumPrintFormatter puts a type marker in front of position numbers, and Maths holds the
 * decimal helpers the converters rely on.
 */
using System;
using System.Collections;    // array lists
using System.Collections.Generic; // List<T>
using System.Linq;


using System.Globalization;  // cultureInfo

using PRIDALOR.LIB;


namespace PRIDALOR.LIB
{
  public partial class DartusToolBox02
  {

  // ***********************************************************
  public class PrintGenericTextSpec 
  {
    // hasAddLines implies a "multiline implementation" for the first line:

    // properties and vars *********
    public string d_sT;
    /// <summary>
    /// This holds the lines after the first one. It stays null until SetAsMultiLineIf finds the
    /// delimiter, and d_sT always holds the first line.
    /// </summary>
    public List<string> d_sTList;
    /// <summary>
    /// This is true once the delimiter has been found, even if the extra lines are empty. For
    /// example, "a\r\n" gives the list [""].
    /// </summary>
    public bool HasAddLines { get { return ( (d_sTList != null) && (d_sTList.Count > 0) ); } }

    // methods and impl *********
    public PrintGenericTextSpec() { }      
    /// <summary>
    /// Without the delimiter, only d_sT is set. With it, the first piece goes to d_sT and the rest
    /// go to a new d_sTList in order, for example "a|b|c" with "|" gives "a" and ["b", "c"].
    /// </summary>
    public void SetAsMultiLineIf( string sInput, string sDelim )
    {
      // a) NO HardLineBreaks are found:
      if( !sInput.Contains(sDelim) )
      {
        // d_sTList is replaced only when the delimiter occurs, so it is not reset on this path.
        d_sT = sInput;
        return;
      }


      // b) HardLineBreaks ARE found:
      d_sTList = new List<string>(); // the multilines...
      // Empty pieces are kept by the split, so consecutive delimiters add empty extra lines.
      string[] lines = DartusToolBox02.SplitIntoHardLineBreakParts( sInput, new String[] { sDelim } );
      
      // what text?  
      if(  (lines != null)
        && (lines.Length >= 1)
        ) // norm case
      {
        for( int i=0; i<lines.Length; i++ )
        {
          if( i == 0 )
          {
            d_sT = lines[0];
          }
          else
          {
            d_sTList.Add( lines[i] );
          }
        } // for all lines
      } // norm case

    } // SetAsMultiLineIf


    public bool IsNullOrEmpty()   { return string.IsNullOrEmpty( d_sT ); }


  } // PrintGenericTextSpec



  // ***********************************************************
  public class PrintOmittableGenericTextSpec 
  {
    // fix1 *********
    public enum ItemUsage
    {
      eNotSet = 0,
      eIsFrist = 1,
    } // Item Usage

    public enum PrintType
    {
      eNotSet = 0,
      ePrintString = 1,
      eKeepEmpty = 2,
      ePrintOmitSymbols = 3,
      /// <summary>
      /// This is an alias with the same value as ePrintOmitSymbols, so the two compare equal.
      /// </summary>
      eOMITSTRING = ePrintOmitSymbols,
    } // PrintType


    // properties and vars *********
    public ItemUsage d_eUsage;
    /// <summary>
    /// This says whether d_sT is printed, left blank or replaced by d_sOmitSymbol.
    /// </summary>
    public PrintType d_ePrintT;

    public string d_sT;
    public string d_sOmitSymbol = "";

    // methods and impl *********
    public PrintOmittableGenericTextSpec() { }   
    public PrintOmittableGenericTextSpec( ItemUsage eItemUsage ) { d_eUsage = eItemUsage; }

    public bool IsNullOrEmpty()   { return string.IsNullOrEmpty( d_sT ); }

  } // PrintOmittableGenericTextSpec






  // ***********************************************************
  public class PrintNumberSpec 
  {
    // fix1 *********
    public enum ItemUsage
    {
      eNotSet = 0,
      eIsMenge = 1,
      eIsPrice = 2,
      eIsBetrag = 3,
      /// <summary>
      /// These are aliases. Menge, Preis and Betrag are equal to eIsMenge, eIsPrice and eIsBetrag,
      /// so switch statements and comparisons cannot tell them apart.
      /// </summary>
      Menge = eIsMenge,
      Preis = eIsPrice,
      Betrag = eIsBetrag,
    } // Item Usage

    public enum PrintTypeMainPart
    {
      eNotSet = 0,
      ePrintString = 1,
      eKeepEmpty = 2,
      ePrintOmitSymbols = 3,
      /// <summary>
      /// All aliases after this one share a value with ePrintString or ePrintOmitSymbols. For
      /// example, eUnknown and ePriceMainPart both equal 3 and are treated exactly like
      /// ePrintOmitSymbols everywhere, including in WantTabStops.
      /// </summary>
      eNumber = ePrintString,
      eOmittedPlaceholder = ePrintOmitSymbols,
      ePrint04XXX = ePrintOmitSymbols,
      everySymOmitted = ePrintOmitSymbols,
      eUnknown = ePrintOmitSymbols,
      ePriceMainPart = ePrintOmitSymbols,
    } // PrintTypeMainPart

    public enum PrintTypePrePostParts
    {
      eNotSet = 0,
      eKeepEmpty = 1,
      ePrintPrefixOnly = 2,
      ePrintPrefixAndPostifx = 3,
      ePrintPostfixOnly = 4,
      ePrintMainOmitSymbols = 5,
      /// <summary>
      /// Both aliases equal ePrintPrefixAndPostifx, which is 3.
      /// </summary>
      ePrefAndPostfixParts = ePrintPrefixAndPostifx,
      BothPrePostParts = ePrintPrefixAndPostifx,
    } // PrintTypePrePostParts



    // properties and vars *********
    public ItemUsage d_eUsage;

    /// <summary>
    /// A spec carries only the info matching its usage. Quantity and amount converters fill
    /// d_convInfoAngabe, while the price converter fills d_convInfoPrice.
    /// </summary>
    public CRBAngabeConverter.ConvInfo d_convInfoAngabe;

    public CRBPriceTypeConverter.ConvInfo d_convInfoPrice;

    public PrintTypeMainPart d_eMainT;
    public string d_sMainNumber = "";
    public string d_sMainOmitSymbol = "";

    /// <summary>
    /// When this is true, the main string is fixed wording such as "Gratis" and not a number, and
    /// WantTabStops does not ask for a decimal tab for it.
    /// </summary>
    public bool d_sMainNumberIsFixText;


    public PrintTypePrePostParts d_ePrefPostT;
    public string d_sPrefix = "";
    public string d_sPostfix = "";


    // methods and impl *********
    public PrintNumberSpec() { }   
    public PrintNumberSpec( ItemUsage eItemUsage ) { d_eUsage = eItemUsage; }
    
    
    /// <summary>
    /// A decimal tab is requested only for a printed main string that is not fixed text. A right
    /// tab before the main part comes with a prefix, and a left tab after it comes with a postfix.
    /// Omit symbols get the prefix and postfix tabs but never a decimal tab. eKeepEmpty and eNotSet
    /// give all false.
    /// </summary>
    public void WantTabStops(  out bool wantDecTabStopMain,
      out bool wantRightTabStopPre,
      out bool wantLeftTabStopPost  )
    {
      // default values "no-TabStops:"
      wantDecTabStopMain = false;
      wantRightTabStopPre = false;
      wantLeftTabStopPost = false;

      // check main Part
      if( d_eMainT == PrintTypeMainPart.ePrintString )
      {
        // Price texts such as "Festpreis: 12.50" leave this flag false, so they also get a decimal
        // tab.
        if( !d_sMainNumberIsFixText )
          wantDecTabStopMain  = true;

        // check pre post
        if( (d_ePrefPostT == PrintTypePrePostParts.ePrintPrefixOnly)
          ||(d_ePrefPostT == PrintTypePrePostParts.ePrintPrefixAndPostifx) )
        {
          wantRightTabStopPre  = true;
        }

        if( (d_ePrefPostT == PrintTypePrePostParts.ePrintPostfixOnly)
          ||(d_ePrefPostT == PrintTypePrePostParts.ePrintPrefixAndPostifx) )
        {
          wantLeftTabStopPost  = true;
        }
      }



      // check main Part
      if( d_eMainT == PrintTypeMainPart.ePrintOmitSymbols )
      {
        // Omit symbols such as "." have no decimal point to align on.
        wantDecTabStopMain = false;
        

        // check pre post
        if( (d_ePrefPostT == PrintTypePrePostParts.ePrintPrefixOnly)
          ||(d_ePrefPostT == PrintTypePrePostParts.ePrintPrefixAndPostifx) )
        {
          wantRightTabStopPre  = true;
        }

        if( (d_ePrefPostT == PrintTypePrePostParts.ePrintPostfixOnly)
          ||(d_ePrefPostT == PrintTypePrePostParts.ePrintPrefixAndPostifx) )
        {
          wantLeftTabStopPost  = true;
        }
      }




    } // WantTabStops




    

  } // PrintNumberSpec




  // ***********************************************************
  public class CRBMengenAngabeConverter
  {    

    // ####################################################
    public CRBMengenAngabeConverter() { }

    /// <summary>
    /// This always prints the plain formatted quantity, whatever the quantity type. It is used for
    /// totals.
    /// </summary>
    public PrintNumberSpec MengeTotalToPrintString( decimal decMenge )
    {
      PrintNumberSpec pn = new PrintNumberSpec(PrintNumberSpec.ItemUsage.eIsMenge);


      
      // ########################################### 
      // MENGE. Aussen nur String oder Dash
      string sRM = this.MengeToString( decMenge, out pn.d_convInfoAngabe );
      
      pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
      pn.d_sMainNumber = sRM;
      
      
      return pn;
    } // MengeTotalToPrintString






    // Vorsicht!
    // wird dieser PrintSpec beim druck verwendet, muss davor der entpsrechende
    // CriticalValue-check durchgeführt werden. 
    public PrintNumberSpec MengeToPrintString_IfA18( string sMeART, decimal decMenge )
    {
      // Except for "B" and "W", every known code gives the same result: the formatted quantity as
      // the main string without prefix or postfix. MengeToString runs before the code is checked,
      // so a conversion error is thrown even for an unknown code.
      PrintNumberSpec pn = new PrintNumberSpec(PrintNumberSpec.ItemUsage.eIsMenge);



      // ########################################### 
      // MENGE. Aussen nur String oder Dash
      string sRM = this.MengeToString( decMenge, out pn.d_convInfoAngabe );


      
      
      // #########################################################
      // Menge STD ************************************************************************
      if( MengenArtInfo.Is_Std_A_VorausmassPlaner( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }
      
      string sStartSym = "";
      string sEndSym = "";
      // Only "B" wraps the quantity, which prints as "(12)".
      if( MengenArtInfo.Is_Std_B_FestmengePlaner( sMeART, out sStartSym, out sEndSym ) )
      {

        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        pn.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.ePrintPrefixAndPostifx;
        pn.d_sPrefix = sStartSym;
        pn.d_sPostfix = sEndSym;

        return pn;
      }
      
      
      if( MengenArtInfo.Is_Std_D_VorausmassAnweisungPlanderEinrechnen( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }



      
      // #########################################################
      // Menge PRIMAERE pos ************************************************************************
      if( MengenArtInfo.Is_Prim_J_EventualPosVorausmassPlanerEinrechnen( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }
      
      if( MengenArtInfo.Is_Prim_K_PrimaerPosFestmengePlanerEinrechnen( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }
      
      
      if( MengenArtInfo.Is_Prim_M_PrimaerPosAnweisungVorausmassPlanerEinrechnen( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }




      
      // #########################################################
      // Menge Eventual ************************************************************************
      if( MengenArtInfo.Is_Evtl_Q_EventualPosVorausmassPlanerNichtEinrechnen( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }
      
      if( MengenArtInfo.Is_Evtl_R_EventualPosFestmengePlanerNichtEinrechnen( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }
      
      
      if( MengenArtInfo.Is_Evtl_U_EventualPosAnweisungVorausmassPlanerNichtEinrechnen( sMeART ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sRM;
        
        return pn;
      }
      
      
      
      
      
      // #########################################################
      // Menge STD  ************************************************************************
      string sEndSymW = "";
      // For "W", d_sMainNumber keeps its empty default, so only the postfix "PER" is printed after
      // an empty main part.
      if( MengenArtInfo.Is_Std_W_PerPosition( sMeART, out sEndSymW ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.ePrintPostfixOnly;
        pn.d_sPostfix = sEndSymW;
        
        return pn;
      }     



      
      
      
      
      
      // Any code not listed, including null or lowercase letters, ends here with an exception.
      string s = string.Format( "CRBMengenangabenConverter: Unbekannte Mengenart {0}.",sMeART );
      throw new System.Exception( s );

    } // MengeToPrintString_IfA18






    // toString calls. ##################################################
    private string MengeToString( decimal decMenge, out CRBAngabeConverter.ConvInfo ci )
    {
      // Whole values are formatted as int with group separators, and values with a fraction use
      // the D5StrFmts quantity format. In both cases the current culture applies. ci records which
      // path was taken.
      ci = CRBAngabeConverter.ConvInfo.eCouldNotConvert;

      string sMenge = "";


      // ***************
      if( Maths.HasNoFractionPart( decMenge ) )
      {
        ci = CRBAngabeConverter.ConvInfo.eInputHadNoFractPart;
        // For example, 12.000m has no fraction, so it gives 12 and prints as "12". 1234 prints as
        // "1,234" under an English culture. Values outside the int range make this cast throw
        // OverflowException.
        int iM = (int)decimal.Truncate( decMenge );

        sMenge = iM.ToString( "#,0");
      }
      else
      {
        ci = CRBAngabeConverter.ConvInfo.eInputHadFractPart;
        sMenge = string.Format( "{0}", decMenge.ToString( PRIDALOR.D5Constants.D5StrFmts.sDecMengeN3 ) );
      }


      if( string.IsNullOrEmpty( sMenge ) )
      {
        ci = CRBAngabeConverter.ConvInfo.eCouldNotConvert;
        throw new System.ArgumentException( "CRBMengenAngabeConverter: Could not convert!" );
      }

      return sMenge;
    } // MengeToString





  } // CRBMengenAngabeConverter








  // ***********************************************************
  public class CRBAngabeConverter
  {    
    /// <summary>
    /// CRBBetragAngabeConverter inherits this class, so both converters use this one ConvInfo type,
    /// which is the type of PrintNumberSpec.d_convInfoAngabe.
    /// </summary>
    public enum ConvInfo
    {
      eNotSet = 0,
      eCouldNotConvert = 1,
      eInputHadFractPart = 2,
      eInputHadNoFractPart = 3,
      MengeAlsText = 4,
      MengenWieBeimRecherchORD = 5,
      MengenartOhneMengenangabe = 6,
    } // enum ConvInfo
  } // CRBAngabeConverter






  // ***********************************************************
  public class CRBBetragAngabeConverter:CRBAngabeConverter
  {
    
    // ####################################################
    public CRBBetragAngabeConverter() { }

    public PrintNumberSpec BetragTotalToPrintString( decimal decBetrag ) 
    {      
      PrintNumberSpec pn = new PrintNumberSpec(PrintNumberSpec.ItemUsage.eIsBetrag);

      string sB = this.BetragToString( decBetrag, out pn.d_convInfoAngabe );
      
      pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
      pn.d_sMainNumber = sB;
      return pn;
    } // BetragTotalToPrintString




    /// <summary>
    /// For "W", the amount is kept fully blank, both main part and prefix/postfix. Every other
    /// code, including unknown ones, prints the formatted amount, so unlike the quantity converter
    /// no exception is thrown for codes.
    /// </summary>
    public PrintNumberSpec BetragToPrintString( string sMeART, decimal decBetrag ) 
    {      
      PrintNumberSpec pn = new PrintNumberSpec(PrintNumberSpec.ItemUsage.eIsBetrag);
      
      string sB = this.BetragToString( decBetrag, out pn.d_convInfoAngabe );
      
      // Menge STD  ************************************************************************
      string sEndSymW = "";
      // The postfix returned here is not used for amounts.
      if( MengenArtInfo.Is_Std_W_PerPosition( sMeART,  out sEndSymW ) )
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.eKeepEmpty;

        pn.d_ePrefPostT = PrintNumberSpec.PrintTypePrePostParts.eKeepEmpty;
      }
      else
      {
        pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
        pn.d_sMainNumber = sB;
      }
      
      
      return pn;
    } // BetragToPrintString








    // toString calls. ##################################################
    public string BetragToString( decimal decBetrag, out ConvInfo ci  )
    {
      // The fraction check only fills ci. The string is always built with the same amount format,
      // so this method never reports eCouldNotConvert.
      ci = ConvInfo.eCouldNotConvert;

      if( Maths.HasNoFractionPart( decBetrag ) )
      {
        ci = ConvInfo.eInputHadNoFractPart;
      }
      else
      {
        ci = ConvInfo.eInputHadFractPart;
      }


      string sTotal = string.Format( "{0}", decBetrag.ToString( PRIDALOR.D5Constants.D5StrFmts.sDecBetragN2 ) );


      return sTotal;
    } // BetragToString






  } // ***** CRBBetragAngabeConverter




  // ***********************************************************


  public class CRBPriceTypeConverter
  {    
    /// <summary>
    /// This enum is separate from CRBAngabeConverter.ConvInfo and is stored in
    /// PrintNumberSpec.d_convInfoPrice.
    /// </summary>
    public enum ConvInfo
    {
      eNotSet = 0,
      eCouldNotConvert = 1,

      eConvertedStringIsPurePriceNumber = 2,
      eConvertedStringIsConstantText = 3,
      eConvertedStringContainsPriceNumber = 4,
      DezimalpreisOhneMenge = 5,

    } // enum ConvInfo


    // special format: setProperty
    public readonly int iDefaultDecimalsToPrint = 2;


    /// <summary>
    /// Until DecimalsToPrint is set, prices use two decimals while the property still reads -1.
    /// </summary>
    string d_sDecFormat = "0.00";
    private int d_iDecimalsToPrint = -1;
    public int DecimalsToPrint
    {
      get { return d_iDecimalsToPrint; }
      
      set
      {
        // Values outside 0..9 fall back to iDefaultDecimalsToPrint, which is 2. For example, 12
        // becomes 2 and 3 stays 3.
        int iProtDecim = value;
        if( (iProtDecim < 0)  || (iProtDecim > 9) )
          iProtDecim = iDefaultDecimalsToPrint;
        
        
        d_iDecimalsToPrint = iProtDecim;

        // The format is "0." followed by one 0 per decimal, for example 3 gives "0.000".
        d_sDecFormat = "0.";
        for( int i=0; i<d_iDecimalsToPrint; i++ )
        {
          d_sDecFormat = d_sDecFormat + "0";
        }
      } // set Decimals

    } // DecimalsToPrint



    // ####################################################
    public CRBPriceTypeConverter() { }

    
    /// <summary>
    /// This maps a price-type letter to a spec. doHideDecPreis replaces the number with dots or an
    /// omit symbol, but it has no effect on the fixed texts for "K", "I" and "N". Any letter not
    /// handled by a case throws ArgumentException.
    /// </summary>
    public PrintNumberSpec PriceTypeToPrintString( char cPreisArtSymbol, decimal decPreis, bool doHideDecPreis )
    {           
      PrintNumberSpec pn = new PrintNumberSpec(PrintNumberSpec.ItemUsage.eIsPrice);
      pn.d_convInfoPrice = ConvInfo.eCouldNotConvert;

      bool bHasBeenConverted = false;
      // This uses the current culture and has no group separators, for example 1234.5 gives
      // "1234.50" with the default two decimals.
      string sExtendedPrice = string.Format( "{0}", decPreis.ToString( d_sDecFormat ) );
      string sDashedPrice = "......";

      

      // #################################################################
      // do it
      switch( cPreisArtSymbol )
      {
        
        case 'A':
          bHasBeenConverted = true;

          // When hidden, "A" prints only the omit symbol ".", and WantTabStops then asks for no
          // decimal tab.
          if( doHideDecPreis )
          {
            pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintOmitSymbols;
            pn.d_sMainOmitSymbol = ".";

            pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          }
          else
          {
            pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;
            pn.d_sMainNumber = sExtendedPrice;

            pn.d_convInfoPrice = ConvInfo.eConvertedStringIsPurePriceNumber;
          }
          break;



        // FestPreis
        case 'F':
          bHasBeenConverted = true;
          // "F", "G", "P" and "R" all follow the same pattern: a label followed by either the
          // price or the six dots.
          pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;

          if( doHideDecPreis )
          {
            pn.d_sMainNumber = string.Format( "Festpreis: {0}", sDashedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          }
          else
          {
            pn.d_sMainNumber = string.Format( "Festpreis: {0}", sExtendedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringContainsPriceNumber;
          }
          break;


          
        // GlobalPreis
        case 'G':
          bHasBeenConverted = true;
          pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;

          if( doHideDecPreis )
          {
            pn.d_sMainNumber = string.Format( "Global: {0}", sDashedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          }
          else
          {
            pn.d_sMainNumber = string.Format( "Global: {0}", sExtendedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringContainsPriceNumber;
          }
          break;
          
          
          
        // Gratis
        case 'K':
          bHasBeenConverted = true;
          pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;

          pn.d_sMainNumber = "Gratis";

          // The fixed texts for "K", "I" and "N" set d_sMainNumberIsFixText so that they are not
          // aligned at a decimal tab.
          pn.d_sMainNumberIsFixText = true;
          pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          break;
          
        
        // Inbegriffen
        case 'I':
          bHasBeenConverted = true;
          pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;

          pn.d_sMainNumber = "Inbegriffen";
          pn.d_sMainNumberIsFixText = true;

          pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          break;
          
          
          
        // NichtOfferiert
        case 'N':
          bHasBeenConverted = true;
          pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;

          pn.d_sMainNumber = "Nicht offeriert";
          pn.d_sMainNumberIsFixText = true;

          pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          break;
          
          
          
        // Pauschal
        case 'P':
          bHasBeenConverted = true;
          pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;

          if( doHideDecPreis )
          {
            pn.d_sMainNumber = string.Format( "Pauschal: {0}", sDashedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          }
          else
          {
            pn.d_sMainNumber = string.Format( "Pauschal: {0}", sExtendedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringContainsPriceNumber;
          }
          break;


          
        // Regie
        case 'R':
          bHasBeenConverted = true;
          pn.d_eMainT = PrintNumberSpec.PrintTypeMainPart.ePrintString;

          if( doHideDecPreis )
          {
            pn.d_sMainNumber = string.Format( "Regiepreis: {0}", sDashedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringIsConstantText;
          }
          else
          {
            pn.d_sMainNumber = string.Format( "Regiepreis: {0}", sExtendedPrice );
            pn.d_convInfoPrice = ConvInfo.eConvertedStringContainsPriceNumber;
          }
          break;
          
          
          
        // nicht konvertierbare Preistypen
        case 'H':

        // These letters fall through to the shared break without marking a conversion, so they end
        // in the same exception as unknown letters.
        case 'J':

        case 'L':

        case 'M':

        case 'O':

        case 'Q':

          break;

      } // switch



      // The spec's info is set to eCouldNotConvert before throwing, but the spec itself is not
      // returned to the caller.
      if( !bHasBeenConverted )
      {
        pn.d_convInfoPrice = ConvInfo.eCouldNotConvert;
        string s = string.Format( "{0} ist kein gültiger Preistyp!", cPreisArtSymbol.ToString() );
        throw new System.ArgumentException( s );
      }

      return pn;
    } // PriceTypeToPrintString






    // #############################################
    public static bool IstFestpreisPlaner( char cPreisArtSymbol )
    {
      // Only 'F' counts, and the test is case-sensitive.
      bool bIsFestpr = false;

      switch( cPreisArtSymbol )
      {          
        case 'F':
          bIsFestpr = true;
          break;

      } // switch

      return bIsFestpr;
    } // IstFestpreisPlaner




    // #############################################
    public static bool HasNoPriceNumber( char cPreisArtSymbol )
    {
      // Only 'K' and 'N' count. 'I' is also printed as fixed text but returns false here.
      bool bHasNoPrice = false;

      switch( cPreisArtSymbol )
      {          
        // Gratis
        case 'K':
          bHasNoPrice = true;
          break;
          
        
        // NichtOfferiert
        case 'N':
          bHasNoPrice = true;
          break;

      } // switch

      return bHasNoPrice;
    } // HasNoPriceNumber



  } // CRBPriceTypeConverter






















  // ***********************************************************
  public class PosNumPrintFormatter
  {

    // ***********************************************
    public static string FormatUsingTabStop( string sRawPosNum, bool isResPos, bool isSpezPos, 
      bool isEcoPos, string sEcoMarker, bool isVar99 )
    {
      // This gives the same result as FormatWithoutTabStop, except that a tab replaces the space
      // between marker and number, and a plain number gets a leading tab.
      return FormatPosNum( true, sRawPosNum, isResPos, isSpezPos, isEcoPos, sEcoMarker, isVar99 );
    } // FormatUsingTabStop



    public static string FormatWithoutTabStop( string sRawPosNum, bool isResPos, bool isSpezPos, 
      bool isEcoPos, string sEcoMarker, bool isVar99 )
    {
      return FormatPosNum( false, sRawPosNum, isResPos, isSpezPos, isEcoPos, sEcoMarker, isVar99 );
    } // FormatWithoutTabStop



    // *********************
    private static string FormatPosNum( bool useTabStops, string sRawPosNum, bool isResPos, bool isSpezPos, 
      bool isEcoPos, string sEcoMarker, bool isVar99 )
    {
      // Only the first true flag is used, in the order Res, Spez, Eco, Var99. For example,
      // isResPos with "111.201" gives "R\t111.201" with tabs or "R 111.201" without.
      string sPrintPosNum = "";
      if( isResPos )
      {
        if( useTabStops )
          sPrintPosNum = string.Format( @"R{0}{1}", "\t",  sRawPosNum );
        else
          sPrintPosNum = string.Format( "R {0}",  sRawPosNum );
      } // Res
      else if( isSpezPos )
      {
        if( useTabStops )
          sPrintPosNum = string.Format( @"S{0}{1}", "\t",  sRawPosNum );
        else
          sPrintPosNum = string.Format( "S {0}",  sRawPosNum );
      } // Spez
      else if( isEcoPos )
      {
        // The Eco marker text is printed in place of a letter, so the marker "E" gives
        // "E\t111.201".
        if( useTabStops )
          sPrintPosNum = string.Format( @"{2}{0}{1}", "\t",  sRawPosNum, sEcoMarker );
        else
          sPrintPosNum = string.Format( "{1} {0}",  sRawPosNum, sEcoMarker );
      } // Eco
      else if( isVar99 )
      {
        if( useTabStops )
          sPrintPosNum = string.Format( @"{2}{0}{1}", "\t",  sRawPosNum, "99" );
        else
          sPrintPosNum = string.Format( "{1} {0}",  sRawPosNum, "99" );
      } // Var99
      else
      {
        // Without any flag, the tab version still begins with a tab so the number lines up with
        // marked numbers.
        if( useTabStops )
          sPrintPosNum = string.Format( @"{0}{1}", "\t",  sRawPosNum );
        else
          sPrintPosNum = string.Format( "{0}", sRawPosNum );
      }

      return sPrintPosNum;
    } // FormatPosNum

  } // PosNumPrintFormatter








  // ***********************************************************
  public class Maths
  {

    public static bool HasNoFractionPart( decimal decVal )
    { 
      // This subtracts the truncated value, which also works for negatives: -2.5 minus -2 is -0.5,
      // so the result is false. Trailing zeros do not matter, since 12.000m counts as whole.
      return (decimal.Subtract( decVal, decimal.Truncate( decVal ) ) == new decimal(0) );
    } // HasNoFractionPart
    




    // ***********************************************************
    public static void CheckLowKeyHighKeyValue( 
      decimal? decValToCheck, 
      decimal BasisWert, 
      decimal relativeLowKey, 
      decimal relativeHighKey,
      out bool isUnderLowBound,
      out bool isOverHighBound )
    {      
      // A null value leaves both flags false.
      isUnderLowBound = false;
      isOverHighBound = false;


      decimal locLowKey = relativeLowKey;
      decimal locHighKey = relativeHighKey;

      // The relative keys are swapped if they are given in reverse order, so (10, -5) behaves like
      // (-5, 10).
      if( relativeLowKey > relativeHighKey )
      {
        locLowKey = relativeHighKey;
        locHighKey = relativeLowKey;
      }


      // The bounds are relative to BasisWert and inclusive. For example, with base 100, low -5 and
      // high 10, 94 is under, 95 and 110 are neither, and 111 is over.
      decimal decAbsoluteLowKey = BasisWert + locLowKey;
      decimal decAbsoluteHighKey = BasisWert + locHighKey; 


      if( decValToCheck.HasValue )
      {
        // is value lower than lower bound?
        if( (decValToCheck < decAbsoluteLowKey) 
           && ( decValToCheck != null ))
        {
          isUnderLowBound = true;
        }
        
        
        // is value greater than upper bound?
        if( (decValToCheck > decAbsoluteHighKey) 
           && ( decValToCheck != null ))
        {
          isOverHighBound = true;
        }

      }
    } // CheckLowKeyHighKeyValue



  } // class


  } // DartusToolBox02
} // namespace
