/*
 * Data model for an offer comparison printout. OffertCmpPrintData is the root: it carries a
 * document header line, a comparison header line, the sorted offer list and the applied filter
 * settings. It also holds separate line lists for addresses, positions, conditions and user
 * comments, plus two total lines. Each PrintDataLine pairs a role with one PrintDataLabel, which
 * gives its level, kind and text, and with a list of PrintDataElement. Each element points to a
 * PrintDataOffert and holds typed PrintDataSubElement values. Every list field is created together
 * with its object, so a fresh instance has empty lists rather than null ones.
 */
using System.Collections.Generic;

using PRIDALOR.ObroniaPrinting;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    /// <summary>
    /// One compared offer as the printout sees it; elements refer to it through TheOffData.
    /// </summary>
    public class PrintDataOffert
    {
        /// <summary> Accessor - Offert ID
        /// </summary>
        public int TheOffID;
        public bool IsKV;
        public bool IsCalcBasis;
        /// <summary>
        /// -1 marks a rank that has not been assigned yet.
        /// </summary>
        public int IRang = -1;
        /// <summary>
        /// Starts as an empty string, so readers need no null check while it is unset.
        /// </summary>
        public string SMultiLineUserComment = "";
    }
    public class PrintDataLabel
    {
        /// <summary>
        /// Members run down the hierarchy from document to sub-position; eNotSet is 0 and is the
        /// value of a new label.
        /// </summary>
        public enum ePrintLevel
        {
            eNotSet = 0,
            eFiller,
            LvDokument,
            PosKapitelGruppe,
            PosKapitelUntergruppe,
            PosKapitel,
            PosAbschnitt000,
            PosAbschnitt,
            PosUnterabschnitt,
            PosHauptposition,
            PosUnterpositionsgruppe,
            PosUnterpositionsuntergruppe,
            PosUnterposition
        }
        public enum eDataKind
        {
            eNotSet = 0,
            ePos,
            eTmg
        }


        /// <summary>
        /// Stays eNotSet unless assigned, and IsDoubleWidthPrintAllowed then returns false.
        /// </summary>
        public ePrintLevel PrintLevel;
        public eDataKind DataKind;
        public bool HasPosMasterValue;
        public bool HasPosBasisValue;
        public string PosNum;

        /// <summary>
        /// -2 is the initial value before a source offer is recorded.
        /// </summary>
        public int LabelSrcOffertID = -2;

        public string SMeH = "";

        public List<string> TextLines = new List<string>();


        /// <summary>  IST eine LAynoutPosition welche DoubleWidth für 2. linie AUSLÖST, nicht etwa die gedruckt wird.
        /// Subsumer. aken pos&amp;tmg
        /// </summary>
        public bool IsDoubleWidthPrintAllowed()
        {
            // Only four levels give true: PosHauptposition, PosUnterabschnitt, PosAbschnitt and
            // PosAbschnitt000. A PosUnterposition or PosKapitel label falls through every branch
            // and returns false, and so does eNotSet.
            bool isPosAllow = false;
            if (PrintLevel == ePrintLevel.PosHauptposition)
            {
                isPosAllow = true;
            }
            else
                if (PrintLevel == ePrintLevel.PosUnterabschnitt)
                {
                    isPosAllow = true;
                }
                else
                    if (PrintLevel == ePrintLevel.PosAbschnitt)
                    {
                        isPosAllow = true;
                    }
                    else
                        if (PrintLevel == ePrintLevel.PosAbschnitt000)
                        {
                            isPosAllow = true;
                        }
            return isPosAllow;
        }


    }
    /// <summary>
    /// One value inside an element, tagged by ItsRole. Text goes in SData, and the nullable decData
    /// stays null unless a number is set.
    /// </summary>
    public class PrintDataSubElement
    {
        public enum Role
        {
            eNotSet = 0,
            eAdr_Text,
            eAdr_Text_Missing,

            ePos_DiffProz,
            ePos_DiffBetrag,
            ePos_Total,
            ePos_Menge,
            ePos_PreisKV,
            ePos_TextLine,
            ePos_TmgKeyData,

            eTotalBrutto,
            eTotalNetto,

            eKond_DiffProz,
            eKond_DiffBetrag,
            eKond_Total,

            eUserKommentar
        };

        public Role ItsRole = Role.eNotSet;
        public string SData;
        /// <summary>
        /// Nullable so that an absent number stays null rather than reading as 0.
        /// </summary>
        public decimal? decData = null;

        /// <summary>
        /// Both line counters start at -1 until they are filled.
        /// </summary>
        public int PosText_ZCnt = -1;
        public int PosText_ZNr = -1;
        public string PosText_SZNr;
        public string PosText_SVarNr;
        public string PosText_SUserPosMarker;
        public bool PosText_IsAlternateVar;
        public string PosText_SAlternateCode;


        /// <summary>
        /// The Tmg strings start empty rather than null.
        /// </summary>
        public string STmgKey = "";
        public string STmgKA = "";
        public string STmgOGLPOS = "";
        public string STmgEA = "";
        public string STmgETYP = "";
        public string STmgVARGR = "";
        public string STmgPREISRELVB = "";

    }
    public class PrintDataElement
    {
        public enum Role
        {
            eNotSet = 0,

            eDataMissing,
            eDataPresent
        };
        /// <summary>
        /// Stays eNotSet until it is set to eDataMissing or eDataPresent.
        /// </summary>
        public Role ItsRole = Role.eNotSet;
        public PrintDataOffert TheOffData;

        /// <summary>  Gibt Auskunft über TextSubElems in ElemenPrintData.  </summary>
        public List<PrintDataSubElement> GetPosTextSubElems()
        {
            // Builds a new list on each call, keeps the order of ItsSubElems, and is empty when no
            // ePos_TextLine entry exists. Changing the result leaves ItsSubElems as it is,
            // although the entries are the same objects.
            List<PrintDataSubElement> resLst = new List<PrintDataSubElement>();

            foreach (PrintDataSubElement pchkSubElem in ItsSubElems)
            {
                if (pchkSubElem.ItsRole == PrintDataSubElement.Role.ePos_TextLine)
                {
                    resLst.Add(pchkSubElem);
                }
            }

            return resLst;
        }
        /// <summary>  Gibt Element mit TMG Info zurück, falls vorhanden (XX != null). </summary>
        public PrintDataSubElement GetTmgDataSubElem()
        {

            // List.Find returns the first match. With duplicate ePos_TmgKeyData entries only the
            // first comes back, and null comes back when there is none.
            PrintDataSubElement resElem = ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.ePos_TmgKeyData);

            return resElem;
        }
        /// <summary>
        /// Declared after the methods but initialised with the object, so both lookups work on a
        /// fresh element.
        /// </summary>
        public List<PrintDataSubElement> ItsSubElems = new List<PrintDataSubElement>();
    }

    public class PrintDataLine
    {
        public enum Role
        {
            eNotSet = 0,

            eDocHeader,
            eCmpHeader,

            eAreaAdressHeader,
            eAreaAdressEntry,

            eAreaPosHeader,
            eAreaPosEntry,
            eAreaPosFillerEndTmgs,
            eAreaPosFillerTheEnd,

            eAreaKondHeader,
            eAreaKondEntry,
            eAreaKondFiller,

            eTotalBrutto,
            eTotalNetto,

            eOffertUserCommentHeader,
            eOffertUserCommentEntry

        };
        public Role ItsRole = Role.eNotSet;
        /// <summary>
        /// The label and the element list are created with the line, so a new line has an unset
        /// label and no elements.
        /// </summary>
        public PrintDataLabel ItsLabel = new PrintDataLabel();
        public List<PrintDataElement> ItsElems = new List<PrintDataElement>();

    }

    /// <summary>
    /// The address area holds nothing but its line list, like the position, condition and user
    /// comment containers below.
    /// </summary>
    public class AdressenPrintData
    {
        public List<PrintDataLine> DataLines = new List<PrintDataLine>();
    }
    public class PositionenPrintData
    {
        public List<PrintDataLine> DataLines = new List<PrintDataLine>();
    }
    public class KonditionenPrintData
    {
        public List<PrintDataLine> DataLines = new List<PrintDataLine>();
    }

    public class UserCommentPrintData
    {
        public List<PrintDataLine> DataLines = new List<PrintDataLine>();
    }

    /// <summary>
    /// Records the view filters that were applied. The nested flags are bool?, so null stays
    /// distinct from an explicit true or false.
    /// </summary>
    public class AppliedDataFilterInfo
    {
        public class ShowLvAndTmgFilter
        {
            public bool? showLevel = null;
            public bool? showTmg = null;
        }
        /// <summary>
        /// Same as ShowLvAndTmgFilter but without the Tmg flag; it is used for the Zwi and Pos
        /// filters.
        /// </summary>
        public class ShowLvFilter
        {
            public bool? showLevel = null;
        }

        public ShowLvAndTmgFilter ShowFltDok = new ShowLvAndTmgFilter();
        public ShowLvAndTmgFilter ShowFltKap = new ShowLvAndTmgFilter();
        public ShowLvAndTmgFilter ShowFltAbs = new ShowLvAndTmgFilter();
        public ShowLvFilter ShowFltZwi = new ShowLvFilter();
        public ShowLvFilter ShowFltPos = new ShowLvFilter();

        /// <summary>
        /// These strings and the list start as null, unlike the filter objects above.
        /// </summary>
        public string chapZfs;
        public string viewFltZfsLvs;
        public string viewFltZfsPosVal;
        public List<string> tmgZfs;
        public string tmgAtts;
    }
    public class OffertCmpPrintData
    {
        public AppliedDataFilterInfo TheAppliedDataFiltInfo;

        public PrintDataLine DocHeader;
        public PrintDataLine CmpHeader;

        /// <summary>
        /// Starts at 100.
        /// </summary>
        public decimal BasisWert = 100.0m;

        public List<PrintDataOffert> SortedOffertList = new List<PrintDataOffert>();
        /// <summary>
        /// Evaluates to -20, which also differs from the -2 that LabelSrcOffertID starts with.
        /// </summary>
        public int KvOffertID = -2 *10; // init, welche nicht real auftreten kann
        public AdressenPrintData AdrData = new AdressenPrintData();

        public PositionenPrintData PosData = new PositionenPrintData();
        /// <summary>
        /// TotalBrutto follows the position area and TotalNetto follows the condition area; both
        /// start as empty lines with role eNotSet.
        /// </summary>
        public PrintDataLine TotalBrutto = new PrintDataLine();

        public KonditionenPrintData KondData = new KonditionenPrintData();
        public PrintDataLine TotalNetto = new PrintDataLine();

        public UserCommentPrintData UserComment = new UserCommentPrintData();
    }
}
