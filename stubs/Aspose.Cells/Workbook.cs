// Stand-in for Aspose.Cells (Workbook, WorksheetCollection, Worksheet, SaveFormat), which can't be had here.
// Written for PRIDALOR from its callers (CellsWkbGenerator, CellsWkbViewerXpsCreator); only the members they use.
using System.Collections.Generic;
using System.IO;
using Aspose.Cells.Properties;

namespace Aspose.Cells
{
    /// <summary>
    /// This stub has only three formats, while Aspose.Cells' SaveFormat has many more, such as Csv
    /// and Html.
    /// </summary>
    public enum SaveFormat { Xlsx, Pdf, Xps }

    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new WorksheetCollection();
        }

        public WorksheetCollection Worksheets { get; }
        public BuiltInDocumentPropertyCollection BuiltInDocumentProperties { get; } = new BuiltInDocumentPropertyCollection();

        public void Save(string fileName, SaveFormat saveFormat)
        {
            using (FileStream fs = File.Create(fileName))
                Save(fs, saveFormat);
        }

        public void Save(Stream stream, SaveFormat saveFormat)
        {
            if (saveFormat == SaveFormat.Xlsx)
                XlsxWriter.Write(this, stream);
            else if (saveFormat == SaveFormat.Pdf)
                PlainRenderer.WritePdf(this, stream);
            else
                PlainRenderer.WriteXps(this, stream);
        }
    }

    public class WorksheetCollection
    {
        internal readonly List<Worksheet> d_sheets = new List<Worksheet>();

        internal WorksheetCollection()
        {
            d_sheets.Add(new Worksheet("Sheet1", 0));
        }

        public Worksheet this[int index] => d_sheets[index];
        public int ActiveSheetIndex { get; set; }
    }

    public class Worksheet
    {
        internal Worksheet(string name, int index)
        {
            Name = name;
            Index = index;
        }

        public string Name { get; set; }
        public int Index { get; }
        public Cells Cells { get; } = new Cells();
        public string ActiveCell { get; set; }
    }
}
