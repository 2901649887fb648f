namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// Randspalte Hinweistext/Blickfangzeichnung: eine Zelle (Hinweis und Bild untereinander), Bild max. 36 mm breit
    public static class BlickfangImageDataCellWs
    {
        /// <summary>
        /// Maximum image width in millimetres; hint text and image share one cell.
        /// </summary>
        public static readonly double d_mmIMAGE = 36.0;
        public static readonly int d_icIMAGE = 0;

        public static readonly int d_iNumCells = 1;
    }
}
