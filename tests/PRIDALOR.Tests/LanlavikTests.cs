/*
 * Exercises the LANLAVIK Devis model on a small fixed Devis built by Devis(), Pos() and Tm().
 * Ausmasszeilen grouped in Etappen feed Teilmenge quantities and the Devis totals. An offer
 * comparison ranks several Devis against a chosen basis. Position numbers are walked and filtered
 * by level. Each test builds its own Devis, so no state is shared between tests. Within a test the
 * steps must run in order, because later asserts depend on the rows and Etappen added before them.
 */
using System;
using System.Linq;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace PRIDALOR.Tests
{
  public class LanlavikTests
  {
    // a Devis: Kapitel 211, Abschnitt 110, two positions with one Teilmenge each (10 and 5 units)
    private static NPKDevis Devis(decimal preis1, decimal preis2)
    {
      var dev = new NPKDevis();
      dev.AddPosition(new DevisPosition(new Positionsnummer("211119")));
      dev.AddPosition(new DevisPosition(new Positionsnummer("211119110000")));
      // Positions are indexed 0 to 3 in the order added, so index 2 carries preis1 and index 3
      // carries preis2; the entered total is 10 * preis1 + 5 * preis2.
      dev.AddPosition(Pos("211119111111", 10m, preis1));
      dev.AddPosition(Pos("211119111112", 5m, preis2));
      return dev;
    }

    /// <summary>
    /// Builds one position with unit m2 and a single Teilmenge keyed "1", holding the entered Menge
    /// and the price PreisKV.
    /// </summary>
    private static DevisPosition Pos(string posnum, decimal menge, decimal preis)
    {
      var p = new DevisPosition(new Positionsnummer(posnum)) { Mengeneinheit = "m2" };
      p.Teilmengen.Add(new Teilmenge { KeyMGL = "1", Menge = menge, PreisKV = preis });
      return p;
    }

    /// <summary>
    /// Returns the first Teilmenge of the position at index pos; the cast relies on the concrete
    /// Teilmenge that Pos() adds.
    /// </summary>
    private static Teilmenge Tm(NPKDevis dev, int pos) => (Teilmenge)dev.Positionen.GetPosition(pos).Teilmengen.GetTeilmenge(0);

    [Fact]
    public void AusmasszeilenManagerKeepsEtappenAndAusmasszeilenAndRecalculatesTheDevis()
    {
      NPKDevis dev = Devis(20m, 40m);
      var mgr = new AusmasszeilenManager(dev);
      int events = 0;
      // Counts AusmasszeilenChanged; in this sequence only the three accepted rows raise it, while
      // the Etappe adds and the rejected row do not.
      mgr.AusmasszeilenChanged += (s, e) => events++;

      // The Etappe status decides how its rows split: Bisher rows count as verrechnet,
      // NichtErbracht rows as unverrechnet.
      var bisher = new Etappe("01") { Status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.Bisher) };
      var neu = new Etappe("02") { Status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.NichtErbracht) };
      mgr.AddEtappe(bisher);
      mgr.AddEtappe(neu);
      // Resultat holds the outcome of the last manager call: 0 accepted, 1 number already taken, 2
      // Etappe still has rows.
      Assert.Equal(0, mgr.Resultat);
      mgr.AddEtappe(new Etappe("01"));
      Assert.Equal(1, mgr.Resultat);                                  // Etappennummer belegt

      Teilmenge tm = Tm(dev, 2);
      // Three rows on position 2 take the numbers 1, 2 and 3 from GetNextZeileNr: 10 in Etappe 01,
      // then 4 and 1 in Etappe 02.
      foreach (var (etappe, menge) in new[] { (bisher, 10m), (neu, 4m), (neu, 1m) })
      {
        var az = new Ausmasszeile(mgr.GetNextZeileNr()) { Teilmenge = tm, Etappe = etappe, Menge = menge };
        mgr.AddAusmasszeile(az);
        Assert.Equal(0, mgr.Resultat);
      }
      // Row number 2 is already taken, so this row for position 3 is rejected and position 3 keeps
      // its entered Menge.
      mgr.AddAusmasszeile(new Ausmasszeile(2) { Teilmenge = Tm(dev, 3), Etappe = neu, Menge = 7m });
      Assert.Equal(1, mgr.Resultat);                                  // Zeilennummer belegt
      Assert.False(mgr.IsFreeZeileNr(2));
      // The next free number follows the highest used one: 3 + 1 = 4.
      Assert.Equal(4, mgr.GetNextZeileNr());
      Assert.Equal(3, events);

      // 15 = 10 + 4 + 1; the 10 of the Bisher Etappe are verrechnet and the 5 of the NichtErbracht
      // Etappe are unverrechnet.
      Assert.Equal(15m, tm.MengenTotal);
      Assert.Equal(10m, tm.MengenTotalVerrechnet);
      Assert.Equal(5m, tm.MengenTotalUnverrechnet);
      // 500 = 15 * 20 for the measured position plus the entered 5 * 40 for the unmeasured one.
      Assert.Equal(15m * 20m + 5m * 40m, dev.TotalNettoBetrag);     // Menge aus dem Ausmass, Devis nachgerechnet

      // Renaming to 01 collides with Etappe bisher and is refused with 1; 03 is free, and
      // GetEtappe then finds the same object under the new number.
      mgr.ModifyEtappe(neu, "01", "neu", DateTime.Today, neu.Status);
      Assert.Equal(1, mgr.Resultat);
      mgr.ModifyEtappe(neu, "03", "neu", DateTime.Today, neu.Status);
      Assert.Same(neu, mgr.GetEtappe("03"));

      // Without the flag, an Etappe that still has rows is kept (2); with it, the Etappe and its
      // row 1 go, leaving rows 2 and 3 on position 2.
      mgr.RemoveEtappe(bisher, false);
      Assert.Equal(2, mgr.Resultat);                                  // hat noch Ausmasszeilen
      mgr.RemoveEtappe(bisher, true);
      Assert.Equal(0, mgr.Resultat);
      Assert.Null(mgr.GetAusmasszeile(1));
      Assert.Equal(2, mgr.GetAusmasszeilenCount(dev.Positionen.GetPosition(2)));
      // Position 2 now totals 4 + 1 = 5, so 5 * 20 + 5 * 40 = 300.
      Assert.Equal(5m * 20m + 5m * 40m, dev.TotalNettoBetrag);
    }

    [Fact]
    public void AnUnmeasuredTeilmengeHasNothingVerrechnetOrUnverrechnet()
    {
      NPKDevis dev = Devis(20m, 40m);
      var mgr = new AusmasszeilenManager(dev);
      var bisher = new Etappe("01") { Status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.Bisher) };
      var neu = new Etappe("02") { Status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.NichtErbracht) };
      mgr.AddEtappe(bisher);
      mgr.AddEtappe(neu);
      // Position 2 gets 10 verrechnet (200 at price 20) and 5 unverrechnet (100).
      mgr.AddAusmasszeile(new Ausmasszeile(1) { Teilmenge = Tm(dev, 2), Etappe = bisher, Menge = 10m });
      mgr.AddAusmasszeile(new Ausmasszeile(2) { Teilmenge = Tm(dev, 2), Etappe = neu, Menge = 5m });

      Teilmenge offen = Tm(dev, 3);                                   // only its entered Menge, nothing measured
      // Position 3 has no rows, so all its billing amounts stay 0, although its entered Menge 5
      // would give 200.
      Assert.Equal(0m, offen.BetragTotalVerrechnet);
      Assert.Equal(0m, offen.BetragTotalUnverrechnet);
      Assert.Equal(0m, offen.BetragTotalRechnung);
      // The Total of position 0, the Kapitel, sums its positions: 200 verrechnet and 100
      // unverrechnet.
      ITeilmenge kapitel = dev.Positionen.GetPosition(0).Total;
      Assert.Equal(200m, kapitel.BetragTotalVerrechnet);
      Assert.Equal(100m, kapitel.BetragTotalUnverrechnet);
      // The invoice total adds only measured amounts, 200 + 100 = 300, and leaves out the 5 * 40
      // entered on position 3.
      Assert.Equal(300m, dev.TotalNettoBetragRechnung);
    }

    [Fact]
    public void OffertvergleichRanksOffersAndComputesDifferencesToTheBasis()
    {
      NPKDevis aus = Devis(100m, 40m);                                 // 1200
      NPKDevis offA = Devis(90m, 40m);                                 // 1100
      NPKDevis offB = Devis(120m, 50m);                                // 1450, 10 % Rabatt: 1305
      offB.Konditionen.Add(new Kondition { Name = "Rabatt", ConditionType = eKonditionArt.eRabatt, CalcType = "%", ConditionValue = 10m });

      // SetAusschreibung and AddOfferte return the column index: 0 for the tender, then 1 and 2.
      var ov = new OffertvergleichDataModel();
      Assert.Equal(0, ov.SetAusschreibung(aus));
      Assert.Equal(1, ov.AddOfferte(offA, true));
      Assert.Equal(2, ov.AddOfferte(offB, true));

      // The 10 % Rabatt applies to the Devis total: 1450 - 145 = 1305.
      Assert.Equal(1305m, offB.TotalNettoBetrag);
      // Position 2 of offer A is 10 * 90 = 900 against 1000, which gives -100 and 900 / 1000 = 90
      // %.
      Assert.Equal(-100m, Tm(offA, 2).DifferenzBetrag);               // Basis: Ausschreibung
      Assert.Equal(90m, Tm(offA, 2).DifferenzBetragProzent);
      // Total differences use the discounted total: 1305 - 1200 = 105 and 1305 / 1200 = 108.75 %.
      Assert.Equal(105m, offB.TotalNettoDifferenzBetrag);
      Assert.Equal(108.75m, offB.TotalNettoDifferenzBetragProzent);
      // The tender column has rank -1; the offers rank by total, 1100 before 1305.
      Assert.Equal(new[] { -1, 1, 2 }, Enumerable.Range(0, 3).Select(i => ov.GetOffertvergleichSpalte(i).Rang));

      ov.Sortierkriterium = eSortierkriterium.nachRang;
      // With the cheapest offer as basis, column 1 (offer A, 1100) becomes Basis, and all
      // differences are recomputed against it.
      ov.Basiskriterium = eBasiskriterium.billigste;
      Assert.Equal(1, ov.Basis);
      Assert.True(ov.GetOffertvergleichSpalte(1).IstBasis);
      // Position amounts are compared without the Rabatt: offer B's 1200 against 900 gives 300 and
      // 133.33 %, and offer A against itself gives 100 %.
      Assert.Equal(300m, Tm(offB, 2).DifferenzBetrag);
      Assert.Equal(133.33m, Math.Round(Tm(offB, 2).DifferenzBetragProzent.Value, 2));
      Assert.Equal(100m, Tm(offA, 2).DifferenzBetragProzent);
      Assert.Equal(100m, Tm(aus, 2).DifferenzBetrag);                 // die Ausschreibung gegen die Basis
      // Sorted by rank, the columns keep the order 0, 1, 2.
      Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 3).Select(i => ov.GetOffertvergleichSpalte(i).SortOrder));
    }
      [Fact]
    public void PositionsAreWalkedByLevelAndFilteredByTeilmengeAndKapitel()
    {
      // In these examples a six-digit number is a Kapitel, and a twelve-digit number reads as
      // Abschnitt, Hauptposition or position depending on its trailing zeros.
      Assert.Equal(ePosLevel.eKapitel, new Positionsnummer("211119").Level());
      Assert.Equal(ePosLevel.eAbschnitt, new Positionsnummer("211119110000").Level());
      Assert.Equal(ePosLevel.eAbschnitt, new Positionsnummer("211119100000").Level());   // Hauptabschnitt zählt als Abschnitt
      Assert.Equal(ePosLevel.Reservefenster, new Positionsnummer("211119110000").Level()); // Layout01: Abschnittstotal
      Assert.NotEqual(ePosLevel.Abschnitt, new Positionsnummer("211119110000").Level());   // Layout01: Abschnitt wird gedruckt
      Assert.Equal(ePosLevel.eHauptposition, new Positionsnummer("211119111100").Level());
      Assert.Equal(ePosLevel.ePosLevel_position, new Positionsnummer("211119111112").Level());
      Assert.True(new Positionsnummer("211119111981").IsReservefenster());
      Assert.False(new Positionsnummer("211119111112").IsReservefenster());

      NPKDevis dev = Devis(20m, 40m);
      // Different ElementArt values let the Teilmengen filter below select one position at a time.
      Tm(dev, 2).ElementArt = "A";
      Tm(dev, 3).ElementArt = "B";
      DevisPosition abschnitt = dev.Positionen.GetPosition(1);
      // Unfiltered, the second position after the Abschnitt is the one at index 3.
      Assert.Same(dev.Positionen.GetPosition(3), dev.Positionen.GetNextPosition(abschnitt, ePosLevel.Position, 2, false));

      dev.Filter.TeilmengenFilter = new TeilmengenFilterDescription { ElementArt = "B" };
      // Filtered, only position 3 (ElementArt B) passes, so it is the first match.
      Assert.Same(dev.Positionen.GetPosition(3), dev.Positionen.GetNextPosition(abschnitt, ePosLevel.Position, 1, true));
      Assert.True(abschnitt.IsFiltered);                                // one of its positions passes
      // Changing the filter object in place takes effect at once: with C nothing passes, so the
      // Abschnitt drops out and there is no next position.
      dev.Filter.TeilmengenFilter.ElementArt = "C";
      Assert.False(abschnitt.IsFiltered);
      Assert.Null(dev.Positionen.GetNextPosition(abschnitt, ePosLevel.Position, 1, true));

      dev.Filter.TeilmengenFilter = null;
      // The active combined filter passes positions whose Kapitel is listed; position 2 lies in
      // Kapitel 211, so it passes only once 211 is added.
      dev.Filter.TmgAndChapFilter = new TeilmengenUNDKapitelFilter { IsActive = true };
      dev.Filter.TmgAndChapFilter.Kapitel.Add("241");
      Assert.False(dev.Positionen.GetPosition(2).IsFiltered);
      dev.Filter.TmgAndChapFilter.Kapitel.Add("211");
      Assert.True(dev.Positionen.GetPosition(2).IsFiltered);
    }
  }
}
