// Stand-in for Aspose.Words written for PRIDALOR: a plain stand-in for Aspose's page layout (renderer).
// Lines are estimated from text length and font size (0.5 em per character), pages from page height,
// explicit page breaks, PageBreakBefore and section starts. It feeds PageCount, PAGE/NUMPAGES, TOC pages and PDF/XPS output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Words.Fields;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    class Line { public int Page; public double X, Y, Size; public string Text; public bool Bold; }

    class LayoutResult
    {
        public int Pages;
        public Dictionary<Node, int> PageOf = new Dictionary<Node, int>();
        public List<int> Display = new List<int> { 0 };
        public List<(double w, double h)> Sizes = new List<(double, double)> { (0, 0) };
        public List<Line> Lines = new List<Line>();
        public int DisplayOf(Node n) => PageOf.TryGetValue(n, out var p) ? Display[p] : 1;
    }

    static class PageLayout
    {
        class Spec { public string Text; public double Pre, H, Post, Size, XOff; public bool Bold, BreakBefore; public List<Node> Marks = new List<Node>(); }

        public static LayoutResult Run(Document doc)
        {
            var r = new LayoutResult();
            int page = 0, disp = 0; double y = 0, top = 0, bottom = 0;
            foreach (Section s in doc.Sections)
            {
                var ps = s.PageSetup;
                disp = ps.RestartPageNumbering || page == 0 ? ps.PageStartingNumber - 1 : disp;
                void NewPage() { page++; disp++; r.Display.Add(disp); r.Sizes.Add((ps.PageWidth, ps.PageHeight)); y = top; }
                top = ps.TopMargin; bottom = ps.PageHeight - ps.BottomMargin;
                NewPage();
                r.PageOf[s] = page;
                double x0 = ps.LeftMargin, w = Math.Max(36, ps.PageWidth - ps.LeftMargin - ps.RightMargin);
                if (s.Body == null) continue;
                foreach (var block in s.Body.d_children)
                {
                    if (block is Paragraph p)
                        foreach (var sp in Para(p, w)) Place(sp, x0);
                    else if (block is Table t)
                        foreach (Row row in t.Rows)
                        {
                            double x = x0 + t.LeftIndent, rowH = 0;
                            var cells = new List<(List<Spec> specs, double x)>();
                            foreach (Cell c in row.Cells)
                            {
                                var specs = Block(c, c.CellFormat.Width - c.CellFormat.LeftPadding - c.CellFormat.RightPadding);
                                cells.Add((specs, x + c.CellFormat.LeftPadding));
                                rowH = Math.Max(rowH, specs.Sum(q => q.Pre + q.H + q.Post));
                                x += c.CellFormat.Width;
                            }
                            if (row.RowFormat.HeightRule == HeightRule.Exactly) rowH = row.RowFormat.Height;
                            else rowH = Math.Max(rowH, row.RowFormat.Height);
                            // A row that does not fit moves whole to the next page and is never
                            // split, although Aspose by default lets table rows break across
                            // pages; a row taller than the page area simply overflows its page.
                            if (y + rowH > bottom && y > top) NewPage();
                            foreach (var (specs, cx) in cells)
                            {
                                double cy = y;
                                foreach (var sp in specs)
                                {
                                    cy += sp.Pre;
                                    if (sp.Text.Length > 0) r.Lines.Add(new Line { Page = page, X = cx + sp.XOff, Y = cy + sp.H * 0.8, Size = sp.Size, Text = sp.Text, Bold = sp.Bold });
                                    cy += sp.H + sp.Post;
                                    foreach (var m in sp.Marks) r.PageOf[m] = page;
                                }
                            }
                            y += rowH;
                        }
                }

                void Place(Spec sp, double x)
                {
                    if (sp.BreakBefore && y > top) NewPage();
                    // Only explicit breaks and overflow start a page here; KeepWithNext,
                    // KeepTogether and widow/orphan control, which Aspose's layout applies, play
                    // no part.
                    if (y + sp.Pre + sp.H > bottom && y > top) NewPage();
                    y += sp.Pre;
                    if (sp.Text.Length > 0) r.Lines.Add(new Line { Page = page, X = x + sp.XOff, Y = y + sp.H * 0.8, Size = sp.Size, Text = sp.Text, Bold = sp.Bold });
                    y += sp.H + sp.Post;
                    foreach (var m in sp.Marks) r.PageOf[m] = page;
                }
            }
            r.Pages = Math.Max(1, page);
            return r;
        }

        static List<Spec> Block(CompositeNode c, double w)
        {
            var res = new List<Spec>();
            foreach (var n in c.d_children)
            {
                if (n is Paragraph p) res.AddRange(Para(p, w));
                else if (n is Table t) foreach (var cc in t.Descendants().OfType<Cell>()) res.AddRange(Block(cc, Math.Max(20, cc.CellFormat.Width)));
            }
            foreach (var sp in res) sp.BreakBefore = false;
            return res;
        }

        static List<Spec> Para(Paragraph p, double w)
        {
            var pf = p.ParagraphFormat;
            var sb = new StringBuilder();
            var marks = new List<(int idx, Node n)> { (0, p) };
            var code = new Stack<bool>();
            double size = 0; bool? bold = null;
            foreach (var n in p.d_children)
            {
                if (n is FieldStart) { marks.Add((sb.Length, n)); code.Push(true); }
                else if (n is FieldSeparator) { if (code.Count > 0) { code.Pop(); code.Push(false); } }
                else if (n is FieldEnd) { if (code.Count > 0) code.Pop(); }
                else if (n is Run r && !(code.Count > 0 && code.Peek()))
                {
                    sb.Append(r.Text); size = Math.Max(size, r.Font.Size);
                    if (bold == null && r.Text.Trim().Length > 0) bold = r.Font.Bold;
                }
            }
            if (size <= 0) size = p.ParagraphBreakFont.Size;
            double lh = size * 1.2;
            if (pf.LineSpacingRule == LineSpacingRule.Exactly) lh = pf.LineSpacing;
            else if (pf.LineSpacingRule == LineSpacingRule.AtLeast) lh = Math.Max(lh, pf.LineSpacing);
            else lh = lh * pf.LineSpacing / 12.0;
            double xoff = pf.LeftIndent;
            int maxChars = Math.Max(1, (int)((w - pf.LeftIndent - pf.RightIndent) / (size * 0.5)));

            var specs = new List<Spec>();
            string text = sb.ToString().Replace("\t", "    ");
            int start = 0; bool brk = pf.PageBreakBefore;
            for (int i = 0; i <= text.Length; i++)
            {
                char ch = i < text.Length ? text[i] : '\0';
                if (i < text.Length && ch != '\f' && ch != '\v' && ch != '\n') continue;
                foreach (var ln in Wrap(text.Substring(start, i - start), maxChars))
                {
                    specs.Add(new Spec { Text = ln.t, H = lh, Size = size, Bold = bold ?? p.ParagraphBreakFont.Bold, XOff = xoff, BreakBefore = brk });
                    specs[specs.Count - 1].Marks.AddRange(marks.Where(m => m.idx >= start + ln.s && (m.idx < start + ln.e || (ln.last && m.idx <= i))).Select(m => m.n));
                    brk = false;
                }
                if (ch == '\f') brk = true;
                start = i + 1;
            }
            if (brk) specs.Add(new Spec { Text = "", H = 0, BreakBefore = true });
            specs[0].Pre = pf.SpaceBefore;
            specs[specs.Count - 1].Post += pf.SpaceAfter;
            return specs;
        }

        static IEnumerable<(string t, int s, int e, bool last)> Wrap(string s, int max)
        {
            int pos = 0;
            while (true)
            {
                if (s.Length - pos <= max) { yield return (s.Substring(pos), pos, s.Length, true); yield break; }
                int cut = s.LastIndexOf(' ', pos + max, max);
                if (cut <= pos) cut = pos + max;
                yield return (s.Substring(pos, cut - pos), pos, cut, false);
                pos = cut < s.Length && s[cut] == ' ' ? cut + 1 : cut;
            }
        }

        public static void UpdatePageFields(Document doc, LayoutResult lay)
        {
            foreach (var st in doc.Descendants().OfType<FieldStart>().ToList())
            {
                if (st.FieldType == FieldType.FieldNumPages) new Field(st).Result = lay.Pages.ToString();
                else if (st.FieldType == FieldType.FieldPage)
                {
                    var sec = st.Ancestors().OfType<Section>().FirstOrDefault();
                    Node at = st.Ancestors().OfType<HeaderFooter>().Any() ? (Node)sec : st;
                    new Field(st).Result = (at != null ? lay.DisplayOf(at) : 1).ToString();
                }
            }
        }

        public static void UpdateField(Document doc, Field f)
        {
            switch (f.Type)
            {
                case FieldType.FieldMergeField: f.Result = "\u00ab" + Field.Argument(f.GetFieldCode()) + "\u00bb"; break;
                // Any \@ date format switch in the field code is ignored and the current culture's
                // short date is used, whereas Aspose formats the result by that switch.
                case FieldType.FieldDate: f.Result = DateTime.Now.ToShortDateString(); break;
                case FieldType.FieldPage:
                case FieldType.FieldNumPages: f.Result = "1"; UpdatePageFields(doc, Run(doc)); break;
            }
        }
    }

    static class Toc
    {
        public static void Update(Document doc, Field f)
        {
            if (f.Separator == null || f.End == null) return;
            string code = f.GetFieldCode();
            var mo = Regex.Match(code, @"\\o\s*\\?[""']?(\d)-(\d)");
            int lo = mo.Success ? int.Parse(mo.Groups[1].Value) : 1, hi = mo.Success ? int.Parse(mo.Groups[2].Value) : 9;
            // Heading styles count only when \o carries a digit range; a bare \o, which Word reads
            // as heading levels 1 to 9, adds no heading entries here.
            bool useTc = code.Contains("\\f"), useOutline = code.Contains("\\u"), useHeadings = mo.Success;
            var inside = new HashSet<Node>(f.Between(f.Separator, f.End));

            var p0 = (Paragraph)f.Separator.ParentNode; var pe = (Paragraph)f.End.ParentNode;
            foreach (var n in inside.ToList())
            {
                if (n.ParentNode == p0.ParentNode && n != pe) n.Remove();
                else if (n.ParentNode == p0 || n.ParentNode == pe) n.Remove();
            }
            if (pe != p0) { foreach (var n in pe.d_children.ToList()) p0.AppendChild(n); pe.Remove(); }

            var lay = PageLayout.Run(doc);
            var entries = new List<(string text, int level, int page)>();
            foreach (var n in doc.Descendants())
            {
                if (n.Ancestors().Any(a => a is HeaderFooter)) continue;
                if (n is Paragraph p && n != p0)
                {
                    var sti = p.ParagraphFormat.StyleIdentifier;
                    int lvl = 0;
                    if (useHeadings && sti >= StyleIdentifier.Heading1 && sti <= StyleIdentifier.Heading9) lvl = sti - StyleIdentifier.Heading1 + 1;
                    else if (useOutline && p.ParagraphFormat.OutlineLevel != OutlineLevel.BodyText) lvl = (int)p.ParagraphFormat.OutlineLevel + 1;
                    string t = p.PlainText().Trim();
                    if (lvl >= lo && lvl <= hi && t.Length > 0) entries.Add((t, lvl, lay.DisplayOf(p)));
                }
                else if (useTc && n is FieldStart fs && fs.FieldType == FieldType.FieldTOCEntry)
                {
                    string c = new Field(fs).GetFieldCode();
                    var ml = Regex.Match(c, @"\\l\s*(\d)");
                    entries.Add((Field.Argument(c), ml.Success ? int.Parse(ml.Groups[1].Value) : 1, lay.DisplayOf(fs)));
                }
            }

            var tail = p0.d_children.Skip(p0.IndexOf(f.End)).ToList();
            if (entries.Count == 0) { p0.InsertBefore(new Run(doc, "No table of contents entries found."), f.End); return; }
            var sec = p0.Ancestors().OfType<Section>().FirstOrDefault();
            double tab = sec == null ? 450 : sec.PageSetup.PageWidth - sec.PageSetup.LeftMargin - sec.PageSetup.RightMargin;
            Paragraph cur = p0;
            for (int i = 0; i < entries.Count; i++)
            {
                var e = entries[i];
                // Each entry is built from plain runs with a dotted right tab and no fields or
                // bookmarks, while Aspose's TOC update gives each entry a PAGEREF to a _Toc
                // bookmark and, under \h, a hyperlink.
                if (i > 0) { var np = new Paragraph(doc); cur.ParentNode.InsertAfter(np, cur); cur = np; }
                var sti = StyleIdentifier.Toc1 + Math.Min(8, e.level - 1);
                cur.ParagraphFormat.StyleIdentifier = sti;
                cur.ParagraphFormat.LeftIndent = doc.Styles[sti].ParagraphFormat.LeftIndent;
                cur.ParagraphFormat.TabStops.Add(tab, TabAlignment.Right, TabLeader.Dots);
                foreach (var s in new[] { e.text, "\t", e.page.ToString() })
                {
                    var r = new Run(doc, s);
                    if (i == 0) p0.InsertBefore(r, f.End); else cur.AppendChild(r);
                }
            }
            foreach (var n in tail) cur.AppendChild(n);
        }
    }
}
