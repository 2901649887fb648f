// Stand-in for Aspose.Words written for PRIDALOR: writes the node tree as .docx through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using W = DocumentFormat.OpenXml.Wordprocessing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using V = DocumentFormat.OpenXml.Vml;
using WV = DocumentFormat.OpenXml.Vml.Wordprocessing;

namespace Aspose.Words
{
    static class DocxWriter
    {
        static int Twips(double pt) => (int)Math.Round(pt * 20);
        static string Tw(double pt) => Twips(pt).ToString();
        static string Hex(Color c) => $"{c.R:X2}{c.G:X2}{c.B:X2}";

        public static void Write(Document doc, Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                using (var pkg = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
                {
                    var main = pkg.AddMainDocumentPart();
                    var w = new Writer { Main = main };
                    var body = new W.Body();
                    var secs = doc.Sections.ToArray();
                    for (int i = 0; i < secs.Length; i++)
                    {
                        var s = secs[i];
                        var blocks = s.Body == null ? new List<OpenXmlElement>() : w.Blocks(s.Body);
                        var sp = w.SectPr(s);
                        if (i < secs.Length - 1)
                        {
                            var last = blocks.LastOrDefault() as W.Paragraph;
                            if (last == null) blocks.Add(last = new W.Paragraph());
                            (last.ParagraphProperties ?? last.PrependChild(new W.ParagraphProperties())).Append(sp);
                        }
                        body.Append(blocks);
                        if (i == secs.Length - 1) body.Append(sp);
                    }
                    main.Document = new W.Document(body);
                    main.AddNewPart<StyleDefinitionsPart>().Styles = Styles(doc);

                    var bp = doc.BuiltInDocumentProperties;
                    var pp = pkg.PackageProperties;
                    pp.Title = bp.Title; pp.Subject = bp.Subject; pp.Creator = bp.Author; pp.Description = bp.Comments; pp.Keywords = bp.Keywords;
                    pp.Created = bp.CreatedTime; pp.Modified = DateTime.Now;
                    pkg.AddExtendedFilePropertiesPart().Properties = new DocumentFormat.OpenXml.ExtendedProperties.Properties(
                        new DocumentFormat.OpenXml.ExtendedProperties.Company(bp.Company ?? ""),
                        new DocumentFormat.OpenXml.ExtendedProperties.Application(bp.NameOfApplication ?? ""));
                }
                ms.Position = 0;
                ms.CopyTo(stream);
            }
        }

        static W.Styles Styles(Document doc)
        {
            var st = new W.Styles();
            var list = doc.Styles.ToList();
            if (!list.Any(s => s.Name == "Normal")) list.Insert(0, doc.Styles[StyleIdentifier.Normal]);
            foreach (var s in list)
            {
                // Every style is written as a paragraph style, unlike Aspose.Words, which keeps
                // each style's own type (character, table, list or paragraph) when saving.
                var x = new W.Style { Type = W.StyleValues.Paragraph, StyleId = s.StyleId };
                x.Append(new W.StyleName { Val = s.Name });
                var bs = s.BaseStyleName ?? (s.Name == "Normal" ? null : "Normal");
                if (bs != null && doc.Styles[bs] != null) x.Append(new W.BasedOn { Val = doc.Styles[bs].StyleId });
                var ppr = new W.StyleParagraphProperties();
                ParaProps(ppr, s.ParagraphFormat);
                if (ppr.HasChildren) x.Append(ppr);
                var rpr = new W.StyleRunProperties();
                RunProps(rpr, s.Font);
                if (s.Name == "Normal" && s.Font.d_name == null) rpr.Append(new W.RunFonts { Ascii = "Times New Roman", HighAnsi = "Times New Roman" });
                if (s.Name == "Normal" && s.Font.d_size == null) rpr.Append(new W.FontSize { Val = "24" });
                if (rpr.HasChildren) x.Append(rpr);
                st.Append(x);
            }
            return st;
        }

