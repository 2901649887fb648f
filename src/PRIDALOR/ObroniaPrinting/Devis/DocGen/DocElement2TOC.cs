namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
  /// <summary>
  /// Dokument-Elemente, die ins Inhaltsverzeichnis kommen können (s. TocOptions)
  /// </summary>
  public enum DocElement2TOC
  {
    /// <summary>
    /// Values are implicit, starting at zero in declaration order.
    /// </summary>
    eDocTitle,
    eTocItself,
    eDevisChapter,
    eKatAbschnitt,
    eKatUnterAbschnitt,
    eKatHauptposition,
    eKondsSummary,
    eTotalSummary,
    eTotalBruttoNetto,
    eLegends
  }
}
