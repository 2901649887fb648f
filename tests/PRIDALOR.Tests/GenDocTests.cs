/*
 * Tests print rules of the devis document generation without saving any document. The rules
 * covered are search-title validity and its count over filtered positions, which Ausmass parts a
 * document type code allows, how Ausmass totals follow those caps and the user's choices, and the
 * TC fields for the table of contents. Text and Pos build positions with the given search-title
 * lines and one Teilmenge of quantity 1.
 */
using System.Linq;
using Aspose.Words;
using Aspose.Words.Fields;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALOR.ObroniaPrinting.DocPrint;
using Xunit;

namespace PRIDALOR.Tests
{
  public class GenDocTests
  {
    private static Positionstext Text(params string[] zeilen)
    {
      var pt = new Positionstext();
      // Each given string becomes one Textzeile with the code "00".
      foreach (string z in zeilen) pt.AddTextzeile(new Textzeile("00", z));
      return pt;
    }

    private static DevisPosition Pos(string posnum, params string[] suchtitel)
    {
      var p = new DevisPosition(new Positionsnummer(posnum)) { Suchtiteltext = Text(suchtitel) };
      p.Teilmengen.Add(new Teilmenge { KeyMGL = "1", Menge = 1m });
      return p;
    }

    // Devis print dialog: invalid search titles counted over the filtered positions, then the info line
    [Fact]
    public void InvalidSuchtitelAreCountedOverFilteredPositions()
    {
      var dev = new NPKDevis();
      dev.AddPosition(Pos("211119111111", "Spezifikation"));
      dev.AddPosition(Pos("211119111112", "Uebrige"));
      dev.AddPosition(Pos("211119111113", "Spezifikation", "Mauerwerk"));  // two lines: valid
      dev.AddPosition(Pos("241119111111", "Spezifikation"));
      // The active filter keeps only Kapitel 211, so the single-line Spezifikation of the 241
      // position is not counted.
      dev.Filter.TmgAndChapFilter = new TeilmengenUNDKapitelFilter { IsActive = true };
      dev.Filter.TmgAndChapFilter.Kapitel.Add("211");                      // Kapitel 241 filtered out

      var info = new GenDocUserPrintOptions.OptRelatedDevisInfo();
      // The two counts are written straight into the info object's fields through the out
      // parameters.
      DevisDocGenerator.CountPrintInvalidSuchtitel(dev, out info.d_iNumSuchtitelSpezifikation, out info.d_iNumSuchtitelUebrige);

      Assert.Equal(1, info.d_iNumSuchtitelSpezifikation);
      Assert.Equal(1, info.d_iNumSuchtitelUebrige);
      // The info line states the sum of both counts (1 + 1 = 2) and then each count by name.
      Assert.Equal("Das Devis hat zum Ausdruck 2 ungültige Suchtitel ('Spezifikation': 1, 'Uebrige': 1)", info.GetSuchtitelInfoString());
    }

    [Fact]
    public void OnlyASingleLineSpezifikationOrUebrigeIsAnInvalidSuchtitel()
    {
      // A search title is invalid only when it is a single line equal to "Spezifikation" or
      // "Uebrige". The match is case-sensitive, since "spezifikation" passes, and a
      // KatalogPosition or null is never invalid.
      Assert.True(GenDocGenerator.IsPrintInvalidSuchtitel(Pos("211119111111", "Uebrige")));
      Assert.False(GenDocGenerator.IsPrintInvalidSuchtitel(Pos("211119111111", "Uebrige", "Arbeiten")));
      Assert.False(GenDocGenerator.IsPrintInvalidSuchtitel(Pos("211119111111", "spezifikation")));
      Assert.False(GenDocGenerator.IsPrintInvalidSuchtitel(new KatalogPosition(new Positionsnummer("211119111111"))));
      Assert.False(GenDocGenerator.IsPrintInvalidSuchtitel(null));
    }

