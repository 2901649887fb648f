/*
 * Holds the NPK document model: header data, filters, units of measure and the DevisPositionen
 * list, whose changes are reported through CollectionChanged. NPKDevis.RechnenNetto walks the
 * positions twice. First the leaves, which are positions with their own Teilmengen, compute their
 * totals; then every other position sums the leaves below it, and the document total feeds the
 * conditions in list order. DevisPositionen notifications and NPKDevis calculation both use nested
 * suspend counters: work requested while suspended is remembered and done once, when the outermost
 * resume brings the counter back to zero. Neuberechnen ties the AusmasszeilenManager and Etappe
 * events to the dirty flag, a recalculation and a Reset notification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    public interface IDokument
    {
        string sLoadedFileName { get; set; }
        string sDefaultName { get; set; }
        bool DocIsDirty { get; set; }
    }

    #region Kopfdaten, Filter, Mengeneinheiten

    [Serializable()]
    public class Ausschreibung
    {
        public string DokumentId { get; set; }
        public string Name { get; set; }
        public PersonOrganisation Anbieter { get; set; }
        public PersonOrganisation Bauherr { get; set; }
        public PersonOrganisation Planung { get; set; }
        public PersonOrganisation Bauleitung { get; set; }
    }

    [Serializable()]
    public class ProjektInfo
    {
        public string Name { get; set; }
        public string Bezeichnung { get; set; }
    }

    [Serializable()]
    public class TeilmengenAttributKriterien
    {
        public string FilterExpressionMengen { get; set; }
        public string FilterExpressionPreise { get; set; }
        public string FilterExpressionAusmasse { get; set; }
    }

    /// <summary>Teilmengenfilter: jedes gesetzte Merkmal muss mit dem der Teilmenge übereinstimmen.</summary>
    [Serializable()]
    public class TeilmengenFilterDescription
    {
        public string EinrTyp { get; set; }
        public string ElementArt { get; set; }
        public string KostenArt { get; set; }
        public string Nutzungsgliederung { get; set; }
        public string ObjPos { get; set; }
        public string PreisRelVB { get; set; }
        public string Raumgliederung { get; set; }
        public string VarGr { get; set; }
        public List<TeilmengenAttributKriterien> ZusammenfassungAttributKriterien { get; private set; }

        public TeilmengenFilterDescription()
        {
            ZusammenfassungAttributKriterien = new List<TeilmengenAttributKriterien>();
        }

        /// <summary>
        /// Every filter field that is set must equal the Teilmenge's value; PreisRelVB is compared
        /// as text in the invariant decimal format, so the filter string must match that text
        /// exactly.
        /// </summary>
        internal bool Passt(ITeilmenge tm)
        {
            string vb = tm.PreisRelVB == null ? null : tm.PreisRelVB.ToString(eToStringFormat.InvariantDecimal);
            return Gleich(EinrTyp, tm.EinrTyp) && Gleich(ElementArt, tm.ElementArt) && Gleich(KostenArt, tm.KostenArt)
                && Gleich(Nutzungsgliederung, tm.Nutzungsgliederung) && Gleich(ObjPos, tm.ObjPos)
                && Gleich(PreisRelVB, vb) && Gleich(Raumgliederung, tm.Raumgliederung) && Gleich(VarGr, tm.VarGr);
        }

        private static bool Gleich(string filter, string wert)
        {
            // A null or empty filter field accepts any value, including null.
            return string.IsNullOrEmpty(filter) || filter == wert;
        }
    }

    /// <summary>Kapitelfilter: nur Positionen der gewählten Kapitel (3-stellige Kapitelnummern).</summary>
    [Serializable()]
    public class TeilmengenUNDKapitelFilter
    {
        public bool IsActive { get; set; }
        public List<string> Kapitel { get; private set; }

        public TeilmengenUNDKapitelFilter()
        {
            Kapitel = new List<string>();
        }

        /// <summary>
        /// Positions without a number or with fewer than three characters pass; otherwise the first
        /// three characters must be a listed chapter, so "241.100" needs "241". IsActive is not
        /// consulted here.
        /// </summary>
        internal bool Passt(IPositionsnummer pn)
        {
            return pn == null || pn.Posnum.Length < 3 || Kapitel.Contains(pn.Posnum.Substring(0, 3));
        }

        /// <summary>
        /// Returns null while inactive. Example: chapters 111, 112 and 113 join to "111, 112, 113"
        /// (13 characters), and with maxChrs 10 this becomes "111, " plus "(...)", giving "111,
        /// (...)". A maxChrs of five or less disables shortening.
        /// </summary>
        public string GetChaptersInfoStringForDevisHeader(int maxChrs)
        {
            if (!IsActive)
                return null;
            string s = string.Join(", ", Kapitel);
            const string suffix = "(...)";
            if (maxChrs > suffix.Length && s.Length > maxChrs)
                s = s.Substring(0, maxChrs - suffix.Length) + suffix;
            return s;
        }
    }

    [Serializable()]
    public class DevisFilter
    {
        public TeilmengenFilterDescription TeilmengenFilter { get; set; }
        public TeilmengenUNDKapitelFilter TmgAndChapFilter { get; set; }
    }

    [Serializable()]
    public class Mengeneinheit
    {
        public string Kuerzel { get; set; }
        public string Bezeichnung { get; set; }
    }

    /// <summary>Mengeneinheiten des Dokuments nach Code; unbekannte Codes stehen für sich selbst.</summary>
    [Serializable()]
    public class Mengeneinheiten
    {
        private readonly Dictionary<string, Mengeneinheit> d_liste = new Dictionary<string, Mengeneinheit>();

        public void Add(string code, string kuerzel, string bezeichnung)
        {
            // Adding an existing code replaces its entry; keys are stored as given, without
            // trimming.
            d_liste[code] = new Mengeneinheit { Kuerzel = kuerzel, Bezeichnung = bezeichnung };
        }

        public Mengeneinheit GetMengeneinheit(string code)
        {
            Mengeneinheit me;
            // The lookup trims the code, so "m2 " finds an entry added as "m2". An unknown or null
            // code yields a new unit with the code, or empty text, as both abbreviation and name,
            // and each call creates a fresh object.
            if (code != null && d_liste.TryGetValue(code.Trim(), out me))
                return me;
            return new Mengeneinheit { Kuerzel = code ?? "", Bezeichnung = code ?? "" };
        }
    }

    #endregion

    /// <summary>
    /// Positionen eines Devis in Dokumentreihenfolge; Zugriff über Index oder Positionsnummer.
    /// Änderungen werden über CollectionChanged gemeldet, ausser zwischen Suspend- und ResumeUpdateCollection.
    /// </summary>
    [Serializable()]
    public class DevisPositionen : INotifyCollectionChanged
    {
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private readonly List<DevisPosition> d_liste = new List<DevisPosition>();
        /// <summary>
        /// Nesting depth of SuspendUpdateCollection calls; notifications fire only while it is
        /// zero.
        /// </summary>
        private int d_suspendCount;
        /// <summary>
        /// Set when a change happens while suspended; the outermost resume turns it into a single
        /// Reset.
        /// </summary>
        private bool d_updatePending;

        internal IList<DevisPosition> Liste { get { return d_liste; } }
        public int Count { get { return d_liste.Count; } }

        public DevisPosition GetPosition(int idx)
        {
            // An index out of range gives null instead of throwing.
            return (idx >= 0 && idx < d_liste.Count) ? d_liste[idx] : null;
        }

        public DevisPosition GetPosition(IPositionsnummer posnum)
        {
            // Matches by the number text; with duplicate numbers the last position in document
            // order wins.
            return posnum == null ? null : d_liste.LastOrDefault(p => p.Posnum.Posnum == posnum.Posnum);
        }

        /// <summary>Die anz-te folgende Position der Stufe level (nurGefiltert: nur gefilterte), sonst null.</summary>
        public DevisPosition GetNextPosition(DevisPosition pos, ePosLevel level, int anz, bool nurGefiltert)
        {
            // A pos that is not in the list yields null.
            int i = d_liste.IndexOf(pos);
            if (i < 0)
                return null;
            for (i++; i < d_liste.Count; i++)
            {
                DevisPosition p = d_liste[i];
                // anz counts matching positions down, and the first match with anz at 1 or less is
                // returned. Example: anz 2 skips the next matching position and returns the one
                // after it.
                if (p.Posnum.Level() == level && (!nurGefiltert || p.IsFiltered) && --anz <= 0)
                    return p;
            }
            return null;
        }

        internal void Add(DevisPosition pos)
        {
            d_liste.Add(pos);
            // The Add event carries the new index; while suspended, it is replaced by the pending
            // Reset.
            Melde(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pos, d_liste.Count - 1));
        }

        /// <summary>Die Positionen unterhalb einer Gliederungsposition (bis zur nächsten gleicher oder höherer Stufe).</summary>
        internal List<DevisPosition> Untergeordnete(DevisPosition pos)
        {
            List<DevisPosition> res = new List<DevisPosition>();
            // Positions whose level lies outside eLV to ePosLevel_teilPosition get rank 99 and
            // therefore no subordinates.
            int rang = Rang(pos.Posnum.Level());
            // i > 0 stops at once when pos is not found, because IndexOf gives -1. The walk ends
            // at the first following position whose rank number is less than or equal to that of
            // pos; rank-99 entries are always included.
            for (int i = d_liste.IndexOf(pos) + 1; i > 0 && i < d_liste.Count && rang < 99; i++)
            {
                if (Rang(d_liste[i].Posnum.Level()) <= rang)
                    break;
                res.Add(d_liste[i]);
            }
            return res;
        }

        private static int Rang(ePosLevel lv)
        {
            // Relies on the numeric order of the ePosLevel values from eLV to
            // ePosLevel_teilPosition.
            return (lv >= ePosLevel.eLV && lv <= ePosLevel.ePosLevel_teilPosition) ? (int)lv : 99;
        }

        public void SuspendUpdateCollection()
        {
            d_suspendCount++;
        }

        public void ResumeUpdateCollection()
        {
            // A resume without a matching suspend is ignored; only the call that brings the count
            // to zero reports, and only if something changed meanwhile.
            if (d_suspendCount > 0 && --d_suspendCount == 0 && d_updatePending)
            {
                d_updatePending = false;
                Melde(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        internal void PositionGeaendert()
        {
            // Reset tells listeners to re-read the whole list; like every notification, it is held
            // back by Melde while updates are suspended.
            Melde(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void Melde(NotifyCollectionChangedEventArgs e)
        {
            if (d_suspendCount > 0)
                d_updatePending = true;
            else if (CollectionChanged != null)
                CollectionChanged(this, e);
        }
    }

    /// <summary>
    /// NPK-Devis: Positionen mit Teilmengen, Konditionen, Etappen und Ausmasszeilen.
    /// RechnenNetto: Teilmengenbeträge, Totale der Positionen und Gliederungen, Total brutto, dann die Konditionen
    /// der Reihe nach zum Total netto.
    /// </summary>
    [Serializable()]
    public class NPKDevis : IDokument
    {
        string IDokument.sLoadedFileName { get { return d_sLoadedFileName; } set { d_sLoadedFileName = value; } }
        string IDokument.sDefaultName { get { return d_sDefaultName; } set { d_sDefaultName = value; } }
        bool IDokument.DocIsDirty { get { return d_isDocDirty; } set { d_isDocDirty = value; } }
        private string d_sLoadedFileName = "";
        private string d_sDefaultName = "";
        private bool d_isDocDirty = false;

        /// <summary>
        /// Nesting depth of calculation suspension; while it is above zero, RechnenNetto only
        /// records a pending run.
        /// </summary>
        private int d_suspendCalc;
        private bool d_calcPending;

        public Ausschreibung Ausschreibung { get; set; }
        public ProjektInfo Projekt { get; set; }
        public DevisFilter Filter { get; private set; }
        public Mengeneinheiten Mengeneinheiten { get; private set; }
        public Konditionen Konditionen { get; private set; }
        public DevisPositionen Positionen { get; private set; }
        public IList<DevisPosition> PositionenListe { get { return Positionen.Liste; } }
        public EtappenListe EtappenListe { get; private set; }
        public AusmasszeilenListe AusmasszeilenListe { get; private set; }

        public ITeilmenge Total { get; private set; }
        public ITeilmengen Totale { get; private set; }
        public bool HasTotal { get { return Total != null; } }
        public bool HasTotale { get { return Totale != null && Totale.CountTeilmengen > 0; } }

        /// <summary>
        /// Net totals after all conditions; RechnenNetto does not set the two Differenz properties,
        /// which are set from outside.
        /// </summary>
        public decimal? TotalNettoBetrag { get; private set; }
        public decimal? TotalNettoBetragRechnung { get; private set; }
        public decimal? TotalNettoBetragUnverrechnet { get; private set; }
        public decimal? TotalNettoDifferenzBetrag { get; set; }
        public decimal? TotalNettoDifferenzBetragProzent { get; set; }

        public NPKDevis()
        {
            Ausschreibung = new Ausschreibung();
            Projekt = new ProjektInfo();
            Filter = new DevisFilter();
            Mengeneinheiten = new Mengeneinheiten();
            Konditionen = new Konditionen();
            Positionen = new DevisPositionen();
            EtappenListe = new EtappenListe();
            AusmasszeilenListe = new AusmasszeilenListe();
            Total = Teilmenge.Summe(new Teilmenge[0], "");
            Totale = new Teilmengen();
        }

        public void AddPosition(DevisPosition pos)
        {
            // The back reference is set before the position is added, so listeners of the Add
            // event already see it attached.
            pos.Devis = this;
            Positionen.Add(pos);
        }

        #region Rechnen

        public void SuspendCalculation()
        {
            d_suspendCalc++;
        }

        public void ResumeCalculation()
        {
            // Like ResumeUpdateCollection: the outermost resume runs one calculation if any was
            // requested in the meantime.
            if (d_suspendCalc > 0 && --d_suspendCalc == 0 && d_calcPending)
                RechnenNetto();
        }

        /// <summary>Rechnet das Devis netto; false, solange das Rechnen ausgesetzt ist (wird beim Resume nachgeholt).</summary>
        public bool RechnenNetto()
        {
            if (d_suspendCalc > 0)
            {
                d_calcPending = true;
                return false;
            }
            d_calcPending = false;

            // Leaves are positions with their own Teilmengen; they are computed first so that the
            // second loop can sum their Totals.
            List<DevisPosition> blaetter = new List<DevisPosition>();
            foreach (DevisPosition p in Positionen.Liste)
            {
                if (p.Teilmengen.CountTeilmengen == 0)
                    continue;
                foreach (Teilmenge tm in p.Teilmengen.Liste)
                    tm.Rechnen();
                // A leaf's Total is the sum of its own Teilmengen, and its Totale is cleared.
                p.Total = Teilmenge.Summe(p.Teilmengen.Liste, "");
                p.Totale = null;
                blaetter.Add(p);
            }
            // Every other position gets the sum of the leaf positions below it, or null when there
            // are none; this loop must follow the first one because it reads the leaf Totals.
            foreach (DevisPosition p in Positionen.Liste)
            {
                if (p.Teilmengen.CountTeilmengen > 0)
                    continue;
                List<DevisPosition> unter = Positionen.Untergeordnete(p).Where(u => u.Teilmengen.CountTeilmengen > 0).ToList();
                p.Total = unter.Count == 0 ? null : Teilmenge.Summe(unter.Select(u => (Teilmenge)u.Total), "");
                p.Totale = unter.Count == 0 ? null : TotaleNachMGL(unter);
            }
            // The document Total sums only the leaves, so headings are not counted twice.
            Total = Teilmenge.Summe(blaetter.Select(u => (Teilmenge)u.Total), "");
            Totale = TotaleNachMGL(blaetter);

            // The amount variant starts at 0 when the total has none, while a null invoiced or not
            // yet invoiced variant stays null and every condition skips it. Example: a total of
            // 10000 with a 5 % Rabatt and then a 2 % Skonto gives 9500 and then 9310.
            decimal?[] laufend = { Total.Betrag ?? 0m, Total.BetragTotalRechnung, Total.BetragTotalUnverrechnet };
            foreach (IKondition k in Konditionen.Liste)
            {
                // Conditions that are not Kondition objects are skipped.
                Kondition kond = k as Kondition;
                if (kond != null)
                    kond.Rechnen(this, laufend);
            }
            TotalNettoBetrag = laufend[0];
            TotalNettoBetragRechnung = laufend[1];
            TotalNettoBetragUnverrechnet = laufend[2];
            return true;
        }

        /// <summary>Totale je Mengengliederungsschlüssel (nur wenn Teilmengen einen Schlüssel tragen).</summary>
        private static Teilmengen TotaleNachMGL(IEnumerable<DevisPosition> positionen)
        {
            Teilmengen res = new Teilmengen();
            // The Teilmengen of all given positions are grouped by KeyMGL; those without a key are
            // left out, and each group becomes one sum named by its key.
            foreach (var grp in positionen.SelectMany(p => p.Teilmengen.Liste).Where(t => !string.IsNullOrEmpty(t.KeyMGL)).GroupBy(t => t.KeyMGL))
                res.Add(Teilmenge.Summe(grp, grp.Key));
            return res;
        }

        /// <summary>
        /// Each change marks the document dirty and recalculates, or only records a pending run
        /// while calculation is suspended. It then sends Reset so lists refresh even though no
        /// position was added or removed.
        /// </summary>
        private void Neuberechnen()
        {
            ((IDokument)this).DocIsDirty = true;
            RechnenNetto();
            Positionen.PositionGeaendert();
        }

        #endregion

        #region Ereignisse des AusmasszeilenManager

        /// <summary>
        /// These handlers ignore their arguments: any Etappe or Ausmasszeile change triggers the
        /// full recalculation.
        /// </summary>
        public void OnEtappenChanged(AusmasszeilenManager sender, AusmasszeilenManager.EvArgEtappenChg e)
        {
            Neuberechnen();
        }

        public void OnAusmasszeilenChanged(AusmasszeilenManager sender, AusmasszeilenManager.EvArgAusmasszeilenChg e)
        {
            Neuberechnen();
        }

        public void Etappe_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Neuberechnen();
        }

        #endregion
    }

    /// <summary>NPK-Katalog: Kapitel mit seinen Katalogpositionen.</summary>
    [Serializable()]
    public class NPKKatalog : IDokument
    {
        string IDokument.sLoadedFileName { get { return d_sLoadedFileName; } set { d_sLoadedFileName = value; } }
        string IDokument.sDefaultName { get { return d_sDefaultName; } set { d_sDefaultName = value; } }
        bool IDokument.DocIsDirty { get { return d_isDocDirty; } set { d_isDocDirty = value; } }
        private string d_sLoadedFileName = "";
        private string d_sDefaultName = "";
        private bool d_isDocDirty = false;

        public KatalogPosition KapitelAusgabe { get; set; }
        public Jahr Versionsjahr { get; set; }
        public IList<KatalogPosition> PositionenListe { get; private set; }

        public NPKKatalog()
        {
            PositionenListe = new List<KatalogPosition>();
        }
    }

    /// <summary>Projekt: hält die Parameterelemente (Adressen, Personen …) und vergibt deren Kürzel.</summary>
    [Serializable()]
    public class Projekte
    {
        public ArrayList Elemente { get; private set; }
        /// <summary>
        /// Counter of the last number handed out; as a field of a serializable class it is stored
        /// with the object, so numbering continues after loading.
        /// </summary>
        private int d_lastId;

        public Projekte()
        {
            Elemente = new ArrayList();
        }

        /// <summary>Nächstes freies Kürzel: Präfix und laufende Nummer.</summary>
        public string GetNextId(char prefix)
        {
            // Each attempt increments the shared counter and appends it to the prefix, retrying
            // until D5_ParameterElement.GetElement finds no element with that id in Elemente.
            // Example: prefix 'A' with counter 4 tries "A5", and then "A6" if "A5" is taken. All
            // prefixes share one counter, so the numbers of a single prefix can have gaps.
            string id;
            do
            {
                d_lastId++;
                id = prefix + d_lastId.ToString();
            } while (D5_ParameterElement.GetElement(Elemente, id) != null);
            return id;
        }
    }
}
