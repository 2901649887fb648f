/*
 * Wraps merge values as objects that write themselves into an Aspose.Words document during mail
 * merge. A callback registered for field merging receives each field value, and any value derived
 * from D5MMSrcObjBase is routed here. Plain string objects become the field's text directly. Other
 * kinds take over the paragraph holding the field: they append runs to it, insert a table after
 * it, or add a page-count field, and the field's own text is blanked. The callback's builder and
 * its page-count settings are shared across all fields it handles.
 */
using System;
using System.Collections.Generic;

using Aspose.Words;

using Aspose.Words.Reporting;

using Aspose.Words.Drawing;
using Aspose.Words.Tables;
using Aspose.Words.Fields;

namespace PRIDALOR.ObroniaPrinting
{
	public class D5MMObjString : D5MMSrcObjBase
	{
		private string d_itsVal = "";
		public string ItsString { get { return d_itsVal; } set { d_itsVal = value; } }
		public D5MMObjString(string sDataName, string sValue)
			: base(sDataName)
		{
			d_itsVal = sValue;
		}

		/// <summary>
		/// Appends the value as one new run at the end of the field's paragraph, styled through
		/// ApplyMergeFldFont with the merge field's font; nothing is written when p0 is null.
		/// </summary>
		public override void DoMailMerge(DocumentBuilder aDocBld,
			string sDocFldName, string sDataFldName, int iRecordIdx,
			Paragraph p0, Font mergeFldFont, List<Field> numPagesFldList, int? manualNumPages)
		{
			if (p0 != null) {
				Font fntCurr = aDocBld.Font;
				double fntSize = fntCurr.Size;
				string sFntName = fntCurr.Name;
				bool fItalic = fntCurr.Italic;

				var r0 = p0.FirstChild as Run;
				if (r0 != null) {
					string sFirst = r0.Text;
				}

				Run r = new Run(p0.Document, ItsString);
				ApplyMergeFldFont(r, mergeFldFont, false);

				p0.ChildNodes.Add(r);
			}
		}

		public override string ToString()
		{
			return ItsString;
		}
	}

	public class D5MMObjStringList : D5MMSrcObjBase
	{
		private List<D5MMObjString> d_itsVal = new List<D5MMObjString>();
		public List<D5MMObjString> ItsStringObjList { get { return d_itsVal; } set { d_itsVal = value; } }

		/// <summary>
		/// Every entry reuses the list's own data name, whereas the key/value overload below names
		/// each entry by its key.
		/// </summary>
		public D5MMObjStringList(string sDataName, List<string> sValueList)
			: base(sDataName)
		{
			D5MMObjString aStrObj;

			foreach(string ss in sValueList) {
				aStrObj = new D5MMObjString(sDataName, ss);
				d_itsVal.Add(aStrObj);
			}
		}

		public D5MMObjStringList(string sDataName, List<KeyValuePair<string, string>> namedValueList)
			: base(sDataName)
		{
			D5MMObjString aStrObj;

			foreach (KeyValuePair<string, string> ss in namedValueList) {
				aStrObj = new D5MMObjString(ss.Key, ss.Value);
				d_itsVal.Add(aStrObj);
			}
		}

		/// <summary>
		/// Writes each entry as a run followed by a line-break run, all appended to p0, so the
		/// entries stack as lines within one paragraph.
		/// </summary>
		public override void DoMailMerge(DocumentBuilder aDocBld,
			string sDocFldName, string sDataFldName, int iRecordIdx,
			Paragraph p0, Font mergeFldFont, List<Field> numPagesFldList, int? manualNumPages)
		{
			if (p0 != null) {
				string sStr;
				foreach (D5MMObjString aStrObj in ItsStringObjList) {
					sStr = aStrObj.ItsString;
					// A null entry is written as an empty run, so it still takes up a line.
					if (string.IsNullOrEmpty(sStr)) {
						sStr = "";
					}
					Run r = new Run(p0.Document, sStr);
					ApplyMergeFldFont(r, mergeFldFont, false);
					p0.ChildNodes.Add(r);

					Run rr = new Run(p0.Document, ControlChar.LineBreak);
					ApplyMergeFldFont(rr, mergeFldFont, true);
					p0.ChildNodes.Add(rr);
				}
				 
				// Drops the paragraph's last child, which is the line break added after the final
				// entry. For entries "A","B" the paragraph gets A, break, B, break, and the final
				// break is removed. An empty list adds nothing and removes nothing.
				if(ItsStringObjList.Count >= 1 && p0.ChildNodes.Count >= 1){
					p0.ChildNodes.RemoveAt(p0.ChildNodes.Count - 1);
				}
			}
		}
	}

