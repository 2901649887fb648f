// Stand-in for Aspose.Cells.Properties.BuiltInDocumentPropertyCollection, which can't be had here.
// Written for PRIDALOR from its caller CellsWkbGenerator; only the properties it sets. Saved into the .xlsx package properties.
namespace Aspose.Cells.Properties
{
    public class BuiltInDocumentPropertyCollection
    {
        internal BuiltInDocumentPropertyCollection() { }

        public string Author { get; set; }
        public string Company { get; set; }
        public string NameOfApplication { get; set; }
    }
}
