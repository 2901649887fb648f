using System.Collections.ObjectModel;
using System.Linq;
using PRIDALOR.LIB;

namespace PRIDALORLib11
{
  /// <summary>
  /// ViewModel des Rechners (CalculatorCTRL): aktuelle Formel, Formel-Pool, Konstanten und Funktionen
  /// </summary>
  public class CalcVM : ViewModelBase
  {
    #region nested VMs
    public class FormelVM : ViewModelBase
    {
      public string SFormel { get; set; } = "";
      public string SRes { get; set; } = "";
      public bool IsValidFormel { get; set; }
    }
    public class ConstantDefVM : ViewModelBase
    {
      public string SName { get; set; }
      public double DVal { get; set; }
    }
    public class FunctionDefVM : ViewModelBase
    {
      public string SName { get; set; }
    }
    #endregion

    /// <summary> der Rechner, der dieses VM anzeigt (CalculatorCTRL); als object, damit das VM ohne WPF auskommt </summary>
    public object d_itsCTRL = null;

    /// <summary>
    /// Digit count for the N format of results in the calculator control; 2 shows 1234.567 as
    /// 1,234.57 in an English culture.
    /// </summary>
    public int RndDigits { get; set; } = 2;

    public FormelVM CurFormelVM { get; } = new FormelVM();
    public ObservableCollection<FormelVM> FormelPoolColl { get; } = new ObservableCollection<FormelVM>();
    public ObservableCollection<ConstantDefVM> DoubleConstColl { get; } = new ObservableCollection<ConstantDefVM>();
    public ObservableCollection<FunctionDefVM> FunctionColl { get; } = new ObservableCollection<FunctionDefVM>();

    /// <summary> Formel in den Pool; clear: Leerzeichen am Rand entfernen, check: leere und schon vorhandene Formeln nicht aufnehmen </summary>
    public void AddFormula(string sFormel, bool clear, bool check)
    {
      if (sFormel == null) { sFormel = ""; }
      if (clear) { sFormel = sFormel.Trim(); }
      // The duplicate test is exact, case-sensitive string equality after optional trimming; with
      // check off, empty and repeated formulas are added too.
      if (check && (sFormel.Length == 0 || FormelPoolColl.Any(f => f.SFormel == sFormel))) { return; }
      FormelPoolColl.Add(new FormelVM { SFormel = sFormel });
    }
    public void RemoveAllFormula()
    {
      FormelPoolColl.Clear();
    }
    public void AddConstant(string sName, double dVal)
    {
      // Names are not checked for duplicates; the control turns each constant into a "name =
      // value" assignment.
      DoubleConstColl.Add(new ConstantDefVM { SName = sName, DVal = dVal });
    }
    public void AddFunctionName(string sName)
    {
      FunctionColl.Add(new FunctionDefVM { SName = sName });
    }
  }
}
