/*
 * Drives DocPartsManager's mail merge outside its UI. SaveAndLoadTemplate builds a .docx template
 * with MERGEFIELDs, and the private source builders (GenerateSrcDataTable,
 * GenerateSrcDataTableForSerialLetter) are called by reflection to get the DataTable and a
 * DocTemplateResult. Aspose.Words' MailMerge.Execute then merges the template with
 * D5MMFieldMergeHandler as the callback. Further tests cover the field name lists per merge
 * context, saving a generated document as PDF while its properties are restored, and the
 * KondsTabModifyOpts actions on a Konditionen table.
 */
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
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using Xunit;

namespace PRIDALOR.Tests
{
  public class DocPartsTests
  {
    /// <summary>
    /// The first address fills every field. The second has a street part of two CRLF-separated
    /// lines and empty PLZ, phone and e-mail, so the merge of line breaks and missing parts is
    /// covered.
    /// </summary>
    static readonly List<SerialAdEntry> Addresses = new List<SerialAdEntry>
    {
      new SerialAdEntry(SerialAdEntry.DataSourceE.eManualAdded, "Muster AG", "Bahnhofstrasse 1", "8001", "Zürich", "Schweiz", "044 111 11 11", "info@muster.ch"),
      new SerialAdEntry(SerialAdEntry.DataSourceE.eCsvFile, "Bau GmbH", "z.H. Frau Meier\r\nRingweg 7", "", "Bern", "CH", "", ""),
    };

    /// <summary>
    /// Non-public instance methods are reached by reflection. Out parameters come back in the args
    /// array, which is why callers read that array after the call.
    /// </summary>
    static object CallPrivate(DocPartsManager mgr, string name, object[] args) =>
      typeof(DocPartsManager).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mgr, args);

    static Document SaveAndLoadTemplate(string dir, params string[] lines)
    {
      var tpl = new Document();
      var b = new DocumentBuilder(tpl);
      foreach (string ln in lines)
      {
        // Each line has the form "text{Field}": the text before the brace is written and the name
        // between the braces becomes a MERGEFIELD. Anything after "}" is not written, and a line
        // without "{" is plain text.
        int i = ln.IndexOf('{');
        b.Write(i < 0 ? ln : ln.Substring(0, i));
        if (i >= 0) b.InsertField("MERGEFIELD " + ln.Substring(i + 1, ln.IndexOf('}') - i - 1));
        b.Writeln();
      }
      string path = Path.Combine(dir, "Vorlage.docx");
      tpl.Save(path, SaveFormat.Docx);
      // The template is saved and reopened, so the merge works on the document as it is loaded
      // from .docx.
      return new Document(path);
    }

    // DocPartsManager.ProcessTemplateToSerialLetterIf past OpenDoc (whose MessageBox keeps it from Mono):
    // a user template (.docx with MERGEFIELDs) merged one letter per address.
    static Document MergeSerialLetters(string dir, out DocTemplateResult res)
    {
      Document doc = SaveAndLoadTemplate(dir, "Datum: {Datum}", "An: {SerienAdresse}", "Land: {SerienAdresse_Land}", "Kunde: {Kundennummer}", "Sehr geehrte Damen und Herren");
      var mgr = new DocPartsManager();
      // This adds the source for the Datum field, which merges as today's short date.
      mgr.AddTagesDatumSourceObj(true);
      // The last slot is filled with the DocTemplateResult out parameter.
      var args = new object[] { Addresses, doc.MailMerge.GetFieldNames(), doc.MailMerge.MappedDataFields, null };
      var src = (DataTable)CallPrivate(mgr, "GenerateSrcDataTableForSerialLetter", args);
      res = (DocTemplateResult)args[3];
      // With no cleanup, fields that got no value stay in the document, which is why the
      // Kundennummer fields can still be found after the merge.
      doc.MailMerge.CleanupOptions = MailMergeCleanupOptions.None;
      doc.MailMerge.FieldMergingCallback = new D5MMFieldMergeHandler();
      doc.MailMerge.Execute(src);
      return doc;
    }