        internal static void RunProps(OpenXmlCompositeElement rpr, Font f)
        {
            if (f.d_name != null) rpr.Append(new W.RunFonts { Ascii = f.d_name, HighAnsi = f.d_name, ComplexScript = f.d_name });
            if (f.d_bold != null) rpr.Append(new W.Bold { Val = f.d_bold.Value });
            if (f.d_italic != null) rpr.Append(new W.Italic { Val = f.d_italic.Value });
            if (f.d_strike != null) rpr.Append(new W.Strike { Val = f.d_strike.Value });
            if (f.d_color != null && !f.d_color.Value.IsEmpty) rpr.Append(new W.Color { Val = Hex(f.d_color.Value) });
            if (f.d_size != null) rpr.Append(new W.FontSize { Val = ((int)Math.Round(f.d_size.Value * 2)).ToString() });
            // Any underline other than None or Thick is written as a single underline, whereas
            // Aspose.Words keeps double, dotted, wavy and the other underline kinds.
            if (f.d_underline != null) rpr.Append(new W.Underline { Val = f.d_underline == Underline.None ? W.UnderlineValues.None : f.d_underline == Underline.Thick ? W.UnderlineValues.Thick : W.UnderlineValues.Single });
            if (!f.Shading.BackgroundPatternColor.IsEmpty) rpr.Append(new W.Shading { Val = W.ShadingPatternValues.Clear, Fill = Hex(f.Shading.BackgroundPatternColor) });
            if (f.d_super == true) rpr.Append(new W.VerticalTextAlignment { Val = W.VerticalPositionValues.Superscript });
        }

        static W.BorderValues Line(LineStyle s)
        {
            switch (s)
            {
                case LineStyle.None: return W.BorderValues.Nil;
                case LineStyle.Dot: return W.BorderValues.Dotted;
                case LineStyle.ThinThickMediumGap: return W.BorderValues.ThinThickMediumGap;
                case LineStyle.ThickThinMediumGap: return W.BorderValues.ThickThinMediumGap;
                // Any other line style is written as a single line, whereas Aspose.Words keeps
                // double, dashed and the other border styles when saving.
                default: return W.BorderValues.Single;
            }
        }

        static T Bdr<T>(Border b) where T : W.BorderType, new()
        {
            var x = new T { Val = Line(b.LineStyle), Size = (UInt32Value)(uint)Math.Round(b.LineWidth * 8), Space = (UInt32Value)(uint)Math.Round(b.DistanceFromText) };
            if (!b.Color.IsEmpty) x.Color = Hex(b.Color);
            if (b.Shadow) x.Shadow = true;
            return x;
        }

        static bool Has(BorderCollection c, BorderType t) => c.d_b.TryGetValue(t, out var b) && (b.LineStyle != LineStyle.None || b.LineWidth > 0);

