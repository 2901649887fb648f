// Stand-in for Aspose.Words written for PRIDALOR: the document node tree (members the project calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words.Fields;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public enum NodeType { Any, Document, Section, Body, HeaderFooter, Table, Row, Cell, Paragraph, Run, FieldStart, FieldSeparator, FieldEnd, Shape, BookmarkStart, BookmarkEnd }

    public abstract class Node : ICloneable
    {
        internal DocumentBase d_doc;
        internal CompositeNode d_parent;

        protected Node(DocumentBase doc) { d_doc = doc; }

        public DocumentBase Document => d_doc;
        public CompositeNode ParentNode => d_parent;
        public abstract NodeType NodeType { get; }
        public Range Range => new Range(this);

        public Node NextSibling { get { if (d_parent == null) return null; var l = d_parent.d_children; int i = l.IndexOf(this); return i + 1 < l.Count ? l[i + 1] : null; } }
        public Node PreviousSibling { get { if (d_parent == null) return null; var l = d_parent.d_children; int i = l.IndexOf(this); return i > 0 ? l[i - 1] : null; } }

        public virtual string GetText() => "";
        internal virtual string PlainText() => GetText();

        public void Remove() { d_parent?.d_children.Remove(this); d_parent = null; }

        public Node Clone(bool isCloneChildren)
        {
            var n = (Node)MemberwiseClone();
            n.d_parent = null;
            n.CopyParts(this, isCloneChildren);
            return n;
        }
        object ICloneable.Clone() => Clone(true);
        internal virtual void CopyParts(Node src, bool deep) { }

        public Node NextPreOrder(Node rootNode)
        {
            if (this is CompositeNode c && c.d_children.Count > 0) return c.d_children[0];
            for (Node n = this; n != null && n != rootNode; n = n.d_parent)
            {
                var next = n.NextSibling;
                if (next != null) return next;
            }
            return null;
        }

        /// <summary>
        /// Only SaveFormat.Text gives plain text; every other format returns the raw GetText string
        /// with its control characters, while Aspose renders the node in the requested format, such
        /// as HTML.
        /// </summary>
        public string ToString(SaveFormat saveFormat) => saveFormat == SaveFormat.Text ? PlainText() : GetText();

        internal void SetDocument(DocumentBase doc)
        {
            d_doc = doc;
            if (this is CompositeNode c) foreach (var ch in c.d_children) ch.SetDocument(doc);
        }

        internal IEnumerable<CompositeNode> Ancestors() { for (var p = d_parent; p != null; p = p.d_parent) yield return p; }
    }

    public abstract class CompositeNode : Node
    {
        internal List<Node> d_children = new List<Node>();
        protected CompositeNode(DocumentBase doc) : base(doc) { }

        public NodeCollection ChildNodes => new NodeCollection(this, NodeType.Any, false);
        public Node FirstChild => d_children.FirstOrDefault();
        public Node LastChild => d_children.LastOrDefault();

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep) => new NodeCollection(this, nodeType, isDeep);
        public int IndexOf(Node child) => d_children.IndexOf(child);

        public Node AppendChild(Node newChild) => Insert(d_children.Count, newChild);
        public Node PrependChild(Node newChild) => Insert(0, newChild);
        /// <summary>
        /// A refChild that is not a child gives IndexOf -1, so InsertAfter puts the node first and
        /// InsertBefore throws ArgumentOutOfRangeException after detaching the node, unlike Aspose,
        /// which rejects such a reference node with an ArgumentException.
        /// </summary>
        public Node InsertAfter(Node newChild, Node refChild) => Insert(refChild == null ? 0 : d_children.IndexOf(refChild) + 1, newChild);
        public Node InsertBefore(Node newChild, Node refChild) => Insert(refChild == null ? d_children.Count : d_children.IndexOf(refChild), newChild);

        /// <summary>
        /// No check is made that the node comes from this document or may sit under this kind of
        /// parent; Aspose throws ArgumentException in both cases.
        /// </summary>
        internal Node Insert(int idx, Node n)
        {
            if (n.d_parent != null)
            {
                if (n.d_parent == this && d_children.IndexOf(n) < idx) idx--;
                n.Remove();
            }
            d_children.Insert(idx, n);
            n.d_parent = this;
            return n;
        }

        public override string GetText() => string.Concat(d_children.Select(c => c.GetText()));
        internal override string PlainText() => string.Concat(d_children.Select(c => c.PlainText()));

        internal override void CopyParts(Node src, bool deep)
        {
            var kids = ((CompositeNode)src).d_children;
            d_children = new List<Node>();
            if (deep) foreach (var k in kids) Insert(d_children.Count, k.Clone(true));
        }

        internal IEnumerable<Node> Descendants()
        {
            foreach (var c in d_children)
            {
                yield return c;
                if (c is CompositeNode cc) foreach (var d in cc.Descendants()) yield return d;
            }
        }
    }

    public class NodeCollection : IEnumerable<Node>
    {
        internal readonly CompositeNode d_owner;
        readonly NodeType d_type;
        readonly bool d_deep;

        internal NodeCollection(CompositeNode owner, NodeType type, bool deep) { d_owner = owner; d_type = type; d_deep = deep; }

        internal List<Node> Items()
        {
            var src = d_deep ? d_owner.Descendants() : d_owner.d_children;
            return src.Where(n => d_type == NodeType.Any || n.NodeType == d_type).ToList();
        }

        public int Count => Items().Count;
        public Node this[int index] { get { var l = Items(); if (index < 0) index += l.Count; return index >= 0 && index < l.Count ? l[index] : null; } }
        public void Add(Node node) => d_owner.AppendChild(node);
        public void Remove(Node node) => node.Remove();
        public void RemoveAt(int index) => this[index]?.Remove();
        public int IndexOf(Node node) => Items().IndexOf(node);
        public Node[] ToArray() => Items().ToArray();

        public IEnumerator<Node> GetEnumerator() => Items().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SectionCollection : NodeCollection
    {
        internal SectionCollection(CompositeNode o) : base(o, NodeType.Section, false) { }
        public new Section this[int index] => (Section)base[index];
        public new Section[] ToArray() => Items().Cast<Section>().ToArray();
    }

    public class RunCollection : NodeCollection
    {
        internal RunCollection(CompositeNode o) : base(o, NodeType.Run, false) { }
        public new Run this[int index] => (Run)base[index];
    }

    public class HeaderFooterCollection : NodeCollection
    {
        internal HeaderFooterCollection(CompositeNode o) : base(o, NodeType.HeaderFooter, false) { }
        public HeaderFooter this[HeaderFooterType headerFooterType] => Items().Cast<HeaderFooter>().FirstOrDefault(h => h.HeaderFooterType == headerFooterType);
    }

    public abstract class DocumentBase : CompositeNode
    {
        protected DocumentBase() : base(null) { d_doc = this; Styles = new StyleCollection(this); }
        public StyleCollection Styles { get; private set; }

        public Node ImportNode(Node srcNode, bool isImportChildren) => ImportNode(srcNode, isImportChildren, ImportFormatMode.UseDestinationStyles);

        /// <summary>
        /// importFormatMode is ignored: every mode imports the source paragraph styles by name,
        /// while Aspose treats KeepSourceFormatting and UseDestinationStyles differently.
        /// </summary>
        public Node ImportNode(Node srcNode, bool isImportChildren, ImportFormatMode importFormatMode)
        {
            var n = srcNode.Clone(isImportChildren);
            var srcDoc = srcNode.Document;
            n.SetDocument(this);
            if (srcDoc != null && srcDoc != this)
                foreach (var p in (n is CompositeNode c ? c.Descendants() : Enumerable.Empty<Node>()).Prepend(n).OfType<Paragraph>())
                    Styles.Import(srcDoc.Styles, p.ParagraphFormat.d_styleName);
            return n;
        }

        internal override void CopyParts(Node src, bool deep) { base.CopyParts(src, deep); Styles = ((DocumentBase)src).Styles.CopyFor(this); }
    }

    public enum StoryType { MainText, PrimaryHeader, EvenPagesHeader, FirstPageHeader, PrimaryFooter, EvenPagesFooter, FirstPageFooter }
    public enum HeaderFooterType { HeaderEven, HeaderPrimary, FooterEven, FooterPrimary, HeaderFirst, FooterFirst }

    public sealed class Section : CompositeNode
    {
        public Section(DocumentBase doc) : base(doc) { PageSetup = new PageSetup(); }
        public override NodeType NodeType => NodeType.Section;
        public PageSetup PageSetup { get; private set; }
        public Body Body => d_children.OfType<Body>().FirstOrDefault();
        public HeaderFooterCollection HeadersFooters => new HeaderFooterCollection(this);
        public override string GetText() => base.GetText() + ControlChar.SectionBreak;
        internal override void CopyParts(Node src, bool deep) { base.CopyParts(src, deep); PageSetup = ((Section)src).PageSetup.Copy(); }

        public void EnsureMinimum()
        {
            if (Body == null) AppendChild(new Body(d_doc));
            if (Body.FirstParagraph == null) Body.AppendChild(new Paragraph(d_doc));
        }
    }

    public abstract class Story : CompositeNode
    {
        protected Story(DocumentBase doc) : base(doc) { }
        public abstract StoryType StoryType { get; }
        public NodeCollection Paragraphs => new NodeCollection(this, NodeType.Paragraph, false);
        public NodeCollection Tables => new NodeCollection(this, NodeType.Table, false);
        public Paragraph FirstParagraph => d_children.OfType<Paragraph>().FirstOrDefault();
        public Paragraph LastParagraph => d_children.OfType<Paragraph>().LastOrDefault();
    }

    public sealed class Body : Story
    {
        public Body(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Body;
        public override StoryType StoryType => StoryType.MainText;
        public Section ParentSection => d_parent as Section;
    }

    public sealed class HeaderFooter : Story
    {
        public HeaderFooter(DocumentBase doc, HeaderFooterType headerFooterType) : base(doc) { HeaderFooterType = headerFooterType; }
        public override NodeType NodeType => NodeType.HeaderFooter;
        public HeaderFooterType HeaderFooterType { get; }
        public bool IsHeader => HeaderFooterType == HeaderFooterType.HeaderPrimary || HeaderFooterType == HeaderFooterType.HeaderFirst || HeaderFooterType == HeaderFooterType.HeaderEven;
        public override StoryType StoryType
        {
            get
            {
                switch (HeaderFooterType)
                {
                    case HeaderFooterType.HeaderPrimary: return StoryType.PrimaryHeader;
                    case HeaderFooterType.HeaderFirst: return StoryType.FirstPageHeader;
                    case HeaderFooterType.HeaderEven: return StoryType.EvenPagesHeader;
                    case HeaderFooterType.FooterPrimary: return StoryType.PrimaryFooter;
                    case HeaderFooterType.FooterFirst: return StoryType.FirstPageFooter;
                    default: return StoryType.EvenPagesFooter;
                }
            }
        }
    }

    public class Paragraph : CompositeNode
    {
        public Paragraph(DocumentBase doc) : base(doc) { ParagraphFormat = new ParagraphFormat(this); ParagraphBreakFont = new Font(); }
        public override NodeType NodeType => NodeType.Paragraph;
        public ParagraphFormat ParagraphFormat { get; private set; }
        public Font ParagraphBreakFont { get; private set; }
        public RunCollection Runs => new RunCollection(this);
        public override string GetText() => base.GetText() + ControlChar.ParagraphBreak;

        internal override string PlainText() => string.Concat(Field.Shown(d_children).Select(n => n.PlainText())) + "\r\n";

        internal override void CopyParts(Node src, bool deep)
        {
            base.CopyParts(src, deep);
            var p = (Paragraph)src;
            ParagraphFormat = p.ParagraphFormat.Copy(this);
            ParagraphBreakFont = p.ParagraphBreakFont.Copy();
        }
    }

    public abstract class Inline : Node
    {
        protected Inline(DocumentBase doc) : base(doc) { d_font = new Font { d_base = BaseFont }; }
        internal Font d_font;
        public Font Font => d_font;
        Font BaseFont() => (d_parent as Paragraph)?.ParagraphFormat.Style?.Font;
        internal override void CopyParts(Node src, bool deep) { d_font = ((Inline)src).d_font.Copy(); d_font.d_base = BaseFont; }
    }

    public class Run : Inline
    {
        public Run(DocumentBase doc, string text) : base(doc) { Text = text ?? ""; }
        public override NodeType NodeType => NodeType.Run;
        public string Text { get; set; }
        public override string GetText() => Text;
        internal override string PlainText() => Text.Replace("\v", "\r\n").Replace("\f", "");
    }

    public class BookmarkStart : Node
    {
        internal BookmarkStart(DocumentBase doc, string name) : base(doc) { Name = name; }
        public string Name { get; }
        public override NodeType NodeType => NodeType.BookmarkStart;
    }

    public class BookmarkEnd : Node
    {
        internal BookmarkEnd(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.BookmarkEnd;
    }

    /// <summary>
    /// Bookmark has no Name, Text or BookmarkStart members here; Aspose's Bookmark exposes them.
    /// </summary>
    public class Bookmark { internal Bookmark() { } }

    public class BookmarkCollection
    {
        readonly IEnumerable<Node> d_nodes;
        internal BookmarkCollection(IEnumerable<Node> nodes) { d_nodes = nodes; }
        public Bookmark this[string bookmarkName] => d_nodes.OfType<BookmarkStart>().Any(b => string.Equals(b.Name, bookmarkName, StringComparison.OrdinalIgnoreCase)) ? new Bookmark() : null;
    }

    public class Range
    {
        readonly Node d_node;
        internal Range(Node node) { d_node = node; }
        IEnumerable<Node> All => d_node is CompositeNode c ? c.Descendants() : Enumerable.Empty<Node>();
        public FieldCollection Fields => new FieldCollection(All.OfType<FieldStart>().Select(s => new Field(s)).ToList());
        /// <summary>
        /// Always an empty collection here, while Aspose lists the form fields found in the range.
        /// </summary>
        public FormFieldCollection FormFields => new FormFieldCollection();
        public BookmarkCollection Bookmarks => new BookmarkCollection(All);
    }
}