    static Document MergeSerialLetters(string dir) => MergeSerialLetters(dir, out _);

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
        Document doc = MergeSerialLetters(dir, out DocTemplateResult res);
        // Executing with a DataTable repeats the whole template once per row, one section per
        // letter: two addresses give two sections.
        Assert.Equal(2, doc.Sections.Count);
        string[] letters = doc.Sections.ToArray().Select(s => s.GetText()).ToArray();
        string datum = "Datum: " + DateTime.Today.ToShortDateString() + "\r";
        // Address parts are separated by \v (a line break inside the paragraph), and PLZ and Ort
        // share one line as "PLZ Ort".
        Assert.StartsWith(datum + "An: Muster AG\vBahnhofstrasse 1\v8001 Zürich\rLand: Schweiz\rKunde: ", letters[0]);
        // In the second letter the CRLF in the street part becomes its own \v break, and the empty
        // PLZ leaves only "Bern" on that line.
        Assert.StartsWith(datum + "An: Bau GmbH\vz.H. Frau Meier\vRingweg 7\vBern\rLand: CH\r", letters[1]);
        // Kundennummer is in the template but in no source, so it is reported and d_hasUnknownFlds
        // is set. The resolved serial-print set holds only the two SerienAdresse fields the
        // template uses.
        Assert.Equal(new[] { "Kundennummer" }, res.d_setTplNmsNotInSrc);
        Assert.True(res.d_hasUnknownFlds);
        Assert.True(res.d_setNmsResolvedSerialPrint.SetEquals(new[] { "SerienAdresse", "SerienAdresse_Land" }));
        // The unmerged Kundennummer field is left once per letter.
        Assert.Equal(new[] { "Kundennummer", "Kundennummer" }, doc.MailMerge.GetFieldNames());
      }
      finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void DeckblattMergesDevisProjectAndAddresses()
    {
      string dir = TempDir();
      try
      {
        var p = new LANLAVIK.Projekte();
        var org = new LANLAVIK.Organisationen(p) { Name = "Gemeinde Au" };
        var post = new LANLAVIK.PostAdressen(p) { Plz = "8804", Ort = "Au", Land = "CH" };
        post.Zeile.Add("Dorfstrasse 1");
        org.PostAdresse.Add(post);
        var devis = new LANLAVIK.NPKDevis();
        devis.Projekt.Name = "P-17";
        devis.Projekt.Bezeichnung = "Schulhaus Au";
        devis.Ausschreibung.DokumentId = "D-4711";
        devis.Ausschreibung.Name = "Baumeisterarbeiten";
        devis.Ausschreibung.Bauherr = new LANLAVIK.PersonOrganisation(p) { Organisation = org };

        Document doc = SaveAndLoadTemplate(dir, "{Projekt_Titel}", "Devis {Devis_Nummer}", "Bauherr: {Bauherr}", "{Bauherr_EineZeile}",
          "Land: {Bauherr_Land}", "Planung: {Planung}", "Seiten: {Anzahl_Seiten}");
        // ProcessTemplateIf's source steps (past OpenDoc), with a manual page count
        var mgr = new DocPartsManager();
        mgr.ExtractMailMergeSourceObjsFrom(devis);
        mgr.AddMailMergeNumPagesSourceObj(true);
        mgr.AddTagesDatumSourceObj(true);
        var args = new object[] { doc.MailMerge.GetFieldNames(), doc.MailMerge.MappedDataFields, null };
        var src = (DataTable)CallPrivate(mgr, "GenerateSrcDataTable", args);
        // Every template field has a source here, so the not-in-source set stays null rather than
        // empty.
        Assert.Null(((DocTemplateResult)args[2]).d_setTplNmsNotInSrc);
        doc.MailMerge.CleanupOptions = MailMergeCleanupOptions.None;
        // d_manualNumPages supplies the value merged into Anzahl_Seiten, here 12.
        doc.MailMerge.FieldMergingCallback = new D5MMFieldMergeHandler { d_manualNumPages = 12 };
        doc.MailMerge.Execute(src);

        // Bauherr merges as a multi-line address with \v breaks, and Bauherr_EineZeile as the same
        // parts joined by ", ". Planung, which is never set on the devis, merges empty.
        Assert.Equal("Schulhaus Au\rDevis D-4711\rBauherr: Gemeinde Au\vDorfstrasse 1\v8804 Au\rGemeinde Au, Dorfstrasse 1, 8804 Au\r"
          + "Land: CH\rPlanung: \rSeiten: 12\r", doc.FirstSection.Body.GetText().TrimEnd('\r') + "\r");

        var devisDoc = new Document();
        new DocumentBuilder(devisDoc).Writeln("Positionen");
        // The merged template is inserted as the first section before the devis content, and page
        // numbering is not restarted in the devis section.
        mgr.PrependProcessedTemplate(doc, devisDoc);
        Assert.Equal(2, devisDoc.Sections.Count);
        Assert.StartsWith("Schulhaus Au\r", devisDoc.FirstSection.GetText());
        Assert.StartsWith("Positionen", devisDoc.Sections[1].GetText());
        Assert.False(devisDoc.Sections[1].PageSetup.RestartPageNumbering);
      }
      finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void FieldNameListsFollowTheMailMergeContext()
    {
      // The serial-print fields come as a fixed ordered list, and the set version holds the same
      // names.
      Assert.Equal(new[] { "SerienAdresse", "SerienAdresse_Land", "SerienAdresse_Tel", "SerienAdresse_EMail" }, DocPartsManager.GetSerialPrintFieldNamesList());
      Assert.True(DocPartsManager.GetSerialPrintFieldNamesSet().SetEquals(DocPartsManager.GetSerialPrintFieldNamesList()));
      HashSet<string> deck = DocPartsManager.GetAllAvailableMailMergeSourceNames(DocPartsManager.MailMergeContext.eDevisDeckblatt).d_setSrcNmsNotInTpl;
      HashSet<string> serial = DocPartsManager.GetAllAvailableMailMergeSourceNames(DocPartsManager.MailMergeContext.eSerialLetter).d_setSrcNmsNotInTpl;
      DocTemplateResult all = DocPartsManager.GetAllAvailableMailMergeSourceNames(DocPartsManager.MailMergeContext.eALL);
      // Bauherr is offered in both contexts. Konditionen_Text and Anzahl_Seiten are offered only
      // for the Deckblatt, the SerienAdresse fields only for serial letters, and eALL is the union
      // of the two with d_hasNoFldsAtAll set.
      Assert.Contains("Bauherr", deck);
      Assert.Contains("Bauherr", serial);
      Assert.Contains("Anzahl_Seiten", deck);
      Assert.Contains("Konditionen_Text", deck);
      Assert.DoesNotContain("Konditionen_Text", serial);
      Assert.Contains("SerienAdresse_EMail", serial);
      Assert.DoesNotContain("SerienAdresse", deck);
      Assert.True(all.d_setSrcNmsNotInTpl.SetEquals(deck.Union(serial)));
      Assert.True(all.d_hasNoFldsAtAll);
    }

    /// <summary>
    /// Text strings in the PDF are expected as hex strings of their code page 1252 bytes, so the
    /// expected values are encoded the same way.
    /// </summary>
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
        // ObroniaGenDoc is built through its non-public constructor that takes the merged
        // Document.
        var genDoc = (ObroniaGenDoc)Activator.CreateInstance(typeof(ObroniaGenDoc), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { doc }, null);
        genDoc.DocPrintName = "Serienbrief_2024.docx";
        string pdf = Path.Combine(dir, "Serienbrief.pdf");

        new GenDocPDFSaver().SaveAsPDF(genDoc, GenDocPDFSaver.CallMode.eDocViewer, false, pdf, false);

        string text = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(pdf));
        Assert.StartsWith("%PDF", text);
        // The PDF title is DocPrintName without its extension, and the subject is the fixed text
        // "Generated PDF".
        Assert.Contains("/Title " + PdfHex("Serienbrief_2024"), text);
        Assert.Contains("/Subject " + PdfHex("Generated PDF"), text);
        Assert.Contains(PdfHex("An: Bau GmbH"), text);
        // After saving, the document's own title and subject are back to the values set before the
        // save.
        Assert.Equal("Vorlage", doc.BuiltInDocumentProperties.Title);
        Assert.Equal("Brief", doc.BuiltInDocumentProperties.Subject);
      }
      finally { Directory.Delete(dir, true); }
    }

    // Konditionen table: title, column header, Brutto, n condition rows, Netto
    static Table KondTable(Document doc, int kondRows)
    {
      // Each cell gets two runs, "x" and then its text, so the tests can tell a first-run change
      // from a last-run change.
      var t = new Table(doc);
      var rows = new List<string[]> { new[] { "Konditionen", "" }, new[] { "Art", "Betrag" }, new[] { "", "Brutto" } };
      // Condition rows start at row 3, so with n of them Netto is row 3 + n; with two, it is row
      // 5.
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
          // Only the two condition rows, 3 and 4, get the Arial 8 bold font in column 0. The
          // title, header, Brutto and Netto rows keep the default font.
          bool kond = i == 3 || i == 4;
          Assert.Equal(kond, r.Font.Bold);
          Assert.Equal(kond, r.Font.Name == "Arial");
          Assert.Equal(kond, r.Font.Size == 8.0);
        }
      // The header action is keyed by column index: column 1 gets "Summe" in its first run, the
      // second run keeps "Betrag", and key 5, beyond the two columns, changes nothing.
      Assert.Equal("Summe", t.Rows[1].Cells[1].FirstParagraph.Runs[0].Text);   // header: first run
      Assert.Equal("Betrag", t.Rows[1].Cells[1].FirstParagraph.Runs[1].Text);
      // eLabelNetto replaces the last run of the Netto row's second cell, and the Brutto label
      // stays as it was.
      Assert.Equal("Total netto", t.Rows[5].Cells[1].FirstParagraph.Runs[1].Text); // label: last run
      Assert.Equal("Brutto", t.Rows[2].Cells[1].FirstParagraph.Runs[1].Text);
    }

    [Fact]
    public void KondsTabModifyLeavesTableWithoutKondAreaAlone()
    {
      var doc = new Document();
      Table t = KondTable(doc, 0);
      // After the Netto row is removed only three rows are left, so no row areas are found and
      // even the title action leaves the table unchanged.
      t.Rows[3].Remove(); // title, header, Brutto: fewer than 4 rows, no areas
      new KondsTabModifyOpts.CellTextModifyAction(KondsTabModifyOpts.CellTextModifyAction.eTargetCell.eTitle, "Neu").Modify(ref t);
      Assert.Equal("Konditionen", t.Rows[0].Cells[0].FirstParagraph.Runs[1].Text);
    }
  }
}
