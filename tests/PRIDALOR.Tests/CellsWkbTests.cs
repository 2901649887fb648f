/*
 * Builds the default workbook with CellsWkbGenerator and pulls the Aspose.Cells workbook out
 * through the non-public GetInnerDocument by reflection. It then saves the workbook as .xlsx and
 * reopens it with the Open XML SDK to check what reached the file: one named sheet, exactly three
 * cells with their values, and the author, company and application names from
 * CellsWkbPrintInternalConfig.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PRIDALOR.Cells.Generating;
using Xunit;

namespace PRIDALOR.Tests
{
  public class CellsWkbTests
  {
    [Fact]
    public void GeneratedWorkbookSavesSheetCellsAndDocumentProperties()
    {
      DartusGenCellsWkb gen = new CellsWkbGenerator().Build(new CellsWkbUserOptions());
      var wkb = (Aspose.Cells.Workbook)typeof(DartusGenCellsWkb)
        .GetMethod("GetInnerDocument", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gen, null);
      // A random file name under the temp folder keeps runs apart, and the finally block removes
      // the file even when an assert fails.
      string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
      try
      {
        wkb.Save(path, Aspose.Cells.SaveFormat.Xlsx);
        using (SpreadsheetDocument doc = SpreadsheetDocument.Open(path, false))
        {
          Sheet sheet = doc.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Single();
          Assert.Equal("My First Sheet", sheet.Name.Value);
          var cells = ((WorksheetPart)doc.WorkbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>()
            .ToDictionary(c => c.CellReference.Value);
          Assert.Equal("My Cell 00 is here.", cells["A1"].InnerText);
          // F2 and G3 are numeric cells, so they are read through CellValue; A1 is compared by
          // InnerText.
          Assert.Equal("15", cells["F2"].CellValue.Text);
          Assert.Equal("9.345", cells["G3"].CellValue.Text);
          // Exactly three cells means the generator writes no other cell.
          Assert.Equal(3, cells.Count);

          Assert.Equal(CellsWkbPrintInternalConfig.d_wkbAuthorName, doc.PackageProperties.Creator);
          var ext = doc.ExtendedFilePropertiesPart.Properties;
          Assert.Equal(CellsWkbPrintInternalConfig.d_wkbCompany, ext.Company.Text);
          Assert.Equal(CellsWkbPrintInternalConfig.d_wkbNameOfApplication, ext.Application.Text);
        }
      }
      finally { File.Delete(path); }
    }
  }
}
