/*
 * Holds the fixed labels, fonts, spacing and switches used for printing, and provides the shared
 * base for generators that build an Aspose.Words document. A derived generator first sets
 * PrintOptions, and Layout if needed. It then calls SetupDoc, which creates the document and
 * builder, fills the built-in properties and creates the table-of-contents generator from the
 * options' TOC settings. Next, SetupPrintBlockFactory picks the print block factory for the
 * layout. After the content is appended, GetD5Doc wraps the live document together with the print
 * name and d_config. The document, builder, options, config and factory are instance state shared
 * by these steps, so the steps only work in this order.
 */
using System.Collections.Generic;
using System.IO;
using PRIDALOR.ObroniaPrinting.DocPrint;
using PRIDALOR.ObroniaPrinting.DocGen;
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;


namespace PRIDALOR.ObroniaPrinting.Devis.DocGen
{
    /// <summary>
    /// The constructor fills the header and footer fields inherited from PrintConfig. The readonly
    /// fields below carry labels, font sizes, spacing in millimetres and feature switches that are
    /// reached through d_config.
    /// </summary>
    public class GenDocPrintInternalConfig : PrintConfig
    {
        /// <summary>
        /// This is a width addition in millimetres. It is static and therefore shared by all
        /// instances, unlike the per-instance width additions further down.
        /// </summary>
        public static readonly double d_katalogPosSingleWidthLongVersionAddMM = 10;

        public readonly string d_sHdLabelSeite = "Seite";
        public readonly string d_sHdLabelProj = "Projekt:";
        public readonly string d_sHdLabelObje = "Objekt:";
        public readonly string d_sHdLabelDatum = "Datum";

        /// <summary>
        /// GetD5Doc saves a temporary .docx copy of the document only when this is true, and
        /// KatalogDocGenerator.Dispose deletes that copy again.
        /// </summary>
        public readonly bool d_dbgSaveDocToTemp;
        public readonly bool d_dbgAddTableFrames;

        public readonly string d_sFilterDescKA = "KA";
        public readonly string d_sFilterDescOGPSL = "OG/PSL";
        public readonly string d_sFilterDescEG = "EG";
        public readonly string d_sFilterDescTYP = "Einr.Typ";
        public readonly string d_sFilterDescNGL = "NGL";
        public readonly string d_sFilterDescRGL = "RGL";
        public readonly string d_sFilterDescVARGR = "VarGr";
        public readonly string d_sFilterDescVB = "VB";
        public readonly string d_sFilterTmgAndChapCHAP = "Kapitel";
        public readonly string d_sAttFilterLabelMENGEN = "Menge";
        public readonly string d_sAttFilterLabelPREISE = "Preis";
        public readonly string d_sAttFilterLabelAUSMASSE = "Ausmass";
        public readonly string d_sHeaderPartIfKapPosIsNull = "DOKUMENT";

        public readonly double d_paraSpaceBeforeSecHeaderKapitelTextMM = 3.0;
        public readonly double d_paraSpaceAfterSecHeaderKapitelTextMM = 3.0;

        /// <summary>
        /// Static, so the setting is the same for every config instance.
        /// </summary>
        public static readonly bool d_doFirstPageHeaderFooterDifferent = true;

        public readonly bool d_footerBackColorSameAsHeader = true;
        public readonly bool d_footerTextColorSameAsHeader = true;
        public readonly bool d_footerFrameColorSameAsHeader = true;

        /// <summary>
        /// This is the same font constant that the constructor uses for all header and footer
        /// fonts, so body, header and footer share one typeface.
        /// </summary>
        public readonly string d_FontName = PRIDALOR.D5Constants.Names.sFontNameTahoma;
        public readonly double d_FontSizeRegular = 10;
        public readonly double d_FontSizeSmall = 8;

        public readonly double d_devisPosSingleWidthLongVersionAddMM = 20;
        public readonly double d_devisPosDoubleWidthLongVersionAddMM = 5;
        public readonly double d_katalogPosDoubleWidthLongVersionAddMM = 20;