        static void ParaProps(OpenXmlCompositeElement ppr, ParagraphFormat pf, bool withStyle = false)
        {
            if (withStyle && pf.d_styleName != "Normal") ppr.Append(new W.ParagraphStyleId { Val = new string(pf.d_styleName.Where(char.IsLetterOrDigit).ToArray()) });
            if (pf.KeepWithNext) ppr.Append(new W.KeepNext());
            if (pf.KeepTogether) ppr.Append(new W.KeepLines());
            if (pf.PageBreakBefore) ppr.Append(new W.PageBreakBefore());
            if (!pf.WidowControl) ppr.Append(new W.WidowControl { Val = false });
            var bc = pf.Borders;
            if (BorderCollection.Sides.Any(t => Has(bc, t)))
            {
                var pb = new W.ParagraphBorders();
                if (Has(bc, BorderType.Top)) pb.Append(Bdr<W.TopBorder>(bc.Top));
                if (Has(bc, BorderType.Left)) pb.Append(Bdr<W.LeftBorder>(bc.Left));
                if (Has(bc, BorderType.Bottom)) pb.Append(Bdr<W.BottomBorder>(bc.Bottom));
                if (Has(bc, BorderType.Right)) pb.Append(Bdr<W.RightBorder>(bc.Right));
                ppr.Append(pb);
            }
            if (!pf.Shading.BackgroundPatternColor.IsEmpty) ppr.Append(new W.Shading { Val = W.ShadingPatternValues.Clear, Fill = Hex(pf.Shading.BackgroundPatternColor) });
            if (pf.TabStops.Count > 0)
                ppr.Append(new W.Tabs(pf.TabStops.Select(t => new W.TabStop
                {
                    Position = Twips(t.Position),
                    Val = t.Alignment == TabAlignment.Right ? W.TabStopValues.Right : t.Alignment == TabAlignment.Center ? W.TabStopValues.Center : t.Alignment == TabAlignment.Decimal ? W.TabStopValues.Decimal : W.TabStopValues.Left,
                    Leader = t.Leader == TabLeader.Dots ? W.TabStopLeaderCharValues.Dot : W.TabStopLeaderCharValues.None
                })));
            var sp = new W.SpacingBetweenLines { Before = Tw(pf.SpaceBefore), After = Tw(pf.SpaceAfter) };
            if (pf.LineSpacingRule == LineSpacingRule.Multiple) { sp.Line = Tw(pf.LineSpacing); sp.LineRule = W.LineSpacingRuleValues.Auto; }
            else { sp.Line = Tw(pf.LineSpacing); sp.LineRule = pf.LineSpacingRule == LineSpacingRule.Exactly ? W.LineSpacingRuleValues.Exact : W.LineSpacingRuleValues.AtLeast; }
            ppr.Append(sp);
            if (pf.LeftIndent != 0 || pf.RightIndent != 0 || pf.FirstLineIndent != 0)
            {
                var ind = new W.Indentation { Left = Tw(pf.LeftIndent), Right = Tw(pf.RightIndent) };
                if (pf.FirstLineIndent >= 0) ind.FirstLine = Tw(pf.FirstLineIndent); else ind.Hanging = Tw(-pf.FirstLineIndent);
                ppr.Append(ind);
            }
            if (pf.Alignment != ParagraphAlignment.Left)
                ppr.Append(new W.Justification { Val = pf.Alignment == ParagraphAlignment.Center ? W.JustificationValues.Center : pf.Alignment == ParagraphAlignment.Right ? W.JustificationValues.Right : W.JustificationValues.Both });
            if (pf.OutlineLevel != OutlineLevel.BodyText) ppr.Append(new W.OutlineLevel { Val = (int)pf.OutlineLevel });
        }

        class Writer
        {
            public MainDocumentPart Main;
            OpenXmlPart d_part;
            int d_bm, d_img;
            readonly Stack<bool> d_code = new Stack<bool>();

            public List<OpenXmlElement> Blocks(CompositeNode story, OpenXmlPart part = null)
            {
                d_part = part ?? Main;
                var res = new List<OpenXmlElement>();
                foreach (var n in story.d_children)
                {
                    if (n is Paragraph p) res.Add(Para(p));
                    else if (n is Table t) res.Add(Tab(t));
                }
                return res;
            }

            W.Paragraph Para(Paragraph p)
            {
                var x = new W.Paragraph();
                var ppr = new W.ParagraphProperties();
                ParaProps(ppr, p.ParagraphFormat, true);
                var mrp = new W.ParagraphMarkRunProperties();
                RunProps(mrp, p.ParagraphBreakFont);
                if (mrp.HasChildren) ppr.Append(mrp);
                x.Append(ppr);
                foreach (var n in p.d_children)
                {
                    switch (n)
                    {
                        case FieldStart fs: x.Append(Char(fs, W.FieldCharValues.Begin)); d_code.Push(true); break;
                        case FieldSeparator sep: x.Append(Char(sep, W.FieldCharValues.Separate)); if (d_code.Count > 0) { d_code.Pop(); d_code.Push(false); } break;
                        case FieldEnd fe: x.Append(Char(fe, W.FieldCharValues.End)); if (d_code.Count > 0) d_code.Pop(); break;
                        case Run r: x.Append(RunX(r)); break;
                        case BookmarkStart bs: x.Append(new W.BookmarkStart { Id = (++d_bm).ToString(), Name = bs.Name }); break;
                        case BookmarkEnd be: x.Append(new W.BookmarkEnd { Id = d_bm.ToString() }); break;
                        // Only shapes that hold image bytes or are plain-text WordArt are written;
                        // any other shape is dropped from the paragraph, unlike Aspose.Words,
                        // which saves every shape.
                        case Shape sh when sh.ImageData.ImageBytes != null: x.Append(Image(sh)); break;
                        case Shape sh when sh.ShapeType == ShapeType.TextPlainText: x.Append(TextShape(sh)); break;
                    }
                }
                return x;
            }

