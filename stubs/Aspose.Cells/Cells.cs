// Stand-in for Aspose.Cells (Cells, Cell), which can't be had here.
// Written for PRIDALOR from its caller CellsWkbGenerator; only the members it uses. Cells hold their values in memory.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Aspose.Cells
{
    public class Cells
    {
        internal readonly List<Cell> d_cells = new List<Cell>();

        public int Count => d_cells.Count;

        public Cell this[int row, int column]
        {
            get
            {
                Cell c = d_cells.Find(x => x.d_row == row && x.d_col == column);
                if (c == null)
                {
                    c = new Cell(row, column);
                    d_cells.Add(c);
                }
                return c;
            }
        }

        // A1-style name: column letters, then the 1-based row number.
        public Cell this[string cellName]
        {
            get
            {
                int i = 0, col = 0;
                string name = (cellName ?? "").Trim().ToUpperInvariant();
                while (i < name.Length && name[i] >= 'A' && name[i] <= 'Z')
                    col = col * 26 + (name[i++] - 'A' + 1);
                int row;
                if (col == 0 || !int.TryParse(name.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out row) || row < 1)
                    throw new ArgumentException("Invalid cell name: " + cellName);
                return this[row - 1, col - 1];
            }
        }

        /// <summary>
        /// Only the row numbers of stored cells move; Aspose.Cells also updates formula references
        /// that point past the insertion, and this stub holds no formulas.
        /// </summary>
        public void InsertRows(int rowIndex, int totalRows)
        {
            foreach (Cell c in d_cells)
                if (c.d_row >= rowIndex) c.d_row += totalRows;
        }

        public void InsertColumns(int columnIndex, int totalColumns)
        {
            foreach (Cell c in d_cells)
                if (c.d_col >= columnIndex) c.d_col += totalColumns;
        }
    }

    public class Cell
    {
        internal int d_row;
        internal int d_col;
        internal object d_value;

        internal Cell(int row, int column)
        {
            d_row = row;
            d_col = column;
        }

        public void PutValue(string stringValue) { d_value = stringValue; }
        public void PutValue(int intValue) { d_value = intValue; }
        public void PutValue(double doubleValue) { d_value = doubleValue; }

        // A1-style name of the cell, e.g. "F2".
        internal string Name
        {
            get
            {
                string letters = "";
                for (int n = d_col + 1; n > 0; n = (n - 1) / 26)
                    letters = (char)('A' + (n - 1) % 26) + letters;
                return letters + (d_row + 1).ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
