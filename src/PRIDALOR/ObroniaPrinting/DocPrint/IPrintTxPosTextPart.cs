namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Ein Textteil einer Positionstext-Zeile: fester Text oder Variablen-Text (mit etwaiger Einfügemarke Unternehmer)
    /// </summary>
    public interface IPrintTxPosTextPart
    {
        bool IsFixTextPart();
        string GetText();
        /// <summary>
        /// Position and sign of the contractor insert marker; read together with
        /// HasUserInsertMarker.
        /// </summary>
        int GetUserInsertMarkerPos();
        bool HasUserInsertMarker();
        string GetUserInserMarkerSign();
    }
}
