/*
 * Builds the page footer for one document section. InitializeFrom chooses a left-hand label from
 * the footer kind and copies font, page label and trailing text from the config. AppendPrint later
 * moves the builder to the remembered section and writes the primary footer. It also writes a
 * first-page footer for the first section when the static config flag asks for one. Each footer is
 * one shaded, bordered paragraph with two tab stops: the label and content type come first, then
 * "page X [von Y]", then the trailing text. BuildDocElements does nothing, so InitializeFrom must
 * run before AppendPrint.
 */
#region Using Directives

using System;

using PRIDALOR.LANLAVIK;

using PRIDALOR.ObroniaPrinting.Devis.DocGen;

using PRIDALOR.LIB;

#endregion Using Directives

using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Saving;
using Aspose.Words.Tables;
using Aspose.Words.Layout;


namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    #region FooterPrintBlock

    public class FooterPrintBlock : HeaderFooterPrintBlock, IPrintableBlock
    {
        /// <summary>
        /// Left-hand footer label; it stays empty for kinds the switch does not set, such as
        /// catalogue document level.
        /// </summary>
        string d_sKapCount = "";

        double d_FtFontSize = 0.0;

        string d_FtFontName = "", d_sFtLabelSeite = "", d_sFtText1 = "";

        Section d_sec = null;

        // ==========================================================================================
        // ==========================================================================================
        // ==========================================================================================

        public void InitializeFrom(PosPrintBlockFactory itsFact, HdFtKind hdFtKind, KatalogPosition dPos, int iKap, int iKapCount, DocHeaderData docData, TeilmengenFilterDescription fltDesc, TeilmengenUNDKapitelFilter fltDescTmgAndChap, Section curSec, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {

            // The base initialisation runs first, and the section is kept so AppendPrint can
            // locate it by index in the document later.
            InitializeFrom(itsFact, hdFtKind, iKap, iKapCount, docData, fltDesc, fltDescTmgAndChap, config, pOpts);
            d_sec = curSec;

            // The config text is the default trailing text; only catalogue sections replace it.
            string sFtText1 = config.d_sFtText1;

            switch (d_hdFtKind)
            {
                case HdFtKind.eDevisTOC:
                    d_sKapCount = "Inhaltsverzeichnis";
                    break;

                case HdFtKind.eDevisDocLevel:
                    d_sKapCount = string.Format("Zusammenstellung (aus {0} Kapiteln)", iKapCount);
                    break;

                case HdFtKind.eDevisKapitel:
                    // Example: iKap 3 and iKapCount 8 give "Kapitel 3 von 8".
                    d_sKapCount = string.Format("Kapitel {0} von {1}", iKap, iKapCount);
                    break;

                case HdFtKind.eKatalogTOC:
                    d_sKapCount = "Inhaltsverzeichnis";
                    break;

                case HdFtKind.eKatalogDocLevel:
                    d_sKapCount = "";
                    break;

                case HdFtKind.eKatalogAbschnitt:
                    d_sKapCount = string.Format("Abschnitt {0} von {1}", iKap, iKapCount);
                    // Catalogue sections prefix the config text with the catalogue year, giving "©
                    // {year} CRB / {config text}".
                    sFtText1 = string.Format("© {0} CRB / {1}", docData.d_sDataKatalogVersYYYY, config.d_sFtText1);
                    break;

            }

            d_FtFontName = config.d_FtFontName;
            d_FtFontSize = config.d_FtFontSize;
            d_sFtLabelSeite = config.d_sFtLabelSeite;
            d_sFtText1 = sFtText1;
        }

        // ==========================================================================================
        public void BuildDocElements(Document aDoc)
        {
        }


        // ==========================================================================================
        public void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
        {
            int idx = aDoc.Sections.IndexOf(d_sec);

            aDocBld.MoveToSection(idx);

            this.AddDocFooterPart(aDoc, aDocBld, HeaderFooterType.FooterPrimary);

            // Only the section at index 0 gets a separate first-page footer, filled by the same
            // routine as the primary one.
            if (GenDocPrintInternalConfig.d_doFirstPageHeaderFooterDifferent == true)
            {
                if (idx == 0)
                    this.AddDocFooterPart(aDoc, aDocBld, HeaderFooterType.FooterFirst);
            }

            // Returns the builder from the footer story to the section, so later writes do not
            // land in the footer.
            aDocBld.MoveToSection(idx);
        }

        // ==========================================================================================
        HeaderFooter AddDocFooterPart(Document aDoc, DocumentBuilder aDocBld, HeaderFooterType ftType)
        {
            // An existing footer of this type is reused; a new one is created and attached only
            // when the indexer finds none.
            HeaderFooter footer = aDocBld.CurrentSection.HeadersFooters[ftType];

            if (footer == null)
            {
                footer = new HeaderFooter(aDoc, ftType);

                aDocBld.CurrentSection.HeadersFooters.Add(footer);
            }

            Boolean hatFlt = (this.d_fltDesc != null);

            aDocBld.MoveToHeaderFooter(ftType);

            Paragraph headerPara = new Paragraph(aDoc);

            // footer background color
            headerPara.ParagraphFormat.Shading.BackgroundPatternColor = this.d_headerBackgroundColor;

            footer.Paragraphs.Add(headerPara);

            ATools.DrawParagraphBorders(headerPara, LineStyle.None, LineStyle.Single, LineStyle.None, LineStyle.Single, 0.2d, d_footerFrameColor);

            aDocBld.MoveTo(headerPara);

            this.SetFooterDefaultFont(aDocBld);

            // footer text color
            aDocBld.Font.Color = d_footerTextColor;

            // Middle tab stop sits 10 mm left of half the width after the left margin. Example:
            // 595.3 pt page, 70.9 pt margin gives (595.3 − 70.9) / 2 − 28.35 ≈ 233.9 pt.
            double PosOfTabStopMitte = (aDocBld.CurrentSection.PageSetup.PageWidth - aDocBld.CurrentSection.PageSetup.LeftMargin) / 2 - ConvertUtil.MillimeterToPoint(10);

            headerPara.ParagraphFormat.TabStops.Add(PosOfTabStopMitte, TabAlignment.Left, TabLeader.None);

            // The right tab stop is fixed at 175 mm (≈ 496 pt) whatever the page width, so the
            // trailing text is right-aligned there.
            double PosOfTabStopRechts = ConvertUtil.MillimeterToPoint(175);

            headerPara.ParagraphFormat.TabStops.Add(PosOfTabStopRechts, TabAlignment.Right, TabLeader.None);

            string str1 = string.Format("{0}", d_sKapCount);
            aDocBld.Write(str1);

            // Table-of-contents footers omit the content-type name and filter hint in parentheses.
            if (d_hdFtKind != HdFtKind.eDevisTOC && d_hdFtKind != HdFtKind.eKatalogTOC)
            {
                aDocBld.Write("    (");
                aDocBld.Write(PrintDokTypeInfo.GetNameForType(this.d_theContentTypeToPrint, false));

                if (hatFlt == true)
                {
                    aDocBld.Write(" , Filter");
                }

                aDocBld.Write(")");
            }

            string str2 = string.Format("\t{0} ", d_sFtLabelSeite);
            aDocBld.Write(str2);

            // ==============================================================
            aDocBld.InsertField("PAGE", "");

            // Auto writes " von " plus a NUMPAGES field, Keine writes nothing after the page
            // number, and any other value is printed as a fixed total. Example: 12 gives "{label}
            // 5 von 12".
            if ((d_iDocPagesCount == HeaderFooterPrintBlock.DocPagesCountCodeAuto) || (d_iDocPagesCount == HeaderFooterPrintBlock.DocPagesCountCodeKeine))
            {
                if (d_iDocPagesCount == HeaderFooterPrintBlock.DocPagesCountCodeAuto)
                {
                    aDocBld.Write(" von ");
                    Field pgNumFld = aDocBld.InsertField("NUMPAGES", "");

                    if (pgNumFld != null)
                    {
                        // Each inserted NUMPAGES field is recorded in the base-class list and the
                        // flag is raised, so the fields can be located and processed after the
                        // footers are built.
                        d_numPagesFldList.Add(pgNumFld);
                        d_needsModifySectionPagesCount = true;
                    }

                }
                
            }
            else
            {
                aDocBld.Write(" von ");
                aDocBld.Write(d_iDocPagesCount.ToString());

            }
            // ==============================================================

            string str3 = string.Format("\t{0}", d_sFtText1);
            aDocBld.Write(str3);

            return footer;
        }

        // ==========================================================================================
        void SetFooterDefaultFont(DocumentBuilder aDocBld)
        {
            aDocBld.Font.Name = d_FtFontName;
            aDocBld.Font.Size = d_FtFontSize;
        }
    }
    #endregion FooterPrintBlock
}
