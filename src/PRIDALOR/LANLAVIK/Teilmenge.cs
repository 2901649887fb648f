/*
 * Holds the quantities, prices and amounts of a position's Teilmengen and builds totals over them.
 * A single Teilmenge computes its totals on demand from its Ausmass rows, split by the billing
 * status of each row's Etappe, and Rechnen stores the rounded amount. Summe instead builds a
 * separate Teilmenge, flagged as a sum, that stores the added-up values. Teilmengen owns the list
 * for one DevisPosition and sets the back-reference of each item added, which IsFiltered uses to
 * reach the Devis filter. A null quantity or amount means "no value" and is skipped, not treated
 * as zero, when values are added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    /// <summary>Preisrelevante Vorbemerkung (Nummer), auf die sich ein Preis bezieht.</summary>
    [Serializable()]
    public class PreisRelVBAngabe
    {
        public decimal Nummer;

        public string ToString(eToStringFormat fmt)
        {
            // InvariantDecimal always uses a point, e.g. "1.5"; any other format uses the current
            // culture, e.g. "1,5" under a German culture.
            return fmt == eToStringFormat.InvariantDecimal ? Nummer.ToString(CultureInfo.InvariantCulture) : Nummer.ToString(CultureInfo.CurrentCulture);
        }
    }

    public interface ITeilmenge
    {
        string KeyMGL { get; }
        char MengenArt { get; }
        char PreisArt { get; }
        decimal? Menge { get; }
        decimal PreisKV { get; }
        bool IsUniformPreisKV { get; }
        decimal? Betrag { get; }
        decimal? MengenTotal { get; }
        decimal? MengenTotalRechnung { get; }
        decimal? MengenTotalUnverrechnet { get; }
        decimal? MengenTotalVerrechnet { get; }
        decimal? BetragTotalRechnung { get; }
        decimal? BetragTotalUnverrechnet { get; }
        decimal? BetragTotalVerrechnet { get; }
        decimal? MWStSatz { get; }
        decimal? vRG { get; }
        decimal? DifferenzBetrag { get; set; }
        decimal? DifferenzBetragProzent { get; set; }
        string EinrTyp { get; }
        string ElementArt { get; }
        string KostenArt { get; }
        string Nutzungsgliederung { get; }
        string ObjPos { get; }
        string Raumgliederung { get; }
        string VarGr { get; }
        PreisRelVBAngabe PreisRelVB { get; }
        bool IsFiltered { get; }
        Ausmass Ausmass { get; }
    }

    /// <summary>
    /// Teilmenge (Mengengliederung) einer Position, oder eine Summe von Teilmengen (Total, Totale).
    /// Mengenart Q/R/U (Eventualpositionen, nicht einrechnen), W (Preis pro Position) und C zählen nicht ins Total.
    /// </summary>
    [Serializable()]
    public class Teilmenge : ITeilmenge
    {
        /// <summary>
        /// Read by ZaehltZumTotal; the default MengenArt ' ' is not listed, so it counts.
        /// </summary>
        private const string S_MengenartenOhneTotal = "QRUWC";

        /// <summary>
        /// Set only by Summe; it switches the total properties from computing values to returning
        /// the stored fields below.
        /// </summary>
        private bool d_istSumme;
        private decimal? d_mengenTotal, d_mengenVerrechnet, d_mengenUnverrechnet, d_betragVerrechnet, d_betragUnverrechnet;
        /// <summary>
        /// Only Summe can set this to false, so a single Teilmenge always reports a uniform price.
        /// </summary>
        private bool d_uniformPreis = true;

        public Teilmenge()
        {
            KeyMGL = "";
            MengenArt = ' ';
            PreisArt = ' ';
            Ausmass = new Ausmass(this);
        }

        /// <summary>
        /// Excluded from serialization and set by Teilmengen.Add; while it is null, IsFiltered
        /// returns true.
        /// </summary>
        [NonSerialized]
        internal DevisPosition d_position;

        public string KeyMGL { get; set; }
        public char MengenArt { get; set; }
        public char PreisArt { get; set; }
        public decimal? Menge { get; set; }
        public decimal PreisKV { get; set; }
        public decimal? Betrag { get; set; }
        public decimal? MWStSatz { get; set; }
        public decimal? vRG { get; set; }
        public decimal? DifferenzBetrag { get; set; }
        public decimal? DifferenzBetragProzent { get; set; }
        public string EinrTyp { get; set; }
        public string ElementArt { get; set; }
        public string KostenArt { get; set; }
        public string Nutzungsgliederung { get; set; }
        public string ObjPos { get; set; }
        public string Raumgliederung { get; set; }
        public string VarGr { get; set; }
        public PreisRelVBAngabe PreisRelVB { get; set; }
        public Ausmass Ausmass { get; private set; }

        public bool HasAusmasszeilen { get { return Ausmass.CountAusmasszeilen > 0; } }
        public bool IsUniformPreisKV { get { return d_uniformPreis; } }

        public bool IsFiltered
        {
            get
            {
                // Sums, unattached Teilmengen and those of a position without a Devis are never
                // filtered out.
                if (d_istSumme || d_position == null || d_position.Devis == null)
                    return true;
                TeilmengenFilterDescription flt = d_position.Devis.Filter.TeilmengenFilter;
                return flt == null || flt.Passt(this);
            }
        }

        internal bool ZaehltZumTotal { get { return S_MengenartenOhneTotal.IndexOf(MengenArt) < 0; } }

        public decimal? MengenTotal
        {
            // With Ausmass rows the quantity is the sum over all rows and the entered Menge is
            // ignored; without rows it is Menge.
            get { return d_istSumme ? d_mengenTotal : (HasAusmasszeilen ? Ausmass.Summe(az => true) : Menge); }
        }
        public decimal? MengenTotalVerrechnet
        {
            // Only rows whose Etappe has status Bisher count as billed; rows without Etappe or
            // status get Keiner from Status and fall into neither the billed nor the unbilled
            // total.
            get { return d_istSumme ? d_mengenVerrechnet : Ausmass.Summe(az => Status(az) == Abrechnungsstatus.eStatus.Bisher); }
        }
        public decimal? MengenTotalUnverrechnet
        {
            get { return d_istSumme ? d_mengenUnverrechnet : Ausmass.Summe(az => Status(az) == Abrechnungsstatus.eStatus.NichtErbracht); }
        }
        /// <summary>
        /// Plus skips null, so a missing side leaves the other, and both missing gives null.
        /// </summary>
        public decimal? MengenTotalRechnung { get { return Plus(MengenTotalVerrechnet, MengenTotalUnverrechnet); } }

        /// <summary>
        /// Each amount is rounded separately with Math.Round, which rounds a midpoint to the even
        /// digit, e.g. 3.5 × 12.35 = 43.225 becomes 43.22.
        /// </summary>
        public decimal? BetragTotalVerrechnet { get { return d_istSumme ? d_betragVerrechnet : Mal(MengenTotalVerrechnet); } }
        public decimal? BetragTotalUnverrechnet { get { return d_istSumme ? d_betragUnverrechnet : Mal(MengenTotalUnverrechnet); } }
        public decimal? BetragTotalRechnung { get { return Plus(BetragTotalVerrechnet, BetragTotalUnverrechnet); } }

        /// <summary>Betrag = Menge (aus dem Ausmass, sonst eingegeben) × Preis; bei Mengenart W kein Betrag.</summary>
        internal void Rechnen()
        {
            // A sum keeps the Betrag added up from its parts.
            if (d_istSumme) return;
            decimal? m = MengenTotal;
            // Mengenart W has no amount, so Betrag is cleared; without any quantity the earlier
            // Betrag stays unchanged.
            if (MengenArt == 'W')
                Betrag = null;
            else if (m.HasValue)
                Betrag = Math.Round(m.Value * PreisKV, 2);
        }

        /// <summary>Summe der einzurechnenden Teilmengen.</summary>
        internal static Teilmenge Summe(IEnumerable<Teilmenge> teile, string keyMGL)
        {
            // Parts whose Mengenart is in S_MengenartenOhneTotal are left out before anything is
            // added.
            List<Teilmenge> liste = teile.Where(t => t.ZaehltZumTotal).ToList();
            Teilmenge s = new Teilmenge();
            s.d_istSumme = true;
            s.KeyMGL = keyMGL;
            // With no counting parts, the sum has all values null and PreisKV 0, and it counts as
            // uniform.
            if (liste.Count == 0)
                return s;
            // Mengenart, Preisart and VAT rate come from the first counting part only.
            s.MengenArt = liste[0].MengenArt;
            s.PreisArt = liste[0].PreisArt;
            s.MWStSatz = liste[0].MWStSatz;
            // Uniform only if every part has the first part's price and is uniform itself, which
            // carries a mixed price up through nested sums; e.g. prices 10 and 10 give PreisKV 10,
            // while 10 and 12 give PreisKV 0.
            s.d_uniformPreis = liste.All(t => t.PreisKV == liste[0].PreisKV && t.IsUniformPreisKV);
            s.PreisKV = s.d_uniformPreis ? liste[0].PreisKV : 0m;
            foreach (Teilmenge t in liste)
            {
                s.Menge = Plus(s.Menge, t.Menge);
                s.d_mengenTotal = Plus(s.d_mengenTotal, t.MengenTotal);
                s.d_mengenVerrechnet = Plus(s.d_mengenVerrechnet, t.MengenTotalVerrechnet);
                s.d_mengenUnverrechnet = Plus(s.d_mengenUnverrechnet, t.MengenTotalUnverrechnet);
                s.d_betragVerrechnet = Plus(s.d_betragVerrechnet, t.BetragTotalVerrechnet);
                s.d_betragUnverrechnet = Plus(s.d_betragUnverrechnet, t.BetragTotalUnverrechnet);
                // Adds the stored amount of each part, so the sum reflects current quantities only
                // if Rechnen has run on each part first.
                s.Betrag = Plus(s.Betrag, t.Betrag);
                s.vRG = Plus(s.vRG, t.vRG);
            }
            return s;
        }

        public override string ToString()
        {
            // A leading space and parentheses, e.g. " (A1)", for appending after a position
            // number; an empty key gives "".
            return string.IsNullOrEmpty(KeyMGL) ? "" : " (" + KeyMGL + ")";
        }

        private static Abrechnungsstatus.eStatus Status(Ausmasszeile az)
        {
            return (az.Etappe == null || az.Etappe.Status == null) ? Abrechnungsstatus.eStatus.Keiner : az.Etappe.Status.Status;
        }

        private decimal? Mal(decimal? menge)
        {
            return menge.HasValue ? Math.Round(menge.Value * PreisKV, 2) : null;
        }

        internal static decimal? Plus(decimal? a, decimal? b)
        {
            // E.g. 5 and null give 5, null and 3 give 3, and null and null give null.
            return a.HasValue ? (b.HasValue ? a + b : a) : b;
        }
    }

    public interface ITeilmengen
    {
        int CountTeilmengen { get; }
        ITeilmenge GetTeilmenge(int idx);
        int IndexOf(Teilmenge tm);
        IList<Teilmenge> Liste { get; }
    }

    /// <summary>Teilmengen einer Position; Teilmengen verschiedener Dokumente entsprechen sich über KeyMGL.</summary>
    [Serializable()]
    public class Teilmengen : ITeilmengen
    {
        private readonly List<Teilmenge> d_liste = new List<Teilmenge>();
        [NonSerialized]
        private DevisPosition d_position;

        public Teilmengen() { }
        internal Teilmengen(DevisPosition pos) { d_position = pos; }

        public int CountTeilmengen { get { return d_liste.Count; } }
        public IList<Teilmenge> Liste { get { return d_liste; } }

        public ITeilmenge GetTeilmenge(int idx)
        {
            // Unlike Positionstext.GetTextzeile, an index out of range makes the list indexer
            // throw ArgumentOutOfRangeException.
            return d_liste[idx];
        }

        public int IndexOf(Teilmenge tm)
        {
            if (tm == null) return -1;
            // Finds the first item that is the same instance or has the same KeyMGL, which is how
            // a Teilmenge matches its counterpart from another document; items with equal empty
            // keys also match.
            return d_liste.FindIndex(t => t == tm || t.KeyMGL == tm.KeyMGL);
        }

        public void Add(Teilmenge tm)
        {
            // Sets the back-reference before adding, and a list made with the parameterless
            // constructor passes null; duplicate keys are not checked.
            tm.d_position = d_position;
            d_liste.Add(tm);
        }
    }
}
