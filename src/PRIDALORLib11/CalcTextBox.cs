using System.Windows.Controls;

namespace PRIDALORLib11
{
  /// <summary>
  /// Formel-Eingabefeld des Rechners (CalculatorCTRL.xaml: d_tbFormelEditor)
  /// </summary>
  public class CalcTextBox : TextBox
  {
  }
}
