/*
 * Gives Paragraph a ToTxt extension that returns Aspose.Words' GetText result unchanged.
 */
using Aspose.Words;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint
{
    public static class ParagraphExtensions
    {
        /// Text des Absatzes (inkl. Absatzmarke)
        public static string ToTxt(this Paragraph paragraph)
        {
            return paragraph.GetText();
        }
    }
}
