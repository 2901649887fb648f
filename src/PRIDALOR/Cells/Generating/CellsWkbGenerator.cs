/*
 * Builds a new Aspose.Cells workbook with fixed document properties, fills its first worksheet
 * with sample content and hands it out wrapped in DartusGenCellsWkb. Build stores the options and
 * calls SetupWkb, which creates the workbook in the shared d_aWkb field. Build then checks that
 * worksheet 0 exists, wraps the workbook and writes the sample cells. The wrapper holds the same
 * workbook reference, so cells written after wrapping are still part of what the caller receives.
 * Each call to Build replaces d_aWkb with a fresh workbook.
 */
using Aspose.Cells;
using System;

namespace PRIDALOR.Cells.Generating
{
    public class DartusGenCellsWkb
    {
        public string DocPrintName { get; set; }

        private Workbook d_aWkb = null;
        /// <summary>
        /// Internal, so only code in this assembly can wrap a workbook; Build is the caller shown
        /// here.
        /// </summary>
        internal DartusGenCellsWkb(Workbook aWkb)
        {
            d_aWkb = aWkb;     
        }

        /// <summary>
        /// Gives the wrapped workbook back to assembly-internal code such as the XPS creator, which
        /// saves it.
        /// </summary>
        internal Workbook GetInnerDocument()
        {
            return d_aWkb;
        }

    }
    public class CellsWkbUserOptions
    {
        public CellsWkbUserOptions() { }
    }
    public class CellsWkbPrintInternalConfig
    {
        public static readonly string d_wkbAuthorName;
        public static readonly string d_wkbCompany;
        public static readonly string d_wkbNameOfApplication;

        /// <summary>
        /// Fills the static fields once, before their first use, so SetupWkb can read them without
        /// an instance.
        /// </summary>
        static CellsWkbPrintInternalConfig()
        {
            d_wkbAuthorName = "PRIDALOR";
            d_wkbCompany = "Musterfirma Beispiel GmbH";
            d_wkbNameOfApplication = "PRIDALOR";
        }

        public CellsWkbPrintInternalConfig() { }

    }

    public class CellsWkbGenerator:IDisposable
    {
        private CellsWkbPrintInternalConfig d_config = null;

        private CellsWkbUserOptions d_opts = null;
        public CellsWkbUserOptions PrintOptions
        {
            get { return d_opts; }
            set { d_opts = value; }
        }

        public CellsWkbGenerator() { }

        public void Dispose() { }

        public DartusGenCellsWkb Build(CellsWkbUserOptions opts)
        {
            d_config = new CellsWkbPrintInternalConfig();
            d_opts = opts;

            SetupWkb();

            Worksheet aWorksheet = d_aWkb.Worksheets[0];

            if (aWorksheet != null)
            {
                DartusGenCellsWkb docRet = new DartusGenCellsWkb(d_aWkb);

                GenerateTestRun01();

                return docRet;
            }
            else
                throw new Exception("Unerwarteter interner Fehler: Worksheet 1 des Viewer Workbooks konnte nicht erstellt werden!");
        }


        private Workbook d_aWkb = null;
        /// <summary>
        /// Must run before anything reads d_aWkb, because Build and GenerateTestRun01 both index
        /// its worksheets.
        /// </summary>
        private void SetupWkb()
        {
            d_aWkb = new Workbook();

            d_aWkb.BuiltInDocumentProperties.Author = CellsWkbPrintInternalConfig.d_wkbAuthorName;
            d_aWkb.BuiltInDocumentProperties.Company = CellsWkbPrintInternalConfig.d_wkbCompany;
            d_aWkb.BuiltInDocumentProperties.NameOfApplication = CellsWkbPrintInternalConfig.d_wkbNameOfApplication;

        }

        void GenerateTestRun01()
        {
            Worksheet aWorksheet = d_aWkb.Worksheets[0];

            if (aWorksheet != null)
            {
                int cells = aWorksheet.Cells.Count;

                aWorksheet.Name = "My First Sheet";

                // Inserting 3 rows at index 0 and then 7 columns at index 0 shifts any existing
                // content down and right. After this, (0,0) is A1, "F2" is row 1 column 5, and
                // (2,6) is G3.
                int rowsToInsert = 3;
                aWorksheet.Cells.InsertRows(0, rowsToInsert);

                int colsToInsert = 0 + 7;
                aWorksheet.Cells.InsertColumns(0, colsToInsert);

                Cell aCell00 = aWorksheet.Cells[0, 0];
                aCell00.PutValue("My Cell 00 is here.");

                Cell aCellIndexer1 = aWorksheet.Cells["F2"];
                aCellIndexer1.PutValue(15);

                Cell aCellIndexer2 = aWorksheet.Cells[2,6];
                aCellIndexer2.PutValue(9.345);

                aWorksheet.ActiveCell = "A1";
                d_aWkb.Worksheets.ActiveSheetIndex = aWorksheet.Index;

            }
        }

    }
}
