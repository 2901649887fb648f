/*
 * Shared string constants: number formats for amounts (two decimals) and quantities (three), the
 * '|' separator for file dialog filters and subset keys, and font family names.
 */
namespace PRIDALOR.D5Constants
{
  //
  //
  //

    #region ++++  public   class D5StrFmts ++++

  public class D5StrFmts
  {
    public static readonly string sDecBetragN2 = "N2";
    public static readonly string sDecMengeN3 = "N3";

    public static readonly string sFileDialogFilterSeparator = "|";
    public static readonly string sTeilmengenKeyTrenner = "|";
  }
    #endregion
    #region ++++  public   class Names ++++

  public class Names
  {
    public static readonly string sFontNameTahoma = "Tahoma";
    public static readonly string sFontNameArial = "Arial";
    public static readonly string sFontNameArialNarrow = "Arial Narrow";
  
  }
#endregion
}
