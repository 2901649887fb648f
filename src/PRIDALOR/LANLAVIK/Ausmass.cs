/*
 * Billing stages and measurement rows: Etappe objects are keyed by number in EtappenListe,
 * Ausmasszeile rows are keyed by line number in AusmasszeilenListe, and an Ausmass keeps the rows
 * of one Teilmenge sorted by ZeileNr. Every Ausmass change first checks that the caller passes the
 * Teilmenge the Ausmass was created for, and failures are reported through the lgl code and err
 * text, not exceptions. Etappe reports each property change through PropertyChanged, and
 * renumbering goes through EtappenListe.ModifyEtappeNr so the list key and EtappeNr stay equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    [Serializable()]
    public class Abrechnungsstatus
    {
        /// <summary>
        /// The e-prefixed names and nochNichtAbgerechnet are aliases that share the values of the
        /// three main members, so the switch in sStatus covers them as well.
        /// </summary>
        public enum eStatus
        {
            Keiner = 0,
            VonVornherein,              // geplant
            Bisher,                     // in früheren Rechnungen abgerechnet
            NichtErbracht,              // neu, noch nicht abgerechnet
            eGEPLANT = VonVornherein,
            eBISHER = Bisher,
            eNEU = NichtErbracht,
            nochNichtAbgerechnet = NichtErbracht
        }

        public eStatus Status { get; set; }

        /// <summary>
        /// Display text for the status; Keiner and any value outside the enum give an empty string.
        /// </summary>
        public string sStatus
        {
            get
            {
                switch (Status)
                {
                    case eStatus.VonVornherein: return "geplant";
                    case eStatus.Bisher: return "bisher";
                    case eStatus.NichtErbracht: return "neu";
                    default: return "";
                }
            }
        }

        public Abrechnungsstatus(eStatus status)
        {
            Status = status;
        }
    }

    /// <summary>Abrechnungsetappe; Änderungen werden über PropertyChanged gemeldet.</summary>
    [Serializable()]
    public class Etappe : INotifyPropertyChanged
    {
        /// <summary>
        /// The event is not serialized, so subscribers are not written out with the Etappe and the
        /// event is null after deserialization until handlers attach again; OnPropertyChanged
        /// handles that through the null-conditional call.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private string d_etappeNr;
        private string d_bezeichnung = "";
        private DateTime d_datum = DateTime.Today;
        /// <summary>
        /// Each new Etappe starts as NichtErbracht, shown as "neu", and is dated today.
        /// </summary>
        private Abrechnungsstatus d_status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.NichtErbracht);

        public Etappe(string etappeNr)
        {
            d_etappeNr = etappeNr;
        }

        /// <summary>
        /// EtappenListe.ModifyEtappeNr renames through this setter between removing and re-adding
        /// the list entry, so the key and the number match.
        /// </summary>
        public string EtappeNr { get { return d_etappeNr; } internal set { d_etappeNr = value; OnPropertyChanged("EtappeNr"); } }
        public string Bezeichnung { get { return d_bezeichnung; } set { d_bezeichnung = value; OnPropertyChanged("Bezeichnung"); } }
        public DateTime Datum { get { return d_datum; } set { d_datum = value; OnPropertyChanged("Datum"); } }
        public Abrechnungsstatus Status { get { return d_status; } set { d_status = value; OnPropertyChanged("Status"); } }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>Etappen nach Etappennummer.</summary>
    [Serializable()]
    public class EtappenListe : SortedList<string, Etappe>
    {
        /// <summary>
        /// A number is free when it is neither null, empty nor already a key, so the current number
        /// of an Etappe counts as taken.
        /// </summary>
        public bool IsFreeEtappeNr(string etappeNr)
        {
            return !string.IsNullOrEmpty(etappeNr) && !ContainsKey(etappeNr);
        }

        public bool ModifyEtappeNr(Etappe etappe, string etappeNr)
        {
            Etappe vorhanden;
            // Rejects a null Etappe, one not stored under its own number or whose slot holds a
            // different object, and an occupied or empty target number; on false nothing has
            // changed.
            if (etappe == null || !TryGetValue(etappe.EtappeNr, out vorhanden) || vorhanden != etappe || !IsFreeEtappeNr(etappeNr))
                return false;
            // Removal must use the old number before the setter overwrites it, or the entry could
            // no longer be found by its key; the setter then raises PropertyChanged for EtappeNr.
            Remove(etappe.EtappeNr);
            etappe.EtappeNr = etappeNr;
            Add(etappeNr, etappe);
            return true;
        }
    }

    /// <summary>Eine Ausmasszeile einer Teilmenge in einer Etappe.</summary>
    [Serializable()]
    public class Ausmasszeile
    {
        public long ZeileNr { get; private set; }
        public string Beschreibung { get; set; }
        public string Formel { get; set; }
        public decimal? Menge { get; set; }
        public Etappe Etappe { get; set; }
        public Teilmenge Teilmenge { get; set; }
        public bool IsFiltered { get; set; }

        public Ausmasszeile(long zeileNr)
        {
            ZeileNr = zeileNr;
            Beschreibung = "";
            Formel = "";
            // New rows start as passing the filter.
            IsFiltered = true;
        }

        /// <summary>
        /// Quantity times the Teilmenge price PreisKV, rounded to two decimals with decimal
        /// Math.Round, which rounds midpoints to even; a missing Teilmenge or Menge yields 0.
        /// Example: Menge 12.5 and PreisKV 3.333 give 41.6625, rounded to 41.66.
        /// </summary>
        public decimal Betrag
        {
            get { return Teilmenge == null ? 0m : Math.Round((Menge ?? 0m) * Teilmenge.PreisKV, 2); }
        }
    }

    /// <summary>Ausmasszeilen nach Zeilennummer sortiert.</summary>
    [Serializable()]
    public class AusmasszeilenListe : SortedList<long, Ausmasszeile>
    {
        public long GetNextZeileNr()
        {
            // Keys are sorted, so the last key is the largest, and gaps are not reused. Example:
            // keys 1, 2 and 7 give 8; an empty list gives 1.
            return Count == 0 ? 1 : Keys[Count - 1] + 1;
        }

        public bool IsFreeZeileNr(long zeileNr)
        {
            // Only positive numbers not yet in use are free.
            return zeileNr > 0 && !ContainsKey(zeileNr);
        }
    }

    /// <summary>
    /// Ausmass einer Teilmenge: ihre Ausmasszeilen nach Zeilennummer.
    /// Fehlercodes (out lgl): 0 ok, 1 Zeile nicht/schon vorhanden, 2 falsche Teilmenge.
    /// </summary>
    [Serializable()]
    public class Ausmass
    {
        private readonly Teilmenge d_tm;
        /// <summary>
        /// AddAusmasszeile keeps this list in ascending ZeileNr order.
        /// </summary>
        private readonly List<Ausmasszeile> d_zeilen = new List<Ausmasszeile>();

        public Ausmass(Teilmenge tm)
        {
            d_tm = tm;
        }

        public int CountAusmasszeilen { get { return d_zeilen.Count; } }
        /// <summary>
        /// A read-only wrapper over the live list: callers cannot modify it, but they see later
        /// changes.
        /// </summary>
        public IList<Ausmasszeile> Liste { get { return d_zeilen.AsReadOnly(); } }

        public Ausmasszeile GetAusmasszeile(int idx)
        {
            return d_zeilen[idx];
        }

        public bool AddAusmasszeile(Ausmasszeile az, Teilmenge tm, out int lgl, out string err)
        {
            if (!Pruefe(tm, out lgl, out err))
                return false;
            // A row is refused both when the same object is already present and when another row
            // already has its ZeileNr.
            if (d_zeilen.Contains(az) || d_zeilen.Any(z => z.ZeileNr == az.ZeileNr))
            {
                lgl = 1;
                err = "Die Ausmasszeile " + az.ZeileNr + " ist auf dieser Teilmenge bereits vorhanden";
                return false;
            }
            // Finds the first row whose number is not smaller than the new one, which keeps the
            // list sorted; example: numbers 1, 3 and 8 with a new 5 give index 2.
            int i = 0;
            while (i < d_zeilen.Count && d_zeilen[i].ZeileNr < az.ZeileNr) i++;
            d_zeilen.Insert(i, az);
            // The row is linked to its Teilmenge only after the insert succeeded; Betrag needs
            // this link for the price.
            az.Teilmenge = tm;
            return true;
        }

        public bool RemoveAusmasszeile(Ausmasszeile az, Teilmenge tm, out int lgl, out string err)
        {
            if (!Pruefe(tm, out lgl, out err))
                return false;
            if (!d_zeilen.Remove(az))
            {
                lgl = 1;
                err = "Die Ausmasszeile " + az.ZeileNr + " ist auf dieser Teilmenge nicht vorhanden";
                return false;
            }
            return true;
        }

        /// <summary>Entfernt alle Zeilen der Liste oder keine.</summary>
        public bool RemoveAusmasszeilen(AusmasszeilenListe liste, Teilmenge tm, out int lgl, out string err)
        {
            if (!Pruefe(tm, out lgl, out err))
                return false;
            // The first pass checks every row before the second pass removes any, so after an
            // error the Ausmass is unchanged.
            foreach (Ausmasszeile az in liste.Values)
            {
                if (!d_zeilen.Contains(az))
                {
                    lgl = 1;
                    err = "Die Ausmasszeile " + az.ZeileNr + " ist auf dieser Teilmenge nicht vorhanden";
                    return false;
                }
            }
            foreach (Ausmasszeile az in liste.Values)
                d_zeilen.Remove(az);
            return true;
        }

        internal decimal? Summe(Func<Ausmasszeile, bool> auswahl)
        {
            // Rows without a Menge count as 0, and an empty selection gives 0 rather than null.
            return d_zeilen.Where(auswahl).Sum(az => az.Menge ?? 0m);
        }

        /// <summary>
        /// lgl and err are set to 0 and empty first, so callers see those values on success.
        /// </summary>
        private bool Pruefe(Teilmenge tm, out int lgl, out string err)
        {
            lgl = 0;
            err = "";
            if (tm != d_tm)
            {
                lgl = 2;
                err = "Das Ausmass gehört nicht zu dieser Teilmenge";
                return false;
            }
            return true;
        }
    }
}
