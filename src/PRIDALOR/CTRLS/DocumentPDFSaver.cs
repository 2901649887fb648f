/*
 * Saves the Aspose.Words document inside an ObroniaGenDoc as a PDF at the given path. The PDF can
 * optionally be encrypted with restricted permissions and opened afterwards. Title, creation time
 * and subject are overwritten only for the save and then set back, so the in-memory document keeps
 * its own metadata.
 */
using Aspose.Words;
using Aspose.Words.Saving;
using PRIDALOR.ObroniaPrinting;
using PRIDALOR.ObroniaPrinting.DocGen;
using System;
using System.Diagnostics;
using System.IO;
using Aspose.Words.Properties;

namespace PRIDALOR.CTRLS
{
    public class GenDocPDFSaver
    {
        public enum CallMode {eDocViewer, eBatchPrintKatalog}


        /// <summary>
        /// Writes nothing when the inner document is null or when sPathName is null or empty.
        /// </summary>
        public void SaveAsPDF(ObroniaGenDoc genDoc, CallMode eCallMode, bool applyReadOnlyRestrictions, string sPathName, bool showPDF)
        {
            Document docAspose = genDoc.GetInnerDocument();
            if (docAspose != null)
            {
                // Drops the folder and extension from the print name, so C:\out\Angebot.docx
                // becomes Angebot, which then becomes the PDF title.
                string sDocTitle = Path.GetFileNameWithoutExtension(genDoc.DocPrintName);

                bool doNormalOp = true;

                if (doNormalOp)
                {
                    string sPDFPathName = sPathName;
                    if (string.IsNullOrEmpty(sPDFPathName) == false)
                    {
                        PdfSaveOptions opts = new PdfSaveOptions();
                        // Exports the full document, from page index 0 through the document's own
                        // page count.
                        opts.PageIndex = 0;
                        opts.PageCount = docAspose.PageCount;

                        if (applyReadOnlyRestrictions)
                        {
                            PdfEncryptionDetails details = new PdfEncryptionDetails("", "OWNER_PASSWORD_PLACEHOLDER", Aspose.Words.Saving.PdfEncryptionAlgorithm.RC4_128);
                            // Starting from DisallowAll means only the three flags OR'ed in below
                            // are granted, and every other permission stays denied.
                            details.Permissions = PdfPermissions.DisallowAll;
                            details.Permissions |= PdfPermissions.Printing;                //Printing is allowed.
                            details.Permissions |= PdfPermissions.DocumentAssembly;        //Assembling the document is allowed.
                            details.Permissions |= PdfPermissions.HighResolutionPrinting;  //High resolution printing is allowed.
                            opts.EncryptionDetails = details;
                        }

                        // The current values are kept here so they can be written back once Save
                        // has run.
                        BuiltInDocumentProperties originalPrintProperties = docAspose.BuiltInDocumentProperties;
                        string originalTitle = originalPrintProperties.Title;
                        DateTime originalCreatedTime = originalPrintProperties.CreatedTime;
                        string originalSubject = originalPrintProperties.Subject;
                        docAspose.BuiltInDocumentProperties.Title = sDocTitle;
                        docAspose.BuiltInDocumentProperties.CreatedTime = DateTime.Now;
                        docAspose.BuiltInDocumentProperties.Subject = "Generated PDF";
                        docAspose.Save(sPDFPathName, opts);
                        docAspose.BuiltInDocumentProperties.Title = originalTitle;
                        docAspose.BuiltInDocumentProperties.CreatedTime = originalCreatedTime;
                        docAspose.BuiltInDocumentProperties.Subject = originalSubject;

                        if (showPDF)
                        {
                            Process.Start(sPDFPathName);
                        }
                    }
                }
            }
        }
    }
}
