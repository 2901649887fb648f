// Stand-in for Aspose.Words written for PRIDALOR: formatting objects, styles, page setup, units and enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Aspose.Words
{
    /// <summary>
    /// These enums hold only some of Aspose's members. Its BreakType also has column and section
    /// breaks, and its LineStyle and Underline offer further styles such as double lines.
    /// </summary>
    public enum BorderType { None, Bottom, Left, Right, Top, Horizontal, Vertical, DiagonalDown, DiagonalUp }
    public enum BreakType { ParagraphBreak, PageBreak, LineBreak }
    public enum LineStyle { None, Single, Dot, ThinThickMediumGap, ThickThinMediumGap }
    public enum LineSpacingRule { AtLeast, Exactly, Multiple }
    public enum ParagraphAlignment { Left, Center, Right, Justify }
    public enum OutlineLevel { Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, BodyText }
    public enum Underline { None, Single, Thick }
    public enum TabAlignment { Left, Center, Right, Decimal }
    public enum TabLeader { None, Dots }
    public enum Orientation { Portrait = 1, Landscape = 2 }
    public enum PaperSize { A3, A4, A5, Legal, Letter, Custom }
    public enum HeightRule { AtLeast, Exactly, Auto }
    public enum TextOrientation { Horizontal, Downward }
    public enum ImportFormatMode { UseDestinationStyles, KeepSourceFormatting }
    public enum StyleType { Paragraph = 1 }
    /// <summary>
    /// Aspose's SectionStart names continuous, new-column, new-page, even-page and odd-page starts.
    /// This enum is empty, so only the default zero value exists.
    /// </summary>
    public enum SectionStart { }   // only aliased by the project
    public enum StyleIdentifier
    {
        Normal = 0, Heading1 = 1, Heading2, Heading3, Heading4, Heading5, Heading6, Heading7, Heading8, Heading9,
        Toc1 = 19, Toc2, Toc3, Toc4, Toc5, Toc6, Toc7, Toc8, Toc9, BodyText = 66, TocHeading = 261, User = 4094
    }

    public static class ConvertUtil
    {
        public static double MillimeterToPoint(double millimeters) => millimeters * 72.0 / 25.4;
    }

    public static class ControlChar
    {
        public const string LineBreak = "\v";
        public const string Tab = "\t";
        public const string PageBreak = "\f";
        public const string ParagraphBreak = "\r";
        public const string SectionBreak = "\f";
        public const string Cell = "\a";
    }

    public class Font
    {
        internal Func<Font> d_base;
        internal string d_name; internal double? d_size; internal bool? d_bold, d_italic, d_super, d_strike; internal Color? d_color; internal Underline? d_underline;
        Font B => d_base?.Invoke();

        public string Name { get => d_name ?? B?.Name ?? "Times New Roman"; set => d_name = value; }
        public double Size { get => d_size ?? B?.Size ?? 12.0; set => d_size = value; }
        public bool Bold { get => d_bold ?? B?.Bold ?? false; set => d_bold = value; }
        public bool Italic { get => d_italic ?? B?.Italic ?? false; set => d_italic = value; }
        public bool Superscript { get => d_super ?? B?.Superscript ?? false; set => d_super = value; }
        public bool StrikeThrough { get => d_strike ?? B?.StrikeThrough ?? false; set => d_strike = value; }
        public Color Color { get => d_color ?? B?.Color ?? Color.Empty; set => d_color = value; }
        public Underline Underline { get => d_underline ?? B?.Underline ?? Underline.None; set => d_underline = value; }
        public Shading Shading { get; private set; } = new Shading();

        internal Font Copy() { var f = (Font)MemberwiseClone(); f.Shading = Shading.Copy(); return f; }
        internal void CopyExplicitTo(Font t)
        {
            t.d_name = d_name ?? t.d_name; t.d_size = d_size ?? t.d_size; t.d_bold = d_bold ?? t.d_bold; t.d_italic = d_italic ?? t.d_italic;
            t.d_super = d_super ?? t.d_super; t.d_strike = d_strike ?? t.d_strike; t.d_color = d_color ?? t.d_color; t.d_underline = d_underline ?? t.d_underline;
            t.Shading = Shading.Copy();
        }
    }

    public class Shading
    {
        public Color BackgroundPatternColor { get; set; } = Color.Empty;
        public Color ForegroundPatternColor { get; set; } = Color.Empty;
        internal Shading Copy() => (Shading)MemberwiseClone();
    }

    public class Border
    {
        public LineStyle LineStyle { get; set; }
        public double LineWidth { get; set; }
        public Color Color { get; set; } = Color.Empty;
        public double DistanceFromText { get; set; }
        public bool Shadow { get; set; }
        public void ClearFormatting() { LineStyle = LineStyle.None; LineWidth = 0; Color = Color.Empty; DistanceFromText = 0; Shadow = false; }
        internal Border Copy() => (Border)MemberwiseClone();
    }

    public sealed class BorderCollection
    {
        internal Dictionary<BorderType, Border> d_b = new Dictionary<BorderType, Border>();
        internal static readonly BorderType[] Sides = { BorderType.Left, BorderType.Top, BorderType.Right, BorderType.Bottom };

        public Border this[BorderType borderType] { get { if (!d_b.TryGetValue(borderType, out var b)) d_b[borderType] = b = new Border(); return b; } }
        public Border Left => this[BorderType.Left];
        public Border Right => this[BorderType.Right];
        public Border Top => this[BorderType.Top];
        public Border Bottom => this[BorderType.Bottom];
        public LineStyle LineStyle { get => Left.LineStyle; set { foreach (var s in Sides) this[s].LineStyle = value; } }
        public double LineWidth { get => Left.LineWidth; set { foreach (var s in Sides) this[s].LineWidth = value; } }
        public Color Color { get => Left.Color; set { foreach (var s in Sides) this[s].Color = value; } }
        public void ClearFormatting() { foreach (var b in d_b.Values) b.ClearFormatting(); }

        internal BorderCollection Copy() => new BorderCollection { d_b = d_b.ToDictionary(k => k.Key, k => k.Value.Copy()) };
    }

    public class TabStop
    {
        public TabStop(double position, TabAlignment alignment, TabLeader leader) { Position = position; Alignment = alignment; Leader = leader; }
        public double Position { get; }
        public TabAlignment Alignment { get; set; }
        public TabLeader Leader { get; set; }
    }

    public class TabStopCollection : IEnumerable<TabStop>
    {
        internal List<TabStop> d_list = new List<TabStop>();
        public int Count => d_list.Count;
        public TabStop this[int index] => d_list[index];
        public void Add(TabStop tabStop)
        {
            d_list.RemoveAll(t => Math.Abs(t.Position - tabStop.Position) < 0.01);
            d_list.Add(tabStop);
            d_list.Sort((a, b) => a.Position.CompareTo(b.Position));
        }
        public void Add(double position, TabAlignment alignment, TabLeader leader) => Add(new TabStop(position, alignment, leader));
        public void RemoveByPosition(double position) => d_list.RemoveAll(t => Math.Abs(t.Position - position) < 0.01);
        internal TabStopCollection Copy() => new TabStopCollection { d_list = d_list.Select(t => new TabStop(t.Position, t.Alignment, t.Leader)).ToList() };
        public IEnumerator<TabStop> GetEnumerator() => d_list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ParagraphFormat
    {
        readonly Paragraph d_owner;
        internal string d_styleName = "Normal";
        internal ParagraphFormat(Paragraph owner) { d_owner = owner; }

        /// <summary>
        /// Each property here is a plain stored value with no fallback to the paragraph's style.
        /// Reading Alignment or SpaceBefore on a paragraph ignores what its style sets, whereas
        /// Aspose reports the value the style supplies when none is set directly.
        /// </summary>
        public ParagraphAlignment Alignment { get; set; }
        public double LeftIndent { get; set; }
        public double RightIndent { get; set; }
        public double FirstLineIndent { get; set; }
        public double SpaceBefore { get; set; }
        public double SpaceAfter { get; set; }
        public double LineSpacing { get; set; } = 12;
        public LineSpacingRule LineSpacingRule { get; set; } = LineSpacingRule.Multiple;
        public bool KeepTogether { get; set; }
        public bool KeepWithNext { get; set; }
        public bool PageBreakBefore { get; set; }
        public bool WidowControl { get; set; } = true;
        public OutlineLevel OutlineLevel { get; set; } = OutlineLevel.BodyText;
        public BorderCollection Borders { get; private set; } = new BorderCollection();
        public Shading Shading { get; private set; } = new Shading();
        public TabStopCollection TabStops { get; private set; } = new TabStopCollection();

        public Style Style
        {
            get => d_owner?.Document?.Styles[d_styleName];
            set => d_styleName = value?.Name ?? "Normal";
        }
        public StyleIdentifier StyleIdentifier
        {
            get => Style?.StyleIdentifier ?? StyleIdentifier.Normal;
            set => d_styleName = d_owner?.Document != null ? d_owner.Document.Styles[value].Name : StyleCollection.BuiltInName(value);
        }

        internal ParagraphFormat Copy(Paragraph owner)
        {
            var f = new ParagraphFormat(owner);
            foreach (var p in typeof(ParagraphFormat).GetProperties().Where(p => p.CanWrite && p.GetSetMethod() != null && p.Name != "Style" && p.Name != "StyleIdentifier"))
                p.SetValue(f, p.GetValue(this));
            f.d_styleName = d_styleName; f.Borders = Borders.Copy(); f.Shading = Shading.Copy(); f.TabStops = TabStops.Copy();
            return f;
        }
    }

    public class Style
    {
        readonly StyleCollection d_owner;
        internal Style(StyleCollection owner, string name, StyleIdentifier sti)
        {
            d_owner = owner; Name = name; StyleIdentifier = sti;
            Font = new Font { d_base = () => BaseStyleName != null && BaseStyleName != Name ? d_owner.Find(BaseStyleName)?.Font : (Name == "Normal" ? null : d_owner.Find("Normal")?.Font) };
            ParagraphFormat = new ParagraphFormat(null);
        }
        public string Name { get; set; }
        public StyleIdentifier StyleIdentifier { get; }
        public string BaseStyleName { get; set; }
        public Font Font { get; private set; }
        public ParagraphFormat ParagraphFormat { get; private set; }
        internal string StyleId => new string(Name.Where(char.IsLetterOrDigit).ToArray());

        internal Style CopyFor(StyleCollection owner)
        {
            var s = new Style(owner, Name, StyleIdentifier) { BaseStyleName = BaseStyleName };
            var b = s.Font.d_base; s.Font = Font.Copy(); s.Font.d_base = b;
            s.ParagraphFormat = ParagraphFormat.Copy(null);
            return s;
        }
    }

    public class StyleCollection : IEnumerable<Style>
    {
        readonly DocumentBase d_doc;
        readonly List<Style> d_list = new List<Style>();
        internal StyleCollection(DocumentBase doc) { d_doc = doc; }

        internal static string BuiltInName(StyleIdentifier sti)
        {
            if (sti >= StyleIdentifier.Heading1 && sti <= StyleIdentifier.Heading9) return "Heading " + (int)sti;
            if (sti >= StyleIdentifier.Toc1 && sti <= StyleIdentifier.Toc9) return "TOC " + (sti - StyleIdentifier.Toc1 + 1);
            switch (sti) { case StyleIdentifier.BodyText: return "Body Text"; case StyleIdentifier.TocHeading: return "TOC Heading"; default: return "Normal"; }
        }

        internal Style Find(string name) => d_list.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        public Style this[StyleIdentifier sti]
        {
            get
            {
                var s = d_list.FirstOrDefault(x => x.StyleIdentifier == sti && sti != StyleIdentifier.User);
                if (s == null)
                {
                    d_list.Add(s = new Style(this, BuiltInName(sti), sti));
                    if (sti >= StyleIdentifier.Heading1 && sti <= StyleIdentifier.Heading9)
                    {
                        s.Font.Bold = true; s.Font.Size = 16 - 2 * Math.Min(3, sti - StyleIdentifier.Heading1);
                        s.ParagraphFormat.OutlineLevel = (OutlineLevel)(sti - StyleIdentifier.Heading1);
                        s.ParagraphFormat.SpaceBefore = 12; s.ParagraphFormat.KeepWithNext = true;
                    }
                    if (sti >= StyleIdentifier.Toc1 && sti <= StyleIdentifier.Toc9) s.ParagraphFormat.LeftIndent = 11 * (sti - StyleIdentifier.Toc1);
                }
                return s;
            }
        }

        public Style this[string name] => Find(name) ?? (name == "Normal" ? this[StyleIdentifier.Normal] : null);
        /// <summary>
        /// The type argument is ignored, so every style added here is a paragraph style marked
        /// StyleIdentifier.User. Aspose creates a character, table or list style when asked for
        /// one.
        /// </summary>
        public Style Add(StyleType type, string name)
        {
            if (Find(name) != null) throw new ArgumentException("A style with this name already exists: " + name);
            var s = new Style(this, name, StyleIdentifier.User);
            d_list.Add(s);
            return s;
        }

        internal Style GetOrAddUser(string name, StyleIdentifier sti)
        {
            if (sti != StyleIdentifier.User) { var b = this[sti]; b.Name = name; return b; }
            return Find(name) ?? Add(StyleType.Paragraph, name);
        }

        internal void Import(StyleCollection src, string name)
        {
            if (Find(name) != null || name == null) return;
            var s = src.Find(name);
            if (s != null) { d_list.Add(s.CopyFor(this)); Import(src, s.BaseStyleName); }
        }

        internal StyleCollection CopyFor(DocumentBase doc)
        {
            var c = new StyleCollection(doc);
            c.d_list.AddRange(d_list.Select(s => s.CopyFor(c)));
            return c;
        }

        public IEnumerator<Style> GetEnumerator() => d_list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PageSetup
    {
        double d_w = 612, d_h = 792;
        Orientation d_orient = Orientation.Portrait;

        static readonly Dictionary<PaperSize, (double w, double h)> Sizes = new Dictionary<PaperSize, (double, double)>
        {
            { PaperSize.A3, (297, 420) }, { PaperSize.A4, (210, 297) }, { PaperSize.A5, (148, 210) }, { PaperSize.Letter, (215.9, 279.4) }, { PaperSize.Legal, (215.9, 355.6) },
        };

        /// <summary>
        /// Aspose's PaperSize enum knows many more sizes. Here any page not within one point of one
        /// of the five listed sizes, in either orientation, reads back as Custom.
        /// </summary>
        public PaperSize PaperSize
        {
            get
            {
                double a = Math.Min(d_w, d_h), b = Math.Max(d_w, d_h);
                foreach (var kv in Sizes)
                    if (Math.Abs(ConvertUtil.MillimeterToPoint(kv.Value.w) - a) < 1 && Math.Abs(ConvertUtil.MillimeterToPoint(kv.Value.h) - b) < 1) return kv.Key;
                return PaperSize.Custom;
            }
            set
            {
                if (!Sizes.TryGetValue(value, out var s)) return;
                double w = ConvertUtil.MillimeterToPoint(s.w), h = ConvertUtil.MillimeterToPoint(s.h);
                if (d_orient == Orientation.Landscape) { d_w = h; d_h = w; } else { d_w = w; d_h = h; }
            }
        }

        public Orientation Orientation
        {
            get => d_orient;
            set { if (value != d_orient) { var t = d_w; d_w = d_h; d_h = t; d_orient = value; } }
        }

        public double PageWidth { get => d_w; set => d_w = value; }
        public double PageHeight { get => d_h; set => d_h = value; }
        public double LeftMargin { get; set; } = 72;
        public double RightMargin { get; set; } = 72;
        public double TopMargin { get; set; } = 72;
        public double BottomMargin { get; set; } = 72;
        public double HeaderDistance { get; set; } = 36;
        public double FooterDistance { get; set; } = 36;
        public bool DifferentFirstPageHeaderFooter { get; set; }
        public bool RestartPageNumbering { get; set; }
        public int PageStartingNumber { get; set; } = 1;

        public void ClearFormatting()
        {
            var n = new PageSetup();
            foreach (var p in typeof(PageSetup).GetProperties().Where(p => p.CanWrite)) if (p.Name != "PaperSize" && p.Name != "Orientation") p.SetValue(this, p.GetValue(n));
            d_orient = Orientation.Portrait; d_w = n.d_w; d_h = n.d_h;
        }

        internal PageSetup Copy() => (PageSetup)MemberwiseClone();
    }
}
