using System.Collections.Generic;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Print-Rohdaten eines Bildes (z.B. Blickfangzeichnung einer Katalog-Position)
    /// </summary>
    public class DataIMAGE
    {
        public enum Usage { eKatalogPosBlickfangzeichnung }

        public string SNum;
        public string SMimeTyp;
        public byte[] DataBytes;

        public DataIMAGE(Usage eUsage)
        {
        }
    }

    /// <summary>
    /// Hinweistext einer Katalog-Position für die Randspalte, zeilenweise
    /// </summary>
    public class BlickfangDataHINT
    {
        private static readonly string[] d_lineSeps = { "\r\n", "\n", "\r" };

        public string SHint = "";

        public IEnumerable<string> HintLines
        {
            // A null SHint gives one empty line. Empty entries are kept, so "a\n\nb" gives three
            // lines. "\r\n" is listed first, so it splits as a single break.
            get { return (SHint ?? "").Split(d_lineSeps, System.StringSplitOptions.None); }
        }
    }
}
