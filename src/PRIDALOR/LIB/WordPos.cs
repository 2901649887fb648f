namespace PRIDALOR.LIB
{
  /// <summary>
  /// Wort eines Textes mit seiner Lage: Zeichen iStart bis (ohne) iEnd, Text sT inkl. nachfolgendem Weissraum
  /// </summary>
  public class WordPos
  {
    public int iStart;
    /// <summary>
    /// Exclusive, so iEnd minus iStart is the length, e.g. 3 to 7 spans four characters.
    /// </summary>
    public int iEnd;
    public string sT;
  }
}
