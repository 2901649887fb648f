// Stand-in for Aspose.Words written for PRIDALOR: fields (FieldStart, separator, result runs, FieldEnd in the tree).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Words.Fields
{
    /// <summary>
    /// Only a few field kinds are named here. Aspose's FieldType has many more, such as IF, REF and
    /// HYPERLINK fields, so TypeOf gives FieldUnknown for codes that Aspose would map to a specific
    /// type.
    /// </summary>
    public enum FieldType { FieldNone, FieldMergeField, FieldPage, FieldNumPages, FieldDate, FieldTOC, FieldTOCEntry, FieldUnknown }

    public abstract class FieldChar : Inline
    {
        internal FieldChar(DocumentBase doc, FieldType type) : base(doc) { FieldType = type; }
        public FieldType FieldType { get; internal set; }
    }

    public class FieldStart : FieldChar
    {
        internal FieldStart(DocumentBase doc, FieldType type) : base(doc, type) { }
        public override NodeType NodeType => NodeType.FieldStart;
        public override string GetText() => "\u0013";
    }

    public class FieldSeparator : FieldChar
    {
        internal FieldSeparator(DocumentBase doc, FieldType type) : base(doc, type) { }
        public override NodeType NodeType => NodeType.FieldSeparator;
        public override string GetText() => "\u0014";
    }

    public class FieldEnd : FieldChar
    {
        internal FieldEnd(DocumentBase doc, FieldType type) : base(doc, type) { }
        public override NodeType NodeType => NodeType.FieldEnd;
        public override string GetText() => "\u0015";
    }

    public class Field
    {
        internal Field(FieldStart start)
        {
            Start = start;
            int depth = 0;
            Node root = start.Document;
            for (var n = start.NextPreOrder(root); n != null; n = n.NextPreOrder(root))
            {
                if (n is FieldStart) depth++;
                else if (n is FieldSeparator sep && depth == 0) Separator = sep;
                else if (n is FieldEnd e) { if (depth == 0) { End = e; break; } depth--; }
            }
        }

        public FieldStart Start { get; }
        public FieldSeparator Separator { get; }
        public FieldEnd End { get; }
        public FieldType Type => Start.FieldType;

        internal IEnumerable<Node> Between(Node from, Node to)
        {
            Node root = Start.Document;
            for (var n = from?.NextPreOrder(root); n != null && n != to; n = n.NextPreOrder(root)) yield return n;
        }

        // the nodes outside field codes (field characters left out)
        internal static IEnumerable<Node> Shown(IEnumerable<Node> nodes)
        {
            bool code = false;
            foreach (var n in nodes)
                if (n is FieldChar) code = n is FieldStart;
                else if (!code) yield return n;
        }

        static string TopLevelText(IEnumerable<Node> nodes) => string.Concat(Shown(nodes).OfType<Run>().Select(r => r.Text));

        /// <summary>
        /// Nested fields add only their result text here, because Shown skips their codes. Aspose's
        /// GetFieldCode() includes the codes of child fields as well.
        /// </summary>
        public string GetFieldCode() => TopLevelText(Between(Start, (Node)Separator ?? End));

        public string Result
        {
            get => Separator == null ? "" : TopLevelText(Between(Separator, End));
            set
            {
                if (End == null) return;
                Font f = null;
                if (Separator != null)
                {
                    foreach (var n in Between(Separator, End).ToList())
                        if (n is Inline i && n.ParentNode == End.ParentNode) { f = f ?? i.Font; n.Remove(); }
                }
                var r = new Run(End.Document, value ?? "");
                (f ?? Start.Font).CopyExplicitTo(r.Font);
                if (Separator == null) End.ParentNode.InsertBefore(new FieldSeparator(End.Document, Type), End);
                End.ParentNode.InsertBefore(r, End);
            }
        }

        public void Remove()
        {
            if (End == null) { Start.Remove(); return; }
            var nodes = Between(Start, End).ToList();
            foreach (var n in nodes) if (!(n is CompositeNode)) n.Remove();
            Start.Remove(); End.Remove();
        }

        internal static FieldType TypeOf(string code)
        {
            var w = (code ?? "").Trim().Split(new[] { ' ', '\t' }, 2)[0].ToUpperInvariant();
            switch (w)
            {
                case "MERGEFIELD": return FieldType.FieldMergeField;
                case "PAGE": return FieldType.FieldPage;
                case "NUMPAGES": return FieldType.FieldNumPages;
                case "DATE": return FieldType.FieldDate;
                case "TOC": return FieldType.FieldTOC;
                case "TC": return FieldType.FieldTOCEntry;
                default: return FieldType.FieldUnknown;
            }
        }

        // second word of the code, quotes removed (MERGEFIELD name, TC "text")
        internal static string Argument(string code)
        {
            var s = (code ?? "").Trim();
            int i = s.IndexOfAny(new[] { ' ', '\t' });
            if (i < 0) return "";
            s = s.Substring(i).TrimStart();
            if (s.StartsWith("\"")) { int e = s.IndexOf('"', 1); return e > 0 ? s.Substring(1, e - 1) : s.Substring(1); }
            int j = s.IndexOfAny(new[] { ' ', '\t' });
            return j < 0 ? s : s.Substring(0, j);
        }
    }

    public class FieldCollection
    {
        readonly List<Field> d_list;
        internal FieldCollection(List<Field> list) { d_list = list; }
        public int Count => d_list.Count;
        public void Clear() { foreach (var f in d_list) if (f.Start.ParentNode != null) f.Remove(); d_list.Clear(); }
    }

    /// <summary>
    /// This class has no members here, unlike Aspose's FormFieldCollection, which counts and
    /// indexes the document's form fields.
    /// </summary>
    public class FormFieldCollection { internal FormFieldCollection() { } }
}
