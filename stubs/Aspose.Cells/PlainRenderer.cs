// Part of the Aspose.Cells stand-in written for PRIDALOR. Aspose's page renderer can't be had: this plain stand-in
// writes a minimal valid PDF or XPS file listing each sheet's name and its cell texts ("F2: 15"), one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Aspose.Cells
{
    internal static class PlainRenderer
    {
        private const int LinesPerPage = 50;

        private static List<List<string>> Pages(Workbook wkb)
        {
            List<string> lines = new List<string>();
            foreach (Worksheet ws in wkb.Worksheets.d_sheets)
            {
                lines.Add(ws.Name);
                foreach (Cell c in ws.Cells.d_cells.Where(c => c.d_value != null).OrderBy(c => c.d_row).ThenBy(c => c.d_col))
                    lines.Add(c.Name + ": " + Convert.ToString(c.d_value, CultureInfo.CurrentCulture));
            }
            List<List<string>> pages = new List<List<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += LinesPerPage)
                pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());
            return pages;
        }

        internal static void WritePdf(Workbook wkb, Stream stream)
        {
            List<List<string>> pages = Pages(wkb);
            Encoding latin1 = Encoding.GetEncoding(28591);
            MemoryStream ms = new MemoryStream();
            List<long> offsets = new List<long>();
            Action<string> obj = body =>
            {
                offsets.Add(ms.Position);
                byte[] b = latin1.GetBytes(string.Format("{0} 0 obj\n{1}\nendobj\n", offsets.Count, body));
                ms.Write(b, 0, b.Length);
            };
            byte[] head = latin1.GetBytes("%PDF-1.4\n");
            ms.Write(head, 0, head.Length);

            // 1 catalog, 2 page tree, 3 font, 4 info, then page + content per page
            string kids = string.Join(" ", pages.Select((p, i) => (5 + 2 * i) + " 0 R"));
            obj("<< /Type /Catalog /Pages 2 0 R >>");
            obj(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids, pages.Count));
            obj("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            obj(string.Format("<< /Author ({0}) /Creator ({1}) >>",
                PdfText(wkb.BuiltInDocumentProperties.Author), PdfText(wkb.BuiltInDocumentProperties.NameOfApplication)));
            for (int i = 0; i < pages.Count; i++)
            {
                // Text is set in fixed 11-point Helvetica at fixed positions, with no cell styles,
                // column widths or page setup, all of which Aspose.Cells applies when it renders.
                StringBuilder sb = new StringBuilder("BT /F1 11 Tf 14 TL 50 800 Td\n");
                foreach (string line in pages[i])
                    sb.Append('(').Append(PdfText(line)).Append(") Tj T*\n");
                sb.Append("ET");
                obj(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {0} 0 R >>", 6 + 2 * i));
                obj(string.Format("<< /Length {0} >>\nstream\n{1}\nendstream", latin1.GetByteCount(sb.ToString()), sb));
            }

            long xref = ms.Position;
            StringBuilder tail = new StringBuilder();
            tail.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", offsets.Count + 1);
            foreach (long off in offsets)
                tail.AppendFormat("{0:D10} 00000 n \n", off);
            tail.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R /Info 4 0 R >>\nstartxref\n{1}\n%%EOF\n", offsets.Count + 1, xref);
            byte[] t = latin1.GetBytes(tail.ToString());
            ms.Write(t, 0, t.Length);
            ms.WriteTo(stream);
        }

        private static string PdfText(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in s ?? "")
            {
                if (ch == '\\' || ch == '(' || ch == ')') sb.Append('\\');
                // Characters above 255 and control characters print as '?' here, while
                // Aspose.Cells renders Unicode text with its fonts.
                sb.Append(ch > 255 || ch < 32 ? '?' : ch);
            }
            return sb.ToString();
        }

        // XPS: one FixedPage per page; each line is a framed row (Path) whose AutomationProperties.Name holds the text
        // (XPS text glyphs would need an embedded font).
        internal static void WriteXps(Workbook wkb, Stream stream)
        {
            XNamespace ns = "http://schemas.microsoft.com/xps/2005/06";
            XNamespace rels = "http://schemas.openxmlformats.org/package/2006/relationships";
            XNamespace ct = "http://schemas.openxmlformats.org/package/2006/content-types";
            List<List<string>> pages = Pages(wkb);
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                Action<string, XElement> part = (name, root) =>
                {
                    using (Stream s = zip.CreateEntry(name).Open())
                        new XDocument(root).Save(s);
                };
                part("[Content_Types].xml", new XElement(ct + "Types",
                    Default(ct, "rels", "application/vnd.openxmlformats-package.relationships+xml"),
                    Default(ct, "fdseq", "application/vnd.ms-package.xps-fixeddocumentsequence+xml"),
                    Default(ct, "fdoc", "application/vnd.ms-package.xps-fixeddocument+xml"),
                    Default(ct, "fpage", "application/vnd.ms-package.xps-fixedpage+xml")));
                part("_rels/.rels", new XElement(rels + "Relationships", new XElement(rels + "Relationship",
                    new XAttribute("Id", "R0"), new XAttribute("Target", "/FixedDocumentSequence.fdseq"),
                    new XAttribute("Type", "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation"))));
                part("FixedDocumentSequence.fdseq", new XElement(ns + "FixedDocumentSequence",
                    new XElement(ns + "DocumentReference", new XAttribute("Source", "/Documents/1/FixedDocument.fdoc"))));
                part("Documents/1/FixedDocument.fdoc", new XElement(ns + "FixedDocument",
                    pages.Select((p, i) => new XElement(ns + "PageContent", new XAttribute("Source", "/Documents/1/Pages/" + (i + 1) + ".fpage")))));
                for (int i = 0; i < pages.Count; i++)
                    part("Documents/1/Pages/" + (i + 1) + ".fpage", new XElement(ns + "FixedPage",
                        new XAttribute("Width", "816"), new XAttribute("Height", "1056"), new XAttribute(XNamespace.Xml + "lang", "und"),
                        pages[i].Select((line, n) => new XElement(ns + "Path",
                            new XAttribute("Data", string.Format(CultureInfo.InvariantCulture, "M 48,{0} L 768,{0} L 768,{1} L 48,{1} Z", 48 + 18 * n, 66 + 18 * n)),
                            new XAttribute("Stroke", "#FF000000"),
                            new XAttribute("AutomationProperties.Name", line)))));
            }
        }

        private static XElement Default(XNamespace ct, string ext, string type)
        {
            return new XElement(ct + "Default", new XAttribute("Extension", ext), new XAttribute("ContentType", type));
        }
    }
}
