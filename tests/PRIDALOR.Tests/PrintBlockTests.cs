/*
 * Checks how catalogue position texts become print structures. It covers splitting text lines into
 * fix and variable parts, the double-width rule for groups, and joining a text into one line. It
 * also checks replacing page-count fields in an Aspose.Words document with a fixed number.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Fields;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.DocPrint;
using Xunit;

namespace PRIDALOR.Tests
{
  public class PrintBlockTests
  {
    /// <summary>
    /// Builds one text line; beginn and beginn3rd set where the entry starts, given as digit
    /// strings.
    /// </summary>
    private static Textzeile Zeile(string var, string nr, string text, string beginn = "00", string beginn3rd = "")
    {
      return new Textzeile(var, text) { ZeileNr = nr, BeginnEintrag = beginn, BeginnEintrag3rdParty = beginn3rd };
    }

    /// <summary>
    /// Collects the lines into a Positionstext on a KatalogPosition with the given number.
    /// </summary>
    private static KatalogPosition Pos(string posnum, params Textzeile[] zeilen)
    {
      Positionstext pt = new Positionstext();
      foreach (Textzeile z in zeilen) pt.AddTextzeile(z);
      return new KatalogPosition(new Positionsnummer(posnum)) { Postext = pt };
    }

    [Fact]
    public void PosTextIsSplitIntoFixAndVariableParts()
    {
      KatalogPosition pos = Pos("241162111120",
        Zeile("00", "01", "Mauerwerk aus Backstein"),
        Zeile("01", "01", "Wandstaerke 150 mm", "13", "4"));

      // Variables 00 and 01 give VarCount 2, and with BeginnEintrag 13 the line of variable 01
      // splits before its 13th character, so "Wandstaerke " stays fix and "150 mm" becomes the
      // variable part.
      PrintTxPos tx = PrintDevisPosKonverter.ToPrintTxPos(pos.Posnum, (Positionstext)pos.Postext, 2, true);

      Assert.Equal(2, tx.VarCount);
      PrintTxPosItemWithVarText varItem = (PrintTxPosItemWithVarText)tx.GetPosItemByCRBVarNum(1);
      PrintTxPosLineItem line = varItem.GetLine(1);
      Assert.True(line.d_isMasterLine);
      Assert.Equal("*Wandstaerke ", line.GetTextPartAtIndex(0).GetText());
      IPrintTxPosTextPart varPart = line.GetTextPartAtIndex(1);
      Assert.False(varPart.IsFixTextPart());
      Assert.Equal("150 *mm", varPart.GetText());
    }

    [Fact]
    public void DoubleWidthOnlyForGroupWithClosedVariables()
    {
      bool abs, main, sub, megl, closed;
      KatalogPosition geschlossen = Pos("241162011110", Zeile("00", "01", "Gruppe Mauerwerk"));
      // A group whose text has only variable 00 counts as closed and may print in double width.
      Assert.True(PrintToolBox03.DoubleWidthPrintingAllowed(geschlossen, out abs, out main, out sub, out megl, out closed));
      Assert.True(sub && closed);

      // Variable 01 with an entry start makes the text open, which rules out double width.
      KatalogPosition offen = Pos("241162011110", Zeile("01", "01", "Gruppe Mauerwerk, Typ ...", "20"));
      Assert.False(PrintToolBox03.DoubleWidthPrintingAllowed(offen, out abs, out main, out sub, out megl, out closed));
      Assert.False(closed);
    }

    [Fact]
    public void PosTextLinesAreJoinedToOneLineForHeaders()
    {
      KatalogPosition kap = Pos("241162", Zeile("00", "01", "Mauer-"), Zeile("00", "02", "werk aus"),
        Zeile("00", "03", "Backstein"), Zeile("00", "04", PosPrintBlock.d_crbUnderline30Text));

      // The hyphen at a line end joins "Mauer-" and "werk" without a space, other lines join with
      // one space, and the underline line is left out.
      Assert.Equal("Mauerwerk aus Backstein", ConfiguredPrintBlock.GetAsOneCRBLine(kap.Postext));
    }

    [Fact]
    public void PageCountFieldIsReplacedByFixedNumber()
    {
      Document doc = new Document();
      DocumentBuilder bld = new DocumentBuilder(doc);
      bld.Write("Seiten: ");
      // Inserts a NUMPAGES field whose current result is 3.
      Field fld = bld.InsertField("NUMPAGES", "3");

      // After replacement no page-count field is left, and its place holds the text 5.
      ATools.ReplacePageNumFields(5, new List<Field> { fld });

      Assert.Empty(ATools.GetPageNumFieldNodes(doc));
      Assert.Contains("Seiten: 5", doc.FirstSection.Body.FirstParagraph.GetText());
    }
  }
}
