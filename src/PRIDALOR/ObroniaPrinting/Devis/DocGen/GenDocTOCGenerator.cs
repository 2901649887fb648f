/*
 * Builds a table of contents in an Aspose.Words document that the main generator has already
 * filled. It also offers static helpers that insert TC fields, whose text and level feed that
 * table. GenerateIf writes a title and a TOC field into the section that GenDocGenerator returns.
 * It then updates layout and fields so the TOC gets its entries and page numbers, passes that
 * section's page-count fields to ATools, restyles the TOC paragraphs and lays the document out
 * again. The document and builder are shared with the main generator, so the builder's position
 * moves as a side effect.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Fields;
using PRIDALOR.ObroniaPrinting.DocPrint;

namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
    public class GenDocTOCGenerator
    {
        private readonly GenDocGenerator d_mainGen;
        private readonly Document d_aDoc;
        private readonly DocumentBuilder d_aDocBld;
        private readonly GenDocUserPrintOptions.TocOptions d_tocOpts;

        public GenDocTOCGenerator(GenDocGenerator mainGen, Document aDoc, DocumentBuilder aDocBld, GenDocUserPrintOptions.TocOptions tocOpts)
        {
            d_mainGen = mainGen;
            d_aDoc = aDoc;
            d_aDocBld = aDocBld;
            d_tocOpts = tocOpts;
        }

        /// <summary>
        /// Title text written above the TOC in the temporarily pushed builder font.
        /// </summary>
        public static readonly string STitle = "Inhalt";
        /// <summary>
        /// Distance in millimetres by which each TOC paragraph's first tab stop is moved left.
        /// ReformatTOCResult converts it to points.
        /// </summary>
        public static readonly double DTabStopDiff2LeftMM = 10.0;

        /// <summary>
        /// Does nothing unless GenerateToc is set. UpdateFields must follow the insertion, because
        /// an inserted TOC field has no entries until it is updated. Restyling must follow the
        /// update, because it acts on the entry paragraphs that the update creates. A TocPos other
        /// than the two handled values inserts nothing, but still updates layout and fields.
        /// </summary>
        public void GenerateIf()
        {
            if (d_tocOpts.GenerateToc)
            {
                switch (d_tocOpts.TocPos)
                {
                    case TocPosition.atDocStart:
                        PrependTOC();
                        break;
                    case TocPosition.atDocEnd:
                        AppendTOC();
                        break;
                }

                // Layout is computed before the fields are updated, so the TOC page numbers come
                // from the current pagination.
                d_aDoc.UpdatePageLayout();
                d_aDoc.UpdateFields();

                // A null list means the main generator has no page-count fields for the TOC
                // section, and this step is skipped.
                List<Field> numPagesFldList = d_mainGen.GetTocSectionNumPagesFieldList();
                if (numPagesFldList != null)
                {
                    ATools.ModifySectionPagesCount(d_aDoc, numPagesFldList, true, false);
                }

                ReformatTOCResult();

                // Restyling changes fonts, spacing and tab stops, so pagination is computed again
                // afterwards.
                d_aDoc.UpdatePageLayout();
            }
        }

        private void PrependTOC()
        {
            WriteTOC();
        }

        private void AppendTOC()
        {
            WriteTOC();
        }

        private void WriteTOC()
        {
            // MoveToSection takes the section's index among the document's sections, so the
            // section object is turned into its position first.
            Section tocSec = d_mainGen.GetTocSection();
            int tocSecIdx = d_aDoc.IndexOf(tocSec);
            d_aDocBld.MoveToSection(tocSecIdx);

            // Focus the LastParagraph, because its formatting options will be used
            // for the inserted TOC.
            d_aDocBld.MoveTo(d_aDocBld.CurrentSection.Body.LastParagraph);

            // Writeln ends the title paragraph, so the TOC field starts in a paragraph of its own.
            WriteTOCTitleFormatted();

            InsertTOC(false);
        }

        private Field InsertTOC(bool addPageBreak)
        {
            // These are Word TOC field switches. \f lets TC fields, such as those from
            // InsertTCField, add entries, and \h turns entries into hyperlinks. No page break
            // follows the field.
            Field fld = InsertTOC("\\o \\'1-3\\' \\f \\h \\z \\u", addPageBreak);
            return fld;
        }

        private Field InsertTOC(string sSwitches, bool addPageBreak)
        {
            Field fld = d_aDocBld.InsertTableOfContents(sSwitches);

            if (addPageBreak)
            {
                d_aDocBld.InsertBreak(BreakType.PageBreak);
            }

            return fld;
        }

        private void WriteTOCTitleFormatted()
        {
            // PushFont saves the builder font and PopFont restores it. Without this pair, text
            // written later would stay in Calibri 14 pt, bold and underlined.
            d_aDocBld.PushFont();
            d_aDocBld.Font.Name = "Calibri";
            d_aDocBld.Font.Size = 14;
            d_aDocBld.Font.Bold = true;
            d_aDocBld.Font.Underline = Underline.Single;
            d_aDocBld.Writeln(STitle);
            d_aDocBld.PopFont();
        }

        private void ReformatTOCResult()
        {
            // Four styles based on Heading1 to Heading4 are added to the document under the fixed
            // names MyParaStlToc1 to MyParaStlToc4.
            Style toc1Stl = d_aDoc.Styles[StyleIdentifier.Heading1];
            Style toc2Stl = d_aDoc.Styles[StyleIdentifier.Heading2];
            Style toc3Stl = d_aDoc.Styles[StyleIdentifier.Heading3];
            Style toc4Stl = d_aDoc.Styles[StyleIdentifier.Heading4];

            Style tocmy1Stl = AddParaStyleForTocEntries(1, toc1Stl);
            Style tocmy2Stl = AddParaStyleForTocEntries(2, toc2Stl);
            Style tocmy3Stl = AddParaStyleForTocEntries(3, toc3Stl);
            Style tocmy4Stl = AddParaStyleForTocEntries(4, toc4Stl);

            // Walks every paragraph in the document. Only paragraphs styled TocHeading or Toc1 to
            // Toc9 are changed.
            foreach (Paragraph p in d_aDoc.GetChildNodes(NodeType.Paragraph, true))
            {
                StyleIdentifier thSty = p.ParagraphFormat.Style.StyleIdentifier;
                if ((thSty == StyleIdentifier.TocHeading) || ((thSty >= StyleIdentifier.Toc1) && (thSty <= StyleIdentifier.Toc9)))
                {
                    bool bScrapeDumpTabs = true;
                    if (bScrapeDumpTabs)
                    {
                        // Correct WORD's insertion of unwanted TabStops
                        TabStop tsLast = p.ParagraphFormat.TabStops[0];
                        // Get rid of tabSTops inserted automatically by WORD, they mess up the TOC rendering because of right aligned page numbers
                        p.ParagraphFormat.TabStops.RemoveByPosition(tsLast.Position);
                        // The re-added stop keeps the removed stop's alignment and leader and sits
                        // 10 mm (about 28.35 pt) further left. For example, a stop at 453.6 pt
                        // becomes one at about 425.25 pt. Each matching paragraph must have at
                        // least one tab stop for TabStops[0].
                        double dDiff2Left = ConvertUtil.MillimeterToPoint(DTabStopDiff2LeftMM);
                        p.ParagraphFormat.TabStops.Add(tsLast.Position-dDiff2Left, tsLast.Alignment, tsLast.Leader);
                    }

                    // The left indent is read before the style is swapped and written back
                    // afterwards, so the new style cannot move the entry.
                    double dCurrLevel2Left = p.ParagraphFormat.LeftIndent;

                    double dCurrSpcBef = p.ParagraphFormat.SpaceBefore;
                    // The factor scales the space before that the paragraph has after restyling.
                    // Level 1 uses ×1.5, level 2 ×0.6 and level 3 and deeper ×0.3. For example, 6
                    // pt under MyParaStlToc1 becomes 9 pt.
                    double dMltSpcbefFactor = 1.0;

                    if (thSty == StyleIdentifier.Toc1)
                    {
                        p.ParagraphFormat.Style = tocmy1Stl;
                        dMltSpcbefFactor = 1.5;
                    }

                    if (thSty == StyleIdentifier.Toc2)
                    {
                        p.ParagraphFormat.Style = tocmy2Stl;
                        dMltSpcbefFactor = 0.6;
                    }

                    if (thSty == StyleIdentifier.Toc3)
                    {
                        p.ParagraphFormat.Style = tocmy3Stl;
                        dMltSpcbefFactor = 0.3;
                    }

                    if (thSty >= StyleIdentifier.Toc4) // must be all others
                    {
                        p.ParagraphFormat.Style = tocmy4Stl;
                        dMltSpcbefFactor = 0.3;
                    }

                    p.ParagraphFormat.LeftIndent = dCurrLevel2Left;
                    p.ParagraphFormat.SpaceBefore = dMltSpcbefFactor * p.ParagraphFormat.SpaceBefore;

                    // run_idx starts at 1, so only the second run of a level-1 entry is made bold.
                    // Every other run in a matched paragraph is set to not bold, and every run to
                    // not italic. This direct formatting overrides whatever the styles specify.
                    int run_idx = 0;
                    foreach (Run r1 in p.Runs)
                    {
                        run_idx++;
                        string runtext = r1.Text;

                        bool mustBold = false;
                        if ((run_idx == 2) && (thSty == StyleIdentifier.Toc1))
                        {
                            mustBold = true;
                        }

                        if (mustBold)
                        {
                            r1.Font.Bold = true;
                        }
                        else
                        {
                            r1.Font.Bold = false;
                        }

                        r1.Font.Italic = false;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a paragraph style named MyParaStlToc followed by the level, based on the given
        /// heading style and using the font named by D5Constants.Names.sFontNameArial. Level 1 is
        /// 10 pt and kept with the next paragraph; levels 2 and deeper are 8 pt. The bold flag here
        /// only drives KeepWithNext.
        /// </summary>
        private Style AddParaStyleForTocEntries(int iTocLevel, Style myBaseStl)
        {
            // Prepare sty name
            string myStyName = string.Format("MyParaStlToc{0}", iTocLevel);
            Style myPara1Stl = d_aDoc.Styles.Add(StyleType.Paragraph, myStyName);
            myPara1Stl.BaseStyleName = myBaseStl.Name;

            myPara1Stl.Font.Name = D5Constants.Names.sFontNameArial;
            double sz = 10;
            bool bold = false;

            if (iTocLevel == 1)
            {
                sz = 10;
                bold = true;
            }

            if (iTocLevel == 2)
            {
                sz = 8;
            }

            if (iTocLevel >= 3)
            {
                sz = 8;
            }

            // Set sty props
            myPara1Stl.Font.Size = sz;
            myPara1Stl.ParagraphFormat.KeepTogether = false;
            myPara1Stl.ParagraphFormat.KeepWithNext = bold;

            return myPara1Stl;
        }


        //********************************************
        // Methods of direct use in the including class
        // Helper methods to insert TC fields for the given entry text
        public static Field InsertTCFieldForKatalogAbschnitt(DocumentBuilder aDocBld, OutlineLevel outLineLv, string sAbsText)
        {
            // The four public helpers forward their arguments unchanged to InsertTCField and
            // differ only in name.
            return InsertTCField(aDocBld, outLineLv, sAbsText);
        }

        public static Field InsertTCFieldForChapter(DocumentBuilder aDocBld, OutlineLevel outLineLv, string sChapterText)
        {
            return InsertTCField(aDocBld, outLineLv, sChapterText);
        }

        public static Field InsertTCFieldForKonditionenTable(DocumentBuilder aDocBld, OutlineLevel outLineLv, string sKondTitle)
        {
            return InsertTCField(aDocBld, outLineLv, sKondTitle);
        }

        public static Field InsertTCFieldForBruttoNettoEntry(DocumentBuilder aDocBld, OutlineLevel outLineLv, string sTotalName)
        {
            return InsertTCField(aDocBld, outLineLv, sTotalName);
        }

        /// <summary>
        /// For BodyText it inserts nothing and returns null, so callers must accept a null field.
        /// Any other level inserts a TC field at the builder's current position.
        /// </summary>
        private static Field InsertTCField(DocumentBuilder aDocBld, OutlineLevel outLineLv, string sT)
        {
            Field fldTC = null;
            if (outLineLv == OutlineLevel.BodyText)
            {
                return fldTC;
            }

            string sTCFieldStr = GetTCFieldString(sT, outLineLv);
            fldTC = aDocBld.InsertField(sTCFieldStr);
            return fldTC;
        }

        //**************************************************
        // Helper method here to compute & return field strings
        static string GetTCFieldString(string sT, OutlineLevel outLineLv)
        {
            string sFieldParam = GetTCFieldParamString(sT, outLineLv);
            string sTCFieldStr = string.Format("TC {0}", sFieldParam);
            return sTCFieldStr;
        }

        static string GetTCFieldParamString(string sT, OutlineLevel outLineLv)
        {
            // In Aspose.Words, OutlineLevel.Level1 is 0, so adding 1 gives Word's 1-based \l
            // level. For example, Level2 with text Prices yields TC "Prices" \l 2. The text is
            // placed between the quotes as it is.
            int iLevel = (int)outLineLv + 1;
            return GetTCFieldParamString(sT, iLevel);
        }

        static string GetTCFieldParamString(string sT, int iLevel)
        {
            return string.Format("\"{0}\" \\l {1}", sT, iLevel);
        }
    }
}
