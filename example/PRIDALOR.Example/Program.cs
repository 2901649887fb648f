/*
 * Builds three small bills of quantities that differ only in their unit prices. It hands one to an
 * OffertvergleichDataModel as the tender and the other two as offers, then prints each bill's net
 * total and its difference figure. Finally it renders the model's log with D5LogDocGenerator and
 * saves the result as a PDF through GenDocPDFSaver.
 */
using System;
using System.IO;
using PRIDALOR.CTRLS;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.D5_Logging.DocGen;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.Example
{
  // Compares two offers with the tender (OffertvergleichDataModel), then prints the calculation's
  // protocol (D5_Log) with the D5 log print and saves it as PDF through GenDocPDFSaver.
  internal static class Program
  {
    /// <summary>
    /// Every bill gets the group number 211119 and two positions below it, 10 m2 at preis1 and 5 m2
    /// at preis2, so only the two prices differ between bills.
    /// </summary>
    private static NPKDevis Devis(string name, decimal preis1, decimal preis2)
    {
      var dev = new NPKDevis();
      dev.Projekt.Name = "Schulhaus";
      dev.Projekt.Bezeichnung = name;
      dev.AddPosition(new DevisPosition(new Positionsnummer("211119")));
      dev.AddPosition(Pos("211119111111", 10m, preis1));
      dev.AddPosition(Pos("211119111112", 5m, preis2));
      return dev;
    }

    private static DevisPosition Pos(string posnum, decimal menge, decimal preis)
    {
      var p = new DevisPosition(new Positionsnummer(posnum)) { Mengeneinheit = "m2" };
      p.Teilmengen.Add(new Teilmenge { KeyMGL = "1", Menge = menge, PreisKV = preis });
      return p;
    }

    private static void Main(string[] args)
    {
      var ov = new OffertvergleichDataModel();
      // Against the tender (100 and 40), offer A is lower on the first position only (90), and
      // offer B is higher on both (120 and 50).
      NPKDevis ausschreibung = Devis("Ausschreibung", 100m, 40m);
      NPKDevis offerteA = Devis("Offerte A", 90m, 40m);
      NPKDevis offerteB = Devis("Offerte B", 120m, 50m);
      ov.SetAusschreibung(ausschreibung);
      ov.AddOfferte(offerteA, true);
      ov.AddOfferte(offerteB, true);
      foreach (NPKDevis d in new[] { ausschreibung, offerteA, offerteB })
      {
        Console.WriteLine("{0,-14} netto {1,10:N2}  Differenz zur Basis {2,8:N2}", d.Projekt.Bezeichnung, d.TotalNettoBetrag, d.TotalNettoDifferenzBetrag);
      }

      ObroniaGenDoc logDoc = new D5LogDocGenerator().Build(D5LogPrintData.FromLog(ov.log), new UserPrintOptions());
      logDoc.DocPrintName = "Protokoll Offertvergleich";
      // The PDF goes to the folder named in the first argument, or to the temp folder when no
      // argument is given.
      string pdf = Path.Combine(args.Length > 0 ? args[0] : Path.GetTempPath(), "Protokoll_Offertvergleich.pdf");
      new GenDocPDFSaver().SaveAsPDF(logDoc, GenDocPDFSaver.CallMode.eDocViewer, false, pdf, false);
      Console.WriteLine("Protokoll ({0} Einträge) als PDF: {1}", ov.log.Entries.Count, pdf);
    }
  }
}
