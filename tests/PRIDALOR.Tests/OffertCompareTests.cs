/*
 * Tests the position-text comparison of offer comparison layout 02 and the layout check result.
 * Each diff test builds a dictionary from offer ID to print elements, with one element per offer
 * holding its text lines. It hands that dictionary, with a reference offer ID, to PosTextDiffMgr,
 * which compares offers' lines with the reference's. For each deviating offer the manager keeps a
 * list of result entries, each with a set of codes. A PosTextStatistics object passed in collects
 * the offer IDs per code, together with the print line. The layout tests feed sizes and column
 * counts into CheckSetupLayoutResult and read back errors, warnings and messages.
 */
using System.Collections.Generic;
using System.Linq;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocGen;
using Xunit;
using Code = PRIDALOR.ObroniaPrinting.OffertCompare.DocGen.OffertCmpDocGeneratorLay02.PosTextDiffElement.PosTextDiffCode;
using DiffMgr = PRIDALOR.ObroniaPrinting.OffertCompare.DocGen.OffertCmpDocGeneratorLay02.PosTextDiffMgr;
using Stats = PRIDALOR.ObroniaPrinting.OffertCompare.DocGen.OffertCmpDocGeneratorLay02.PosTextStatistics;
using LayoutResult = PRIDALOR.ObroniaPrinting.OffertCompare.DocGen.OffertCmpDocGeneratorBase.CheckSetupLayoutResult;
using ResT = PRIDALOR.ObroniaPrinting.OffertCompare.DocGen.OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT;
using CheckT = PRIDALOR.ObroniaPrinting.OffertCompare.DocGen.OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT;

namespace PRIDALOR.Tests
{
  // offer comparison layout 02: position-text diff and statistics; layout check result (Build itself needs WPF option colours)
  public class OffertCompareTests
  {
    // one text line of a position text: variable, line number, text, optional user marker
    static PrintDataSubElement Line(string var, int zNr, string text, string marker = null)
    {
      // PosText_SZNr is the two-digit text form of the line number, so 1 becomes "01".
      return new PrintDataSubElement
      {
        ItsRole = PrintDataSubElement.Role.ePos_TextLine, PosText_SVarNr = var, PosText_ZNr = zNr,
        PosText_SZNr = zNr.ToString("00"), SData = text, PosText_SUserPosMarker = marker
      };
    }

    /// <summary>
    /// Wraps the lines into one eDataPresent element owned by offer offID, so an offer without
    /// lines still has this element.
    /// </summary>
    static List<PrintDataElement> Offert(int offID, params PrintDataSubElement[] lines)
    {
      var e = new PrintDataElement { ItsRole = PrintDataElement.Role.eDataPresent, TheOffData = new PrintDataOffert { TheOffID = offID } };
      e.ItsSubElems.AddRange(lines);
      return new List<PrintDataElement> { e };
    }

    /// <summary>
    /// Registers the three codes whose entries the tests read back.
    /// </summary>
    static Stats NewStats()
    {
      var st = new Stats();
      st.CodesToGather.Add(Code.eVarMissing);
      st.CodesToGather.Add(Code.eTextDiffForbidden);
      st.CodesToGather.Add(Code.eTextLineMissing);
      return st;
    }

    /// <summary>
    /// Returns the codes of the i-th result entry listed for an offer.
    /// </summary>
    static Code[] Codes(DiffMgr mgr, int offID, int i) => mgr.GetPosText(offID)[i].PosText_ResultCodeSet.ToArray();

    [Fact]
    public void PosTextDiffMarksChangedLineMissingVariableAndMissingLineAndGathersStatistics()
    {
      var dict = new Dictionary<int, List<PrintDataElement>>
      {
        [1] = Offert(1, Line("01", 1, "Beton C25/30"), Line("01", 2, "Schalung glatt"), Line("02", 1, "Bewehrung B500B")),
        [2] = Offert(2, Line("01", 1, "Beton C25/30"), Line("01", 2, "Schalung glatt"), Line("02", 1, "Bewehrung B500B")),
        [3] = Offert(3, Line("01", 1, "Beton C30/37"), Line("01", 2, "Schalung glatt")),
        [4] = Offert(4, Line("01", 1, "Beton C25/30"), Line("02", 1, "Bewehrung B500B")),
      };
      var pLn = new PrintDataLine();
      var stats = NewStats();

      // Offer 1 is the reference, and the last argument false keeps trailing spaces significant.
      var mgr = new DiffMgr(dict, 1, null, pLn, stats, false);

      // Offer 2 matches the reference line for line, so it has no diffs and no result list.
      Assert.True(mgr.HasOffertDiffs());
      Assert.False(mgr.HasOffertDiffs(2));
      Assert.Null(mgr.GetPosText(2));
      // The reference holds three text lines.
      Assert.Equal(3, mgr.GetPosTextDiffRef().Count);

      Assert.Equal(2, mgr.GetPosText(3).Count);
      Assert.Equal("Beton C30/37", mgr.GetPosText(3)[0].d_subE.SData);
      Assert.Equal(new[] { Code.eTextDiffForbidden }, Codes(mgr, 3, 0));
      Assert.Equal(".T.", mgr.GetPosText(3)[0].PosTextResultToString());
      Assert.Equal(new[] { Code.eVarMissing }, Codes(mgr, 3, 1));
      Assert.Equal("02", mgr.GetPosText(3)[1].d_subE.PosText_SVarNr);

      var missing = Assert.Single(mgr.GetPosText(4));
      Assert.Equal(new[] { Code.eTextLineMissing }, missing.PosText_ResultCodeSet.ToArray());
      Assert.Equal(("01", 2), (missing.d_subE.PosText_SVarNr, missing.d_subE.PosText_ZNr));
      // Offer 3 differs by a changed text and not only by missing data, so this is false.
      Assert.False(mgr.HasOffertDiffAllByMissingData());

      // Each gathered code lists the offers that showed it, and its entry refers to the
      // PrintDataLine given to the manager.
      Assert.Equal(new[] { 3 }, Assert.Single(stats.GetEntriesByCode(Code.eVarMissing)).d_offIDList);
      Assert.Equal(new[] { 3 }, Assert.Single(stats.GetEntriesByCode(Code.eTextDiffForbidden)).d_offIDList);
      Assert.Equal(new[] { 4 }, Assert.Single(stats.GetEntriesByCode(Code.eTextLineMissing)).d_offIDList);
      Assert.Same(pLn, stats.GetEntriesByCode(Code.eTextLineMissing)[0].d_theLn);
    }