        // Versuche, keinen Umbruch im Katalog zu bekommen, wenn der Post zu lang ist
        public readonly int d_maxPosTextLinesKeepTogether = 10;

        public readonly bool d_writeKondBruttoEntry = true;

        public readonly bool d_writeTotalvRGLine = true;

        // Text für den Zeilenumbruch bei der EIne Ausmassformel durchs Prog
        public readonly string d_sAusmassFormelLineBreak = "\r\n";

        public readonly bool d_prependMarkers = true;

        public readonly string d_bookmarkPrefixForTypesDevisPosition = "BmkDvPos-";

        /// <summary>
        /// Header text uses 10 pt. The filter descriptions and the footer use 8 pt. All of them use
        /// the same font as d_FontName.
        /// </summary>
        public GenDocPrintInternalConfig()
        {
            d_HdFontName = D5Constants.Names.sFontNameTahoma;
            d_HdFontSize = 10.0;
            d_HdFilterDescFontName = D5Constants.Names.sFontNameTahoma;
            d_HdFilterDescFontSize = 8.0;

            d_FtFontName = D5Constants.Names.sFontNameTahoma;
            d_FtFontSize = 8.0;
            d_sFtText1 = "PRIDALOR.3";
            d_sFtLabelSeite = "Seite";
        }
    }


    /// <summary>
    /// Owns one Aspose.Words document and its builder per build. Derived classes fill the document
    /// and report the table-of-contents section and its page-count fields.
    /// </summary>
    public abstract class GenDocGenerator
    {


        List<IPrintableBlock> d_printBlockList = new List<IPrintableBlock>();
        Aspose.Words.Document d_aDoc;        // Ergbnis der Erstellung
        Aspose.Words.DocumentBuilder d_aDocBld;      // Ergbnis der Erstellung

        protected string d_sTempDocFileName = "";
        protected string d_sTempDocFileNameDocx = "";

        /// <summary>
        /// The license is applied in the constructor, so it is in place before SetupDoc creates any
        /// document.
        /// </summary>
        public GenDocGenerator()
        {
            Aspose.Words.License aLizenz = new Aspose.Words.License();
            aLizenz.SetLicense("PRIDALORLib8.lic");

        }


        /// <summary>
        /// Selects which factory SetupPrintBlockFactory creates. If it is never set, it holds
        /// eLayout01, the enum's first value.
        /// </summary>
        public eLayout Layout
        {
            get
            {
                return d_layout;
            }
            set
            {
                d_layout = value;
            }
        }

        /// <summary>
        /// Must be set before SetupDoc, which reads d_opts.d_tocOpts; with null options that call
        /// throws a NullReferenceException.
        /// </summary>
        public GenDocUserPrintOptions PrintOptions
        {
            get
            {
                return d_opts;
            }
            set
            {
                d_opts = value;
            }
        }


        /// <summary>
        /// EnsureMinimum gives the new document a section, a body and a paragraph, so GetSection01
        /// and PrintTestLine find them. The builder writes into this same document. The TOC
        /// generator receives the document, the builder and the TOC options, which is why d_opts
        /// must already be set.
        /// </summary>
        protected void SetupDoc()
        {
            d_aDoc = new Aspose.Words.Document();
            d_aDoc.EnsureMinimum();
            d_aDocBld = new Aspose.Words.DocumentBuilder(d_aDoc);

            d_aDoc.BuiltInDocumentProperties.Author = PRIDALOR.ObroniaPrinting.DocGen.PrintConfig.d_docAuthorName;
            d_aDoc.BuiltInDocumentProperties.NameOfApplication = PRIDALOR.ObroniaPrinting.DocGen.PrintConfig.d_docNameOfApplication;
            d_aDoc.BuiltInDocumentProperties.Company = PRIDALOR.ObroniaPrinting.DocGen.PrintConfig.d_docCompany;

            d_tocGen = new GenDocTOCGenerator(this, d_aDoc, d_aDocBld, d_opts.d_tocOpts);
        }

