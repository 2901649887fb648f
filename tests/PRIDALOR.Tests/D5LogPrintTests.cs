/*
 * Checks the Word print of a D5_Log. BuildAndOpen turns a log into print data with
 * D5LogPrintData.FromLog, generates an ObroniaGenDoc of type eLogFile, takes the Aspose.Words
 * document out by reflection, saves it as .docx and reopens it read-only with the Open XML SDK.
 * The tests then read the text of the header, the footer and the table: titles, page fields and
 * the print date in the header, one table row per log entry, and no table at all for an empty log.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;
using PRIDALOR.ObroniaPrinting.D5_Logging.DocGen;
using PRIDALOR.ObroniaPrinting.DocGen;
using Xunit;

namespace PRIDALOR.Tests
{
  public class D5LogPrintTests
  {
    static WordprocessingDocument BuildAndOpen(D5_Log log, string path)
    {
      ObroniaGenDoc genDoc = new D5LogDocGenerator().Build(D5LogPrintData.FromLog(log), new UserPrintOptions());
      Assert.Equal(ObroniaGenDoc.eDocT.eLogFile, genDoc.DocType);
      var aDoc = (Aspose.Words.Document)typeof(ObroniaGenDoc)
        .GetMethod("GetInnerDocument", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(genDoc, null);
      aDoc.Save(path, Aspose.Words.SaveFormat.Docx);
      // The caller disposes the package in its using block before its finally deletes the file.
      return WordprocessingDocument.Open(path, false);
    }

    static string[] CellTexts(TableRow row)
    {
      // Each cell becomes one string, with the Text pieces inside it joined by "|". A cell holding
      // a message and an extra text therefore reads "message|extra".
      return row.Elements<TableCell>().Select(c => string.Join("|", c.Descendants<Text>().Select(t => t.Text))).ToArray();
    }

    [Fact]
    public void LogPrintHoldsHeaderAndOneTableRowPerEntry()
    {
      var log = new D5_Log { SPrintDocTitleLine1 = "Protokoll Offertvergleich", SPrintDocTitleLine2 = "Projekt 4711" };
      log.Add(D5_Log.eTyp.DEBUG, "Rechnen gestartet");
      var posnum = new Positionsnummer("241000111100");
      // ErrLocPosition supplies the values of the position and sub-position columns for this
      // entry.
      log.Add(D5_Log.eTyp.LOGICERROR, "Position fehlt in der Offerte", new ErrLocPosition(posnum, "1.a"));
      log.Add(D5_Log.eTyp.Error, "Fehler beim Importieren", "Zeile 12");

      string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx");
      try
      {
        using (WordprocessingDocument doc = BuildAndOpen(log, path))
        {
          Header hd = doc.MainDocumentPart.HeaderParts.Single().Header;
          string hdText = string.Concat(hd.Descendants<Text>().Select(t => t.Text));
          Assert.Contains("Protokoll Offertvergleich", hdText);
          Assert.Contains("Projekt 4711", hdText);
          Assert.Contains("Seite", hdText);
          // Page numbers are fields, so PAGE and NUMPAGES show up in the field codes and not in
          // the header's plain text.
          string fieldCodes = string.Concat(hd.Descendants<FieldCode>().Select(f => f.Text));
          Assert.Contains("PAGE", fieldCodes);
          Assert.Contains("NUMPAGES", fieldCodes);
          // The date is compared in the current culture's short format, taken at test time.
          Assert.Contains(System.DateTime.Now.ToShortDateString(), hdText);
          Assert.Contains("Log - PRIDALOR", string.Concat(doc.MainDocumentPart.FooterParts.Single().Footer.Descendants<Text>().Select(t => t.Text)));

          var rows = doc.MainDocumentPart.Document.Body.Elements<Table>().Single().Elements<TableRow>().Select(CellTexts).ToList();
          Assert.Equal(3, rows.Count);
          // The columns are running number, type label, position, sub-position and text. DEBUG
          // prints as "Info", LOGICERROR as "Warnung" and Error as "Fehler"; entries without a
          // location leave both position cells empty.
          Assert.Equal(new[] { "1", "Info", "", "", "Rechnen gestartet" }, rows[0]);
          Assert.Equal(new[] { "2", "Warnung", posnum.ToString(eToStringFormat.ePretty), "1.a", "Position fehlt in der Offerte" }, rows[1]);
          // The extra string passed to Add for the error lands in the text cell as a second Text
          // piece after the message.
          Assert.Equal(new[] { "3", "Fehler", "", "", "Fehler beim Importieren|Zeile 12" }, rows[2]);
        }
      }
      finally { File.Delete(path); }
    }

    [Fact]
    public void EmptyLogPrintsHeaderWithoutTable()
    {
      string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx");
      try
      {
        using (WordprocessingDocument doc = BuildAndOpen(new D5_Log(), path))
        {
          Assert.Contains("Seite", string.Concat(doc.MainDocumentPart.HeaderParts.Single().Header.Descendants<Text>().Select(t => t.Text)));
          // With no entries the header is still printed, but no table is added to the body.
          Assert.Empty(doc.MainDocumentPart.Document.Body.Elements<Table>());
        }
      }
      finally { File.Delete(path); }
    }
  }
}