            W.Run Char(FieldChar c, W.FieldCharValues v)
            {
                var r = new W.Run();
                var rpr = new W.RunProperties(); RunProps(rpr, c.Font); if (rpr.HasChildren) r.Append(rpr);
                r.Append(new W.FieldChar { FieldCharType = v });
                return r;
            }

            W.Run RunX(Run run)
            {
                var r = new W.Run();
                var rpr = new W.RunProperties(); RunProps(rpr, run.Font); if (rpr.HasChildren) r.Append(rpr);
                bool code = d_code.Count > 0 && d_code.Peek();
                var buf = "";
                void Flush() { if (buf.Length > 0) r.Append(code ? (OpenXmlElement)new W.FieldCode(buf) { Space = SpaceProcessingModeValues.Preserve } : new W.Text(buf) { Space = SpaceProcessingModeValues.Preserve }); buf = ""; }
                foreach (char ch in run.Text)
                {
                    if (ch == '\t') { Flush(); r.Append(new W.TabChar()); }
                    else if (ch == '\v' || ch == '\n') { Flush(); r.Append(new W.Break()); }
                    else if (ch == '\f') { Flush(); r.Append(new W.Break { Type = W.BreakValues.Page }); }
                    else if (ch == '\r') { }
                    else buf += ch;
                }
                Flush();
                return r;
            }

