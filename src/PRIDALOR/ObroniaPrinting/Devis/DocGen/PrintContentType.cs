namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
  /// <summary>
  /// Umfang des Positionstextes im Ausdruck
  /// </summary>
  public enum PrintContentType
  {
    /// <summary>
    /// Order matters: list entries store each value's position, and WriteTo casts that position
    /// back to this enum.
    /// </summary>
    eVolltext,
    eKurzfassung,
    eSuchtitel
  }
}
