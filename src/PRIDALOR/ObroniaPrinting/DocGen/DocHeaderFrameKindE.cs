namespace PRIDALOR.ObroniaPrinting.DocGen
{
    /// <summary>
    /// Rahmen des Dokumentkopfs: einfacher Rahmen links/oben/rechts/unten oder Doppellinien oben/unten
    /// </summary>
    public enum DocHeaderFrameKindE
    {
        /// <summary>
        /// ReadFrom passes this to DocHeaderSelectorVM, and WriteTo reads it back from FrameKind.
        /// </summary>
        eSingleLTRB,
        eDoubleLinesTB
    }
}
