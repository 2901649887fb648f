namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
  /// <summary>
  /// Lage des Inhaltsverzeichnisses im Dokument (Index in der Auswahlliste = Wert)
  /// </summary>
  public enum TocPosition
  {
    /// <summary>
    /// Entries are listed in this order, and SelTocPos.IEnumIdx is compared against these values.
    /// </summary>
    atDocStart,
    atDocEnd
  }
}