	public class D5MMObjDocNode : D5MMSrcObjBase
	{
		private Node d_itsVal;
		public Node ItsNode { get { return d_itsVal; } set { d_itsVal = value; } }

		public D5MMObjDocNode(string sDataName)
			: base(sDataName)
		{
			
		}

		public D5MMObjDocNode(string sDataName, Node nd)
			: base(sDataName)
		{
			d_itsVal = nd;
		}

		/// <summary>
		/// Only Run and Table nodes are handled; a null node or any other node type writes nothing.
		/// </summary>
		public override void DoMailMerge(DocumentBuilder aDocBld,
			string sDocFldName, string sDataFldName, int iRecordIdx,
			Paragraph p0, Font mergeFldFont, List<Field> numPagesFldList, int? manualNumPages)
		{
			if (ItsNode != null) {
				var r0 = ItsNode as Run;
				if (r0 != null) {
					// The node is imported so it belongs to the target document before it is
					// inserted, and its source formatting is kept before the merge font is
					// applied.
					Run r = (Run)aDocBld.Document.ImportNode(r0, true, ImportFormatMode.KeepSourceFormatting);
					if (p0 != null) {
						ApplyMergeFldFont(r, mergeFldFont, false);
						p0.ChildNodes.Add(r);
					}
				}
				else {
					var t0 = ItsNode as Table;
					if (t0 != null) {
						Table t = (Table)aDocBld.Document.ImportNode(t0, true);
						if (p0 != null) {
							// Fields inside the imported table are cleared before it is placed
							// after the field's paragraph, as a sibling in that paragraph's
							// parent.
							t.Range.Fields.Clear();

							p0.ParentNode.InsertAfter(t, p0);
						}
					}
				}
			}
		}

	}

	public class D5MMObjNumPages : D5MMSrcObjBase
	{
		public D5MMObjNumPages(string sDataName, string sValue)
			: base(sDataName)
		{	
		}

		public override void DoMailMerge(DocumentBuilder aDocBld,
			string sDocFldName, string sDataFldName, int iRecordIdx,
			Paragraph p0, Font mergeFldFont, List<Field> numPagesFldList, int? manualNumPages)
		{
			// A given page count is written as literal text. Without one, a NUMPAGES field is
			// inserted at the builder's position and recorded in the shared list.
			if (manualNumPages != null) {
				if (p0 != null) {
					Run r = new Run(p0.Document, manualNumPages.ToString());
					ApplyMergeFldFont(r, mergeFldFont, false);
					p0.ChildNodes.Add(r);
				}
			}
			else {
				var fld = aDocBld.InsertField("NUMPAGES", "");
				if (fld != null) {
					numPagesFldList.Add(fld);
				}
			}
		}
	}



	public class D5MMFieldMergeHandler : IFieldMergingCallback
	{
		private const bool d_handleStringSourceAsRawText = true;

		/// <summary>
		/// Created on the first callback and then reused, so it stays bound to the document of the
		/// first merge.
		/// </summary>
		private DocumentBuilder d_aDocBld = null;
		public List<Field> d_numPagesFldList = new List<Field>();
		/// <summary>
		/// When set, every D5MMObjNumPages writes this number instead of inserting a field.
		/// </summary>
		public int? d_manualNumPages = null;

		public void FieldMerging(FieldMergingArgs e)
		{
			if(d_aDocBld == null) {
				d_aDocBld = new DocumentBuilder(e.Document);
			}

			var dParam = e.FieldValue as D5MMSrcObjBase;
			if(dParam != null) {
				if(dParam is D5MMObjString) {
					var dStr = dParam as D5MMObjString;
					e.Text = dStr.ItsString;
				}
				else {
					// The builder is moved to the field so its font and current paragraph describe
					// the field's location. The field text is set to empty afterwards so the merge
					// leaves only what DoMailMerge wrote.
					d_aDocBld.MoveToMergeField(e.FieldName);
					Font fnt = d_aDocBld.Font;
					Paragraph p0 = d_aDocBld.CurrentParagraph;
					if (p0 != null) {
						dParam.DoMailMerge(d_aDocBld, e.FieldName, e.DocumentFieldName, e.RecordIndex, p0, fnt, d_numPagesFldList, d_manualNumPages);
					}
					e.Text = "";
				}
			}			
		}

		/// <summary>
		/// Image merge fields get no custom handling.
		/// </summary>
		public void ImageFieldMerging(ImageFieldMergingArgs e)
		{
		}
	}

}
