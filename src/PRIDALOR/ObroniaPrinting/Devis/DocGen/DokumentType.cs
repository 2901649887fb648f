namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
  /// <summary>
  /// Dokument-Typ (CRB-Code in Klammern, s. PrintDokTypeInfo.GetInternalTypeFromSCode)
  /// </summary>
  public enum DokumentType
  {
    eNotSet,
    eLEIST,                    // B
    eOFFERT,                   // C
    eVERTRAG,                  // D
    eRECH_TEIL,                // E
    eRECH_SITUATION,           // F
    eRECH_SCHLUSS_TEIL,        // G
    eRECH_SCHLUSS_SITUATION,   // H
    eKOST,                     // K
    eKATALOG,                  // P

    /// <summary>
    /// notSet and eUndef are aliases with the same value as eNotSet, so the three compare equal and
    /// cannot be separate case labels in one switch.
    /// </summary>
    notSet = eNotSet,
    eUndef = eNotSet
  }
}
