// Part of the Aspose.Cells stand-in written for PRIDALOR: saves a Workbook as .xlsx through DocumentFormat.OpenXml.
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;
using Ap = DocumentFormat.OpenXml.ExtendedProperties;

namespace Aspose.Cells
{
    internal static class XlsxWriter
    {
        internal static void Write(Workbook wkb, Stream stream)
        {
            using (SpreadsheetDocument doc = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart wbPart = doc.AddWorkbookPart();
                X.Sheets sheets = new X.Sheets();
                int active = wkb.Worksheets.ActiveSheetIndex;
                foreach (Worksheet ws in wkb.Worksheets.d_sheets)
                {
                    WorksheetPart wsPart = wbPart.AddNewPart<WorksheetPart>();
                    X.SheetData data = new X.SheetData();
                    foreach (var rowCells in ws.Cells.d_cells.Where(c => c.d_value != null).GroupBy(c => c.d_row).OrderBy(g => g.Key))
                    {
                        X.Row row = new X.Row { RowIndex = (uint)(rowCells.Key + 1) };
                        foreach (Cell c in rowCells.OrderBy(c => c.d_col))
                            row.Append(ToXCell(c));
                        data.Append(row);
                    }
                    X.SheetView view = new X.SheetView { WorkbookViewId = 0U, TabSelected = ws.Index == active };
                    if (!string.IsNullOrEmpty(ws.ActiveCell))
                        view.Append(new X.Selection { ActiveCell = ws.ActiveCell, SequenceOfReferences = new ListValue<StringValue> { InnerText = ws.ActiveCell } });
                    wsPart.Worksheet = new X.Worksheet(new X.SheetViews(view), data);
                    sheets.Append(new X.Sheet { Name = ws.Name, SheetId = (uint)(ws.Index + 1), Id = wbPart.GetIdOfPart(wsPart) });
                }
                wbPart.Workbook = new X.Workbook(new X.BookViews(new X.WorkbookView { ActiveTab = (uint)active }), sheets);

                Properties.BuiltInDocumentPropertyCollection props = wkb.BuiltInDocumentProperties;
                doc.PackageProperties.Creator = props.Author;
                Ap.Properties ext = new Ap.Properties();
                if (props.Company != null) ext.Append(new Ap.Company(props.Company));
                if (props.NameOfApplication != null) ext.Append(new Ap.Application(props.NameOfApplication));
                doc.AddExtendedFilePropertiesPart().Properties = ext;
            }
        }

        private static X.Cell ToXCell(Cell c)
        {
            X.Cell xc = new X.Cell { CellReference = c.Name };
            if (c.d_value is string s)
            {
                xc.DataType = X.CellValues.InlineString;
                xc.InlineString = new X.InlineString(new X.Text(s) { Space = SpaceProcessingModeValues.Preserve });
            }
            else
            {
                xc.DataType = X.CellValues.Number;
                xc.CellValue = new X.CellValue(System.Convert.ToDouble(c.d_value).ToString("R", CultureInfo.InvariantCulture));
            }
            return xc;
        }
    }
}
