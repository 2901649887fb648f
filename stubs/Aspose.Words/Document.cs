// Stand-in for Aspose.Words written for PRIDALOR: the document (load, save, fields update, page count), licence, properties.
using System;
using System.IO;
using System.Linq;
using Aspose.Words.Fields;
using Aspose.Words.Properties;
using Aspose.Words.Reporting;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public enum SaveFormat { Docx = 20, Text = 70, Pdf = 40, Xps = 41 }

    public class Document : DocumentBase
    {
        MailMerge d_mm;

        public Document()
        {
            var s = new Section(this);
            AppendChild(s);
            s.EnsureMinimum();
        }

        /// <summary>
        /// The file is read as DOCX only, whereas Aspose.Words also detects and loads other formats
        /// such as DOC, RTF or HTML.
        /// </summary>
        public Document(string fileName) { using (var fs = File.OpenRead(fileName)) DocxReader.Load(this, fs); }

        public override NodeType NodeType => NodeType.Document;
        public SectionCollection Sections => new SectionCollection(this);
        public Section FirstSection => Sections[0];
        public BuiltInDocumentProperties BuiltInDocumentProperties { get; private set; } = new BuiltInDocumentProperties();
        public MailMerge MailMerge => d_mm ?? (d_mm = new MailMerge(this));
        public int PageCount => PageLayout.Run(this).Pages;

        public void EnsureMinimum()
        {
            if (Sections.Count == 0) AppendChild(new Section(this));
            FirstSection.EnsureMinimum();
        }

        public void UpdatePageLayout() => PageLayout.UpdatePageFields(this, PageLayout.Run(this));

        public void UpdateFields()
        {
            foreach (var st in Descendants().OfType<FieldStart>().Where(f => f.FieldType == FieldType.FieldTOC).ToList()) Toc.Update(this, new Field(st));
            var lay = PageLayout.Run(this);
            PageLayout.UpdatePageFields(this, lay);
            // DATE results always use the short date pattern and ignore any \@ format switch in
            // the field code, which Aspose.Words applies.
            foreach (var st in Descendants().OfType<FieldStart>().Where(f => f.FieldType == FieldType.FieldDate).ToList())
                new Field(st).Result = DateTime.Now.ToShortDateString();
        }

        internal override void CopyParts(Node src, bool deep)
        {
            base.CopyParts(src, deep);
            BuiltInDocumentProperties = ((Document)src).BuiltInDocumentProperties.Copy();
            d_mm = null;
        }

        public void Save(string fileName, SaveFormat saveFormat) => Save(fileName, SaveOptions.CreateSaveOptions(saveFormat));
        public void Save(string fileName, SaveOptions saveOptions)
        {
            using (var fs = File.Create(fileName)) Save(fs, saveOptions);
        }
        public void Save(Stream stream, SaveFormat saveFormat) => Save(stream, SaveOptions.CreateSaveOptions(saveFormat));

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            if (saveOptions is PdfSaveOptions pdf) PdfWriter.Write(this, stream, pdf);
            else if (saveOptions is XpsSaveOptions) XpsWriter.Write(this, stream);
            else DocxWriter.Write(this, stream);
        }
    }

    // Never grants a licence: the library stays unlicensed (evaluation mode), as without a valid key.
    public class License
    {
        public void SetLicense(string licenseName) { }
    }
}

namespace Aspose.Words.Properties
{
    public class BuiltInDocumentProperties
    {
        public string Title { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Author { get; set; } = "";
        public string Company { get; set; } = "";
        public string Comments { get; set; } = "";
        public string Keywords { get; set; } = "";
        public string NameOfApplication { get; set; } = "";
        public DateTime CreatedTime { get; set; } = DateTime.Now;
        internal BuiltInDocumentProperties Copy() => (BuiltInDocumentProperties)MemberwiseClone();
    }
}

namespace Aspose.Words.Saving
{
    public enum PdfEncryptionAlgorithm { RC4_128 }

    [Flags]
    public enum PdfPermissions
    {
        DisallowAll = 0, Printing = 4, DocumentAssembly = 1024, HighResolutionPrinting = 2048
    }

    public class PdfEncryptionDetails
    {
        public PdfEncryptionDetails(string userPassword, string ownerPassword, PdfEncryptionAlgorithm encryptionAlgorithm)
        { UserPassword = userPassword; OwnerPassword = ownerPassword; }
        internal string UserPassword { get; }
        internal string OwnerPassword { get; }
        public PdfPermissions Permissions { get; set; } = PdfPermissions.DisallowAll;
    }

    // Save(.., SaveFormat) picks the writer by the options' type (.docx for any other format)
    public class SaveOptions
    {
        internal SaveOptions() { }
        /// <summary>
        /// SaveFormat.Text thus yields a DOCX file here, whereas Aspose.Words writes plain text for
        /// it.
        /// </summary>
        public static SaveOptions CreateSaveOptions(SaveFormat saveFormat) =>
            saveFormat == SaveFormat.Pdf ? new PdfSaveOptions() : saveFormat == SaveFormat.Xps ? new XpsSaveOptions() : new SaveOptions();
    }

    public class PdfSaveOptions : SaveOptions
    {
        public int PageIndex { get; set; }
        public int PageCount { get; set; } = int.MaxValue;
        public PdfEncryptionDetails EncryptionDetails { get; set; }
    }

    public class XpsSaveOptions : SaveOptions { }
}

// Namespaces the project only imports (FootnoteNumberingRule is only aliased)
namespace Aspose.Words.Lists { class NamespaceHolder { } }
namespace Aspose.Words.Layout { class NamespaceHolder { } }
namespace Aspose.Words.Fonts { class NamespaceHolder { } }
namespace Aspose.Words.Shaping { class NamespaceHolder { } }
namespace Aspose.Words.Rendering { class NamespaceHolder { } }
namespace Aspose.Words.Notes { public enum FootnoteNumberingRule { } }
