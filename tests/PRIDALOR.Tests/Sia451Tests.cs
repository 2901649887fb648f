/*
 * Round-trips persons, organisations, postal and telecom addresses and owner history through the
 * X451 model. It also formats person-organisation data as document lines with PersOrgConverter.
 * Export goes through ToX451 into one shared X451 object, with a D5_Log. Import reads the X451
 * elements back with FromX451 into a fresh Projekte, resolving references through the same X451
 * object. The tests check the log for errors, including the source line each import error points
 * to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALOR.SIA451;
using Xunit;

namespace PRIDALOR.Tests
{
  public class Sia451Tests
  {
    /// <summary>
    /// Builds a postal address owned by project p, with one street line, postcode, town and
    /// country.
    /// </summary>
    private static PostAdressen Post(Projekte p, string zeile, string plz, string ort, string land)
    {
      var a = new PostAdressen(p);
      a.SetDefaults();                                             // one empty line to fill
      a.Zeile[0] = zeile;
      a.Plz = plz; a.Ort = ort; a.Land = land;
      return a;
    }

    private static TelecomAdressen Tel(Projekte p, string tel, string mail)
    {
      var t = new TelecomAdressen(p);
      t.SetDefaults();                                             // empty slots to fill; the fax stays empty
      t.TelefonNummern[0] = tel; t.EMailAdressen[0] = mail;
      return t;
    }

    /// <summary>
    /// The organisation gets its own address and contacts, distinct from the person's in PersOrg,
    /// so the tests can tell which one is used.
    /// </summary>
    private static Organisationen Org(Projekte p, string name)
    {
      var o = new Organisationen(p) { Name = name };
      o.PostAdresse.Add(Post(p, "Bahnhofstrasse 1", "8001", "Zürich", "CH"));
      o.TelecomAdresse.Add(Tel(p, "+41 44 111 22 33", "info@bau.ch"));
      return o;
    }

    private static PersonOrganisation PersOrg(Projekte p, Organisationen org)
    {
      var pers = new Personen(p) { Name = "Muster", Vorname = "Hans", Kurzbezeichnung = "HM" };
      pers.PostAdresse.Add(Post(p, "Seeweg 3", "6000", "Luzern", "CH"));
      pers.TelecomAdresse.Add(Tel(p, "+41 79 000 00 00", "hans@muster.ch"));
      return new PersonOrganisation(p) { Person = pers, Organisation = org };
    }

    [Fact]
    public void PersonWithOrganisationAndAddressesComesBackFromSia451()
    {
      var quelle = new Projekte();
      var x451 = new X451();
      var log = new D5_Log();
      // Person and organisation each export one postal and one telecom address, hence two of each.
      PersOrg(quelle, Org(quelle, "Bau AG")).ToX451(x451, 'A', log);
      Assert.Empty(log.Entries);
      Assert.Equal(2, x451.x451PostalAddressList.Count);
      Assert.Equal(2, x451.x451TelecomAddressList.Count);

      var ziel = new Projekte();
      var xpo = (X451PersonAndOrganization)x451.x451PersonAndOrganizationList[0];
      // Imports into a separate project, resolving the organisation and addresses through the same
      // x451.
      PersonOrganisation po = PersonOrganisation.FromX451(xpo, ziel, x451, log);
      Assert.Empty(log.Entries);

      Assert.Equal(("Muster", "Hans", "HM"), (po.Person.Name, po.Person.Vorname, po.Person.Kurzbezeichnung));
      PostAdressen pa = po.Person.PostAdresse.Single();
      // Only the filled address line comes back.
      Assert.Equal(new[] { "Seeweg 3" }, pa.Zeile);
      Assert.Equal(("6000", "Luzern", "CH"), (pa.Plz, pa.Ort, pa.Land));
      TelecomAdressen ta = po.Person.TelecomAdresse.Single();
      Assert.Equal(new[] { "+41 79 000 00 00" }, ta.TelefonNummern);
      Assert.Equal(new[] { "hans@muster.ch" }, ta.EMailAdressen);
      Assert.Empty(ta.FaxNummern);                                  // empty numbers are not exported
      Assert.Equal("Bau AG", po.Organisation.Name);
      Assert.Equal("Zürich", po.Organisation.PostAdresse.Single().Ort);
      Assert.Equal("info@bau.ch", po.Organisation.TelecomAdresse.Single().EMailAdressen.Single());
      // The imported object takes the X451 element's eleId as its ident.
      Assert.Equal(xpo.eleId, po.ident);
    }

    [Fact]
    public void SharedOrganisationIsExportedOnceAndImportedAsOneElement()
    {
      var quelle = new Projekte();
      Organisationen org = Org(quelle, "Bau AG");
      var x451 = new X451();
      var log = new D5_Log();
      // Exporting two person-organisations that share one organisation object writes that
      // organisation only once.
      PersOrg(quelle, org).ToX451(x451, 'A', log);
      PersOrg(quelle, org).ToX451(x451, 'A', log);
      Assert.Single(x451.x451OrganizationList);

      var ziel = new Projekte();
      var back = x451.x451PersonAndOrganizationList.Cast<X451PersonAndOrganization>()
        .Select(x => PersonOrganisation.FromX451(x, ziel, x451, log)).ToList();
      Assert.Empty(log.Entries);
      // Both imports resolve to the same organisation object but create separate persons.
      Assert.Same(back[0].Organisation, back[1].Organisation);
      Assert.NotSame(back[0].Person, back[1].Person);
    }

    [Fact]
    public void ImportLogsMissingReferencesAndWrongTypesWithTheirLine()
    {
      var x451 = new X451();
      var log = new D5_Log();
      // LineInfo becomes the Location of any log entry about this element.
      var adr = new X451PostalAddress { eleId = "P1", LineInfo = "Zeile 12", Town = "Bern" };
      adr.AddressLines.Add("Marktgasse 1");                         // a string, not an X451Label
      var org = new X451Organization { eleId = "O1", Name = "Bau AG" };
      org.Addresses.Add(adr);
      var xpo = new X451PersonAndOrganization { eleId = "PO1", LineInfo = "Zeile 20", TheOrganization = org };

      // Import goes on past errors: the missing person leaves Person null while the organisation
      // is still built, and each error is logged at the LineInfo of the element it concerns.
      PersonOrganisation po = PersonOrganisation.FromX451(xpo, new Projekte(), x451, log);

      Assert.Null(po.Person);
      Assert.Equal("Bau AG", po.Organisation.Name);
      Assert.All(log.Entries, e => Assert.Equal(D5_Log.eTyp.Error, e.Typ));
      // The person error comes first at the PersonAndOrganization's line, then the address error
      // at the address's line.
      Assert.Equal(new object[] { "Zeile 20", "Zeile 12" }, log.Entries.Select(e => e.Location));
      Assert.Contains("'ThePerson'", log.Entries[0].SMsg);
      Assert.Contains("X451PostalAddress", log.Entries[1].SMsg);

      // owner history: the user comes in, the missing applications are logged
      log.Clear();
      var xoh = new X451OwnerHistory { eleId = "H1", LineInfo = "Zeile 30", ChangeAction = "ADDED",
        CreationDate = new X451TimeStamp { DateTime = new DateTime(2020, 5, 4) }, OwningUser = xpo, LastModifyingUser = xpo };
      Projekte ziel = new Projekte();
      // Both user references point at xpo and come back as one object.
      Historie h = Historie.FromX451(xoh, ziel, x451, log);
      Assert.Same(h.OwningUser, h.LastModifyingUser);
      Assert.Equal(new DateTime(2020, 5, 4), h.CreationDate);
      var fehlend = log.Entries.Where(e => (string)e.Location == "Zeile 30").Select(e => e.SMsg).ToList();
      Assert.Equal(2, fehlend.Count);
      Assert.Contains("'OwningApplication'", fehlend[0]);
      Assert.Contains("'LastModifyingApplication'", fehlend[1]);
    }

    [Fact]
    public void PersOrgConverterGivesPostalCountryPhoneAndMailLines()
    {
      var p = new Projekte();
      PersonOrganisation po = PersOrg(p, Org(p, "Bau AG"));
      po.Organisation.PostAdresse[0].Zeile.Add("Postfach");
      var conv = new PersOrgConverter();
      List<string> lines;

      foreach (PersOrgConverter.eUsage usg in Enum.GetValues(typeof(PersOrgConverter.eUsage)))
      {
        // Every eUsage gives the same result here; postal lines take the organisation's name and
        // address, not the person's, as name, address lines, then postcode and town, without the
        // country.
        conv.PersOrg2DocLines(usg, PersOrgConverter.eExtractFmt.ePostal, PersOrgConverter.eLinesFmt.eMultiLine, po, out lines);
        Assert.Equal(new[] { "Bau AG", "Bahnhofstrasse 1", "Postfach", "8001 Zürich" }, lines);
        conv.PersOrg2DocLines(usg, PersOrgConverter.eExtractFmt.ePostal, PersOrgConverter.eLinesFmt.eSingleLine, po, out lines);
        // The single-line form joins the groups with ", " and the address lines with a space.
        Assert.Equal(new[] { "Bau AG, Bahnhofstrasse 1 Postfach, 8001 Zürich" }, lines);
      }
      // The other formats pick one field each from the organisation: the country, the first phone
      // number and the first mail address.
      conv.PersOrg2DocLines(PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.eLand, PersOrgConverter.eLinesFmt.eSingleLine, po, out lines);
      Assert.Equal(new[] { "CH" }, lines);
      conv.PersOrg2DocLines(PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.eTel1, PersOrgConverter.eLinesFmt.eSingleLine, po, out lines);
      Assert.Equal(new[] { "+41 44 111 22 33" }, lines);
      conv.PersOrg2DocLines(PersOrgConverter.eUsage.eBauherr, PersOrgConverter.eExtractFmt.eEMail1, PersOrgConverter.eLinesFmt.eSingleLine, po, out lines);
      Assert.Equal(new[] { "info@bau.ch" }, lines);
    }

    [Fact]
    public void PersOrgConverterDropsAnEmptyAddressAndWritesTheTownWithoutPostcode()
    {
      var p = new Projekte();
      // The organisation has one address with nothing set.
      var po = new PersonOrganisation(p) { Organisation = new Organisationen(p) };
      var conv = new PersOrgConverter();
      List<string> lines;
      po.Organisation.PostAdresse.Add(new PostAdressen(p));
      // An empty address with no name gives no lines at all.
      conv.PersOrg2DocLines(PersOrgConverter.eUsage.eAnbieter, PersOrgConverter.eExtractFmt.ePostal, PersOrgConverter.eLinesFmt.eSingleLine, po, out lines);
      Assert.Empty(lines);

      po.Organisation.Name = "Bau AG";
      po.Organisation.PostAdresse[0].Ort = "Bern";
      // Without a postcode the town line holds just the town, with no leading space.
      conv.PersOrg2DocLines(PersOrgConverter.eUsage.eAnbieter, PersOrgConverter.eExtractFmt.ePostal, PersOrgConverter.eLinesFmt.eMultiLine, po, out lines);
      Assert.Equal(new[] { "Bau AG", "Bern" }, lines);
    }
  }
}
