/*
 * Price conditions of a Devis and the way each one is applied. Kondition.Rechnen computes three
 * variants side by side, at indexes 0 to 2 for the amount, the invoiced amount and the not yet
 * invoiced amount. Its base is either the running totals handed in or, when links exist, the
 * summed Teilmengen and positions it is linked to. Conditions with Considered "+" then update the
 * running totals, so order matters: each condition sees the totals left by the ones before it.
 * Konditionen stores the conditions in insertion order, and NPKDevis.RechnenNetto applies them in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALOR.LANLAVIK
{
    public enum eKonditionArt
    {
        eUnbekannt = 0, ePrdPositionRabatt, eRabatt, eMengenabzug, eSkonto, eRapport, eAktienRabatt,
        eBrennstoffEpAbzug, eBrennsatoffKpAbzug, eVergAbschlag, eEisenZuschlag, eWuestenZuschlag,
        eAufpreisMinus, eAufpreisPlus, eUebernahmePreis, virtuell_Gesch
    }

    public enum eKonditionPflicht { Keine = 0, MaterialPflichtig }

    public interface IKondition
    {
        string Name { get; }
        int ConditionID { get; }
        eKonditionArt ConditionType { get; }
        string CalcType { get; }
        string Considered { get; }
        int Level { get; }
        int RefLevel { get; }
        eKonditionPflicht Pflicht { get; }
        DateTime? ValidDate { get; }
        int? ValidPeriod { get; }
        decimal ConditionValue { get; }
        decimal? NetConditionValue { get; }
        decimal? NetConditionValueRechnung { get; }
        decimal? NetConditionValueUnverrechnet { get; }
        decimal? ConditionAmount { get; }
        decimal? ConditionAmountRechnung { get; }
        decimal? ConditionAmountUnverrechnet { get; }
        decimal? GrossConditionValue { get; }
        decimal? GrossConditionValueRechnung { get; }
        decimal? GrossConditionValueUnverrechnet { get; }
        bool IsLinkedToTeilmenge { get; }
        int CountLink { get; }
        Konditionszuordnung GetLink(int idx);
    }

    /// <summary>Zuordnung einer Kondition zu Positionen (Kapitel) oder Teilmengen.</summary>
    [Serializable()]
    public class Konditionszuordnung
    {
        public IEnumerable<IPositionsnummer> PosnumList { get; set; }
        public ITeilmenge Teilmenge { get; set; }
        public IEnumerable<Teilmenge> TeilmengeList { get; set; }
    }

    /// <summary>
    /// Kondition (Rabatt, Skonto, Zuschlag …). Basis (Net…) ist der laufende Betrag vor der Kondition bzw. die Summe
    /// der zugeordneten Teilmengen/Kapitel, Amount der Konditionsbetrag (Abzüge negativ), Gross der Betrag danach.
    /// CalcType "%" = Prozent vom Basisbetrag, sonst fester Betrag. Nur mit Considered "+" wird sie eingerechnet.
    /// </summary>
    [Serializable()]
    public class Kondition : IKondition
    {
        public string Name { get; set; }
        public int ConditionID { get; set; }
        public eKonditionArt ConditionType { get; set; }
        public string CalcType { get; set; }
        public string Considered { get; set; }
        public int Level { get; set; }
        public int RefLevel { get; set; }
        public eKonditionPflicht Pflicht { get; set; }
        public DateTime? ValidDate { get; set; }
        public int? ValidPeriod { get; set; }
        public decimal ConditionValue { get; set; }

        public decimal? NetConditionValue { get; private set; }
        public decimal? NetConditionValueRechnung { get; private set; }
        public decimal? NetConditionValueUnverrechnet { get; private set; }
        public decimal? ConditionAmount { get; private set; }
        public decimal? ConditionAmountRechnung { get; private set; }
        public decimal? ConditionAmountUnverrechnet { get; private set; }
        public decimal? GrossConditionValue { get; private set; }
        public decimal? GrossConditionValueRechnung { get; private set; }
        public decimal? GrossConditionValueUnverrechnet { get; private set; }

        private readonly List<Konditionszuordnung> d_links = new List<Konditionszuordnung>();
        /// <summary>
        /// True when any link carries a single Teilmenge or a Teilmenge list; links that hold only
        /// position numbers do not count.
        /// </summary>
        public bool IsLinkedToTeilmenge { get { return d_links.Any(l => l.Teilmenge != null || l.TeilmengeList != null); } }
        public int CountLink { get { return d_links.Count; } }
        public Konditionszuordnung GetLink(int idx) { return d_links[idx]; }
        public void AddLink(Konditionszuordnung kz) { d_links.Add(kz); }

        public Kondition()
        {
            Name = "";
            // These defaults make a new condition a percentage that is included in the running
            // total.
            CalcType = "%";
            Considered = "+";
        }

        /// <summary>
        /// Every type not listed here, such as eRabatt or eSkonto, is a deduction, and Rechnen
        /// forces its amount negative.
        /// </summary>
        internal bool IsAbzug
        {
            get
            {
                switch (ConditionType)
                {
                    case eKonditionArt.eEisenZuschlag:
                    case eKonditionArt.eWuestenZuschlag:
                    case eKonditionArt.eAufpreisPlus:
                    case eKonditionArt.eUebernahmePreis:
                    case eKonditionArt.eUnbekannt:
                    case eKonditionArt.virtuell_Gesch:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>Rechnet die drei Varianten; laufend[0..2] = Betrag, Rechnung, Unverrechnet, werden fortgeschrieben.</summary>
        internal void Rechnen(NPKDevis dev, decimal?[] laufend)
        {
            // Unlinked conditions work on a copy of the running totals, so adding to laufend below
            // does not change the base later stored in NetConditionValue.
            decimal?[] basis = d_links.Count == 0 ? (decimal?[])laufend.Clone() : LinkBasis(dev);
            decimal?[] amount = new decimal?[3], gross = new decimal?[3];
            for (int i = 0; i < 3; i++)
            {
                // A variant whose base is null is skipped, which leaves its amount and gross null
                // and its running total untouched.
                if (!basis[i].HasValue) continue;
                decimal a;
                // A takeover price replaces the base: the amount is the difference, so gross
                // equals ConditionValue; example: base 1200 and ConditionValue 1000 give an amount
                // of -200.
                if (ConditionType == eKonditionArt.eUebernahmePreis)
                    a = ConditionValue - basis[i].Value;
                else
                {
                    // Example of a percentage deduction: base 1000 and ConditionValue 5 give 50,
                    // which becomes -50, with a gross of 950. Any other CalcType uses
                    // ConditionValue as a fixed amount, and a deduction type makes it negative
                    // whatever its sign.
                    a = CalcType == "%" ? Math.Round(basis[i].Value * ConditionValue / 100m, 2) : ConditionValue;
                    if (IsAbzug) a = -Math.Abs(a);
                }
                amount[i] = a;
                gross[i] = basis[i] + a;
                // Conditions with another Considered value are still computed and stored, but they
                // leave the running totals unchanged.
                if (Considered == "+" && laufend[i].HasValue)
                    laufend[i] += a;
            }
            NetConditionValue = basis[0]; NetConditionValueRechnung = basis[1]; NetConditionValueUnverrechnet = basis[2];
            ConditionAmount = amount[0]; ConditionAmountRechnung = amount[1]; ConditionAmountUnverrechnet = amount[2];
            GrossConditionValue = gross[0]; GrossConditionValueRechnung = gross[1]; GrossConditionValueUnverrechnet = gross[2];
        }

        /// <summary>
        /// Collects the directly linked Teilmengen, every Teilmenge of a linked list and the Total
        /// of each linked position found in the Devis, then adds their three amounts with
        /// Teilmenge.Plus, starting from null. If nothing is collected, all three bases stay null
        /// and Rechnen leaves every amount of the condition null.
        /// </summary>
        private decimal?[] LinkBasis(NPKDevis dev)
        {
            List<ITeilmenge> tms = new List<ITeilmenge>();
            foreach (Konditionszuordnung kz in d_links)
            {
                if (kz.Teilmenge != null) tms.Add(kz.Teilmenge);
                if (kz.TeilmengeList != null) tms.AddRange(kz.TeilmengeList);
                if (kz.PosnumList != null)
                    foreach (IPositionsnummer pn in kz.PosnumList)
                    {
                        // Positions that are not found or that have no Total are skipped.
                        DevisPosition p = dev.Positionen.GetPosition(pn);
                        if (p != null && p.Total != null) tms.Add(p.Total);
                    }
            }
            decimal?[] b = new decimal?[3];
            foreach (ITeilmenge t in tms)
            {
                b[0] = Teilmenge.Plus(b[0], t.Betrag);
                b[1] = Teilmenge.Plus(b[1], t.BetragTotalRechnung);
                b[2] = Teilmenge.Plus(b[2], t.BetragTotalUnverrechnet);
            }
            return b;
        }
    }

    [Serializable()]
    public class Konditionen
    {
        /// <summary>
        /// Holds conditions in insertion order; RechnenNetto applies them in this order and skips
        /// entries that are not Kondition objects.
        /// </summary>
        private readonly List<IKondition> d_liste = new List<IKondition>();
        public int CountKonditionen { get { return d_liste.Count; } }
        public IList<IKondition> Liste { get { return d_liste; } }

        public void Add(IKondition kond)
        {
            d_liste.Add(kond);
        }
    }
}
