/*
 * Exercises the CSV address import: WriteCsv writes lines to a temp file in Encoding.Default,
 * CsvAdressReader.ReadData splits that file into header and data rows, and CsvMapEditorVM maps
 * header columns onto the importer's key fields and writes the mapping back into the
 * CsvAdressImporter. The asserts pin down field splitting, quote removal, dropping of over-long
 * rows, and the cleared, applied and written-back states of a mapping.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace PRIDALOR.Tests
{
  public class AddressImportTests
  {
    static string WriteCsv(params string[] lines)
    {
      string sFile = Path.GetTempFileName();
      File.WriteAllLines(sFile, lines, Encoding.Default);
      return sFile;
    }

    [Fact]
    public void ReaderSplitsUnquotesAndDropsLinesWithTooManyFields()
    {
      const string s = ";";
      string sFile = WriteCsv(
        string.Join(s, "\"Name\"", "\"PLZ\"", "\"Ort\""),
        string.Join(s, "\"Muster AG\"", "8000", "Zürich"),
        string.Join(s, "Kurz", "3000"),
        string.Join(s, "Zu", "viele", "Felder", "hier"),
        string.Join(s, "\"Holz; Bau AG\"", "3000", "Bern"));
      var rd = new CsvAdressReader();
      rd.ReadData(sFile, CsvAdressImporter.CsvSepE.eSemicolon);

      // The first line becomes the single header row with its quotes removed.
      Assert.Equal(new[] { "Name", "PLZ", "Ort" }, rd.OutHdData.Single());
      // Four lines follow the header but only three rows remain, because the four-field line has
      // more fields than the three headers and is dropped, while the two-field line is kept as is.
      Assert.Equal(3, rd.OutAdData.Count);
      Assert.Equal(new[] { "Muster AG", "8000", "Zürich" }, rd.OutAdData[0]);
      Assert.Equal(new[] { "Kurz", "3000" }, rd.OutAdData[1]);
      // A separator inside quotes does not split, so the quoted name keeps its semicolon and stays
      // one field.
      Assert.Equal(new[] { "Holz; Bau AG", "3000", "Bern" }, rd.OutAdData[2]);
    }

    [Fact]
    public void ReaderWithCommaOrSemicolonSplitsAtBoth()
    {
      var rd = new CsvAdressReader();
      // With eCommaOrSemicolon both characters split a line, so "Name,PLZ;Ort" gives three header
      // names.
      rd.ReadData(WriteCsv("Name,PLZ;Ort", "A;1,B"), CsvAdressImporter.CsvSepE.eCommaOrSemicolon);
      Assert.Equal(3, rd.OutHdData[0].Length);
      Assert.Equal(new[] { "A", "1", "B" }, rd.OutAdData[0]);
    }

    [Fact]
    public void MapEditorAppliesDefaultMapClearsAndWritesBackToImporter()
    {
      var cai = new CsvAdressImporter();
      cai.SetKeyFieldNames(new List<string> { "NAME", "ORT" });
      cai.AddUIFieldName("NAME", "Name");
      var vm = new CsvMapEditorVM(cai);
      vm.TheHeaderNames = new[] { "Vorname", "Nachname", "Ort" };
      // In the default map, NAME takes columns 0 and 1 and ORT takes column 2; ReadData alone
      // leaves the mapping cleared until ApplyDefaultMapping runs.
      vm.TheDefaultMap = new Dictionary<string, List<int>> { { "NAME", new List<int> { 0, 1 } }, { "ORT", new List<int> { 2 } } };
      vm.ReadData();
      Assert.True(vm.IsMappingCleared());

      vm.ApplyDefaultMapping();
      CsvMapEditorVM.MapEntryVM name = vm.TheMapColl.GetMapEntryByKey("NAME");
      Assert.Equal("Name", name.SUIFieldname);
      // ItsHeaderNames lists each mapped column as "header (index)", joined by ", ".
      Assert.Equal("Vorname (0), Nachname (1)", name.ItsHeaderNames);

      // WriteData copies each entry's column list into the importer, where GetMap(false) returns
      // it.
      vm.WriteData();
      Assert.Equal(new[] { 0, 1 }, cai.GetMap(false)["NAME"]);
      Assert.Equal(new[] { 2 }, cai.GetMap(false)["ORT"]);

      vm.ClearMapping();
      Assert.True(vm.IsMappingCleared());
      // ClearMapping empties the same MapEntryVM object that was read earlier, so its header text
      // becomes "".
      Assert.Equal("", name.ItsHeaderNames);
    }
  }
}
