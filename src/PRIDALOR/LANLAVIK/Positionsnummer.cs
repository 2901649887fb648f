/*
 * Parses and formats position numbers held as plain strings. Positionsnummer derives the level
 * from the string length and from trailing zero digits, and it detects reserve windows from the
 * digits 8 or 9. It builds display forms from the chapter part and a dotted position part.
 * ePosLevel maps many alternative names onto the same values, so differently named members can
 * compare equal. Jahr formats a year as four digits, and ErrLocPosition pairs a number with an
 * optional Teilmenge key for error reports.
 */
using System;
using System.Globalization;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>
    /// Stufe einer NPK-Positionsnummer. Mehrere Schreibweisen stehen für dieselbe Stufe.
    /// </summary>
    public enum ePosLevel
    {
        /// <summary>
        /// Also what Level() returns for numbers of 1 to 5 or 7 to 11 characters.
        /// </summary>
        eNotSet = 0,
        eLV,                                    // ganzes Leistungsverzeichnis (leere Nummer)
        eKapitel,                               // KKKSJJ: Kapitel, Sprache, Versionsjahr
        eAbschnitt,                             // XY0.000; auch der Hauptabschnitt X00.000
        eUnterabschnitt,                        // XYZ.000
        eHauptposition,                         // XYZ.A00
        ePosLevel_vorbereitend,                 // XYZ.AB0  (Unterposition)
        ePosLevel_position,                     // XYZ.ABC
        ePosLevel_teilPosition,                 // XYZ.ABC.TT
        eAbschVarRef,
        Abschnitt,                              // Stufe anderer Druckkontexte (wie Reihe, Etappe), nicht die NPK-Abschnitte
        NebenleistungsBlock,
        Reihe,
        Ausmass,
        Etappe,
        G,
        W,

        /// <summary>
        /// Each alias shares the value of its target, e.g. ePosLevel.Kapitel == ePosLevel.eKapitel,
        /// so a switch cannot list both as separate cases.
        /// </summary>
        Kapitel = eKapitel, eKap = eKapitel, eLevel2 = eKapitel,
        eHauptabschnitt = eAbschnitt, eLttAbschnitt = eHauptabschnitt, TeilleistungsSammelKapitel = eHauptabschnitt,
        eAbsch = eAbschnitt, TeilleistungsBlock = eAbschnitt, eLevel3 = eAbschnitt,
        Reservefenster = eAbschnitt,            // Stufe der Abschnittstotale im Druck (Layout01)
        eUntAbschnitt = eUnterabschnitt, eUnterkapitel = eUnterabschnitt, TeilleistungsKapitel = eUnterabschnitt, eLevel4 = eUnterabschnitt,
        Hauptgruppe = eHauptposition,
        Gruppe = ePosLevel_vorbereitend,
        Position = ePosLevel_position, ePos = ePosLevel_position, Ordnungszahl = ePosLevel_position,
        OrdnungszahlPlusVariable = ePosLevel_teilPosition
    }

    public enum eToStringFormat
    {
        eNone = 0, ePretty, ePrint, eToPrint, ePP, ePosnum, ePosbez, PosNr, ChapNum, eShortGerman,
        eGaebDtDevTabs, eGaebDtDevTabsWithVar99, ePNTS_DSTV_Obronia, eNoTabsToGUI, eMengeneinheitKuerzel,
        InvariantDecimal, forCatalog
    }

    public interface IPositionsnummer
    {
        string Posnum { get; }
        ePosLevel Level();
        bool IsReservefenster();
        string ToString(eToStringFormat fmt);
    }

    /// <summary>
    /// NPK-Positionsnummer: 6 Zeichen Kapitel (KKK Kapitel, S Sprache, JJ Versionsjahr),
    /// dann 6 Ziffern Position (Hauptabschnitt, Abschnitt, Unterabschnitt . Haupt-, Unter-, Position),
    /// optional 2 Ziffern Teilposition.
    /// </summary>
    [Serializable()]
    public class Positionsnummer : IPositionsnummer
    {
        private string d_posnum;
        public string Posnum { get { return d_posnum; } }

        public Positionsnummer(string posnum)
        {
            // Null is stored as "", so every member can use d_posnum without a null check, and a
            // null number reads as the whole LV.
            d_posnum = posnum ?? "";
        }

        public ePosLevel Level()
        {
            string p = d_posnum;
            // Length is checked first: 0 gives eLV, 6 gives eKapitel, 1 to 5 and 7 to 11 give
            // eNotSet, and over 12 gives teilPosition without looking at digits; only exactly 12
            // characters reach the digit checks.
            if (p.Length == 0) return ePosLevel.eLV;
            if (p.Length == 6) return ePosLevel.eKapitel;
            if (p.Length < 12) return ePosLevel.eNotSet;
            if (p.Length > 12) return ePosLevel.ePosLevel_teilPosition;
            // Index 6 is the first position digit and the trailing zeros from index 7 decide the
            // level; eHauptabschnitt is an alias of eAbschnitt, so this check and the next return
            // the same value.
            if (p.Substring(7, 5) == "00000") return ePosLevel.eHauptabschnitt;
            if (p.Substring(8, 4) == "0000") return ePosLevel.eAbschnitt;
            if (p.Substring(9, 3) == "000") return ePosLevel.eUnterabschnitt;
            if (p.Substring(10, 2) == "00") return ePosLevel.eHauptposition;
            // Example "KKKSJJ312450": the substrings from 7, 8, 9 and 10 all hold non-zero digits
            // and index 11 is '0', so the result is ePosLevel_vorbereitend; "KKKSJJ312451" would
            // give ePosLevel_position.
            if (p[11] == '0') return ePosLevel.ePosLevel_vorbereitend;
            return ePosLevel.ePosLevel_position;
        }

        /// <summary>Reservefenster: eine der drei Positionsstellen (Haupt-, Unter-, Position) ist 8 oder 9.</summary>
        public bool IsReservefenster()
        {
            // Indices 9 to 11 are the last three position digits, so "KKKSJJ312480" is a reserve
            // window because index 10 is '8'; a Teilposition suffix beyond index 11 is not looked
            // at.
            if (d_posnum.Length < 12) return false;
            for (int i = 9; i < 12; i++)
                if (d_posnum[i] == '8' || d_posnum[i] == '9') return true;
            return false;
        }

        /// <summary>
        /// The first three characters; a shorter number, such as "" for the LV, is returned whole.
        /// </summary>
        public string Kapitel { get { return d_posnum.Length >= 3 ? d_posnum.Substring(0, 3) : d_posnum; } }

        private string Positionsteil
        {
            get
            {
                // Numbers shorter than 12 characters have no position part, and ToString then
                // falls back to Kapitel alone.
                if (d_posnum.Length < 12) return "";
                string s = d_posnum.Substring(6, 3) + "." + d_posnum.Substring(9, 3);
                // E.g. "KKKSJJ31245001" gives "312.450.01"; without the suffix the result is
                // "312.450".
                if (d_posnum.Length > 12) s += "." + d_posnum.Substring(12);
                return s;
            }
        }

        public string ToString(eToStringFormat fmt)
        {
            string pos = Positionsteil;
            switch (fmt)
            {
                // With "KKKSJJ312450", ChapNum and ePosnum give "KKK" and ePosbez and PosNr give
                // "312.450".
                case eToStringFormat.ChapNum:
                case eToStringFormat.ePosnum:
                    return Kapitel;
                case eToStringFormat.ePosbez:
                case eToStringFormat.PosNr:
                    return pos.Length > 0 ? pos : Kapitel;
                case eToStringFormat.ePNTS_DSTV_Obronia:
                    // Only the first three characters of the dotted part, e.g. "312" from
                    // "312.450".
                    return pos.Length > 0 ? pos.Substring(0, 3) : Kapitel;
                case eToStringFormat.eGaebDtDevTabs:
                    return pos.Length > 0 ? Kapitel + "\t" + pos : Kapitel;
                case eToStringFormat.eGaebDtDevTabsWithVar99:
                    // The "\t99" suffix is appended even when only Kapitel is returned.
                    return (pos.Length > 0 ? Kapitel + "\t" + pos : Kapitel) + "\t99";
                default:
                    // Every format not listed above, ePretty included, lands here: "KKK 312.450",
                    // or "KKK" for a number without a position part.
                    return pos.Length > 0 ? Kapitel + " " + pos : Kapitel;
            }
        }
    }

    /// <summary>Jahresangabe (Ausgabejahr, Versionsjahr).</summary>
    [Serializable()]
    public class Jahr
    {
        public int Wert;
        /// <summary>
        /// Zero-padded with the invariant culture, e.g. Wert 987 gives "0987" and the default 0
        /// gives "0000"; larger values keep all their digits.
        /// </summary>
        public string Jahr4 { get { return Wert.ToString("0000", CultureInfo.InvariantCulture); } }
    }

    /// <summary>Fehlerort für das Protokoll: Position und optional Teilmenge.</summary>
    [Serializable()]
    public class ErrLocPosition
    {
        public IPositionsnummer Posnum;
        public string KeyMGL;

        /// <summary>
        /// A null key means the error concerns the position as a whole.
        /// </summary>
        public ErrLocPosition(IPositionsnummer posnum) : this(posnum, null) { }
        public ErrLocPosition(IPositionsnummer posnum, string keyMGL)
        {
            Posnum = posnum;
            KeyMGL = keyMGL;
        }
    }
}
