/*
 * Checks small helpers of DartusToolBox02, the Menge and position-number print formatters, and the
 * version sorter, each with fixed inputs and expected outputs; no test shares state with another.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIDALOR.CTRLS;
using PRIDALOR.LIB;
using static PRIDALOR.LIB.DartusToolBox02;
using Xunit;

namespace PRIDALOR.Tests
{
  // jobs of the first commit that run since their leaf types (WordPos, ViewModelBase, ...) exist
  public class LeafJobTests
  {
    [Fact]
    public void SplitWordPosKeepsWhiteSpaceAtWordEndWithPositions()
    {
      // Whitespace stays at the end of the word before it; iStart is the first index and iEnd is
      // one past the last, so "ab " covers 0 to 3.
      List<WordPos> words = DartusToolBox02.SplitWordPosAtWhiteSpacesAndKeep("ab c\td");
      Assert.Equal(new[] { "ab ", "c\t", "d" }, words.Select(w => w.sT));
      Assert.Equal(new[] { 0, 3, 5 }, words.Select(w => w.iStart));
      Assert.Equal(new[] { 3, 5, 6 }, words.Select(w => w.iEnd));
    }

    [Fact]
    public void DartusVarNummerIsTwoDigitsWithinRange()
    {
      Assert.Equal("07", DartusToolBox02.IntToDartusVarNummer(7));
      // Only two-digit numbers are valid: 100, and line number 0, give an empty string.
      Assert.Equal("", DartusToolBox02.IntToDartusVarNummer(100));
      Assert.Equal(7, DartusToolBox02.DartusVarNummerToInt("07"));
      Assert.Equal("", DartusToolBox02.IntToDartusLineNummer(0));
    }

    [Fact]
    public void TextBoxLinesCountHardAndSoftBreaks()
    {
      // Eight characters at width 4 need two lines, and the hard break adds "ab" as a third.
      Assert.Equal(3, DartusToolBox02.CalcTextBoxLinesNeeded("12345678\r\nab", 4));
    }

    [Fact]
    public void MengeOfFestmengePlanerIsPrintedInParentheses()
    {
      // For "B" the Menge is printed as the string 12 wrapped in parentheses; "Z" throws exactly
      // System.Exception, as Assert.Throws needs the exact type.
      PrintNumberSpec pn = new CRBMengenAngabeConverter().MengeToPrintString_IfA18("B", 12m);
      Assert.Equal(PrintNumberSpec.PrintTypeMainPart.ePrintString, pn.d_eMainT);
      Assert.Equal("12", pn.d_sMainNumber);
      Assert.Equal("(", pn.d_sPrefix);
      Assert.Equal(")", pn.d_sPostfix);
      Assert.Throws<System.Exception>(() => new CRBMengenAngabeConverter().MengeToPrintString_IfA18("Z", 1m));
    }

    [Fact]
    public void PosNumOfReservePositionGetsPrefixR()
    {
      // A reserve position gets "R" before its number, followed by a space or a tab depending on
      // the formatter.
      Assert.Equal("R 111.101", PosNumPrintFormatter.FormatWithoutTabStop("111.101", true, false, false, "", false));
      Assert.Equal("R\t111.101", PosNumPrintFormatter.FormatUsingTabStop("111.101", true, false, false, "", false));
    }

    [Fact]
    public void VersionsAreSortedNewestFirst()
    {
      var l = new List<LicVersSelectorVm.VersInfo>();
      foreach (int v in new[] { 2017, 2020, 2018 })
        l.Add(new LicVersSelectorVm.VersInfo { d_iVers = v });
      // Sorting d_iVers in descending order puts the newest version first.
      var sorter = new LicVersSelectorVm.VersInfoSorter01(ListSortDirection.Descending);
      l.Sort(sorter.Compare);
      Assert.Equal(new[] { 2020, 2018, 2017 }, l.Select(v => v.d_iVers));
    }
  }
}
