// Stand-in for Aspose.Words written for PRIDALOR: loads a .docx (sections, paragraphs, runs, tables, fields) through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    static class DocxReader
    {
        static double Pt(string twips) => double.TryParse(twips, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v / 20.0 : 0;

        public static void Load(Document doc, Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms); ms.Position = 0;
            using (var pkg = WordprocessingDocument.Open(ms, false))
            {
                var main = pkg.MainDocumentPart;
                var ids = new Dictionary<string, string>();
                foreach (var s in main.StyleDefinitionsPart?.Styles?.Elements<W.Style>() ?? Enumerable.Empty<W.Style>())
                {
                    string name = s.StyleName?.Val?.Value ?? s.StyleId?.Value;
                    if (name == null || s.StyleId == null) continue;
                    ids[s.StyleId.Value] = name;
                    // Only paragraph styles become Style objects here; character, table and list
                    // styles are used only for their names, whereas Aspose.Words loads all of
                    // them.
                    if (s.Type?.Value != W.StyleValues.Paragraph) continue;
                    var st = doc.Styles.GetOrAddUser(name, Sti(name));
                    if (s.StyleRunProperties != null) ReadFont(st.Font, s.StyleRunProperties);
                }
                foreach (var s in main.StyleDefinitionsPart?.Styles?.Elements<W.Style>() ?? Enumerable.Empty<W.Style>())
                    if (s.BasedOn?.Val?.Value is string b && ids.TryGetValue(b, out var bn) && s.StyleId != null && doc.Styles[ids[s.StyleId.Value]] is Style st2) st2.BaseStyleName = bn;

                var r = new Reader { Doc = doc, Ids = ids, Part = main };
                var sec = new Section(doc); var body = new Body(doc);
                foreach (var el in main.Document.Body.ChildElements)
                {
                    if (el is W.SectionProperties fsp) { r.Sect(sec, fsp); continue; }
                    r.Block(body, el);
                    var psp = (el as W.Paragraph)?.ParagraphProperties?.SectionProperties;
                    if (psp != null)
                    {
                        sec.AppendChild(body); r.Sect(sec, psp); doc.AppendChild(sec);
                        sec = new Section(doc); body = new Body(doc);
                    }
                }
                sec.AppendChild(body); doc.AppendChild(sec);
                sec.EnsureMinimum();

                var bp = doc.BuiltInDocumentProperties; var pp = pkg.PackageProperties;
                bp.Title = pp.Title ?? ""; bp.Subject = pp.Subject ?? ""; bp.Author = pp.Creator ?? ""; bp.Comments = pp.Description ?? ""; bp.Keywords = pp.Keywords ?? "";
                bp.CreatedTime = pp.Created ?? DateTime.Now;
                var xp = pkg.ExtendedFilePropertiesPart?.Properties;
                bp.Company = xp?.Company?.Text ?? ""; bp.NameOfApplication = xp?.Application?.Text ?? "";
            }
            foreach (var st in doc.Descendants().OfType<FieldStart>().ToList())
            {
                var f = new Field(st);
                var t = Field.TypeOf(f.GetFieldCode());
                st.FieldType = t;
                if (f.Separator != null) f.Separator.FieldType = t;
                if (f.End != null) f.End.FieldType = t;
            }
        }

        static StyleIdentifier Sti(string name)
        {
            var n = name.ToLowerInvariant().Replace(" ", "");
            if (n == "normal") return StyleIdentifier.Normal;
            if (n == "bodytext") return StyleIdentifier.BodyText;
            if (n == "tocheading") return StyleIdentifier.TocHeading;
            if (n.Length == 8 && n.StartsWith("heading") && char.IsDigit(n[7]) && n[7] != '0') return StyleIdentifier.Heading1 + (n[7] - '1');
            if (n.Length == 4 && n.StartsWith("toc") && char.IsDigit(n[3]) && n[3] != '0') return StyleIdentifier.Toc1 + (n[3] - '1');
            return StyleIdentifier.User;
        }

        static void ReadFont(Font f, OpenXmlElement rpr)
        {
            foreach (var e in rpr.ChildElements)
            {
                switch (e)
                {
                    case W.RunFonts rf when rf.Ascii != null: f.Name = rf.Ascii.Value; break;
                    case W.Bold b: f.Bold = b.Val?.Value ?? true; break;
                    case W.Italic i: f.Italic = i.Val?.Value ?? true; break;
                    case W.Strike s: f.StrikeThrough = s.Val?.Value ?? true; break;
                    case W.FontSize sz when double.TryParse(sz.Val?.Value, out var hp): f.Size = hp / 2; break;
                    case W.Color c when c.Val?.Value is string hex && hex.Length == 6 && hex != "auto":
                        f.Color = Color.FromArgb(Convert.ToInt32(hex.Substring(0, 2), 16), Convert.ToInt32(hex.Substring(2, 2), 16), Convert.ToInt32(hex.Substring(4, 2), 16)); break;
                    // Every underline kind other than none becomes Single here, whereas
                    // Aspose.Words keeps double, dotted and the other kinds.
                    case W.Underline u: f.Underline = u.Val == null || u.Val.Value == W.UnderlineValues.None ? Underline.None : Underline.Single; break;
                    case W.VerticalTextAlignment va: f.Superscript = va.Val?.Value == W.VerticalPositionValues.Superscript; break;
                }
            }
        }

        class Reader
        {
            public Document Doc; public Dictionary<string, string> Ids; public OpenXmlPart Part;

            public void Block(CompositeNode parent, OpenXmlElement el)
            {
                if (el is W.Paragraph p) parent.AppendChild(Para(p));
                else if (el is W.Table t) parent.AppendChild(Tab(t));
                else if (el is W.SdtBlock sdt) foreach (var c in sdt.SdtContentBlock?.ChildElements ?? Enumerable.Empty<OpenXmlElement>()) Block(parent, c);
            }

            Paragraph Para(W.Paragraph x)
            {
                var p = new Paragraph(Doc);
                var pf = p.ParagraphFormat;
                var ppr = x.ParagraphProperties;
                if (ppr != null)
                {
                    if (ppr.ParagraphStyleId?.Val?.Value is string sid && Ids.TryGetValue(sid, out var sn)) pf.d_styleName = sn;
                    var jc = ppr.Justification?.Val?.Value;
                    if (jc != null) pf.Alignment = jc == W.JustificationValues.Center ? ParagraphAlignment.Center : jc == W.JustificationValues.Right ? ParagraphAlignment.Right : jc == W.JustificationValues.Both ? ParagraphAlignment.Justify : ParagraphAlignment.Left;
                    var sp = ppr.SpacingBetweenLines;
                    if (sp != null)
                    {
                        pf.SpaceBefore = Pt(sp.Before?.Value); pf.SpaceAfter = Pt(sp.After?.Value);
                        if (sp.Line != null)
                        {
                            var rule = sp.LineRule?.Value;
                            pf.LineSpacingRule = rule == W.LineSpacingRuleValues.Exact ? LineSpacingRule.Exactly : rule == W.LineSpacingRuleValues.AtLeast ? LineSpacingRule.AtLeast : LineSpacingRule.Multiple;
                            pf.LineSpacing = Pt(sp.Line.Value);
                        }
                    }
                    if (ppr.Indentation != null) { pf.LeftIndent = Pt(ppr.Indentation.Left?.Value); pf.RightIndent = Pt(ppr.Indentation.Right?.Value); pf.FirstLineIndent = ppr.Indentation.Hanging != null ? -Pt(ppr.Indentation.Hanging.Value) : Pt(ppr.Indentation.FirstLine?.Value); }
                    pf.KeepWithNext = ppr.KeepNext != null; pf.KeepTogether = ppr.KeepLines != null; pf.PageBreakBefore = ppr.PageBreakBefore != null;
                    if (ppr.OutlineLevel?.Val != null && ppr.OutlineLevel.Val.Value < 9) pf.OutlineLevel = (OutlineLevel)ppr.OutlineLevel.Val.Value;
                    foreach (var t in ppr.Tabs?.Elements<W.TabStop>() ?? Enumerable.Empty<W.TabStop>())
                    {
                        var v = t.Val?.Value;
                        pf.TabStops.Add((t.Position?.Value ?? 0) / 20.0, v == W.TabStopValues.Right ? TabAlignment.Right : v == W.TabStopValues.Center ? TabAlignment.Center : v == W.TabStopValues.Decimal ? TabAlignment.Decimal : TabAlignment.Left,
                            t.Leader?.Value == W.TabStopLeaderCharValues.Dot ? TabLeader.Dots : TabLeader.None);
                    }
                    if (ppr.ParagraphMarkRunProperties != null) ReadFont(p.ParagraphBreakFont, ppr.ParagraphMarkRunProperties);
                }
                Inlines(p, x.ChildElements);
                return p;
            }

            void Inlines(Paragraph p, IEnumerable<OpenXmlElement> els)
            {
                foreach (var e in els)
                {
                    switch (e)
                    {
                        case W.Run r: RunX(p, r); break;
                        case W.SimpleField sf:
                            var code = sf.Instruction?.Value ?? ""; var ft = Field.TypeOf(code);
                            p.AppendChild(new FieldStart(Doc, ft)); p.AppendChild(new Run(Doc, code)); p.AppendChild(new FieldSeparator(Doc, ft));
                            Inlines(p, sf.ChildElements);
                            p.AppendChild(new FieldEnd(Doc, ft));
                            break;
                        // Only bookmark starts are read; bookmark ends are not, so bookmarks
                        // loaded here have no end, unlike in Aspose.Words.
                        case W.BookmarkStart bs when bs.Name?.Value != "_GoBack": p.AppendChild(new BookmarkStart(Doc, bs.Name?.Value)); break;
                        // Hyperlinks, inserted revisions and inline content controls are flattened
                        // to their runs, and elements not listed, such as deleted runs, are
                        // dropped; Aspose.Words keeps hyperlinks as fields and loads revisions.
                        case W.Hyperlink _: case W.InsertedRun _: case W.SdtRun _: case W.SdtContentRun _: case W.CustomXmlRun _:
                            Inlines(p, e.ChildElements); break;
                    }
                }
            }

            void RunX(Paragraph p, W.Run x)
            {
                Font f = new Font();
                if (x.RunProperties != null) ReadFont(f, x.RunProperties);
                string buf = "";
                void Flush() { if (buf.Length > 0) { var r = new Run(Doc, buf); f.CopyExplicitTo(r.Font); p.AppendChild(r); buf = ""; } }
                void Add(FieldChar c) { Flush(); f.CopyExplicitTo(c.Font); p.AppendChild(c); }
                // Run content other than text, field code, tabs, breaks and field characters is
                // skipped, so drawings and symbols from the file do not appear, whereas
                // Aspose.Words loads them.
                foreach (var e in x.ChildElements)
                {
                    switch (e)
                    {
                        case W.Text t: buf += t.Text; break;
                        case W.FieldCode fc: buf += fc.Text; break;
                        case W.TabChar _: buf += "\t"; break;
                        case W.CarriageReturn _: buf += "\v"; break;
                        case W.Break b: buf += b.Type?.Value == W.BreakValues.Page ? "\f" : "\v"; break;
                        case W.FieldChar fc2:
                            var v = fc2.FieldCharType?.Value;
                            if (v == W.FieldCharValues.Begin) Add(new FieldStart(Doc, FieldType.FieldNone));
                            else if (v == W.FieldCharValues.Separate) Add(new FieldSeparator(Doc, FieldType.FieldNone));
                            else if (v == W.FieldCharValues.End) Add(new FieldEnd(Doc, FieldType.FieldNone));
                            break;
                    }
                }
                Flush();
            }

            Table Tab(W.Table x)
            {
                var t = new Table(Doc);
                var ind = x.GetFirstChild<W.TableProperties>()?.TableIndentation;
                if (ind?.Width != null) t.LeftIndent = ind.Width.Value / 20.0;
                foreach (var tr in x.Elements<W.TableRow>())
                {
                    var row = new Row(Doc);
                    t.AppendChild(row);
                    var trh = tr.TableRowProperties?.GetFirstChild<W.TableRowHeight>();
                    if (trh?.Val != null) { row.RowFormat.Height = trh.Val.Value / 20.0; row.RowFormat.HeightRule = trh.HeightType?.Value == W.HeightRuleValues.Exact ? HeightRule.Exactly : HeightRule.AtLeast; }
                    row.RowFormat.HeadingFormat = tr.TableRowProperties?.GetFirstChild<W.TableHeader>() != null;
                    foreach (var tc in tr.Elements<W.TableCell>())
                    {
                        var cell = new Cell(Doc);
                        row.AppendChild(cell);
                        var w = tc.TableCellProperties?.TableCellWidth;
                        if (w?.Width != null && (w.Type == null || w.Type.Value == W.TableWidthUnitValues.Dxa)) cell.CellFormat.Width = Pt(w.Width.Value);
                        var hm = tc.TableCellProperties?.HorizontalMerge;
                        // Vertical cell merges are not read, whereas Aspose.Words sets
                        // CellFormat.VerticalMerge from them.
                        if (hm != null) cell.CellFormat.HorizontalMerge = hm.Val?.Value == W.MergedCellValues.Restart ? CellMerge.First : CellMerge.Previous;
                        foreach (var c in tc.ChildElements) Block(cell, c);
                        cell.EnsureMinimum();
                    }
                }
                return t;
            }

            public void Sect(Section s, W.SectionProperties sp)
            {
                var ps = s.PageSetup;
                var sz = sp.GetFirstChild<W.PageSize>();
                if (sz != null)
                {
                    if (sz.Orient?.Value == W.PageOrientationValues.Landscape) ps.Orientation = Orientation.Landscape;
                    if (sz.Width != null) ps.PageWidth = sz.Width.Value / 20.0;
                    if (sz.Height != null) ps.PageHeight = sz.Height.Value / 20.0;
                }
                var m = sp.GetFirstChild<W.PageMargin>();
                if (m != null)
                {
                    if (m.Top != null) ps.TopMargin = m.Top.Value / 20.0;
                    if (m.Bottom != null) ps.BottomMargin = m.Bottom.Value / 20.0;
                    if (m.Left != null) ps.LeftMargin = m.Left.Value / 20.0;
                    if (m.Right != null) ps.RightMargin = m.Right.Value / 20.0;
                    if (m.Header != null) ps.HeaderDistance = m.Header.Value / 20.0;
                    if (m.Footer != null) ps.FooterDistance = m.Footer.Value / 20.0;
                }
                ps.DifferentFirstPageHeaderFooter = sp.GetFirstChild<W.TitlePage>() != null;
                var pn = sp.GetFirstChild<W.PageNumberType>();
                if (pn?.Start != null) { ps.RestartPageNumbering = true; ps.PageStartingNumber = pn.Start.Value; }
                foreach (var hr in sp.Elements<W.HeaderReference>()) HF(s, hr.Id?.Value, hr.Type?.Value, true);
                foreach (var fr in sp.Elements<W.FooterReference>()) HF(s, fr.Id?.Value, fr.Type?.Value, false);
            }

            void HF(Section s, string id, W.HeaderFooterValues? kind, bool header)
            {
                if (id == null || !(Part.GetPartById(id) is OpenXmlPart part)) return;
                var k = kind ?? W.HeaderFooterValues.Default;
                var type = header ? (k == W.HeaderFooterValues.First ? HeaderFooterType.HeaderFirst : k == W.HeaderFooterValues.Even ? HeaderFooterType.HeaderEven : HeaderFooterType.HeaderPrimary)
                                  : (k == W.HeaderFooterValues.First ? HeaderFooterType.FooterFirst : k == W.HeaderFooterValues.Even ? HeaderFooterType.FooterEven : HeaderFooterType.FooterPrimary);
                var hf = new HeaderFooter(Doc, type);
                OpenXmlElement root = header ? (OpenXmlElement)((HeaderPart)part).Header : ((FooterPart)part).Footer;
                foreach (var c in root.ChildElements) Block(hf, c);
                s.AppendChild(hf);
            }
        }
    }
}
