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
    public enum SaveFormat { Unknown = 0, Doc = 10, Docx = 20, Text = 70, Pdf = 40, Xps = 41 }

    public class Document : DocumentBase
    {
        MailMerge d_mm;

        public Document()
        {
            var s = new Section(this);
            AppendChild(s);
            s.EnsureMinimum();
        }

        public Document(string fileName) { using (var fs = File.OpenRead(fileName)) DocxReader.Load(this, fs); }
        public Document(Stream stream) { DocxReader.Load(this, stream); }

        public override NodeType NodeType => NodeType.Document;
        public SectionCollection Sections => new SectionCollection(this);
        public Section FirstSection => Sections[0];
        public Section LastSection => Sections[-1];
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
            foreach (var st in Descendants().OfType<FieldStart>().Where(f => f.FieldType == FieldType.FieldDate).ToList())
                new Field(st).Result = DateTime.Now.ToShortDateString();
        }

        internal override void CopyParts(Node src, bool deep)
        {
            base.CopyParts(src, deep);
            BuiltInDocumentProperties = ((Document)src).BuiltInDocumentProperties.Copy();
            d_mm = null;
        }

        public void Save(string fileName) => Save(fileName, FormatOf(fileName));
        public void Save(string fileName, SaveFormat saveFormat) => Save(fileName, SaveOptions.CreateSaveOptions(saveFormat));
        public void Save(string fileName, SaveOptions saveOptions)
        {
            using (var fs = File.Create(fileName)) Save(fs, saveOptions);
        }
        public void Save(Stream stream, SaveFormat saveFormat) => Save(stream, SaveOptions.CreateSaveOptions(saveFormat));

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            switch (saveOptions.SaveFormat)
            {
                case SaveFormat.Pdf: PdfWriter.Write(this, stream, saveOptions as PdfSaveOptions); break;
                case SaveFormat.Xps: XpsWriter.Write(this, stream); break;
                case SaveFormat.Text:
                    var b = System.Text.Encoding.UTF8.GetBytes(PlainText());
                    stream.Write(b, 0, b.Length); break;
                default: DocxWriter.Write(this, stream); break;
            }
        }

        static SaveFormat FormatOf(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".pdf": return SaveFormat.Pdf;
                case ".xps": return SaveFormat.Xps;
                case ".txt": return SaveFormat.Text;
                default: return SaveFormat.Docx;
            }
        }
    }

    // Never grants a licence: the library stays unlicensed (evaluation mode), as without a valid key.
    public class License
    {
        public void SetLicense(string licenseName) { }
        public void SetLicense(Stream stream) { }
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
    public enum PdfEncryptionAlgorithm { RC4_40, RC4_128 }

    [Flags]
    public enum PdfPermissions
    {
        DisallowAll = 0, Printing = 4, ModifyContents = 8, ContentCopy = 16, ModifyAnnotations = 32, FillIn = 256,
        ContentCopyForAccessibility = 512, DocumentAssembly = 1024, HighResolutionPrinting = 2048, AllowAll = 0xFFFF
    }

    public class PdfEncryptionDetails
    {
        public PdfEncryptionDetails(string userPassword, string ownerPassword, PdfEncryptionAlgorithm encryptionAlgorithm)
        { UserPassword = userPassword; OwnerPassword = ownerPassword; EncryptionAlgorithm = encryptionAlgorithm; }
        public string UserPassword { get; set; }
        public string OwnerPassword { get; set; }
        public PdfEncryptionAlgorithm EncryptionAlgorithm { get; set; }
        public PdfPermissions Permissions { get; set; } = PdfPermissions.DisallowAll;
    }

    public abstract class SaveOptions
    {
        public abstract SaveFormat SaveFormat { get; }

        public static SaveOptions CreateSaveOptions(SaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case SaveFormat.Pdf: return new PdfSaveOptions();
                case SaveFormat.Xps: return new XpsSaveOptions();
                default: return new PlainSaveOptions(saveFormat == SaveFormat.Text ? SaveFormat.Text : SaveFormat.Docx);
            }
        }
    }

    class PlainSaveOptions : SaveOptions
    {
        readonly SaveFormat d_f;
        internal PlainSaveOptions(SaveFormat f) { d_f = f; }
        public override SaveFormat SaveFormat => d_f;
    }

    public abstract class FixedPageSaveOptions : SaveOptions
    {
        public int PageIndex { get; set; }
        public int PageCount { get; set; } = int.MaxValue;
    }

    public class PdfSaveOptions : FixedPageSaveOptions
    {
        public override SaveFormat SaveFormat => SaveFormat.Pdf;
        public PdfEncryptionDetails EncryptionDetails { get; set; }
    }

    public class XpsSaveOptions : FixedPageSaveOptions
    {
        public override SaveFormat SaveFormat => SaveFormat.Xps;
    }
}

// Namespaces the project only imports
namespace Aspose.Words.Lists { class NamespaceHolder { } }
namespace Aspose.Words.Layout { class NamespaceHolder { } }
namespace Aspose.Words.Fonts { class NamespaceHolder { } }
namespace Aspose.Words.Shaping { class NamespaceHolder { } }
namespace Aspose.Words.Rendering { class NamespaceHolder { } }
namespace Aspose.Words.Notes { public enum FootnoteNumberingRule { Continuous, RestartSection, RestartPage } }
