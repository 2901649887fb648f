/*
 * Backs a WPF calculator control whose formula editor is re-evaluated on every text change.
 * Assigning TheVM makes the view model the DataContext, gives it a back-reference to the control,
 * and builds a Calculator seeded with one "name = value" line per constant. It then evaluates
 * every pool formula against that base, storing result text and validity on each pool entry. Each
 * editor change goes through EvaluateFromString, which writes the formatted result to the result
 * box and into the current formula view model. The pool, constant and function handlers only edit
 * the editor text, so the recomputation comes from the resulting TextChanged events.
 */
using amt.lb.Parser.Calc;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRIDALORLib11
{
  /// <summary>
  /// Interaction logic for CalculatorCTRL.xaml
  /// </summary>
  public partial class CalculatorCTRL : UserControl
  {
    public CalcVM TheVM {
      get {
        return d_theVM;
      }
      // Order matters here: InitParser may assign the editor text, which raises TextChanged and
      // reads both d_theVM and d_calcBase, and both are already set at that point. Assigning null
      // throws at the back-reference line.
      set {
        d_theVM = value;
        DataContext = d_theVM;
        d_theVM.d_itsCTRL = this;
        InitParser();
      }
    }
    /// <summary>
    /// Requests focus through both the element and the Keyboard class, then puts the caret at
    /// position 0 with no selection.
    /// </summary>
    public void SetAutoFocus() {
      d_tbFormelEditor.Focus();
      Keyboard.Focus(d_tbFormelEditor);
      d_tbFormelEditor.SelectionStart = 0;
      d_tbFormelEditor.SelectionLength = 0;
    }

    private CalcVM d_theVM;

    /// <summary>
    /// Holds only the constant assignments; Evaluate parses each formula into the instance returned
    /// by Clone, so formulas are never parsed into this base directly.
    /// </summary>
    private Calculator d_calcBase;
    private bool d_curFormelIsValid = false;

    public CalculatorCTRL() {
      InitializeComponent();
    }
    /// <summary>
    /// A new Calculator is built on every view model assignment, so constants from an earlier view
    /// model are not kept. Any result shown for the current formula is cleared until it is
    /// evaluated again.
    /// </summary>
    private void InitParser() {
      if (d_theVM != null)
      {
        d_calcBase = new Calculator();
        // Lauf nullen.
        d_theVM.CurFormelVM.SRes = "";
        d_theVM.CurFormelVM.IsValidFormel = false;
        foreach (CalcVM.FunctionDefVM fd in d_theVM.FunctionColl)
        {
        }
        // Konstanten anwenden.
        foreach (CalcVM.ConstantDefVM cd in d_theVM.DoubleConstColl)
        {
          // A constant named R with DVal 2.5 produces "R = 2.5"; the double is formatted with the
          // current culture, so its decimal separator follows that culture.
          string sExpr = string.Format("{0} = {1}", cd.SName, cd.DVal);
          d_calcBase.Parse(sExpr);
        }
        // Pool Formeln vorrechnen (das bedeutet hier den Parser referenzieren um Konstanten, Funktionen und sub-Pool-Formeln zu berücksichtigen.
        foreach (CalcVM.FormelVM fi in d_theVM.FormelPoolColl)
        {
          string sRes;
          bool isValid;
          // Pool formulas are evaluated in collection order, each against the same constant-only
          // base.
          Evaluate(d_calcBase, fi.SFormel, d_theVM.RndDigits, out sRes, out isValid);
          fi.SRes = sRes;
          fi.IsValidFormel = isValid;
        }
        // Aktuelle Formel übernehmen.
        if (d_theVM.CurFormelVM != null && !string.IsNullOrEmpty(d_theVM.CurFormelVM.SFormel))
        {
          // Assigning Text raises TextChanged, so the stored formula is evaluated at once and
          // written back into CurFormelVM.
          d_tbFormelEditor.Text = d_theVM.CurFormelVM.SFormel;
        }
      }
    }
    /// <summary>
    /// Null is treated as empty text; requires TheVM to be set with a non-null CurFormelVM.
    /// </summary>
    public void EvaluateFromString(string sT) {
      if (sT == null) { sT = ""; }
      string sRes;
      bool isValid;
      Evaluate(d_calcBase, sT, d_theVM.RndDigits, out sRes, out isValid);
      d_tbResult.Text = sRes;
      d_theVM.CurFormelVM.SFormel = sT;
      d_theVM.CurFormelVM.SRes = sRes;
      d_theVM.CurFormelVM.IsValidFormel = isValid;
    }
    private void FormelEditor_TextChanged(object sender, TextChangedEventArgs e) {
      TextBox tbEditor = (TextBox)sender;
      EvaluateFromString(tbEditor.Text);
    }
    /// <summary>
    /// Produces one of three outcomes: a formatted number with isValid true; a placeholder when
    /// parsing succeeds but Evaluate returns null; or the parser's error message (or a default) in
    /// angle brackets. For example, rndDigits 2 and a value of 1234.5 give "N2" and "1,234.50"
    /// under an English culture.
    /// </summary>
    private static void Evaluate(Calculator theCalcBase, string sT, int rndDigits, out string sRes, out bool isValid) {
      sRes = "";
      isValid = false;
      Calculator theCalcInst = theCalcBase.Clone();
      if (theCalcInst.Parse(sT))
      {
        FloatElem resFE = ((CalcElem)theCalcInst).Evaluate();
        if (resFE != null)
        {
          double dRes = resFE.mValue;
          string sStdDecFormat = string.Format("N{0}", rndDigits.ToString());
          sRes = (dRes).ToString(sStdDecFormat);
          isValid = true;
        }
        else
        {
          sRes = "<Berechnungszeile fehlt>";
          isValid = false;
        }
      }
      else
      {
        string sError = "Syntax ist ungültig";
        string sErrMsg = ((CalcElem)theCalcInst).getErrMsg();
        if (sErrMsg.Length > 0) { sError = sErrMsg; }
        sRes = '<' + sError + '>';
        isValid = false;
      }
    }
    private void OnFormelOk_Click(object sender, RoutedEventArgs e) {
      if (d_theVM != null) {
        string sIn = d_tbFormelEditor.Text;
        string sOut = d_tbResult.Text;
      }
    }

    #region Pool
    private void FormelPool_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
      TransferSelectedPoolformelToEditField(false);
    }

    private void OnApplyPoolFormel_Click(object sender, RoutedEventArgs e) {
      TransferSelectedPoolformelToEditField(false);
    }

    private void OnAppendPoolFormel_Click(object sender, RoutedEventArgs e) {
      TransferSelectedPoolformelToEditField(true);
    }

    /// <summary>
    /// Append mode adds a separating space if needed and then the pool formula, restoring the caret
    /// captured beforehand. Replace mode puts the caret at 0. Each Text assignment raises its own
    /// TextChanged evaluation.
    /// </summary>
    private void TransferSelectedPoolformelToEditField(bool append) {
      if (d_lbFormelUsedList.SelectedItem != null)
      {
        CalcVM.FormelVM fi = (CalcVM.FormelVM)d_lbFormelUsedList.SelectedItem;
        int iPos = 0;
        if (append)
        {
          iPos = d_tbFormelEditor.SelectionStart;
          if (!d_tbFormelEditor.Text.EndsWith(" ")) {
            d_tbFormelEditor.Text = d_tbFormelEditor.Text + " ";
          }
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + fi.SFormel;
        }
        else
        {
          iPos = 0;
          d_tbFormelEditor.Text = fi.SFormel;
        }
        d_tbFormelEditor.SelectionStart = iPos;
        d_tbFormelEditor.Focus();
      }
    }
    #endregion Pool

    #region ConstPool
    private void ConstPool_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
      TransferSelectedConstToEditField();
    }

    private void OnApplyDoubleConst_Click(object sender, RoutedEventArgs e) {
      TransferSelectedConstToEditField();
    }
    /// <summary>
    /// Does nothing while text is selected. At the end of the text it appends " " (if non-empty),
    /// the name and a trailing space. Otherwise it splits at the caret and inserts the name plus a
    /// space. For example, "2*3" with caret 1 and name R becomes "2R *3" with caret 3.
    /// </summary>
    private void TransferSelectedConstToEditField() {
      if (d_lbDoubleConst.SelectedItem != null)
      {
        if (d_tbFormelEditor.SelectionLength != 0) {
          return;
        }
        CalcVM.ConstantDefVM cd = (CalcVM.ConstantDefVM)d_lbDoubleConst.SelectedItem;
        int iEdPos = d_tbFormelEditor.SelectionStart;
        if (d_tbFormelEditor.Text.Length == 0
             || iEdPos == d_tbFormelEditor.Text.Length)
        {
          if (d_tbFormelEditor.Text.Length != 0) {
            d_tbFormelEditor.Text = d_tbFormelEditor.Text + " ";
            iEdPos = iEdPos + 1;
          }
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + cd.SName;
          iEdPos = iEdPos + cd.SName.Length;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + " ";
          iEdPos = iEdPos + 1;
        }
        else
        {
          string sTmp1 = d_tbFormelEditor.Text.Substring(0, iEdPos);
          string sTmp2 = d_tbFormelEditor.Text.Substring(iEdPos);
          d_tbFormelEditor.Text = sTmp1;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + cd.SName;
          iEdPos = iEdPos + cd.SName.Length;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + " ";
          iEdPos = iEdPos + 1;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + sTmp2;
        }
        d_tbFormelEditor.SelectionStart = iEdPos;
        d_tbFormelEditor.Focus();
      }
    }
    #endregion ConstPool

    #region FuncPool
    private void FuncPool_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
      TransferSelectedFuncToEditField();
    }
    private void OnApplyFunct_Click(object sender, RoutedEventArgs e) {
      TransferSelectedFuncToEditField();
    }
    /// <summary>
    /// At the end of the text it appends "name()" with the caret between the parentheses; for "sin"
    /// on empty text the caret is 4. In the middle, the text after the caret is wrapped as the
    /// argument: "2*x", caret 2, name f gives "2*f(x)", caret 5.
    /// </summary>
    private void TransferSelectedFuncToEditField() {
      if (d_lbFunct.SelectedItem != null) {
        if (d_tbFormelEditor.SelectionLength != 0) {
          return;
        }
        CalcVM.FunctionDefVM fi = (CalcVM.FunctionDefVM)d_lbFunct.SelectedItem;
        int iEdPos = d_tbFormelEditor.SelectionStart;
        if (d_tbFormelEditor.Text.Length == 0
             || iEdPos == d_tbFormelEditor.Text.Length)
        {
          if (d_tbFormelEditor.Text.Length != 0)
          {
            d_tbFormelEditor.Text = d_tbFormelEditor.Text + " ";
            iEdPos = iEdPos + 1;
          }
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + fi.SName;
          iEdPos = iEdPos + fi.SName.Length;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + "(";
          iEdPos = iEdPos + 1;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + ")";
        }
        else
        {
          string sTmp1 = d_tbFormelEditor.Text.Substring(0, iEdPos);
          string sTmp2 = d_tbFormelEditor.Text.Substring(iEdPos);
          d_tbFormelEditor.Text = sTmp1;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + fi.SName;
          iEdPos = iEdPos + fi.SName.Length;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + "(";
          iEdPos = iEdPos + 1;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + sTmp2;
          iEdPos = iEdPos + sTmp2.Length;
          d_tbFormelEditor.Text = d_tbFormelEditor.Text + ")";
        }
        d_tbFormelEditor.SelectionStart = iEdPos;
        d_tbFormelEditor.Focus();
      }
    }

    private void FormelEditor_PreviewKeyDown(object sender, KeyEventArgs e) {
    }
    #endregion FuncPool

    private void UserControl_Loaded(object sender, RoutedEventArgs e) {
    }
  }
}
