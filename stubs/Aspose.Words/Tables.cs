// Stand-in for Aspose.Words written for PRIDALOR: tables, rows, cells and their formatting.
using System.Drawing;
using System.Linq;

namespace Aspose.Words.Tables
{
    public enum CellMerge { None, First, Previous }
    public enum CellVerticalAlignment { Top, Center, Bottom }

    public class RowCollection : NodeCollection
    {
        internal RowCollection(CompositeNode o) : base(o, NodeType.Row, false) { }
        public new Row this[int index] => (Row)base[index];
    }

    public class CellCollection : NodeCollection
    {
        internal CellCollection(CompositeNode o) : base(o, NodeType.Cell, false) { }
        public new Cell this[int index] => (Cell)base[index];
    }

    public class Table : CompositeNode
    {
        public Table(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Table;
        public RowCollection Rows => new RowCollection(this);
        public Row FirstRow => (Row)d_children.FirstOrDefault(n => n is Row);
        public bool AllowAutoFit { get; set; } = true;
        public double LeftIndent { get; set; }
        public double LeftPadding { get; set; } = 5.4;
        public double RightPadding { get; set; } = 5.4;
        internal BorderCollection d_borders = new BorderCollection();

        public void SetBorder(BorderType borderType, LineStyle lineStyle, double lineWidth, Color color, bool isOverrideCellBorders)
        {
            var b = d_borders[borderType];
            b.LineStyle = lineStyle; b.LineWidth = lineWidth; b.Color = color;
            if (!isOverrideCellBorders) return;
            var rows = Rows.Cast<Row>().ToList();
            foreach (var r in rows)
            {
                var cells = r.Cells.Cast<Cell>().ToList();
                if (cells.Count == 0) continue;
                if (borderType == BorderType.Left) Set(cells[0].CellFormat.Borders.Left, b);
                if (borderType == BorderType.Right) Set(cells[cells.Count - 1].CellFormat.Borders.Right, b);
                if (borderType == BorderType.Top && r == rows[0]) foreach (var c in cells) Set(c.CellFormat.Borders.Top, b);
                if (borderType == BorderType.Bottom && r == rows[rows.Count - 1]) foreach (var c in cells) Set(c.CellFormat.Borders.Bottom, b);
            }
        }

        static void Set(Border t, Border s) { t.LineStyle = s.LineStyle; t.LineWidth = s.LineWidth; t.Color = s.Color; }
        internal override void CopyParts(Node src, bool deep) { base.CopyParts(src, deep); d_borders = ((Table)src).d_borders.Copy(); }
    }

    public class RowFormat
    {
        public bool AllowBreakAcrossPages { get; set; } = true;
        public bool HeadingFormat { get; set; }
        public double Height { get; set; }
        public HeightRule HeightRule { get; set; } = HeightRule.Auto;
        internal RowFormat Copy() => (RowFormat)MemberwiseClone();
    }

    public class Row : CompositeNode
    {
        public Row(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Row;
        public CellCollection Cells => new CellCollection(this);
        public Table ParentTable => d_parent as Table;
        public RowFormat RowFormat { get; private set; } = new RowFormat();
        public override string GetText() => base.GetText() + ControlChar.Cell;
        internal override void CopyParts(Node src, bool deep) { base.CopyParts(src, deep); RowFormat = ((Row)src).RowFormat.Copy(); }
    }

    public class CellFormat
    {
        public BorderCollection Borders { get; private set; } = new BorderCollection();
        public Shading Shading { get; private set; } = new Shading();
        public CellMerge HorizontalMerge { get; set; }
        public double LeftPadding { get; set; } = 5.4;
        public double RightPadding { get; set; } = 5.4;
        public double TopPadding { get; set; }
        public TextOrientation Orientation { get; set; }
        public CellVerticalAlignment VerticalAlignment { get; set; }
        public double Width { get; set; } = 72;
        internal CellFormat Copy() { var c = (CellFormat)MemberwiseClone(); c.Borders = Borders.Copy(); c.Shading = Shading.Copy(); return c; }
    }

    public class Cell : CompositeNode
    {
        public Cell(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Cell;
        public CellFormat CellFormat { get; private set; } = new CellFormat();
        public Row ParentRow => d_parent as Row;
        public Paragraph FirstParagraph => (Paragraph)d_children.FirstOrDefault(n => n is Paragraph);
        public Paragraph LastParagraph => (Paragraph)d_children.LastOrDefault(n => n is Paragraph);
        public NodeCollection Paragraphs => new NodeCollection(this, NodeType.Paragraph, false);
        public NodeCollection Tables => new NodeCollection(this, NodeType.Table, false);
        public void EnsureMinimum() { if (FirstParagraph == null) AppendChild(new Paragraph(d_doc)); }
        public override string GetText() => base.GetText() + ControlChar.Cell;
        internal override void CopyParts(Node src, bool deep) { base.CopyParts(src, deep); CellFormat = ((Cell)src).CellFormat.Copy(); }
    }
}
