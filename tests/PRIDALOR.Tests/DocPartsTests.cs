using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Aspose.Words;
using Aspose.Words.Reporting;
using Aspose.Words.Tables;
using PRIDALOR.CTRLS;
using PRIDALOR.ObroniaPrinting;
using PRIDALOR.ObroniaPrinting.DocGen;
using Xunit;

namespace PRIDALOR.Tests
{
  public class DocPartsTests
  {
    static readonly List<SerialAdEntry> Addresses = new List<SerialAdEntry>
    {
      new SerialAdEntry(SerialAdEntry.DataSourceE.eManualAdded, "Muster AG", "Bahnhofstrasse 1", "8001", "Zürich", "Schweiz", "044 111 11 11", "info@muster.ch"),
      new SerialAdEntry(SerialAdEntry.DataSourceE.eCsvFile, "Bau GmbH", "z.H. Frau Meier\nRingweg 7", "", "Bern", "CH", "", ""),
    };

    // A user template with MERGEFIELDs, written to .docx and read back, merged one letter per address
    // the way DocPartsManager.ProcessTemplateToSerialLetterIf does (source rows of D5MM objects, D5MMFieldMergeHandler).
    static Document MergeSerialLetters(string dir)
    {
      var tpl = new Document();
      var b = new DocumentBuilder(tpl);
      b.Write("An: ");
      b.InsertField("MERGEFIELD SerienAdresse");
      b.Writeln();
      b.Write("Land: ");
      b.InsertField("MERGEFIELD SerienAdresse_Land");
      b.Writeln();
      b.Write("Sehr geehrte Damen und Herren");
      string tplPath = Path.Combine(dir, "Vorlage.docx");
      tpl.Save(tplPath, SaveFormat.Docx);

      Document doc = new Document(tplPath);
      Assert.Equal(new[] { "SerienAdresse", "SerienAdresse_Land" }, doc.MailMerge.GetFieldNames());
      var src = new DataTable("Tab1");
      src.Columns.Add("MyPK", typeof(int));
      src.Columns.Add("SerienAdresse", typeof(D5MMObjStringList));
      src.Columns.Add("SerienAdresse_Land", typeof(D5MMObjString));
      int i = 0;
      foreach (SerialAdEntry ad in Addresses)
      {
        var dict = new SerialLetterD5MMObjDict("Record_" + (++i));
        var lines = new List<string> { ad.SName };
        lines.AddRange(ad.SStreetAndNumber.Split('\n'));
        lines.Add(ad.SPlzAndCity);
        dict.Add("SerienAdresse", new D5MMObjStringList("SerienAdresse", lines));
        dict.Add("SerienAdresse_Land", new D5MMObjString("SerienAdresse_Land", ad.SCountry));
        src.Rows.Add(0, dict["SerienAdresse"], dict["SerienAdresse_Land"]);
      }
      doc.MailMerge.CleanupOptions = MailMergeCleanupOptions.None;
      doc.MailMerge.FieldMergingCallback = new D5MMFieldMergeHandler();
      doc.MailMerge.Execute(src);
      return doc;
    }

    static string TempDir()
    {
      string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(dir);
      return dir;
    }

    [Fact]
    public void SerialLetterMergesOneLetterPerAddress()
    {
      string dir = TempDir();
      try
      {
        Document doc = MergeSerialLetters(dir);
        Assert.Equal(2, doc.Sections.Count);
        string[] letters = doc.Sections.ToArray().Select(s => s.GetText()).ToArray();
        Assert.StartsWith("An: Muster AG\vBahnhofstrasse 1\v8001 Zürich\rLand: Schweiz\rSehr geehrte", letters[0]);
        Assert.StartsWith("An: Bau GmbH\vz.H. Frau Meier\vRingweg 7\vBern\rLand: CH\r", letters[1]);
        Assert.Empty(doc.MailMerge.GetFieldNames());
      }
      finally { Directory.Delete(dir, true); }
    }

    static string PdfHex(string s) => "<" + string.Concat(Encoding.GetEncoding(1252).GetBytes(s).Select(x => x.ToString("X2"))) + ">";

