using Aspose.Words;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// Ein Print-Block, der seine (vorher aufgebauten) Dokument-Elemente ans Dokument anhängt
    public interface IPrintableBlock
    {
        /// <summary>
        /// Implementations may move aDocBld's cursor, for example to insert images.
        /// </summary>
        void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams);
    }
}