    [Fact]
    public void DocTypeCodeDecidesWhichAusmasseCanBePrinted()
    {
      // Code "F" is a Situationsrechnung: Soll-Ausmass, earlier and new stages can be printed,
      // planned stages cannot, and Mengenarten are ignored.
      var situation = new PrintDokTypeInfo("F");
      Assert.Equal(DokumentType.eRECH_SITUATION, situation.ItsDokType);
      Assert.True(situation.ItsDokCaps.CanPrintSollAusmass && situation.ItsDokCaps.CanPrintEtpBisher && situation.ItsDokCaps.CanPrintEtpNeu);
      Assert.False(situation.ItsDokCaps.CanPrintEtpGeplant);
      Assert.True(situation.ItsDokCaps.IgnoresMengenArten);

      var offerte = new PrintDokTypeInfo("C").ItsDokCaps;
      // Code "C" (an offer) allows only the planned stages.
      Assert.True(offerte.CanPrintEtpGeplant);
      Assert.False(offerte.CanPrintSollAusmass || offerte.CanPrintEtpNeu || offerte.IgnoresMengenArten);

      foreach (string code in new[] { "P", "X" })                       // Katalog, unknown code
      {
        PrintDokCaps caps = new PrintDokTypeInfo(code).ItsDokCaps;
        Assert.False(caps.CanPrintAusmasse || caps.CanPrintSollAusmass || caps.CanPrintEtpGeplant);
      }
      // An unknown code maps to eNotSet and, like Katalog "P", allows no Ausmasse.
      Assert.Equal(DokumentType.eNotSet, new PrintDokTypeInfo("X").ItsDokType);
      Assert.Equal("OFFERTE", PrintDokTypeInfo.GetNameForType(DokumentType.eOFFERT, false));
      // With the flag set, the name is padded with trailing spaces to a fixed width.
      Assert.Equal("OFFERTE             ", PrintDokTypeInfo.GetNameForType(DokumentType.eOFFERT, true));
    }

    [Fact]
    public void AusmassTotalsFollowDocCapsAndUserChoice()
    {
      var asm = new GenDocUserPrintOptions.AusmassPrintOptions(new PrintDokTypeInfo("F"));
      // For "F" the first total is SollAusmass and the last is Neu. Switching off Soll and both
      // Neu options leaves Bisher as both the first and the last total.
      Assert.Equal("SollAusmass", asm.GetFirstTotalNameToPrint());
      Assert.Equal("Neu", asm.GetLastTotalNameToPrint());
      Assert.False(asm.DoPrintEtpGroupeDetails(DataETAP.EtpStatusGroup.eGeplant));  // not for a Situationsrechnung

      asm.WantPrintSollAussmass = false;
      asm.WantPrintEtpGroupNeu = asm.WantPrintEtpGroupNeuTotal = false;
      Assert.Equal("Bisher", asm.GetFirstTotalNameToPrint());
      Assert.Equal("Bisher", asm.GetLastTotalNameToPrint());

      var katalog = new GenDocUserPrintOptions.AusmassPrintOptions(new PrintDokTypeInfo("P"));
      // A Katalog allows no Ausmasse, so no Etappen total is printed on Kapitel level either.
      Assert.False(katalog.DoPrintAnyAusmasse());
      Assert.False(katalog.DoPrintEtappenTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eKapitel));
    }

    // TOC entries: the TC fields the print blocks insert at the level TocOptions gives their element
    [Fact]
    public void TocEntriesAreInsertedAtTheConfiguredLevel()
    {
      var toc = new GenDocUserPrintOptions.TocOptions();
      var doc = new Document();
      var bld = new DocumentBuilder(doc);

      // GetOutlineLevelOf gives the default level of each element: 1 for chapters and 3 for the
      // Brutto/Netto totals.
      Field chap = GenDocTOCGenerator.InsertTCFieldForChapter(bld, toc.GetOutlineLevelOf(DocElement2TOC.eDevisChapter), "Kapitel: 211");
      Field netto = GenDocTOCGenerator.InsertTCFieldForBruttoNettoEntry(bld, toc.GetOutlineLevelOf(DocElement2TOC.eTotalBruttoNetto), "Devis Total NETTO");
      Field hauptPos = GenDocTOCGenerator.InsertTCFieldForKatalogAbschnitt(bld, toc.GetOutlineLevelOf(DocElement2TOC.eKatHauptposition), "111.100");

      // The field code has the form TC "text" \l level.
      Assert.Equal("TC \"Kapitel: 211\" \\l 1", chap.GetFieldCode());
      Assert.Equal("TC \"Devis Total NETTO\" \\l 3", netto.GetFieldCode());
      Assert.False(toc.HasOutlineLevel(DocElement2TOC.eKatHauptposition));
      // An element without an outline level gets no TC field and null is returned, so the document
      // holds only two fields.
      Assert.Null(hauptPos);                                             // no level: no entry
      Assert.Equal(2, doc.Range.Fields.Count);
    }
  }
}
