using System.IO;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Tables;
using DocumentFormat.OpenXml.Packaging;
using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace PRIDALOR.Tests
{
  public class AsposeWordsJobTests
  {
    [Fact]
    public void KonditionenTableModifyIsSavedIntoTheDocx()
    {
      var doc = new Document();
      doc.EnsureMinimum();
      Section sec = doc.FirstSection;
      ATools.SetupSectionPage(sec, PaperSize.A4, Orientation.Portrait, 20, 15, 20, 15);
      var tab = new Table(doc);
      sec.Body.AppendChild(tab);
      string[] labels = { "Konditionen", "Bezeichnung", "Brutto", "Rabatt", "Skonto", "Netto" };
      foreach (string s in labels)
      {
        var row = new Row(doc);
        tab.Rows.Add(row);
        foreach (string txt in new[] { s, "0.00" })
        {
          Cell c = ATools.AddNewCell(doc, row);
          var p = new Paragraph(doc);
          c.ChildNodes.Add(p);
          ATools.AddRun(p, txt);
        }
      }
      var opts = new KondsTabModifyOpts();
      opts.d_actionList.Add(new KondsTabModifyOpts.CellTextModifyAction(KondsTabModifyOpts.CellTextModifyAction.eTargetCell.eTitle, "Zahlungsbedingungen"));
      opts.d_actionList.Add(new KondsTabModifyOpts.FontModifyAction(KondsTabModifyOpts.RowArea.eRowsKondEntry, "Arial", 9, true));
      foreach (var a in opts.d_actionList) a.Modify(ref tab);

      var ms = new MemoryStream();
      doc.Save(ms, SaveFormat.Docx);
      ms.Position = 0;
      using (var wd = WordprocessingDocument.Open(ms, false))
      {
        var rows = wd.MainDocumentPart.Document.Body.Elements<W.Table>().Single().Elements<W.TableRow>().ToList();
        Assert.Equal(6, rows.Count);
        Assert.Equal("Zahlungsbedingungen", rows[0].Elements<W.TableCell>().First().InnerText);
        var rabatt = rows[3].Descendants<W.Run>().First().RunProperties;
        Assert.Equal("Arial", rabatt.RunFonts.Ascii.Value);
        Assert.Equal("18", rabatt.FontSize.Val.Value);
        Assert.Null(rows[2].Descendants<W.Run>().First().RunProperties);
        var pgSz = wd.MainDocumentPart.Document.Body.Elements<W.SectionProperties>().Single().GetFirstChild<W.PageSize>();
        Assert.Equal(11906u, pgSz.Width.Value);
      }
    }
  }
}
