// Stand-in for Aspose.Words written for PRIDALOR: DocumentBuilder, a cursor (paragraph + node before which it inserts).
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public class DocumentBuilder
    {
        Paragraph d_para;
        Node d_before;
        readonly Stack<Font> d_fonts = new Stack<Font>();

        public DocumentBuilder(Document doc) { Document = doc; MoveToDocumentStart(); }

        public Document Document { get; set; }
        public Font Font { get; private set; } = new Font();
        public Paragraph CurrentParagraph => d_para;
        public Section CurrentSection => d_para?.Ancestors().OfType<Section>().FirstOrDefault();

        void Place(Paragraph p, Node before)
        {
            d_para = p; d_before = before;
            var fromRun = (before as Run) ?? (before != null ? before.PreviousSibling : p.LastChild) as Run;
            var f = new Font();
            (fromRun?.Font ?? p.ParagraphBreakFont).CopyExplicitTo(f);
            Font = f;
        }

        static Paragraph FirstPara(CompositeNode story)
        {
            var p = story.d_children.OfType<Paragraph>().FirstOrDefault();
            if (p == null) story.AppendChild(p = new Paragraph(story.Document));
            return p;
        }

        public void MoveTo(Node node)
        {
            if (node is Paragraph p) Place(p, null);
            else if (node.ParentNode is Paragraph pp) Place(pp, node);
            else if (node is CompositeNode c) Place(FirstPara(c), FirstPara(c).FirstChild);
        }

        public void MoveToDocumentStart() { Document.EnsureMinimum(); var p = FirstPara(Document.FirstSection.Body); Place(p, p.FirstChild); }

        public void MoveToDocumentEnd()
        {
            Document.EnsureMinimum();
            var body = Document.Sections[-1].Body ?? Document.FirstSection.Body;
            Place(body.LastParagraph ?? FirstPara(body), null);
        }

        public void MoveToSection(int sectionIndex)
        {
            var s = Document.Sections[sectionIndex];
            s.EnsureMinimum();
            var p = FirstPara(s.Body); Place(p, p.FirstChild);
        }

        public void MoveToHeaderFooter(HeaderFooterType headerFooterType)
        {
            var s = CurrentSection ?? Document.FirstSection;
            var hf = s.HeadersFooters[headerFooterType];
            if (hf == null) s.AppendChild(hf = new HeaderFooter(Document, headerFooterType));
            var p = FirstPara(hf); Place(p, p.FirstChild);
        }

        public void MoveToCell(int tableIndex, int rowIndex, int columnIndex, int characterIndex)
        {
            var story = d_para.Ancestors().OfType<Story>().First();
            var table = story.Descendants().OfType<Table>().ElementAt(tableIndex);
            var cell = table.Rows[rowIndex].Cells[columnIndex];
            cell.EnsureMinimum();
            // The cursor only goes to the start or end of the cell: a negative characterIndex goes
            // to the end and any other value to the start, whereas Aspose.Words moves to that
            // character.
            if (characterIndex < 0) Place(cell.LastParagraph, null);
            else Place(cell.FirstParagraph, cell.FirstParagraph.FirstChild);
        }

        public bool MoveToMergeField(string fieldName)
        {
            foreach (var st in Document.Descendants().OfType<FieldStart>().Where(s => s.FieldType == FieldType.FieldMergeField).ToList())
            {
                var f = new Field(st);
                if (!string.Equals(Field.Argument(f.GetFieldCode()), fieldName, StringComparison.OrdinalIgnoreCase) || f.End == null) continue;
                var codeRun = f.Between(f.Start, f.End).OfType<Run>().FirstOrDefault();
                var p = (Paragraph)f.End.ParentNode;
                var after = f.End.NextSibling;
                f.Remove();
                Place(p, after);
                if (codeRun != null) { var fnt = new Font(); codeRun.Font.CopyExplicitTo(fnt); Font = fnt; }
                return true;
            }
            return false;
        }

        void Put(Node n) => d_para.InsertBefore(n, d_before);

        Run NewRun(string text) { var r = new Run(Document, text); Font.CopyExplicitTo(r.Font); return r; }

        public void Write(string text)
        {
            var parts = (text ?? "").Replace("\r\n", "\r").Split('\r', '\n');
            for (int i = 0; i < parts.Length; i++)
            {
                if (i > 0) InsertParagraph();
                if (parts[i].Length > 0) Put(NewRun(parts[i]));
            }
        }

        public void Writeln(string text) { Write(text); InsertParagraph(); }
        public void Writeln() => InsertParagraph();

        public Paragraph InsertParagraph()
        {
            var np = new Paragraph(Document);
            np.CopyParts(d_para, false);
            np.d_doc = Document;
            var move = d_before == null ? new List<Node>() : d_para.d_children.Skip(d_para.IndexOf(d_before)).ToList();
            d_para.ParentNode.InsertAfter(np, d_para);
            foreach (var n in move) np.AppendChild(n);
            Font.CopyExplicitTo(d_para.ParagraphBreakFont);
            Font.CopyExplicitTo(np.ParagraphBreakFont);
            d_para = np;
            return np;
        }

        public void InsertBreak(BreakType breakType)
        {
            // Break types other than these three, such as section breaks, do nothing here, whereas
            // Aspose.Words inserts them.
            switch (breakType)
            {
                case BreakType.ParagraphBreak: InsertParagraph(); break;
                case BreakType.LineBreak: Put(NewRun(ControlChar.LineBreak)); break;
                case BreakType.PageBreak: Put(NewRun(ControlChar.PageBreak)); break;
            }
        }

        public Field InsertField(string fieldCode) => InsertField(fieldCode, null, true);
        public Field InsertField(string fieldCode, string fieldValue) => InsertField(fieldCode, fieldValue ?? "", false);

        Field InsertField(string code, string value, bool update)
        {
            var type = Field.TypeOf(code);
            var st = new FieldStart(Document, type);
            Font.CopyExplicitTo(st.Font);
            Put(st);
            Put(NewRun(code));
            bool hasResult = type != FieldType.FieldTOCEntry;
            if (hasResult) { var sep = new FieldSeparator(Document, type); Put(sep); if (!update && value.Length > 0) Put(NewRun(value)); }
            var end = new FieldEnd(Document, type);
            Put(end);
            var f = new Field(st);
            if (update && hasResult) PageLayout.UpdateField(Document, f);
            return f;
        }

        public Field InsertTableOfContents(string switches)
        {
            if (d_para.d_children.TakeWhile(n => n != d_before).Any()) InsertParagraph();
            var f = InsertField("TOC " + switches, "");
            InsertParagraph();
            return f;
        }

        public Shape InsertImage(byte[] imageBytes, RelativeHorizontalPosition horzPos, double left, RelativeVerticalPosition vertPos, double top, double width, double height, WrapType wrapType)
        {
            var sh = new Shape(Document, ShapeType.Image);
            sh.ImageData.SetImage(imageBytes);
            double w0 = sh.ImageData.ImageSize.WidthPoints, h0 = sh.ImageData.ImageSize.HeightPoints;
            if (width < 0 && height < 0) { width = w0; height = h0; }
            else if (width < 0) width = h0 > 0 ? height * w0 / h0 : height;
            else if (height < 0) height = w0 > 0 ? width * h0 / w0 : width;
            sh.Width = width; sh.Height = height;
            sh.RelativeHorizontalPosition = horzPos; sh.RelativeVerticalPosition = vertPos; sh.WrapType = wrapType;
            Put(sh);
            return sh;
        }

        public BookmarkStart StartBookmark(string bookmarkName) { var b = new BookmarkStart(Document, bookmarkName); Put(b); return b; }
        /// <summary>
        /// The name is ignored, so the end is not tied to its start here, unlike Aspose.Words,
        /// which pairs bookmark ends with starts by name.
        /// </summary>
        public BookmarkEnd EndBookmark(string bookmarkName) { var b = new BookmarkEnd(Document); Put(b); return b; }

        public void PushFont() => d_fonts.Push(Font.Copy());
        public void PopFont() { if (d_fonts.Count > 0) Font = d_fonts.Pop(); }
    }
}
