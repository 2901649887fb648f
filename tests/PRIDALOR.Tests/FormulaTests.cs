/*
 * Covers the formula analysis and the calculator view model of the Ausmass lines. Analysis builds
 * a FormelAnalysis by hand, framed by eStart and eEnd elements with each element's index the sum
 * of the lengths before it, and then calls ConvertToCategory; the first test compares such
 * analyses. The second test fills an AusmasszeilenManager with Ausmass lines and checks D5CalcVM's
 * function, constant and formula pool lists, and when that view model is rebuilt.
 */
using System.Linq;
using PRIDALOR.LANLAVIK;
using PRIDALORLib11;
using Xunit;
using FA = PRIDALORLib11.FormelAnalysor.FormelAnalysis;
using FE = PRIDALORLib11.FormelAnalysor.FormelElement;

namespace PRIDALOR.Tests
{
  public class FormulaTests
  {
    // the analysis AnalyseIt produces for a formula such as "2 * L" (AnalyseIt itself names MessageBox: not run under Mono)
    private static FA Analysis(string input, params (FE.eKind kind, string s)[] elems)
    {
      var fa = new FA { d_sTInput = input };
      fa.d_outElems.Add(new FE(FE.eKind.eStart, 0));
      int idx = 0;
      // Indices accumulate: for "2 * L" the elements start at 0, 1, 2, 3 and 4, and eEnd sits at
      // 5.
      foreach (var e in elems) { fa.d_outElems.Add(new FE(e.kind, idx) { d_sElemStr = e.s }); idx += e.s.Length; }
      fa.d_outElems.Add(new FE(FE.eKind.eEnd, idx));
      fa.ConvertToCategory();
      return fa;
    }

    [Fact]
    public void AnalysisRulesCompareCategoriesAndCheckTheInput()
    {
      FA a = Analysis("2 * L", (FE.eKind.eDigit, "2"), (FE.eKind.eSpace, " "), (FE.eKind.eOperator, "*"), (FE.eKind.eSpace, " "), (FE.eKind.eName, "L"));
      FA b = Analysis("7.5 * L", (FE.eKind.eNumber, "7.5"), (FE.eKind.eSpace, " "), (FE.eKind.eOperator, "*"), (FE.eKind.eSpace, " "), (FE.eKind.eName, "L"));
      FA c = Analysis("2 + L", (FE.eKind.eDigit, "2"), (FE.eKind.eSpace, " "), (FE.eKind.eOperator, "+"), (FE.eKind.eSpace, " "), (FE.eKind.eName, "L"));
      FA n = Analysis("12.5", (FE.eKind.eNumber, "12.5"));

      // The output rebuilt from the elements equals the stored input "2 * L". Once the input is
      // changed to "2*L" without spaces, the check fails.
      Assert.True(a.CheckInputVSOutput(out string sOut));
      Assert.Equal("2 * L", sOut);
      a.d_sTInput = "2*L";
      Assert.False(a.CheckInputVSOutput(out _));

      // Categories compare element kinds and operators but not digit values: "2 + L" matches "9 +
      // L", while a digit against a number, or * against +, do not match.
      Assert.False(a.IsSameCategory(b));   // a digit is not a number
      Assert.False(a.IsSameCategory(c));   // another operator
      Assert.True(c.IsSameCategory(Analysis("9 + L", (FE.eKind.eDigit, "9"), (FE.eKind.eSpace, " "), (FE.eKind.eOperator, "+"), (FE.eKind.eSpace, " "), (FE.eKind.eName, "L"))));

      Assert.True(n.IsSingleNumber());
      Assert.False(a.IsSingleNumber());
      // A leading sign followed by a number still counts as a single number.
      Assert.True(Analysis("-5", (FE.eKind.eSign, "-"), (FE.eKind.eNumber, "5")).IsSingleNumber());
    }
      [Fact]
    public void D5CalcVMOffersFunctionsPiAndTheFormulasOfTheAusmasszeilen()
    {
      var dev = new NPKDevis();
      var pos = new DevisPosition(new Positionsnummer("211119111111"));
      var tm = new Teilmenge { KeyMGL = "1", Menge = 0m, PreisKV = 10m };
      pos.Teilmengen.Add(tm);
      dev.AddPosition(pos);
      var mgr = new AusmasszeilenManager(dev);
      var etappe = new Etappe("01");
      mgr.AddEtappe(etappe);
      foreach (string f in new[] { "2 * 3", " 2 * 3 ", "4.5 * 2" })
        mgr.AddAusmasszeile(new Ausmasszeile(mgr.GetNextZeileNr()) { Teilmenge = tm, Etappe = etappe, Formel = f, Menge = 1m });

      CalcVM vm = mgr.D5CalcVM(false);
      Assert.Equal(new[] { "sin", "cos", "tan", "cotan", "fac", "ceil", "floor", "sqrt", "abs" }, vm.FunctionColl.Select(f => f.SName));
      Assert.Equal("pi", vm.DoubleConstColl.Single().SName);
      // The pool trims each formula and keeps each text once, so " 2 * 3 " adds nothing to "2 *
      // 3".
      Assert.Equal(new[] { "2 * 3", "4.5 * 2" }, vm.FormelPoolColl.Select(f => f.SFormel));   // trimmed, no duplicates

      mgr.AddAusmasszeile(new Ausmasszeile(mgr.GetNextZeileNr()) { Teilmenge = tm, Etappe = etappe, Formel = "L * B", Menge = 1m });
      // D5CalcVM(false) returns the same instance with its pool unchanged; D5CalcVM(true) rebuilds
      // it and picks up "L * B", giving three formulas.
      Assert.Same(vm, mgr.D5CalcVM(false));
      Assert.Equal(2, vm.FormelPoolColl.Count);
      Assert.Equal(3, mgr.D5CalcVM(true).FormelPoolColl.Count);
    }
  }
}
