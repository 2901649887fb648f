/*
 * Two shared static millimetre offsets, 4.0 and twice that, 8.0; the class has no instance state.
 */
using Aspose.Words;
using Aspose.Words.Tables;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{
    public class CommonCellWs
    {
        public static readonly double d_1decOffsetMM = 4.0;
        /// <summary>
        /// Derived from d_1decOffsetMM: 2 × 4.0 = 8.0. Static initialisers run in textual order, so
        /// the value above is already set.
        /// </summary>
        public static readonly double d_2decOffsetMM = 2 * d_1decOffsetMM;

        public CommonCellWs()
        {
        }
    }
}
