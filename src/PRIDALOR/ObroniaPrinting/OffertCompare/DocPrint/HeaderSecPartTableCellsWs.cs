/*
 * An empty class whose only member is a constructor that does nothing.
 */
using Aspose.Words;
using Aspose.Words.Tables;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{
    public class HeaderSecPartTableCellsWs
    {
        public HeaderSecPartTableCellsWs()
        {
        }
    }
}
