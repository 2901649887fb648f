// Stand-in for Aspose.Words written for PRIDALOR: mail merge over the MERGEFIELDs of a document (simple and with regions).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Aspose.Words.Fields;

namespace Aspose.Words.Reporting
{
    /// <summary>
    /// Only None and RemoveUnusedRegions are defined, the latter with Aspose's value 2; Aspose's
    /// other cleanup flags are absent here.
    /// </summary>
    [Flags]
    public enum MailMergeCleanupOptions { None = 0, RemoveUnusedRegions = 2 }

    public interface IFieldMergingCallback
    {
        void FieldMerging(FieldMergingArgs args);
        void ImageFieldMerging(ImageFieldMergingArgs args);
    }

    public abstract class FieldMergingArgsBase
    {
        internal FieldMergingArgsBase(Document doc, string docName, string name, object value, int idx)
        { Document = doc; DocumentFieldName = docName; FieldName = name; FieldValue = value; RecordIndex = idx; }
        public Document Document { get; }
        public string DocumentFieldName { get; }
        public string FieldName { get; }
        public object FieldValue { get; set; }
        public int RecordIndex { get; }
    }

    public class FieldMergingArgs : FieldMergingArgsBase
    {
        internal FieldMergingArgs(Document doc, string docName, string name, object value, int idx) : base(doc, docName, name, value, idx) { }
        public string Text { get; set; }
    }

    public class ImageFieldMergingArgs : FieldMergingArgsBase
    {
        internal ImageFieldMergingArgs(Document doc, string docName, string name, object value, int idx) : base(doc, docName, name, value, idx) { }
    }

    public class MappedDataFieldCollection
    {
        internal readonly Dictionary<string, string> d_map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public void Add(string documentFieldName, string dataSourceFieldName) => d_map[documentFieldName] = dataSourceFieldName;
    }

    public class MailMerge
    {
        readonly Document d_doc;
        internal MailMerge(Document doc) { d_doc = doc; }

        public MailMergeCleanupOptions CleanupOptions { get; set; }
        public IFieldMergingCallback FieldMergingCallback { get; set; }
        public MappedDataFieldCollection MappedDataFields { get; } = new MappedDataFieldCollection();

        static IEnumerable<Field> MergeFields(IEnumerable<Node> scope) =>
            scope.SelectMany(n => n is CompositeNode c ? c.Descendants().Prepend(n) : new[] { n })
                 .OfType<FieldStart>().Where(s => s.FieldType == FieldType.FieldMergeField).Select(s => new Field(s)).ToList();

        static string NameOf(Field f) => Field.Argument(f.GetFieldCode());

        public string[] GetFieldNames() => MergeFields(new[] { d_doc }).Select(NameOf).ToArray();

        public void Execute(DataTable table)
        {
            var rows = table.Rows.Cast<DataRow>().ToList();
            if (rows.Count == 0) return;
            var template = d_doc.Sections.ToArray().Select(s => s.Clone(true)).ToList();
            for (int i = 0; i < rows.Count; i++)
            {
                List<Node> scope;
                if (i == 0) scope = d_doc.Sections.ToArray().Cast<Node>().ToList();
                else { scope = template.Select(s => s.Clone(true)).ToList(); foreach (var s in scope) d_doc.AppendChild(s); }
                MergeIn(scope, rows[i], i);
            }
        }

        void MergeIn(IEnumerable<Node> scope, DataRow row, int idx)
        {
            foreach (var f in MergeFields(scope))
            {
                if (f.Start.ParentNode == null) continue;
                string name = NameOf(f);
                if (name.StartsWith("TableStart:", StringComparison.OrdinalIgnoreCase) || name.StartsWith("TableEnd:", StringComparison.OrdinalIgnoreCase)) continue;
                bool image = name.StartsWith("Image:", StringComparison.OrdinalIgnoreCase);
                string key = image ? name.Substring(6) : name;
                string col = row.Table.Columns.Contains(key) ? key : MappedDataFields.d_map.TryGetValue(key, out var m) ? m : null;
                if (col == null || !row.Table.Columns.Contains(col)) continue;
                object value = row[col] is DBNull ? null : row[col];
                // The args carry no image members such as ImageStream, and the field is removed
                // without inserting any picture, whereas Aspose inserts the image taken from the
                // value or supplied by the callback.
                if (image)
                {
                    FieldMergingCallback?.ImageFieldMerging(new ImageFieldMergingArgs(d_doc, name, col, value, idx));
                    if (f.Start.ParentNode != null) f.Remove();
                    continue;
                }
                var args = new FieldMergingArgs(d_doc, name, col, value, idx);
                FieldMergingCallback?.FieldMerging(args);
                if (f.Start.ParentNode == null) continue;
                var r = new Run(d_doc, args.Text ?? Convert.ToString(args.FieldValue) ?? "");
                (f.Between(f.Start, f.End).OfType<Run>().FirstOrDefault()?.Font ?? f.Start.Font).CopyExplicitTo(r.Font);
                f.Start.ParentNode.InsertBefore(r, f.Start);
                f.Remove();
            }
        }

        public void ExecuteWithRegions(DataSet dataSet)
        {
            foreach (DataTable t in dataSet.Tables) ExecuteWithRegions(t);
            if ((CleanupOptions & MailMergeCleanupOptions.RemoveUnusedRegions) != 0)
                while (FindRegion(null) is List<Node> block) foreach (var n in block) n.Remove();
        }

        public void ExecuteWithRegions(DataTable dataTable)
        {
            List<Node> block;
            while ((block = FindRegion(dataTable.TableName)) != null)
            {
                var anchor = block[0];
                int i = 0;
                foreach (DataRow row in dataTable.Rows)
                {
                    var copy = block.Select(n => n.Clone(true)).ToList();
                    foreach (var n in copy) anchor.ParentNode.InsertBefore(n, anchor);
                    foreach (var f in MergeFields(copy).Where(f => NameOf(f).StartsWith("Table", StringComparison.OrdinalIgnoreCase))) f.Remove();
                    MergeIn(copy, row, i++);
                }
                foreach (var n in block) n.Remove();
            }
        }

        // Nodes of the region TableStart:name .. TableEnd:name (any name when null), as siblings under their common parent
        List<Node> FindRegion(string name)
        {
            var all = MergeFields(new[] { d_doc }).ToList();
            var start = all.FirstOrDefault(f => NameOf(f).StartsWith("TableStart:", StringComparison.OrdinalIgnoreCase) && (name == null || NameOf(f).Substring(11).Equals(name, StringComparison.OrdinalIgnoreCase)));
            if (start == null) return null;
            string rn = NameOf(start).Substring(11);
            var end = all.SkipWhile(f => f.Start != start.Start).FirstOrDefault(f => NameOf(f).Equals("TableEnd:" + rn, StringComparison.OrdinalIgnoreCase));
            // A TableStart without a matching TableEnd is dropped and the search goes on, where
            // Aspose throws for a badly formed region.
            if (end == null) { start.Remove(); return FindRegion(name); }
            var a = start.Start.Ancestors().ToList(); var b = end.End.Ancestors().ToList();
            var lca = a.First(b.Contains);
            Node first = start.Start, last = end.End;
            while (first.ParentNode != lca) first = first.ParentNode;
            while (last.ParentNode != lca) last = last.ParentNode;
            int i0 = lca.IndexOf(first), i1 = lca.IndexOf(last);
            return lca.d_children.GetRange(i0, i1 - i0 + 1);
        }
    }
}
