// Stand-in for Aspose.Words written for PRIDALOR: a plain stand-in for Aspose's PDF/XPS renderer.
// PDF: the estimated text lines (see Layout.cs) in Helvetica on pages of the section's size, document properties in /Info.
// XPS: the required package parts (sequence, document, one FixedPage per estimated page); no glyphs, as no font is embedded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    static class PdfWriter
    {
        static readonly Encoding Ansi = Encoding.GetEncoding(1252, new EncoderReplacementFallback("?"), DecoderFallback.ReplacementFallback);
        static string N(double v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        static string Str(string s)
        {
            var sb = new StringBuilder("(");
            foreach (byte b in Ansi.GetBytes(s))
            {
                if (b == '(' || b == ')' || b == '\\') sb.Append('\\').Append((char)b);
                else if (b < 32 || b > 126) sb.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
                else sb.Append((char)b);
            }
            return sb.Append(')').ToString();
        }

        public static void Write(Document doc, Stream stream, PdfSaveOptions opts)
        {
            var lay = PageLayout.Run(doc);
            int first = Math.Max(0, opts?.PageIndex ?? 0) + 1;
            int last = Math.Min(lay.Pages, opts == null || opts.PageCount == int.MaxValue ? lay.Pages : first + opts.PageCount - 1);
            if (last < first) last = first = Math.Min(first, lay.Pages);
            var pages = Enumerable.Range(first, last - first + 1).ToList();

            var objs = new List<string> { null, "<< /Type /Catalog /Pages 2 0 R >>", null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>" };
            var bp = doc.BuiltInDocumentProperties;
            var c = bp.CreatedTime;
            objs.Add($"<< /Title {Str(bp.Title ?? "")} /Subject {Str(bp.Subject ?? "")} /Author {Str(bp.Author ?? "")} /Keywords {Str(bp.Keywords ?? "")} /Creator {Str(bp.NameOfApplication ?? "")} /Producer (Aspose.Words stand-in for PRIDALOR) /CreationDate (D:{c:yyyyMMddHHmmss}) >>");
            var kids = new List<int>();
            foreach (int pg in pages)
            {
                var (w, h) = lay.Sizes[pg];
                var cs = new StringBuilder();
                foreach (var ln in lay.Lines.Where(l => l.Page == pg))
                    cs.Append($"BT /{(ln.Bold ? "F2" : "F1")} {N(ln.Size)} Tf {N(ln.X)} {N(h - ln.Y)} Td {Str(ln.Text)} Tj ET\n");
                objs.Add($"<< /Length {Ansi.GetByteCount(cs.ToString())} >>\nstream\n{cs}endstream");
                objs.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {N(w)} {N(h)}] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {objs.Count - 1} 0 R >>");
                kids.Add(objs.Count - 1);
            }
            objs[2] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>";

            var outp = new MemoryStream();
            void Put(string s) { var b = Ansi.GetBytes(s); outp.Write(b, 0, b.Length); }
            Put("%PDF-1.4\n");
            var offs = new List<long>();
            for (int i = 1; i < objs.Count; i++) { offs.Add(outp.Position); Put($"{i} 0 obj\n{objs[i]}\nendobj\n"); }
            long xref = outp.Position;
            Put($"xref\n0 {objs.Count}\n0000000000 65535 f \n");
            foreach (var o in offs) Put($"{o:D10} 00000 n \n");
            Put($"trailer\n<< /Size {objs.Count} /Root 1 0 R /Info 5 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            outp.Position = 0;
            outp.CopyTo(stream);
        }
    }

    static class XpsWriter
    {
        const string Ns = "http://schemas.microsoft.com/xps/2005/06";

        public static void Write(Document doc, Stream stream)
        {
            var lay = PageLayout.Run(doc);
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                void Put(string name, string xml) { using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(xml); }
                Put("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>"
                    + "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>"
                    + "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>");
                Put("_rels/.rels", "<?xml version=\"1.0\" encoding=\"utf-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Type=\"http://schemas.microsoft.com/xps/2005/06/fixedrepresentation\" Target=\"/FixedDocumentSequence.fdseq\" Id=\"R0\"/></Relationships>");
                Put("FixedDocumentSequence.fdseq", $"<FixedDocumentSequence xmlns=\"{Ns}\"><DocumentReference Source=\"/Documents/1/FixedDocument.fdoc\"/></FixedDocumentSequence>");
                var fdoc = new StringBuilder($"<FixedDocument xmlns=\"{Ns}\">");
                for (int p = 1; p <= lay.Pages; p++)
                {
                    var (w, h) = lay.Sizes[p];
                    fdoc.Append($"<PageContent Source=\"Pages/{p}.fpage\"/>");
                    Put($"Documents/1/Pages/{p}.fpage", string.Format(CultureInfo.InvariantCulture, "<FixedPage xmlns=\"{0}\" Width=\"{1:0.##}\" Height=\"{2:0.##}\" xml:lang=\"und\"></FixedPage>", Ns, w * 96 / 72, h * 96 / 72));
                }
                Put("Documents/1/FixedDocument.fdoc", fdoc.Append("</FixedDocument>").ToString());
            }
            ms.Position = 0;
            ms.CopyTo(stream);
        }
    }
}
