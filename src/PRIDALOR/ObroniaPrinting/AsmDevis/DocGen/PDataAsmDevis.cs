using System.Collections.Generic;
using PRIDALOR.ObroniaPrinting.AsmDevis.DocPrint;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocGen
{
  //////////////////////////////////////////////////////////////////////////
  // keep in mind layout restrictions: PItemLabel nr displayed width ??mm
  public class PrintDataLabel
  {
    /// <summary>
    /// -1 is kept until a number is assigned; the string fields start empty rather than null.
    /// </summary>
    public long iNo = -1;
    public string sNo = "";
    public string SEtappeNum = "";
    public string SPosNum = "";
    public string SPosTmgKey = "";
    public string SDesc = "";
  }

  //////////////////////////////////////////////////////////////////////////
  // keep in mind layout restrictions: Kopieck displayed width ??mm
  public class PrintDataElement
  {
    public enum Role
    {
      eNotSet,
      eDocTitle, //= type - info
      eDocSubLeft1, // = erster Info-Datensatz unterhalb des Dokumentstitels, links
      eDocSubLeft2,  // = zweiter Info-Datensatz unterhalb des Dokumentstitels, links
      eDataTextNo, // Hk/Dt-Std - wie DataTextDesc
      eDataTextEtappeNo,
      eDataTextEtappeStatusVer,
      eDataTextEtappeStatusUnv,
      eDataTextEtappeStatusInaktiv,
      eDataTextPosNum, // positions Nr
      eDataTextPosTmgKey, // TMG-OrdNum
      eDataTextDesc, // Position - Beschr
      eDataTextFormel, // not display atm
      eDataTextMenge,  // Position - Menge
      eDataTextBetrag, // Einheitspreis
      eLegendEtpNo,
      eLegendEptStatus,
      eLegendEtpDatum,
      eLegendEptDesc
    };

    public Role ItsRole = PrintDataElement.Role.eNotSet;
    /// <summary>
    /// Unlike the label strings, SData starts null, and iData stays null when the element carries
    /// no number.
    /// </summary>
    public string SData;
    public int? iData = null;
  }

  //////////////////////////////////////////////////////////////////////////
  public class PrintDataLine
  {
    // kind of items...
    public enum Role { 
      eNotSet,
      eDataMain,          // Datenzeile eines ASM oder eines IE - Wert. (Devis-Rn)
      eEtappenLegende     // EtappenObjekte mit Etappenstatus
    }

    public Role ItsRole = PrintDataLine.Role.eNotSet;
    /// <summary>
    /// Every line gets its own label and element list, so none is shared between lines.
    /// </summary>
    public PrintDataLabel ItsLabel = new PrintDataLabel();
    public List<PrintDataElement> ItsElems = new List<PrintDataElement>();
  }

  //////////////////////////////////////////////////////////////////////////
  public class AsmDevisEntryLinesPrintData
  {
    public List<PrintDataLine> DataLines = new List<PrintDataLine>();
  }

  //////////////////////////////////////////////////////////////////////////
  public class AsmDevisPrintData
  {
    public PrintDataLine DocHeader;
    public AsmDevisEntryLinesPrintData AsmEntries = new AsmDevisEntryLinesPrintData();
    /// <summary>
    /// Both entry lists are created up front, so callers can add lines without null checks;
    /// DocHeader stays null until it is assigned.
    /// </summary>
    public AsmDevisEntryLinesPrintData EtappenLegendEntries = new AsmDevisEntryLinesPrintData();
   }//class AsmDevisPrintData
}
