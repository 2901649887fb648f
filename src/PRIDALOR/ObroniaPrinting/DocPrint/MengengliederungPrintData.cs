/*
 * Plain data holders for printing a quantity breakdown. A DataMEGL line carries text fields and
 * number specs and owns a list of DataASMZ lines. Each DataASMZ may point back to its DataMEGL and
 * carry a DataETAP with stage data. Constructors keep only the usage, which is readonly, and
 * whoever fills the objects sets all other fields.
 */
using System.Collections.Generic;
using static PRIDALOR.LIB.DartusToolBox02;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Print-Rohdaten einer Zeile der Mengengliederung (MEGL): Teilmengen-Zeile, Total-Zeile oder Konditionen-Detail
    /// </summary>
    public class DataMEGL
    {
        /// <summary>
        /// The usage is fixed at construction through the readonly e_usage.
        /// </summary>
        public enum Usage { eNotSet, eDataLine, eTotalLine, eKondLinkDetail }

        /// Rahmen links/rechts der Gruppen 2/3 werden nicht als Zell-Rahmen gedruckt, sondern simuliert
        public static readonly bool d_simulateBordersRL = false;

        public readonly Usage e_usage;

        public string sKA;
        public string sOGLPSL;
        public string sEG;
        public string sErTYP;
        public string sVAR;
        public string sNGL;
        public string sRGL;
        public string sPreisVB;
        public string sVRG;
        public string sMWST;
        public bool? MWStSatzIsZero;
        public string sMeART;

        public string d_sMengenEinheit;
        public string d_sPreisArt;
        public string d_sTotalLabel = "Total";

        public PrintNumberSpec d_psMenge;
        public PrintNumberSpec d_psTotalMenge;
        public PrintNumberSpec d_psPreisToPrint;
        public PrintNumberSpec d_psBetrag;
        public PrintNumberSpec d_psTotalBetrag;

        /// <summary>
        /// The list instance is fixed, and its contents are filled from outside.
        /// </summary>
        public readonly List<DataASMZ> d_asmzDataList = new List<DataASMZ>();

        /// iOrigIdx: Index der Teilmenge (-1: Total)
        public DataMEGL(Usage eUsage, int iOrigIdx)
        {
            e_usage = eUsage;
        }

        /// Gruppe 2a: Einrichtungstyp, Variante, Preis-VB
        public bool HasGruppe02a()
        {
            // True when at least one of the three texts is neither null nor empty.
            return !string.IsNullOrEmpty(sErTYP) || !string.IsNullOrEmpty(sVAR) || !string.IsNullOrEmpty(sPreisVB);
        }

        /// Gruppe 2b: Nutzungs- und Raumgliederung
        public bool HasGruppe02b()
        {
            return !string.IsNullOrEmpty(sNGL) || !string.IsNullOrEmpty(sRGL);
        }

        public bool HasVRG()
        {
            return !string.IsNullOrEmpty(sVRG);
        }

        public bool HasMWStSatz()
        {
            // True for any set value, zero or not. Only null counts as no VAT rate.
            return MWStSatzIsZero.HasValue;
        }
    }

    /// <summary>
    /// Print-Rohdaten einer Ausmasszeile (ASMZ) bzw. einer Etappen-Gruppen-Zeile unter einer MEGL-Zeile
    /// </summary>
    public class DataASMZ
    {
        public enum Usage
        {
            eNotSet, eSollVorausmass, eEtpGroupHeaderLine, eDataLine,
            eEtpGroupTotalGeplantLine, eEtpGroupTotalBisherLine, eEtpGroupTotalNeuLine
        }

        public static readonly string SLabelSoll = "Soll";
        public static readonly string STotalDesc = "Total";

        public readonly Usage e_usage;

        public string sZeilenNum;
        public string sDesc;
        public string sFormel;

        public PrintNumberSpec d_psMenge;
        public PrintNumberSpec d_psPreisToPrint;
        public PrintNumberSpec d_psBetrag;

        /// <summary>
        /// Links to the stage data and to the owning DataMEGL. The constructor sets neither, so
        /// either may be null.
        /// </summary>
        public DataETAP EtapData;
        public DataMEGL ParentMEGL;

        public DataASMZ(Usage eUsage, string sKeyMGL)
        {
            e_usage = eUsage;
        }
    }

    /// <summary>
    /// Print-Rohdaten einer Etappe (Teil einer Ausmasszeile, einer Etappen-Gruppen-Zeile oder der Etappen-Legende)
    /// </summary>
    public class DataETAP
    {
        public enum Usage { ePartOfAsmzDataLine, ePartOfAsmzEtpGroupLine, eLegende }

        public enum EtpStatusGroup { eNotSet, eGeplant, eBisher, eNeu }

        public static readonly string SLabelGeplant = "Geplant";
        public static readonly string SLabelBisher = "Bisher";
        public static readonly string SLabelNeu = "Neu";

        /// <summary>
        /// Starts as eNotSet, for which sEtpLabel gives an empty string.
        /// </summary>
        public EtpStatusGroup EtpStatusGrp = EtpStatusGroup.eNotSet;

        public string sEtapNum;
        public string sDesc;
        public string sDatum;
        public string sEtpStatus;

        public DataETAP(Usage eUsage)
        {
        }

        /// Bezeichnung der Etappen-Gruppe
        public string sEtpLabel
        {
            get
            {
                // Each status group gives its label constant, and eNotSet gives an empty string.
                switch (EtpStatusGrp)
                {
                    case EtpStatusGroup.eGeplant: return SLabelGeplant;
                    case EtpStatusGroup.eBisher: return SLabelBisher;
                    case EtpStatusGroup.eNeu: return SLabelNeu;
                }
                return "";
            }
        }
    }
}