    [Fact]
    public void AnOffertWithoutPosDataDoesNotEndTheComparisonAndOneWithoutLinesMissesAllVariables()
    {
      var dict = new Dictionary<int, List<PrintDataElement>>
      {
        [1] = Offert(1, Line("01", 1, "Beton C25/30")),
        [2] = new List<PrintDataElement>(),
        [3] = Offert(3),
        [4] = Offert(4, Line("01", 1, "Beton C30/37")),
      };
      // Offer 2 has no elements at all and offer 3 has an element without lines; neither stops
      // offer 4 from being compared.
      var mgr = new DiffMgr(dict, 1, null, new PrintDataLine(), NewStats(), false);

      // Without data there is nothing to compare, so there is no list.
      Assert.Null(mgr.GetPosText(2));
      // With no lines, the reference's only variable 01 is reported as one entry.
      Assert.Equal(".aV-.", Assert.Single(mgr.GetPosText(3)).PosTextResultToString());
      Assert.Equal(new[] { Code.eTextDiffForbidden }, Codes(mgr, 4, 0));
    }

    [Fact]
    public void PosTextChangeBehindUserMarkerIsAllowedBeforeItForbidden()
    {
      // the reference line is open for the bidder from character 9 on (marker "9")
      var dict = new Dictionary<int, List<PrintDataElement>>
      {
        [1] = Offert(1, Line("01", 1, "Fabrikat ......", "9")),
        [2] = Offert(2, Line("01", 1, "Fabrikat Muster", "9")),
        [3] = Offert(3, Line("01", 1, "Produkt  Muster", "9")),
      };
      // Offer 2 keeps "Fabrikat " and differs only after it, so its change is allowed (lower-case
      // t); offer 3 already differs in the first word, which is forbidden.
      var mgr = new DiffMgr(dict, 1, null, new PrintDataLine(), NewStats(), false);

      Assert.Equal(new[] { Code.eTextDiffAllowed }, Codes(mgr, 2, 0));
      Assert.Equal(".t.", mgr.GetPosText(2)[0].PosTextResultToString());
      Assert.Equal(new[] { Code.eTextDiffForbidden }, Codes(mgr, 3, 0));
    }

    [Fact]
    public void PosTextTrailingSpacesCountOnlyWhenNotConfiguredToIgnore()
    {
      var dict = new Dictionary<int, List<PrintDataElement>>
      {
        [1] = Offert(1, Line("01", 1, "Beton C25/30")),
        [2] = Offert(2, Line("01", 1, "Beton C25/30   ")),
      };
      // When trailing spaces are ignored the three extra spaces are no difference; when they
      // count, they are.
      Assert.False(new DiffMgr(dict, 1, null, new PrintDataLine(), NewStats(), true).HasOffertDiffs(2));
      Assert.True(new DiffMgr(dict, 1, null, new PrintDataLine(), NewStats(), false).HasOffertDiffs(2));
    }

    [Fact]
    public void LayoutCheckPrintAreaBelowMinimumIsAnError()
    {
      var res = new LayoutResult();
      // 180 x 260 mm lies above the 50 x 50 mm minimum.
      res.CheckPrintAreaError(180.0, 260.0);
      Assert.False(res.HasErrors());

      // A width of 40 mm lies below the minimum; the error message names the minimum, and the
      // checked width is stored.
      res.CheckPrintAreaError(40.0, 260.0);
      Assert.True(res.HasErrors());
      Assert.Contains("Min: W=50mm H=50mm", Assert.Single(res.GetMessages(CheckT.MinPrintArea, ResT.error)));
      Assert.Equal(40.0, res.PrintAreaWmm);
    }

    [Fact]
    public void LayoutCheckOffertColumnsPerPageWidth()
    {
      var res = new LayoutResult();
      // Four offer columns per page width only gives info, one column gives a warning, and zero
      // gives an error.
      res.CheckMaxOffertsPerPageWidth(4);
      Assert.False(res.HasWarnings() || res.HasErrors());
      Assert.Contains("4 Offerten", Assert.Single(res.GetMessages(CheckT.MaxOffertsPerPageWidth, ResT.okInfo)));

      // Reset clears earlier messages, so each count is judged alone.
      res.Reset();
      res.CheckMaxOffertsPerPageWidth(1);
      Assert.True(res.HasWarnings());
      Assert.False(res.HasErrors());

      res.Reset();
      res.CheckMaxOffertsPerPageWidth(0);
      Assert.True(res.HasErrors());
      Assert.Equal(0, res.IMaxOffertsPerPageWidth);
    }
  }
}
