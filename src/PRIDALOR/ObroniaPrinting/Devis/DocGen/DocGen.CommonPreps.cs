/*
 * Turns a one-letter document type code into a DokumentType, works out which measurement and stage
 * columns that type may print, and supplies display labels for document and content types. The
 * PrintDokTypeInfo constructor resolves the code through GetInternalTypeFromSCode and passes the
 * resulting type to PrintDokCaps, whose switch sets every capability flag once. Callers read those
 * flags through ItsDokCaps. DocTemplateResult holds field-name sets that the caller fills in, and
 * its Boolean flags only reflect those sets after AnalyseResult has run.
 */
using System;
using System.Collections.Generic;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
  public class PrintDokTypeInfo
  {
    public DokumentType ItsDokType { get { return d_dokType; } }
    public string SDocTypeCode     { get { return d_sDocTypeCode; } }

    public PrintDokCaps ItsDokCaps   { get { return d_itsDokCaps;   } }



    private readonly DokumentType    d_dokType   = DokumentType.eNotSet;
    private readonly string          d_sDocTypeCode = "";

    private readonly PrintDokCaps    d_itsDokCaps;

    
    /// <summary>
    /// An unknown code still constructs: the type becomes eNotSet and every capability reports
    /// false, while SDocTypeCode keeps the raw input.
    /// </summary>
    public PrintDokTypeInfo( string sDocTypeCode )
    {
      d_dokType      = PrintDokTypeInfo.GetInternalTypeFromSCode(sDocTypeCode);
      
      d_sDocTypeCode = sDocTypeCode;

      d_itsDokCaps = new PrintDokCaps( d_dokType );
    }

    /// <summary>
    /// Matching is ordinal and case-sensitive, so "C" yields eOFFERT, but "c", "CC", an empty
    /// string or null all end as eNotSet. The checks are separate ifs rather than else-ifs, but the
    /// codes are distinct, so at most one can match.
    /// </summary>
    internal static DokumentType GetInternalTypeFromSCode( string sDocTypeCode )
    {
      DokumentType result = DokumentType.eNotSet;

      if( sDocTypeCode == "B" ) { result = DokumentType.eLEIST; }
      if( sDocTypeCode == "C" ) { result = DokumentType.eOFFERT; }
      if( sDocTypeCode == "D" ) { result = DokumentType.eVERTRAG; }
      if( sDocTypeCode == "E" ) { result = DokumentType.eRECH_TEIL; }
      if( sDocTypeCode == "F" ) { result = DokumentType.eRECH_SITUATION; }
      if( sDocTypeCode == "G" ) { result = DokumentType.eRECH_SCHLUSS_TEIL; }
      if( sDocTypeCode == "H" ) { result = DokumentType.eRECH_SCHLUSS_SITUATION; }
      if( sDocTypeCode == "K" ) { result = DokumentType.eKOST; }
      if( sDocTypeCode == "P" ) { result = DokumentType.eKATALOG; }

      return result;
    }

    /// <summary>
    /// Several labels are padded with spaces to 20 characters, for example "OFFERTE" followed by 13
    /// blanks; the four invoice labels carry no padding. A type without a case returns an empty
    /// string.
    /// </summary>
    public static string GetNameForType( DokumentType eT, bool paddSpaces )
    {
      string          sResult = "";

      switch( eT )
      {
        case DokumentType.eNotSet:                     
        {
          sResult = ""; 
          break; 
        }
        
        // dokTypes:
        // 
        case DokumentType.eKOST:                       { sResult = "KOSTENVORANSCHLAG   ";               break; }
        case DokumentType.eLEIST:                      { sResult = "LEISTUNGSVERZEICHNIS"; break; }
        case DokumentType.eOFFERT:                     { sResult = "OFFERTE             ";             break; }
        case DokumentType.eVERTRAG:                    { sResult = "VERTRAG             ";                     break; }
        case DokumentType.eRECH_TEIL:                  { sResult = "TEILRECHNUNG";       break; }
        case DokumentType.eRECH_SCHLUSS_TEIL:          { sResult = "SCHLUSSRECHNUNG";     break; }
        case DokumentType.eRECH_SITUATION:             { sResult = "SITUATIONSRECHNUNG";          break; }
        case DokumentType.eRECH_SCHLUSS_SITUATION:     { sResult = "SCHLUSS-SITUATIONSRECHNUNG"; break; }
        case DokumentType.eKATALOG:                    { sResult = "KATALOG             ";         break; }
      }
      
      // Only trailing blanks are removed, so the padded "OFFERTE" entry becomes "OFFERTE" and
      // unpadded labels pass through unchanged.
      if( paddSpaces == false )
      {
        sResult = sResult.TrimEnd( new char[]{ ' ' } );
      }
      return sResult;
    }

    /// <summary>
    /// Same scheme for content types: labels are padded to the 11 characters of "Kurzfassung", and
    /// an unlisted value yields an empty string.
    /// </summary>
    public static string GetNameForType( PrintContentType eT, bool paddSpaces )
    {
      string          sResult = "";

      switch( eT )
      {
        case PrintContentType.eVolltext:      { sResult = "Volltext   ";  break; }
        case PrintContentType.eKurzfassung:   { sResult = "Kurzfassung";  break; }
        case PrintContentType.eSuchtitel:     { sResult = "Suchtitel  ";  break; }
      }
      
      if( paddSpaces == false )
      {
        sResult = sResult.TrimEnd( new char[]{ ' ' } );
      }
      return sResult;
    }
  }

  /// <summary>
  /// The Soll and Etp flags report true only when CanPrintAusmasse is also true, so a type that
  /// cannot print measurements never exposes these sub-columns.
  /// </summary>
  public class PrintDokCaps
  {
    private         DokumentType            d_dokType = DokumentType.eNotSet;

    private readonly bool d_canPrintAusmasse;
    private readonly bool d_canPrintSollAusmass;

    private readonly bool d_canPrintEtpBisher;
    private readonly bool d_canPrintEtpNeu;
    private readonly bool d_canPrintEtpGeplant;

    /// <summary>
    /// Unlike the other flags, this one is not readonly and can be changed through its property
    /// after construction.
    /// </summary>
    private          bool      d_ignoresMengenArten;


    public bool CanPrintAusmasse     { get { return d_canPrintAusmasse; } }

    public bool CanPrintSollAusmass  { get { return this.CanPrintAusmasse && d_canPrintSollAusmass;  } }
    
    public bool CanPrintEtpBisher    { get { return this.CanPrintAusmasse && d_canPrintEtpBisher;    } }
    public bool CanPrintEtpNeu       { get { return this.CanPrintAusmasse && d_canPrintEtpNeu;       } }
    public bool CanPrintEtpGeplant   { get { return this.CanPrintAusmasse && d_canPrintEtpGeplant;   } }

    public bool IgnoresMengenArten   
    { 
      get { return d_ignoresMengenArten; } 
      set { d_ignoresMengenArten = value; }
    }

    
    /// <summary>
    /// eKOST, eLEIST, eOFFERT and eVERTRAG allow measurements with only the planned stage.
    /// eRECH_TEIL and eRECH_SCHLUSS_TEIL add Soll and the new stage and ignore Mengen-Arten. The
    /// two situation types also allow the Bisher stage. eKATALOG and eNotSet allow nothing. A type
    /// without a case leaves every readonly flag at its default, false.
    /// </summary>
    public PrintDokCaps( DokumentType docType )
    {
      d_dokType = docType;

      switch( d_dokType )
      {
        case DokumentType.eNotSet:
          {
            d_canPrintAusmasse    = false;

            d_canPrintSollAusmass = false;

            d_canPrintEtpGeplant  = false;
            d_canPrintEtpBisher   = false;
            d_canPrintEtpNeu      = false;
          
            this.IgnoresMengenArten = false;
            
            break;
          }

        // KOST.VORANSCHLAG
        // LEIST.VERZNB
        // OFFERTE
        // VERTRAG
        case DokumentType.eKOST:
        case DokumentType.eLEIST:
        case DokumentType.eOFFERT:
        case DokumentType.eVERTRAG:
          {
            d_canPrintAusmasse    = true;

            d_canPrintSollAusmass = false;

            d_canPrintEtpGeplant  = true;
            d_canPrintEtpBisher   = false;
            d_canPrintEtpNeu      = false;

            this.IgnoresMengenArten = false;
            
            break;
          }
        
        // TEILRECH
        // SCHLUSSRECH
        case DokumentType.eRECH_TEIL:
        case DokumentType.eRECH_SCHLUSS_TEIL:
          {
            d_canPrintAusmasse    = true;

            d_canPrintSollAusmass = true;

            d_canPrintEtpGeplant  = false;
            d_canPrintEtpBisher   = false;
            d_canPrintEtpNeu      = true;

            this.IgnoresMengenArten = true;
            
            break;
          }
        
        // SITUATIONSRECH
        // SCHLUSS-SITUATIONSRECH
        case DokumentType.eRECH_SITUATION:
        case DokumentType.eRECH_SCHLUSS_SITUATION:
          {
            d_canPrintAusmasse    = true;

            d_canPrintSollAusmass = true;

            d_canPrintEtpGeplant  = false;
            d_canPrintEtpBisher   = true;
            d_canPrintEtpNeu      = true;

            this.IgnoresMengenArten = true;
            
            break;
          }

        // KATALOG
        case DokumentType.eKATALOG:
          {
            d_canPrintAusmasse    = false;

            d_canPrintSollAusmass = false;

            d_canPrintEtpGeplant  = false;
            d_canPrintEtpBisher   = false;
            d_canPrintEtpNeu      = false;

            this.IgnoresMengenArten = false;

            break;
          }
      }
    }
  }

  /// <summary>
  /// The sets are public fields filled by the caller; the Boolean flags stay false until
  /// AnalyseResult derives them.
  /// </summary>
  public class DocTemplateResult
  {
    public HashSet<String>        d_setTplNmsNotInSrc;
    public HashSet<String>        d_setNmsResolved;

    public HashSet<String>        d_setSrcNmsNotInTpl;

    public HashSet<String>        d_setNmsResolvedSerialPrint;

    public Boolean                d_hasNoFldsAtAll;
    public Boolean                d_hasNoKnownFlds;

    public Boolean                d_hasNoSerialFlds;
    public Boolean                d_hasUnknownFlds;

    /// <summary>
    /// Null and empty are treated differently. d_hasNoFldsAtAll needs both sets to be null, so two
    /// empty sets leave it false. d_hasNoSerialFlds reacts only to null. d_hasUnknownFlds needs a
    /// non-null, non-empty set. d_setSrcNmsNotInTpl is not read here.
    /// </summary>
    public void AnalyseResult()
    {
      this.d_hasNoFldsAtAll = this.d_setNmsResolved == null && this.d_setTplNmsNotInSrc == null;
      // && binds tighter than ||, so this reads as "null, or non-null and empty"; in short, true
      // for a null or empty resolved set.
      this.d_hasNoKnownFlds = this.d_setNmsResolved == null || this.d_setNmsResolved != null && this.d_setNmsResolved.Count == 0;
      
      this.d_hasNoSerialFlds = this.d_setNmsResolvedSerialPrint == null;
      this.d_hasUnknownFlds  = this.d_setTplNmsNotInSrc != null && this.d_setTplNmsNotInSrc.Count != 0;
    }
  }
}
