// Stand-in for Aspose.Words written for PRIDALOR: a plain stand-in for Aspose's PDF/XPS renderer.
// PDF: the estimated text lines (see Layout.cs) in Helvetica on pages of the section's size, document properties in /Info,
// PdfEncryptionDetails applied with the standard RC4 security handler.
// XPS: the required package parts (sequence, document, one FixedPage per estimated page); as in the Aspose.Cells stand-in,
// each text line is a framed row (Path) whose AutomationProperties.Name holds the text (glyphs would need an embedded font).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    static class PdfWriter
    {
        /// <summary>
        /// Characters outside Windows-1252 are written as '?' in both page text and /Info strings,
        /// because only the standard Helvetica faces are referenced and no font is embedded. Aspose
        /// embeds fonts, so such text survives in its output.
        /// </summary>
        static readonly Encoding Ansi = Encoding.GetEncoding(1252, new EncoderReplacementFallback("?"), DecoderFallback.ReplacementFallback);
        static readonly byte[] Pad = { 0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08, 0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A };
        static string N(double v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        static string Hex(byte[] b) => "<" + string.Concat(b.Select(x => x.ToString("X2"))) + ">";

        static byte[] Rc4(byte[] key, byte[] data)
        {
            var S = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            for (int i = 0, j = 0; i < 256; i++) { j = (j + S[i] + key[i % key.Length]) & 255; var t = S[i]; S[i] = S[j]; S[j] = t; }
            var o = new byte[data.Length];
            for (int k = 0, i = 0, j = 0; k < data.Length; k++) { i = (i + 1) & 255; j = (j + S[i]) & 255; var t = S[i]; S[i] = S[j]; S[j] = t; o[k] = (byte)(data[k] ^ S[(S[i] + S[j]) & 255]); }
            return o;
        }

        static byte[] Md5(params byte[][] parts) { using (var m = System.Security.Cryptography.MD5.Create()) return m.ComputeHash(parts.SelectMany(p => p).ToArray()); }
        static byte[] Padded(string pw) => Ansi.GetBytes(pw ?? "").Concat(Pad).Take(32).ToArray();

        // Standard security handler, RC4 128 bit (revision 3)
        class Crypt
        {
            public byte[] Key, O, U; public int P;
            public Crypt(PdfEncryptionDetails d, byte[] id)
            {
                P = unchecked((int)0xFFFFF0C0) | (int)d.Permissions;
                var h = Md5(Padded(string.IsNullOrEmpty(d.OwnerPassword) ? d.UserPassword : d.OwnerPassword));
                for (int i = 0; i < 50; i++) h = Md5(h);
                O = Rc4(h, Padded(d.UserPassword));
                for (int i = 1; i <= 19; i++) O = Rc4(h.Select(b => (byte)(b ^ i)).ToArray(), O);
                Key = Md5(Padded(d.UserPassword), O, BitConverter.GetBytes(P), id);
                for (int i = 0; i < 50; i++) Key = Md5(Key);
                var u = Rc4(Key, Md5(Pad, id));
                for (int i = 1; i <= 19; i++) u = Rc4(Key.Select(b => (byte)(b ^ i)).ToArray(), u);
                U = u.Concat(new byte[16]).ToArray();
            }
            public byte[] For(int obj, byte[] data) => Rc4(Md5(Key, new[] { (byte)obj, (byte)(obj >> 8), (byte)(obj >> 16), (byte)0, (byte)0 }), data);
        }

        public static void Write(Document doc, Stream stream, PdfSaveOptions opts)
        {
            var lay = PageLayout.Run(doc);
            int first = Math.Max(0, opts?.PageIndex ?? 0) + 1;
            int last = Math.Min(lay.Pages, opts == null || opts.PageCount == int.MaxValue ? lay.Pages : first + opts.PageCount - 1);
            if (last < first) last = first = Math.Min(first, lay.Pages);
            var id = Md5(Encoding.UTF8.GetBytes(Guid.NewGuid().ToString()));
            var crypt = opts?.EncryptionDetails != null ? new Crypt(opts.EncryptionDetails, id) : null;
            string Str(int obj, string s) { var b = Ansi.GetBytes(s ?? ""); return Hex(crypt == null ? b : crypt.For(obj, b)); }

            var objs = new List<byte[]> { null, Ansi.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"), null,
                Ansi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"),
                Ansi.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>") };
            var bp = doc.BuiltInDocumentProperties;
            objs.Add(Ansi.GetBytes($"<< /Title {Str(5, bp.Title)} /Subject {Str(5, bp.Subject)} /Author {Str(5, bp.Author)} /Keywords {Str(5, bp.Keywords)} /Creator {Str(5, bp.NameOfApplication)} /Producer {Str(5, "Aspose.Words stand-in for PRIDALOR")} /CreationDate {Str(5, $"D:{bp.CreatedTime:yyyyMMddHHmmss}")} >>"));
            var kids = new List<int>();
            for (int pg = first; pg <= last; pg++)
            {
                var (w, h) = lay.Sizes[pg];
                var cs = new StringBuilder();
                foreach (var ln in lay.Lines.Where(l => l.Page == pg))
                    cs.Append($"BT /{(ln.Bold ? "F2" : "F1")} {N(ln.Size)} Tf {N(ln.X)} {N(h - ln.Y)} Td {Hex(Ansi.GetBytes(ln.Text))} Tj ET\n");
                var data = Ansi.GetBytes(cs.ToString());
                if (crypt != null) data = crypt.For(objs.Count, data);
                objs.Add(Ansi.GetBytes($"<< /Length {data.Length} >>\nstream\n").Concat(data).Concat(Ansi.GetBytes("\nendstream")).ToArray());
                objs.Add(Ansi.GetBytes($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {N(w)} {N(h)}] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {objs.Count - 1} 0 R >>"));
                kids.Add(objs.Count - 1);
            }
            objs[2] = Ansi.GetBytes($"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>");
            string enc = "";
            if (crypt != null)
            {
                objs.Add(Ansi.GetBytes($"<< /Filter /Standard /V 2 /R 3 /Length 128 /O {Hex(crypt.O)} /U {Hex(crypt.U)} /P {crypt.P} >>"));
                enc = $" /Encrypt {objs.Count - 1} 0 R";
            }

            var outp = new MemoryStream();
            void Put(byte[] b) => outp.Write(b, 0, b.Length);
            Put(Ansi.GetBytes("%PDF-1.4\n"));
            var offs = new List<long>();
            for (int i = 1; i < objs.Count; i++) { offs.Add(outp.Position); Put(Ansi.GetBytes($"{i} 0 obj\n")); Put(objs[i]); Put(Ansi.GetBytes("\nendobj\n")); }
            long xref = outp.Position;
            var sb = new StringBuilder($"xref\n0 {objs.Count}\n0000000000 65535 f \n");
            foreach (var o in offs) sb.Append($"{o:D10} 00000 n \n");
            sb.Append($"trailer\n<< /Size {objs.Count} /Root 1 0 R /Info 5 0 R{enc} /ID [{Hex(id)} {Hex(id)}] >>\nstartxref\n{xref}\n%%EOF\n");
            Put(Ansi.GetBytes(sb.ToString()));
            outp.Position = 0;
            outp.CopyTo(stream);
        }
    }

    static class XpsWriter
    {
        const string Ns = "http://schemas.microsoft.com/xps/2005/06";
        static readonly XNamespace X = Ns;
        static string D(double pt) => (pt * 96 / 72).ToString("0.##", CultureInfo.InvariantCulture);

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
                    Put($"Documents/1/Pages/{p}.fpage", new XElement(X + "FixedPage", new XAttribute("Width", D(w)), new XAttribute("Height", D(h)), new XAttribute(XNamespace.Xml + "lang", "und"),
                        lay.Lines.Where(l => l.Page == p && l.Text.Trim().Length > 0).Select(l => new XElement(X + "Path",
                            new XAttribute("Data", $"M {D(l.X)},{D(l.Y - l.Size)} L {D(l.X + l.Text.Length * l.Size / 2)},{D(l.Y - l.Size)} L {D(l.X + l.Text.Length * l.Size / 2)},{D(l.Y)} L {D(l.X)},{D(l.Y)} Z"),
                            new XAttribute("Stroke", "#FF000000"), new XAttribute("AutomationProperties.Name", l.Text)))).ToString());
                }
                Put("Documents/1/FixedDocument.fdoc", fdoc.Append("</FixedDocument>").ToString());
            }
            ms.Position = 0;
            ms.CopyTo(stream);
        }
    }
}