    [Fact]
    public void SaveAsPdfWritesFileWithDocTitleAndRestoresProperties()
    {
      string dir = TempDir();
      try
      {
        Document doc = MergeSerialLetters(dir);
        doc.BuiltInDocumentProperties.Title = "Vorlage";
        doc.BuiltInDocumentProperties.Subject = "Brief";
        var genDoc = (ObroniaGenDoc)Activator.CreateInstance(typeof(ObroniaGenDoc), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { doc }, null);
        genDoc.DocPrintName = "Serienbrief_2024.docx";
        string pdf = Path.Combine(dir, "Serienbrief.pdf");

        new GenDocPDFSaver().SaveAsPDF(genDoc, GenDocPDFSaver.CallMode.eDocViewer, false, pdf, false);

        string text = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(pdf));
        Assert.StartsWith("%PDF", text);
        Assert.Contains("/Title " + PdfHex("Serienbrief_2024"), text);
        Assert.Contains("/Subject " + PdfHex("Generated PDF"), text);
        Assert.Contains(PdfHex("An: Bau GmbH"), text);
        Assert.Equal("Vorlage", doc.BuiltInDocumentProperties.Title);
        Assert.Equal("Brief", doc.BuiltInDocumentProperties.Subject);
      }
      finally { Directory.Delete(dir, true); }
    }

    // Konditionen table: title, column header, Brutto, n condition rows, Netto
    static Table KondTable(Document doc, int kondRows)
    {
      var t = new Table(doc);
      var rows = new List<string[]> { new[] { "Konditionen", "" }, new[] { "Art", "Betrag" }, new[] { "", "Brutto" } };
      for (int i = 1; i <= kondRows; i++) rows.Add(new[] { "Rabatt " + i, i + ".00" });
      rows.Add(new[] { "", "Netto" });
      foreach (string[] cells in rows)
      {
        var r = new Row(doc);
        foreach (string s in cells)
        {
          var c = new Cell(doc);
          var p = new Paragraph(doc);
          p.AppendChild(new Run(doc, "x"));
          p.AppendChild(new Run(doc, s));
          c.AppendChild(p);
          r.AppendChild(c);
        }
        t.AppendChild(r);
      }
      doc.FirstSection.Body.AppendChild(t);
      return t;
    }

    [Fact]
    public void KondsTabModifyActionsChangeTheirRowAreaOnly()
    {
      var doc = new Document();
      Table t = KondTable(doc, 2);
      var opts = new KondsTabModifyOpts();
      opts.d_actionList.Add(new KondsTabModifyOpts.FontModifyAction(KondsTabModifyOpts.RowArea.eRowsKondEntry, "Arial", 8, true));
      opts.d_actionList.Add(new KondsTabModifyOpts.ColHeaderTextModifyAction(new Dictionary<int, string> { { 1, "Summe" }, { 5, "nie" } }));
      opts.d_actionList.Add(new KondsTabModifyOpts.CellTextModifyAction(KondsTabModifyOpts.CellTextModifyAction.eTargetCell.eLabelNetto, "Total netto"));
      foreach (var a in opts.d_actionList) a.Modify(ref t);

      for (int i = 0; i < t.Rows.Count; i++)
        foreach (Run r in t.Rows[i].Cells[0].FirstParagraph.Runs)
        {
          bool kond = i == 3 || i == 4;
          Assert.Equal(kond, r.Font.Bold);
          Assert.Equal(kond, r.Font.Name == "Arial");
          Assert.Equal(kond, r.Font.Size == 8.0);
        }
      Assert.Equal("Summe", t.Rows[1].Cells[1].FirstParagraph.Runs[0].Text);   // header: first run
      Assert.Equal("Betrag", t.Rows[1].Cells[1].FirstParagraph.Runs[1].Text);
      Assert.Equal("Total netto", t.Rows[5].Cells[1].FirstParagraph.Runs[1].Text); // label: last run
      Assert.Equal("Brutto", t.Rows[2].Cells[1].FirstParagraph.Runs[1].Text);
    }

    [Fact]
    public void KondsTabModifyLeavesTableWithoutKondAreaAlone()
    {
      var doc = new Document();
      Table t = KondTable(doc, 0);
      t.Rows[3].Remove(); // title, header, Brutto: fewer than 4 rows, no areas
      new KondsTabModifyOpts.CellTextModifyAction(KondsTabModifyOpts.CellTextModifyAction.eTargetCell.eTitle, "Neu").Modify(ref t);
      Assert.Equal("Konditionen", t.Rows[0].Cells[0].FirstParagraph.Runs[1].Text);
    }
  }
}