            W.Run Image(Shape sh)
            {
                ImagePart ip;
                var t = sh.ImageData.ImageType;
                string ct = t == ImageType.Jpeg ? "image/jpeg" : t == ImageType.Gif ? "image/gif" : t == ImageType.Bmp ? "image/bmp" : "image/png";
                if (d_part is HeaderPart hp) ip = hp.AddImagePart(ct); else if (d_part is FooterPart fp) ip = fp.AddImagePart(ct); else ip = Main.AddImagePart(ct);
                using (var s = new MemoryStream(sh.ImageData.ImageBytes)) ip.FeedData(s);
                string rid = d_part.GetIdOfPart(ip);
                long cx = (long)(sh.Width * 12700), cy = (long)(sh.Height * 12700);
                uint id = (uint)++d_img;
                var pic = new PIC.Picture(
                    new PIC.NonVisualPictureProperties(new PIC.NonVisualDrawingProperties { Id = id, Name = "Image" + id }, new PIC.NonVisualPictureDrawingProperties()),
                    new PIC.BlipFill(new A.Blip { Embed = rid }, new A.Stretch(new A.FillRectangle())),
                    new PIC.ShapeProperties(new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }), new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));
                var inline = new DW.Inline(new DW.Extent { Cx = cx, Cy = cy }, new DW.DocProperties { Id = id, Name = "Image" + id },
                    new A.Graphic(new A.GraphicData(pic) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
                { DistanceFromTop = 0, DistanceFromBottom = 0, DistanceFromLeft = 0, DistanceFromRight = 0 };
                return new W.Run(new W.Drawing(inline));
            }

            static readonly string[] HRel = { "page", "text", "char" };
            static readonly string[] VRel = { "page", "text" };

            // WordArt text (e.g. a watermark) as a VML textpath shape, stretched to the shape's size (fitshape)
            W.Run TextShape(Shape sh)
            {
                string st = FormattableString.Invariant($"width:{sh.Width}pt;height:{sh.Height}pt;rotation:{(sh.Rotation % 360 + 360) % 360}");
                if (!sh.IsInline)
                    st = "position:absolute;" + st + ";z-index:-251657216"
                        + (sh.HorizontalAlignment == HorizontalAlignment.None ? "" : ";mso-position-horizontal:" + sh.HorizontalAlignment.ToString().ToLower()) + ";mso-position-horizontal-relative:" + HRel[(int)sh.RelativeHorizontalPosition]
                        + (sh.VerticalAlignment == VerticalAlignment.None ? "" : ";mso-position-vertical:" + sh.VerticalAlignment.ToString().ToLower()) + ";mso-position-vertical-relative:" + VRel[(int)sh.RelativeVerticalPosition];
                var type = new V.Shapetype(new V.Path { AllowTextPath = true }, new V.TextPath { On = true, FitShape = true })
                { Id = "_x0000_t136", CoordinateSize = "21600,21600", OptionalNumber = 136, Adjustment = "10800", EdgePath = "m0,0l21600,0m0,21600l21600,21600e" };
                var shp = new V.Shape(new V.TextPath { Style = $"font-family:\"{sh.TextPath.FontFamily}\";font-size:1pt", String = sh.TextPath.Text })
                { Id = "TextShape" + ++d_img, Type = "#_x0000_t136", Style = st, FillColor = "#" + Hex(sh.Fill.Color), StrokeColor = "#" + Hex(sh.StrokeColor) };
                if (!sh.IsInline) shp.Append(new WV.TextWrap { Type = WV.WrapValues.None });
                return new W.Run(new W.Picture(type, shp));
            }

            W.Table Tab(Table t)
            {
                var x = new W.Table();
                // The table width is always written as auto, whereas Aspose.Words writes the
                // table's preferred width.
                var tp = new W.TableProperties(new W.TableWidth { Width = "0", Type = W.TableWidthUnitValues.Auto });
                if (t.LeftIndent != 0) tp.Append(new W.TableIndentation { Width = Twips(t.LeftIndent), Type = W.TableWidthUnitValues.Dxa });
                var bc = t.d_borders;
                if (BorderCollection.Sides.Any(s => Has(bc, s)))
                {
                    var tb = new W.TableBorders();
                    if (Has(bc, BorderType.Top)) tb.Append(Bdr<W.TopBorder>(bc.Top));
                    if (Has(bc, BorderType.Left)) tb.Append(Bdr<W.LeftBorder>(bc.Left));
                    if (Has(bc, BorderType.Bottom)) tb.Append(Bdr<W.BottomBorder>(bc.Bottom));
                    if (Has(bc, BorderType.Right)) tb.Append(Bdr<W.RightBorder>(bc.Right));
                    tp.Append(tb);
                }
                if (!t.AllowAutoFit) tp.Append(new W.TableLayout { Type = W.TableLayoutValues.Fixed });
                tp.Append(new W.TableCellMarginDefault(new W.TableCellLeftMargin { Width = (short)Twips(t.LeftPadding), Type = W.TableWidthValues.Dxa },
                    new W.TableCellRightMargin { Width = (short)Twips(t.RightPadding), Type = W.TableWidthValues.Dxa }));
                x.Append(tp);
                var first = t.FirstRow;
                x.Append(new W.TableGrid(first == null ? new W.GridColumn[0] : first.Cells.Cast<Cell>().Select(c => new W.GridColumn { Width = Tw(c.CellFormat.Width) }).ToArray()));
                foreach (Row r in t.Rows)
                {
                    var tr = new W.TableRow();
                    var rp = new W.TableRowProperties();
                    if (!r.RowFormat.AllowBreakAcrossPages) rp.Append(new W.CantSplit());
                    if (r.RowFormat.HeadingFormat) rp.Append(new W.TableHeader());
                    if (r.RowFormat.Height > 0) rp.Append(new W.TableRowHeight { Val = (uint)Twips(r.RowFormat.Height), HeightType = r.RowFormat.HeightRule == HeightRule.Exactly ? W.HeightRuleValues.Exact : W.HeightRuleValues.AtLeast });
                    if (rp.HasChildren) tr.Append(rp);
                    foreach (Cell c in r.Cells)
                    {
                        var cf = c.CellFormat;
                        var tc = new W.TableCell();
                        var cp = new W.TableCellProperties(new W.TableCellWidth { Width = Tw(cf.Width), Type = W.TableWidthUnitValues.Dxa });
                        if (cf.HorizontalMerge != CellMerge.None) cp.Append(new W.HorizontalMerge { Val = cf.HorizontalMerge == CellMerge.First ? W.MergedCellValues.Restart : W.MergedCellValues.Continue });
                        if (BorderCollection.Sides.Any(s => Has(cf.Borders, s)))
                        {
                            var cb = new W.TableCellBorders();
                            if (Has(cf.Borders, BorderType.Top)) cb.Append(Bdr<W.TopBorder>(cf.Borders.Top));
                            if (Has(cf.Borders, BorderType.Left)) cb.Append(Bdr<W.LeftBorder>(cf.Borders.Left));
                            if (Has(cf.Borders, BorderType.Bottom)) cb.Append(Bdr<W.BottomBorder>(cf.Borders.Bottom));
                            if (Has(cf.Borders, BorderType.Right)) cb.Append(Bdr<W.RightBorder>(cf.Borders.Right));
                            cp.Append(cb);
                        }
                        if (!cf.Shading.BackgroundPatternColor.IsEmpty) cp.Append(new W.Shading { Val = W.ShadingPatternValues.Clear, Fill = Hex(cf.Shading.BackgroundPatternColor) });
                        cp.Append(new W.TableCellMargin(new W.TopMargin { Width = Tw(cf.TopPadding), Type = W.TableWidthUnitValues.Dxa }, new W.LeftMargin { Width = Tw(cf.LeftPadding), Type = W.TableWidthUnitValues.Dxa },
                            new W.BottomMargin { Width = "0", Type = W.TableWidthUnitValues.Dxa }, new W.RightMargin { Width = Tw(cf.RightPadding), Type = W.TableWidthUnitValues.Dxa }));
                        if (cf.Orientation == TextOrientation.Downward) cp.Append(new W.TextDirection { Val = W.TextDirectionValues.TopToBottomRightToLeft });
                        cp.Append(new W.TableCellVerticalAlignment { Val = cf.VerticalAlignment == CellVerticalAlignment.Center ? W.TableVerticalAlignmentValues.Center : cf.VerticalAlignment == CellVerticalAlignment.Bottom ? W.TableVerticalAlignmentValues.Bottom : W.TableVerticalAlignmentValues.Top });
                        tc.Append(cp);
                        var part = d_part;
                        var inner = Blocks(c, d_part);
                        d_part = part;
                        if (!(inner.LastOrDefault() is W.Paragraph)) inner.Add(new W.Paragraph());
                        tc.Append(inner);
                        tr.Append(tc);
                    }
                    x.Append(tr);
                }
                return x;
            }

            public W.SectionProperties SectPr(Section s)
            {
                var sp = new W.SectionProperties();
                foreach (HeaderFooter hf in s.HeadersFooters)
                {
                    var kind = hf.HeaderFooterType == HeaderFooterType.HeaderFirst || hf.HeaderFooterType == HeaderFooterType.FooterFirst ? W.HeaderFooterValues.First
                        : hf.HeaderFooterType == HeaderFooterType.HeaderEven || hf.HeaderFooterType == HeaderFooterType.FooterEven ? W.HeaderFooterValues.Even : W.HeaderFooterValues.Default;
                    if (hf.IsHeader)
                    {
                        var part = Main.AddNewPart<HeaderPart>();
                        var blocks = Blocks(hf, part); if (blocks.Count == 0) blocks.Add(new W.Paragraph());
                        part.Header = new W.Header(blocks);
                        sp.Append(new W.HeaderReference { Type = kind, Id = Main.GetIdOfPart(part) });
                    }
                    else
                    {
                        var part = Main.AddNewPart<FooterPart>();
                        var blocks = Blocks(hf, part); if (blocks.Count == 0) blocks.Add(new W.Paragraph());
                        part.Footer = new W.Footer(blocks);
                        sp.Append(new W.FooterReference { Type = kind, Id = Main.GetIdOfPart(part) });
                    }
                }
                d_part = Main;
                var ps = s.PageSetup;
                sp.Append(new W.PageSize { Width = (uint)Twips(ps.PageWidth), Height = (uint)Twips(ps.PageHeight), Orient = ps.Orientation == Orientation.Landscape ? W.PageOrientationValues.Landscape : W.PageOrientationValues.Portrait });
                sp.Append(new W.PageMargin
                {
                    Top = Twips(ps.TopMargin), Bottom = Twips(ps.BottomMargin), Left = (uint)Twips(ps.LeftMargin), Right = (uint)Twips(ps.RightMargin),
                    Header = (uint)Twips(ps.HeaderDistance), Footer = (uint)Twips(ps.FooterDistance), Gutter = 0
                });
                if (ps.RestartPageNumbering) sp.Append(new W.PageNumberType { Start = ps.PageStartingNumber });
                if (ps.DifferentFirstPageHeaderFooter) sp.Append(new W.TitlePage());
                return sp;
            }
        }
    }
}
