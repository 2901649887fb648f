/*
 * Holds the options a user picks for printing a generated Devis document, grouped into nested
 * option classes for the table of contents, totals and conditions, context images and files,
 * Ausmass (quantity) printing, and cover pages per document type. The outer class owns one
 * instance of each group. Most groups are built with their defaults when it is constructed. The
 * Ausmass group is the exception: it is created only by SetDocTypeCode, because its answers depend
 * on the capabilities of the chosen document type. Callers should therefore set the document type
 * code before asking any Ausmass question, since d_ausmasse and ItsDokTypeInfo stay null until
 * then.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using PRIDALOR.LANLAVIK;
using static PRIDALOR.ObroniaPrinting.DocPrint.DataETAP;

namespace PRIDALOR.ObroniaPrinting.Devis.DocGen {

 ////////////////////////////////////////////////////////////////////
 public class GenDocUserPrintOptions
 ////////////////////////////////////////////////////////////////////
 {
  public OptRelatedDevisInfo d_optRelatedDevisInfo = new OptRelatedDevisInfo();
  /// <summary>
  /// Null until SetDocTypeCode runs; it is replaced each time a different code is set.
  /// </summary>
  private PrintDokTypeInfo d_dokTypeInfo;
  public PrintDokTypeInfo ItsDokTypeInfo => d_dokTypeInfo;
  public PrintContentType d_contentType;
  public PRIDALOR.ObroniaPrinting.DocGen.DocHeaderFrameKindE d_headerFrameKind;
  public bool d_printCRBVariableNummer;
  public bool d_printMgEinheitenLegende;

  public double d_margLmm = 14.0;
  public double d_margTmm = 10.0;
  public double d_margRmm = 8.0;
  public double d_margBmm = 10.0;

  public bool? ignoreMLV = null;
  public bool? restrictToCRBCodes = null;
  public bool? restrictToKatalogCodes = null;

  public System.DateTime d_printDateTime = System.DateTime.MinValue;

  public int d_selFontSizeIdx;
  public int d_docPageStartingNumber = -1;
  /// <summary>
  /// Starts as the DocPagesCountCodeAuto code (-1) rather than a real page count; the other special
  /// code is DocPagesCountCodeKeine (-2).
  /// </summary>
  public int d_iDocPagesCount = DocPagesCountCodeAuto;
  public System.Windows.Media.Color d_headerBkgColor = Colors.LightGray;
  public System.Windows.Media.Color d_headerTxtColor = Colors.Black;
  public System.Windows.Media.Color d_headerFrmColor = Colors.Gray;
  public bool d_autoReplacePrintInvalidSuchtitel = true;
  public bool d_printDoubledWidth = true;
  public bool d_printMgArtenLegende = true;

  public  int d_omitNumFreeLinesOther = 0;
  public int d_omitNumFreeLinesKond = 1;
  public System.Drawing.Color d_omitSymColor = System.Drawing.Color.DarkGray;

  /// <summary>
  /// Left null by the constructor and created only in SetDocTypeCode, because it needs the document
  /// type info to answer its capability checks.
  /// </summary>
  public AusmassPrintOptions d_ausmasse;

  public TotalPrintOptions d_totals = new TotalPrintOptions();

  public KontextdatenPrintOptions d_kontextDaten = new KontextdatenPrintOptions();

  public TocOptions d_tocOpts = new TocOptions();

  /// <summary>
  /// These are static but not readonly, so any code can reassign them; they are compared against
  /// d_iDocPagesCount as special page-count codes.
  /// </summary>
  public static int DocPagesCountCodeAuto = -1;
  public static int DocPagesCountCodeKeine = -2;


  ////////////////////////////////////////////////////////////////////
  public class TocOptions
  ////////////////////////////////////////////////////////////////////
  {
   private bool d_generateToc;
   public bool GenerateToc {
    get { return d_generateToc; }
    set { d_generateToc = value; }
   }
   private TocPosition d_tocPos;
   public TocPosition TocPos {
    get { return d_tocPos; }
    set { d_tocPos = value; }
   }
   /// <summary>
   /// Returns the German display label for a TOC position, or an empty string for any value not
   /// handled here.
   /// </summary>
   public static string GetNameForType(TocPosition curEnumT) {
    string sData = "";
    switch (curEnumT) {
     case TocPosition.atDocStart:
      sData = "Am Anfang";
      break;
     case TocPosition.atDocEnd:
      sData = "Am Ende";
      break;
     default:
       break;
    }
    return sData;
   }
   /// <summary>
   /// The set of TOC levels to include; the constructor puts in 1, 2 and 3, and ApplyTocLevel can
   /// add up to level 9.
   /// </summary>
   readonly System.Collections.Generic.HashSet<int> d_tocLevels = new System.Collections.Generic.HashSet<int>();
   /// <summary>
   /// Maps document element kinds to their outline level; an element kind with no entry is treated
   /// as body text by GetOutlineLevelOf.
   /// </summary>
   readonly System.Collections.Generic.Dictionary<DocElement2TOC,int> d_elem2TocLevel = new System.Collections.Generic.Dictionary<DocElement2TOC, int>();

   public TocOptions() {
    //// hard-coded: druckt TOC generell immer mit den Levels 1..3 aus

    ApplyTocLevel(1);
    // Levels are added one at a time through ApplyTocLevel, so each one passes its 1..9 range
    // check.
    ApplyTocLevel(2);
    ApplyTocLevel(3);

    ////// Konfigurierung der TOC-Level für dDocElem
    d_elem2TocLevel.Add(DocElement2TOC.eDocTitle, 1);
    // Each Add throws if the key is already present, so every element kind may appear only once in
    // this list.
    d_elem2TocLevel.Add(DocElement2TOC.eTocItself, 1);
    d_elem2TocLevel.Add(DocElement2TOC.eDevisChapter, 1);
    d_elem2TocLevel.Add(DocElement2TOC.eTotalSummary, 2);
    d_elem2TocLevel.Add(DocElement2TOC.eKondsSummary, 2);
    // With this table, the largest level any element gets is 3, which matches the three TOC levels
    // applied above.
    d_elem2TocLevel.Add(DocElement2TOC.eTotalBruttoNetto, 3);

    d_elem2TocLevel.Add(DocElement2TOC.eLegends, 2);
    d_elem2TocLevel.Add(DocElement2TOC.eKatAbschnitt, 1);
    d_elem2TocLevel.Add(DocElement2TOC.eKatUnterAbschnitt, 2);
   }

   /// <summary>
   /// Silently ignores levels outside 1..9 (for example 0 or 10). Adding a level that is already
   /// present leaves the set unchanged.
   /// </summary>
   public void ApplyTocLevel(int iLv) {
    if (iLv >= 1 && iLv <= 9) {
     d_tocLevels.Add(iLv);
    }
   }
   public bool AppliesTocLevel(int iLv) {
    bool bDoes = d_tocLevels.Contains(iLv);
    return bDoes;
   }
   /// <summary>
   /// True only for element kinds that have an entry in d_elem2TocLevel, because GetIntLevelOf
   /// returns -1 for all others.
   /// </summary>
   public bool HasOutlineLevel(DocElement2TOC dElem) {
    return GetIntLevelOf(dElem) != -1;
   }
   /// <summary>
   /// Turns the stored integer level into the Aspose.Words outline level. For example,
   /// eTotalSummary is stored as 2 and becomes Level2. Unmapped elements and any value outside 1..9
   /// fall back to BodyText.
   /// </summary>
   public Aspose.Words.OutlineLevel GetOutlineLevelOf(DocElement2TOC dElem) {
    Aspose.Words.OutlineLevel eRet = Aspose.Words.OutlineLevel.BodyText;
    int iLv = GetIntLevelOf(dElem);
    if (iLv != -1) {
     switch (iLv) {
      case 1:
       eRet = Aspose.Words.OutlineLevel.Level1;
       break;
      case 2:
       eRet = Aspose.Words.OutlineLevel.Level2;
       break;
      case 3:
       eRet = Aspose.Words.OutlineLevel.Level3;
       break;
      case 4:
       eRet = Aspose.Words.OutlineLevel.Level4;
       break;
      case 5:
       eRet = Aspose.Words.OutlineLevel.Level5;
       break;
      case 6:
       eRet = Aspose.Words.OutlineLevel.Level6;
       break;
      case 7:
       eRet = Aspose.Words.OutlineLevel.Level7;
       break;
      case 8:
       eRet = Aspose.Words.OutlineLevel.Level8;
       break;
      case 9:
       eRet = Aspose.Words.OutlineLevel.Level9;
      break;
      default:
       eRet = Aspose.Words.OutlineLevel.BodyText;
       break;
     }
    }
    return eRet;
   }

   /// <summary>
   /// Uses -1 as the "not mapped" sentinel, which callers test for instead of relying on an
   /// exception.
   /// </summary>
   private int GetIntLevelOf(DocElement2TOC dElem) {
    if (d_elem2TocLevel.Keys.Contains(dElem)) {
     return d_elem2TocLevel[dElem];
    }
    return -1;
   }
  } // class TocOptions


  ////////////////////////////////////////////////////////////////////
  public class OptRelatedDevisInfo
  ////////////////////////////////////////////////////////////////////
  {
   public int d_iNumSuchtitelSpezifikation;
   public int d_iNumSuchtitelUebrige;

   /// <summary>
   /// Counts as invalid when the two counts add up to anything other than zero. For example, 2
   /// Spezifikation and 3 Uebrige give 5, so this returns true.
   /// </summary>
   public bool HasInvalidSuchtitel() {
    bool bRet = (d_iNumSuchtitelSpezifikation + d_iNumSuchtitelUebrige) != 0;
    return bRet;
   }
   /// <summary>
   /// Builds a German status line for the user. With counts 2 and 3 it reports 5 invalid Suchtitel
   /// and then the 2/3 split between Spezifikation and Uebrige.
   /// </summary>
   public string GetSuchtitelInfoString() {
    string sRet = "";
    if (HasInvalidSuchtitel()) {
     var iNumTotInvalid = d_iNumSuchtitelSpezifikation + d_iNumSuchtitelUebrige;
     sRet = string.Format("Das Devis hat zum Ausdruck {0} ungültige Suchtitel", iNumTotInvalid);
     sRet += string.Format(" ('Spezifikation': {0}, 'Uebrige': {1})", d_iNumSuchtitelSpezifikation, d_iNumSuchtitelUebrige);
    }
    else {
     sRet = "Alle Suchtitel im Devis sind zum Ausdruck gültig.";
    }
    return sRet;
   }
  } // class OptRelatedDevisInfo

  /// <summary>
  /// Recreates the type info only when no info exists yet or the code has changed. Replacing it
  /// also builds a fresh AusmassPrintOptions, which drops every Ausmass setting made earlier.
  /// Setting the same code again keeps both objects.
  /// </summary>
  public void SetDocTypeCode(string sDocTypeCode) {
   if (d_dokTypeInfo == null || (d_dokTypeInfo != null && d_dokTypeInfo.SDocTypeCode != sDocTypeCode)) {
    d_dokTypeInfo = new PrintDokTypeInfo(sDocTypeCode);
    d_ausmasse = new AusmassPrintOptions(d_dokTypeInfo);
   }
  }
  /// <summary>
  /// Falls back to 10.0 when the selected index matches neither known constant. If both constants
  /// were equal, the small size would win because it is checked second.
  /// </summary>
  public double GetSelectedFontSize(GenDocPrintInternalConfig config) {
   double dSize = 10.0;
   if (d_selFontSizeIdx == PRIDALOR.ObroniaPrinting.DocGen.GenDocOptionsVM.cFontSizeIdxRegular) {
    dSize = config.d_FontSizeRegular;
   }
   if (d_selFontSizeIdx == PRIDALOR.ObroniaPrinting.DocGen.GenDocOptionsVM.cFontSizeIdxSmall) {
    dSize = config.d_FontSizeSmall;
   }
   return dSize;
  }
  ////////////////////////////////////////////////////////////////////
  public class TotalPrintOption
  ////////////////////////////////////////////////////////////////////
  {
   /// <summary>
   /// Header texts for the total summary tables; the document-level part 2 header is empty by
   /// default.
   /// </summary>
   public string sHeaderPart1Text = "ZUSAMMENSTELLUNG";
   public string sHeaderPart1Betrag = "TOTALBETRAG";
   public string sHeaderPart2Dokument = "";
   public string sHeaderPart2Kapitel = "KAPITEL";
   public string sHeaderPart2Abschnitt = "ABSCHNITT";

   public System.Drawing.Color borderColorDokument = System.Drawing.Color.Black;
   public System.Drawing.Color borderColorKapitel = System.Drawing.Color.Black;
   public System.Drawing.Color borderColorAbschnitt = System.Drawing.Color.Black;

   /// <summary>
   /// Readonly. The field initializer sets it, and the constructor then overwrites it with its
   /// argument.
   /// </summary>
   public readonly bool AllowPrintNone = true;
   public readonly bool OptimizeIfSinglePosDataLine = true;

   public bool d_doPrintTotals = true;
   /// <summary>
   /// Nullable so that "not set" can be told apart from an explicit false; TotalPrintOptions sets
   /// it only on some levels.
   /// </summary>
   public bool? d_doPrintSubTotals = null;
   public bool? d_doPrintSubSubTotals = null;

   public bool d_doPrintMEGLSubTotals = true;

   public TotalPrintOption(bool allowPrintNone) {
    AllowPrintNone = allowPrintNone;
   }
   /// <summary>
   /// Only acts when printing nothing is not allowed. If both totals and MEGL subtotals are off, it
   /// switches totals back on. For example, the position level is built with allowPrintNone false,
   /// so turning off both flags and calling this re-enables d_doPrintTotals.
   /// </summary>
   public void MakeValidIf() {
    if (!AllowPrintNone) {
     if (!d_doPrintTotals && !d_doPrintMEGLSubTotals) {
      d_doPrintTotals = true;
     }
    }
   }
  }  // class TotalPrintOption


  ////////////////////////////////////////////////////////////////////
  public class KonditionenPrintOption
  ////////////////////////////////////////////////////////////////////
  {
   /// <summary>
   /// intended to display text in a list
   /// </summary>
   public string KondTypeToPrintString(eKonditionArt eArt) {
    string sRet = "";
    switch (eArt) {
     case eKonditionArt.eUnbekannt:
      sRet = "?";
      break;
     case eKonditionArt.ePrdPositionRabatt:
      break;
     case eKonditionArt.eRabatt:
      sRet = "R";
      break;
     case eKonditionArt.eMengenabzug:
      sRet = "M";
      break;
     case eKonditionArt.eSkonto:
      sRet = "S";
      break;
     case eKonditionArt.eRapport:
      sRet = "Rb";
      break;
     case eKonditionArt.eAktienRabatt:
      sRet = "Rc";
      break;
     case eKonditionArt.eBrennstoffEpAbzug:
      sRet = "Bre";
      break;
     case eKonditionArt.eBrennsatoffKpAbzug:
      sRet = "Brk";
      break;
     case eKonditionArt.eVergAbschlag:
      sRet = "V";
      break;
     case eKonditionArt.eEisenZuschlag:
      sRet = "E";
      break;
     case eKonditionArt.eWuestenZuschlag:
      sRet = "W";
      break;
     case eKonditionArt.eAufpreisMinus:
      sRet = "A-";
      break;
     case eKonditionArt.eAufpreisPlus:
      sRet = "A+";
      break;
     case eKonditionArt.eUebernahmePreis:
      sRet = "ueb";
      break;
    }
    return sRet;
   }
   /// <summary>
   /// Titles and entry names used in the conditions table; the defaults are German labels.
   /// </summary>
   public bool d_printMEGLLinksAsStandaloneTable = true;
   public string d_sKondTableTitle = "Konditionen";
   public string d_sKondBruttoEntryName = "Brutto";
   public string d_sKondvRGTotalEntryName = "vRG - Total";
   public string d_sKondNettoEntryName = "Netto";

   public System.Drawing.Color d_borderColor = System.Drawing.Color.Black;
   public System.Drawing.Color d_spacerEntryColor  = System.Drawing.Color.Gray;
  }

  ////////////////////////////////////////////////////////////////////
  public class TotalPrintOptions
  ////////////////////////////////////////////////////////////////////
  {
   public TotalPrintOption d_position;
   public TotalPrintOption d_abschnitt;
   public TotalPrintOption d_kapitel;
   public TotalPrintOption d_dokument;

   public KonditionenPrintOption d_kondOpts;

   /// <summary>
   /// The position level is the only one created with printing nothing disallowed. The kapitel,
   /// abschnitt and dokument levels get subtotals switched on, and the dokument level also gets
   /// sub-subtotals explicitly set to false.
   /// </summary>
   public TotalPrintOptions() {
    d_position = new TotalPrintOption(false);
    d_abschnitt = new TotalPrintOption(true);
    d_kapitel = new TotalPrintOption(true);
    d_kapitel.d_doPrintSubTotals = true;
    // The d_abschnitt that survives construction is this second instance, and it is the one with
    // subtotals switched on.
    d_abschnitt = new TotalPrintOption(true);
    d_abschnitt.d_doPrintSubTotals = true;
    d_dokument = new TotalPrintOption(true);
    d_dokument.d_doPrintSubTotals = true;
    d_dokument.d_doPrintSubSubTotals = false;
    d_kondOpts = new KonditionenPrintOption();
   }
  }

  public class KontextBilderPrintOptions {
   public bool? PrintSmallRange {
    get {
     return d_printSmallRange;
    }
    set {
     d_printSmallRange = value;
    }
   }

   public bool? PrintFullRange {
    get {
     return d_printFullRange;
    }
    set {
     d_printFullRange = value;
    }
   }

   public int MaxImgPerLine {
    get
    {
     return d_maxImgPerLine;
    }
    set
    {
     d_maxImgPerLine = value;
    }
   }
   
   /// <summary>
   /// The initializers give null, but the constructor overwrites both, so a new instance starts
   /// with small range true and full range false.
   /// </summary>
   private bool? d_printSmallRange = null;
   private bool? d_printFullRange = null;
   /// <summary>
   /// By default at most two images per line are printed; the setter does no range check on the
   /// value it stores.
   /// </summary>
   private int d_maxImgPerLine = 2;

   public KontextBilderPrintOptions() {
    d_printSmallRange = true;
    d_printFullRange = false;
   }
  }

  public class KontextPosDateienPrintOptions
  {
   public bool WantPrint;
   public KontextBilderPrintOptions d_imgOpts;

   public KontextPosDateienPrintOptions()
   {
    // Context position files are printed by default, with their own image options instance.
    WantPrint = true;
    d_imgOpts = new KontextBilderPrintOptions();
   }
  }

  public class KontextPrdDetailPrintOptions {
   public bool WantPrint;
   public KontextBilderPrintOptions d_imgOpts;

   public KontextPrdDetailPrintOptions() {
    // Product details are printed by default; their image options instance is separate from the
    // one for position files, so the two can differ.
    WantPrint = true;
    d_imgOpts = new KontextBilderPrintOptions();
   }
  }

  public class KontextdatenPrintOptions {
   public KontextPosDateienPrintOptions d_posDateienOpts;
   public KontextPrdDetailPrintOptions d_prdDetailOpts;
   public KontextdatenPrintOptions() {
    // Both sub-option objects are created here, so neither is ever null right after construction.
    d_posDateienOpts = new KontextPosDateienPrintOptions();
    d_prdDetailOpts = new KontextPrdDetailPrintOptions();
   }
  }

  ////////////////////////////////////////////////////////////////////
  public class AusmassPrintOptions
  ////////////////////////////////////////////////////////////////////
  {
   /// <summary>
   /// Controls when the header of an Etappen group is left out; the default is to omit it when one
   /// group or only totals are printed.
   /// </summary>
   public enum OmitEtpGroupeHeaderE {
    OmitAlways,
    OmitNever,
    OmitIfPrintsOneGroup,
    OmitIfPrintsOneGroupOrTotalsOnly,
    OmitIfPrintsSingleDataLine,
    OmitIfPrintsOneGroupOrSingleDataLine
   }
   public OmitEtpGroupeHeaderE eOmitEtapGroupeHeader = OmitEtpGroupeHeaderE.OmitIfPrintsOneGroupOrTotalsOnly;

   public enum OmitEtpGroupeDetailTotalLineE {
    OmitNever,
    OmitIfPrintsSingleDataLine,
    OmitIfPrintsSingleDataLineMarkDataLine
   }
   public bool d_printMengenartenLegende;
   public AusmassPrintOptions.OmitEtpGroupeDetailTotalLineE eOmitEtpGroupeDetailTotalLine;

   public string d_sEtapTableTitle = "Verzeichnis der ETAPPEN";
   public System.Drawing.Color d_borderColor = System.Drawing.Color.Black;

   /// <summary>
   /// Readonly and set once in the constructor. Every capability check below dereferences it, so a
   /// null passed to the constructor only fails later, on the first query.
   /// </summary>
   private readonly PrintDokTypeInfo d_dokTypeInfo;

   /// <summary>
   /// Each Want flag holds only the user's wish; the DoPrint members below combine it with what the
   /// document type is able to print.
   /// </summary>
   private bool d_wantPrintSollAussmass = true;
   private bool d_wantPrintEtpGroupGeplant = true;
   private bool d_wantPrintEtpGroupBisher = true;
   private bool d_wantPrintEtpGroupNeu = true;
   private bool d_wantPrintEtpGroupGeplantTotal = true;
   private bool d_wantPrintEtpGroupBisherTotal = true;
   private bool d_wantPrintEtpGroupNeuTotal = true;
   private bool d_wantPrintEtappenTotalOnLevelPosition = true;
   private bool d_wantPrintEtappenMEGLTotalOnLevelAbschnitt = true;
   private bool d_wantPrintEtappenMEGLTotalOnLevelKapitel = true;
   private bool d_wantPrintEtappenMEGLTotalOnLevelDokument = true;

   private bool d_wantPrintEtappenTotalOnLevelAbschnitt = true;
   private bool d_wantPrintEtappenTotalOnLevelKapitel = true;
   private bool d_wantPrintEtappenTotalOnLevelDokument = true;

   public bool WantPrintSollAussmass
   {
    get { return d_wantPrintSollAussmass; }
    set { d_wantPrintSollAussmass = value; }
   }
   public bool WantPrintEtpGroupGeplant
   {
    get { return d_wantPrintEtpGroupGeplant; }
    set { d_wantPrintEtpGroupGeplant = value; }
   }
   public bool WantPrintEtpGroupBisher
   {
    get { return d_wantPrintEtpGroupBisher; }
    set { d_wantPrintEtpGroupBisher = value; }
   }
   public bool WantPrintEtpGroupNeu
   {
    get { return d_wantPrintEtpGroupNeu; }
    set { d_wantPrintEtpGroupNeu = value; }
   }
   public bool WantPrintEtpGroupGeplantTotal
   {
    get { return d_wantPrintEtpGroupGeplantTotal; }
    set { d_wantPrintEtpGroupGeplantTotal = value; }
   }
   public bool WantPrintEtpGroupBisherTotal
   {
    get { return d_wantPrintEtpGroupBisherTotal; }
    set { d_wantPrintEtpGroupBisherTotal = value; }
   }
   public bool WantPrintEtpGroupNeuTotal
   {
    get { return d_wantPrintEtpGroupNeuTotal; }
    set { d_wantPrintEtpGroupNeuTotal = value; }
   }
   public bool WantPrintEtappenTotalOnLevelPosition
   {
    get { return d_wantPrintEtappenTotalOnLevelPosition; }
    set { d_wantPrintEtappenTotalOnLevelPosition = value; }
   }

   public bool WantPrintEtappenMEGLTotalOnLevelAbschnitt
   {
    get { return d_wantPrintEtappenMEGLTotalOnLevelAbschnitt; }
    set { d_wantPrintEtappenMEGLTotalOnLevelAbschnitt = value; }
   }
   public bool WantPrintEtappenMEGLTotalOnLevelKapitel
   {
    get { return d_wantPrintEtappenMEGLTotalOnLevelKapitel; }
    set { d_wantPrintEtappenMEGLTotalOnLevelKapitel = value; }
   }
   public bool WantPrintEtappenMEGLTotalOnLevelDokument
   {
    get { return d_wantPrintEtappenMEGLTotalOnLevelDokument; }
    set { d_wantPrintEtappenMEGLTotalOnLevelDokument = value; }
   }

   public bool WantPrintEtappenTotalOnLevelAbschnitt
   {
    get { return d_wantPrintEtappenTotalOnLevelAbschnitt; }
    set { d_wantPrintEtappenTotalOnLevelAbschnitt = value; }
   }
   public bool WantPrintEtappenTotalOnLevelKapitel
   {
    get { return d_wantPrintEtappenTotalOnLevelKapitel; }
    set { d_wantPrintEtappenTotalOnLevelKapitel = value; }
   }
   public bool WantPrintEtappenTotalOnLevelDokument
   {
    get { return d_wantPrintEtappenTotalOnLevelDokument; }
    set { d_wantPrintEtappenTotalOnLevelDokument = value; }
   }

   public bool d_markOverUnderFlowMengen = true;
   public bool d_markOverUnderFlowBetraege = true;

   public bool d_printEtpLegende = true;

   /// <summary>
   /// True only if the document type can print the Soll Ausmass and the user wants it.
   /// </summary>
   public bool DoPrintSollAusmass
   {
    get {
     var bRet = d_dokTypeInfo.ItsDokCaps.CanPrintSollAusmass && WantPrintSollAussmass;
     return bRet;
    }
   }
   /// <summary>
   /// A group counts as printing data if either its details or its total line print.
   /// </summary>
   public bool DoPrintEtpGroupAnyData(EtpStatusGroup eGrp) {
    return DoPrintEtpGroupeDetails(eGrp) || DoPrintEtpGroupeTotal(eGrp);
   }
   /// <summary>
   /// eNotSet and any unlisted group give false. The other groups need both the matching document
   /// type capability and the user's detail flag.
   /// </summary>
   public bool DoPrintEtpGroupeDetails(EtpStatusGroup eGrp) {
    bool bRet = false;
    switch (eGrp) {
     case EtpStatusGroup.eNotSet:
      bRet = false;
      break;
     case EtpStatusGroup.eGeplant:
      bRet = d_dokTypeInfo.ItsDokCaps.CanPrintEtpGeplant && WantPrintEtpGroupGeplant;
      break;
     case EtpStatusGroup.eBisher:
      bRet = d_dokTypeInfo.ItsDokCaps.CanPrintEtpBisher && WantPrintEtpGroupBisher;
      break;
     case EtpStatusGroup.eNeu:
      bRet = d_dokTypeInfo.ItsDokCaps.CanPrintEtpNeu && WantPrintEtpGroupNeu;
      break;
    }
    return bRet;
   }
   /// <summary>
   /// Same pattern as DoPrintEtpGroupeDetails, but it checks the user's total flags instead of the
   /// detail flags.
   /// </summary>
   public bool DoPrintEtpGroupeTotal(EtpStatusGroup eGrp) {
    bool bRet = false;
    switch (eGrp) {
     case EtpStatusGroup.eNotSet:
      bRet = false;
      break;
     case EtpStatusGroup.eGeplant:
      bRet = d_dokTypeInfo.ItsDokCaps.CanPrintEtpGeplant && WantPrintEtpGroupGeplantTotal;
      break;
     case EtpStatusGroup.eBisher:
      bRet = d_dokTypeInfo.ItsDokCaps.CanPrintEtpBisher && WantPrintEtpGroupBisherTotal;
      break;
     case EtpStatusGroup.eNeu:
      bRet = d_dokTypeInfo.ItsDokCaps.CanPrintEtpNeu && WantPrintEtpGroupNeuTotal;
      break;
    }
    return bRet;
   }
   /// <summary>
   /// Returns the last printed column in the order SollAusmass, Geplant, Bisher, Neu, so later
   /// groups take priority. For example, with Bisher and Neu printing, this gives "Neu". It returns
   /// an empty string when nothing prints.
   /// </summary>
   public string GetLastTotalNameToPrint() {
    string sRet = "";
    // SollAusmass is the last column only when none of the three Etappen groups prints.
    if (!DoPrintEtpGroupAnyData(EtpStatusGroup.eNeu) && !DoPrintEtpGroupAnyData(EtpStatusGroup.eBisher)
     && !DoPrintEtpGroupAnyData(EtpStatusGroup.eGeplant) && DoPrintSollAusmass) {
     sRet = "SollAusmass";
    }
    else if (!DoPrintEtpGroupAnyData(EtpStatusGroup.eNeu) && !DoPrintEtpGroupAnyData(EtpStatusGroup.eBisher)
      && DoPrintEtpGroupAnyData(EtpStatusGroup.eGeplant)) {
     sRet = "Geplant";
    }
    else if (!DoPrintEtpGroupAnyData(EtpStatusGroup.eNeu)
      && DoPrintEtpGroupAnyData(EtpStatusGroup.eBisher)) {
     sRet = "Bisher";
    }
    else if (DoPrintEtpGroupAnyData(EtpStatusGroup.eNeu)) {
     sRet = "Neu";
    }
    return sRet;
   }
   /// <summary>
   /// Mirror of GetLastTotalNameToPrint: it returns the first printed column in the same order. For
   /// example, with Soll and Geplant off but Bisher and Neu on, this gives "Bisher".
   /// </summary>
   public string GetFirstTotalNameToPrint() {
    string sRet = "";
    if (!DoPrintSollAusmass
     && !DoPrintEtpGroupAnyData(EtpStatusGroup.eGeplant) && !DoPrintEtpGroupAnyData(EtpStatusGroup.eBisher)
     && DoPrintEtpGroupAnyData(EtpStatusGroup.eNeu)) {
     sRet = "Neu";
    }
    else if (!DoPrintSollAusmass && !DoPrintEtpGroupAnyData(EtpStatusGroup.eGeplant)
     && DoPrintEtpGroupAnyData(EtpStatusGroup.eBisher)
     ) {
     sRet = "Bisher";
    }
    else if (!DoPrintSollAusmass && DoPrintEtpGroupAnyData(EtpStatusGroup.eGeplant)) {
     sRet = "Geplant";
    }
    else if (DoPrintSollAusmass) {
     sRet = "SollAusmass";
    }
    return sRet;
   }
   /// <summary>
   /// Gives true only when the document type can print Ausmasse and at least one of Soll, Geplant,
   /// Bisher or Neu would print. Otherwise, including when the capability is missing, it gives
   /// false.
   /// </summary>
   public bool DoPrintAnyAusmasse() {
    if (d_dokTypeInfo.ItsDokCaps.CanPrintAusmasse) {
     if (DoPrintSollAusmass) {
      return true;
     }
     if (DoPrintEtpGroupAnyData(EtpStatusGroup.eGeplant)) {
      return true;
     }
     if (DoPrintEtpGroupAnyData(EtpStatusGroup.eBisher)) {
      return true;
     }
     if (DoPrintEtpGroupAnyData(EtpStatusGroup.eNeu)) {
      return true;
     }
    }
    return false;
   }
   public enum RefLevel {
    ePosition,
    eAbschnitt,
    eKapitel,
    eDokument
   }
   /// <summary>
   /// The MEGL totals have no case for ePosition, so that level always gives false here, as does
   /// every level when the type cannot print Ausmasse.
   /// </summary>
   public bool DoPrintEtappenMEGLTotalOnLevel(RefLevel refLv) {
    if (d_dokTypeInfo.ItsDokCaps.CanPrintAusmasse) {
     bool bRet = false;
     switch (refLv) {
      case RefLevel.eAbschnitt:
       bRet = this.WantPrintEtappenMEGLTotalOnLevelAbschnitt;
       break;
      case RefLevel.eKapitel:
       bRet = this.WantPrintEtappenMEGLTotalOnLevelKapitel;
       break;
      case RefLevel.eDokument:
       bRet = this.WantPrintEtappenMEGLTotalOnLevelDokument;
       break;
     }
     return bRet;
    }
    return false;
   }
   /// <summary>
   /// Unlike the MEGL variant, this one handles all four reference levels. It still needs the
   /// type's CanPrintAusmasse capability to return anything but false.
   /// </summary>
   public bool DoPrintEtappenTotalOnLevel(RefLevel refLv) {
    if (d_dokTypeInfo.ItsDokCaps.CanPrintAusmasse) {
     bool bRet = false;
     switch (refLv) {
      case RefLevel.ePosition:
       bRet = this.WantPrintEtappenTotalOnLevelPosition;
       break;
      case RefLevel.eAbschnitt:
       bRet = this.WantPrintEtappenTotalOnLevelAbschnitt;
       break;
      case RefLevel.eKapitel:
       bRet = this.WantPrintEtappenTotalOnLevelKapitel;
       break;
      case RefLevel.eDokument:
       bRet = this.WantPrintEtappenTotalOnLevelDokument;
       break;
     }
     return bRet;
    }
    return false;
   }

   public AusmassPrintOptions(PrintDokTypeInfo dokTypeInfo) {
    d_dokTypeInfo = dokTypeInfo;
   }

   public PrintDokTypeInfo TheDokTypeInfo => d_dokTypeInfo;
  }

  ////////////////////////////////////////////////////////////////////
  public class DeckblattOptions
  ////////////////////////////////////////////////////////////////////
  {
   public bool ApplyDocTpl;
   public string SDocTplFileName = "";
   public bool prependToTrgDoc = true;
   public bool adjustPgMargRL;
   public bool showDeckblattStandalone;
   public string TestAddedProp = "";
   public bool warnOnUnknownDocTplNames = true;
   public bool abortOnUnknownDocTplNames;

   /// <summary>
   /// Compares the current values with the field initializers: no template applied, empty file
   /// name, prepend on, margin adjust off, standalone off, warnings on and abort off. TestAddedProp
   /// is not part of this comparison.
   /// </summary>
   public bool IsEqualToDefault() {
    if (!ApplyDocTpl && 
     string.IsNullOrEmpty(SDocTplFileName) &&
     prependToTrgDoc && 
     !adjustPgMargRL && 
     !showDeckblattStandalone &&
     warnOnUnknownDocTplNames && 
     !abortOnUnknownDocTplNames
     ) 
    {
     return true;
    }
    return false;
   }
  }

  ////////////////////////////////////////////////////////////////////
  public class OptsPerDokType
  ////////////////////////////////////////////////////////////////////
  {
   /// <summary>
   /// The key is fixed at construction and exposed read-only, so an entry cannot drift away from
   /// its dictionary key.
   /// </summary>
   readonly string d_sKey;
   public string SKey => d_sKey;
   public DeckblattOptions TheDeckblattOptions = new DeckblattOptions();

   public OptsPerDokType(string sKey) {
    d_sKey = sKey;
   }
  }
  ////////////////////////////////////////////////////////////////////
  public class OptsPerDokTypeDict : System.Collections.Generic.Dictionary<string,OptsPerDokType>
  ////////////////////////////////////////////////////////////////////
  {
   public OptsPerDokTypeDict() {

   }

   /// <summary>
   /// Returns the existing entry for the key, or adds a new one with default cover-page options.
   /// The out flag tells the caller which of the two happened. A null key makes the dictionary
   /// methods throw.
   /// </summary>
   public OptsPerDokType GetOrCreateOptsPerDokType(string sKey, out bool dataNewCreated) {
    dataNewCreated = false;
    if (!ContainsKey(sKey)) {
     OptsPerDokType optsForDocType = new OptsPerDokType(sKey);
     dataNewCreated = true;
     Add(sKey, optsForDocType);
    }
    return this[sKey];
   }
  }

  /// <summary>
  /// Holds one set of cover-page options per document type key, created on demand through
  /// GetOrCreateOptsPerDokType.
  /// </summary>
  public OptsPerDokTypeDict d_optsPerDokTypeDict = new OptsPerDokTypeDict();
 } // class GenDocUserPrintOptions
} // namespace