        /// <summary>
        /// For a layout outside the two cases, the factory is left as it was, which is null if none
        /// was created before.
        /// </summary>
        protected void SetupPrintBlockFactory(PosPrintBlockFactory.eDocContent eDocCont)
        {
            switch (d_layout)
            {
                case eLayout.eLayout01:
                    d_printBlockFactory = new PosPrintBlockFactoryLayout01(d_aDoc, eDocCont);
                    break;

                case eLayout.eLayout02:
                    d_printBlockFactory = new PosPrintBlockFactoryLayout02(d_aDoc, eDocCont);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// After SetupDoc's EnsureMinimum, this first section exists.
        /// </summary>
        protected Section GetSection01()
        {
            Section aSection01 = d_aDoc.Sections[0];
            return aSection01;
        }

        /// <summary>
        /// Adds the text as a new run at the end of the first section body's first paragraph.
        /// </summary>
        protected void PrintTestLine(string sText)
        {
            Run aRun = new Run(d_aDoc, sText);
            d_aDoc.FirstSection.Body.FirstParagraph.Runs.Add(aRun);
        }

        GenDocGenerator.eLayout d_layout;
        GenDocUserPrintOptions d_opts;
        protected GenDocPrintInternalConfig d_config;
        /// <summary>
        /// Created by SetupDoc. Derived classes call its GenerateIf after all content has been
        /// appended.
        /// </summary>
        protected GenDocTOCGenerator d_tocGen = null;

        protected PosPrintBlockFactory d_printBlockFactory;

        protected GenDocUserPrintOptions.OptsPerDokType d_optDokType;

        public abstract Section GetTocSection();

        public abstract List<Field> GetTocSectionNumPagesFieldList();


        /// <summary>
        /// With the debug switch on, Path.GetTempFileName creates an empty temp file, and the
        /// document is saved beside it under the same name plus .docx. Both names are kept so that
        /// the derived Dispose can delete them. The result wraps the live document rather than the
        /// saved file and carries d_config, so d_config must be assigned first.
        /// </summary>
        protected ObroniaGenDoc GetD5Doc(string sPrtName, ObroniaGenDoc.eDocT eT)
        {
            if (d_config.d_dbgSaveDocToTemp)
            {
                d_sTempDocFileName = Path.GetTempFileName();
                d_sTempDocFileNameDocx = d_sTempDocFileName + ".docx";
                d_aDoc.Save(d_sTempDocFileNameDocx, Aspose.Words.SaveFormat.Docx);
            }
            var aRes = new ObroniaGenDoc(d_aDoc, eT);
            {
                aRes.DocPrintName = sPrtName;
                aRes.d_configUsed = d_config;
            }
            return aRes;
        }

        public Aspose.Words.Document GetADoc
        {
            get { return d_aDoc; }
        }

        public Aspose.Words.DocumentBuilder GetADocBld
        {
            get { return d_aDocBld; }
        }


        public static readonly string d_sPrintInvalidSuchtitelSpez = "Spezifikation";
        public static readonly string d_sPrintInvalidSuchtitelUebrige = "Uebrige";

        /// <summary>
        /// Returns true only when the search title has exactly one line and that line equals one of
        /// the two constants above; the string comparison is case-sensitive. A null position, a
        /// null title, or two or more lines give false. For example, the single line "Uebrige"
        /// gives true, while the same line followed by a second line gives false.
        /// </summary>
        public static bool IsPrintInvalidSuchtitel(PRIDALOR.LANLAVIK.KatalogPosition d5Pos)
        {
            bool bRes = false;
            if (d5Pos != null && d5Pos.Suchtiteltext != null && d5Pos.Suchtiteltext.CountTextzeilen == 1)
            {
                string s = d5Pos.Suchtiteltext.GetTextzeile(0).Text;
                bRes = ((s == d_sPrintInvalidSuchtitelSpez) || (s == d_sPrintInvalidSuchtitelUebrige));
            }
            return bRes;
        }

        /// <summary>
        /// Chooses between the two factory classes in SetupPrintBlockFactory.
        /// </summary>
        public enum eLayout
        {
            eLayout01, eLayout02
        }

    }


}
