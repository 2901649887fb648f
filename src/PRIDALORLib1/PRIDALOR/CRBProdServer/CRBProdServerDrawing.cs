using System;

namespace PRIDALORLib1.PRIDALOR.CRBProdServer
{
    /// <summary>Zeichnung (Blickfang) einer Katalogposition, wie sie der CRB-Produktserver liefert.</summary>
    [Serializable()]
    public class Drawing
    {
        public string number;
        public string mimeType;
        /// <summary>
        /// Raw image bytes, read according to mimeType; null until filled.
        /// </summary>
        public byte[] imgData;
    }
}
