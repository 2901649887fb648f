/*
 * Turns the Aspose.Words document inside an ObroniaGenDoc into an XpsDocument for WPF display. It
 * either saves XPS to a temp file, or saves it into a memory stream whose package is registered in
 * PackageStore under a pack URI, and it can also write a temporary PDF copy. The fields hold the
 * open document, its package, its URI and the temp paths between calls. Callers set the mode
 * fields, call CreateXpsDocument, read the result through GetXpsDoc or GetXpsFixedDoc, then call
 * CleanUp to close and unregister packages and delete the temp files. CreateXpsDocument calls
 * CleanUp itself when a previous document is still open.
 */
using Aspose.Words;
using Aspose.Words.Saving;
using PRIDALOR.ObroniaPrinting.DocGen;
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace PRIDALOR.ObroniaPrinting.DocPreviewWPFWithXPS
{
    public class GenDocViewerXpsCreator
    {
        public enum CreateMode { eToTempFile, eToMemoryStream }
        
        /// <summary>
        /// Zero-byte file made by GetTempFileName. The XPS is written to the same path plus .xps,
        /// so tmp1A2B.tmp gets tmp1A2B.tmp.xps beside it, and CleanUp deletes both.
        /// </summary>
        private string d_sTempFile = "";
        private string d_xpsFileName = "";
        private string d_sPDFTempFile = "";
            
        
        //The XpsDocument class gets a name for the pseudo-filename when the container is loaded.
        //This name is used later to tell the container to release its loader and the package
        //it is encapsulating. 
        Package          d_xpsPackage = null;
        XpsDocument      d_xpsDoc = null;
        System.Uri       d_xpsDocUri = null;

        /// <summary>
        /// Set this before CreateXpsDocument and keep it unchanged until CleanUp, because CleanUp
        /// picks how to release resources from the current value.
        /// </summary>
        public CreateMode d_createMode = CreateMode.eToTempFile;
        public bool d_saveAsTempPDF = false;

        public GenDocViewerXpsCreator()
        {

        }

        /// <summary>
        /// Clears only the open-document state; the temp file paths keep their last values.
        /// </summary>
        private void Reset()
        {
            d_xpsFileName = "";
            d_xpsPackage = null;
            d_xpsDoc = null;
            d_xpsDocUri = null;
        }

        /// <summary>
        /// Returns true only when an XpsDocument was opened and has a URI. Errors while opening it
        /// are caught and put into sErr as the message plus the stack trace. Errors from the Aspose
        /// saves, which run before the try block, are not caught here.
        /// </summary>
        public bool CreateXpsDocument(ObroniaGenDoc genDoc, out string sErr)
        {
            if (d_xpsDoc != null)
            {
                CleanUp();
            }
            sErr = "";

            Aspose.Words.Document innerDoc = genDoc.GetInnerDocument();
            if (innerDoc != null)
            {
                if (d_createMode == CreateMode.eToTempFile)
                {
                    d_sTempFile = System.IO.Path.GetTempFileName();

                    d_xpsFileName = d_sTempFile + ".xps";
                    innerDoc.Save(d_xpsFileName, SaveFormat.Xps);
                }

                if (d_saveAsTempPDF)
                {
                    d_sPDFTempFile = System.IO.Path.GetTempFileName();
                    d_sPDFTempFile += ".pdf";

                    innerDoc.Save(d_sPDFTempFile, SaveFormat.Pdf);
                }

                Uri memoryStreamUri = null;
                if (d_createMode == CreateMode.eToMemoryStream)
                {
                    MemoryStream xpsStream = new MemoryStream();
                    SaveOptions opts = SaveOptions.CreateSaveOptions(SaveFormat.Xps);
                    innerDoc.Save(xpsStream, opts);
                    // Save leaves the position at the end of the stream, so it is rewound for
                    // Package.Open to read the XPS from the start.
                    xpsStream.Position = 0;

                    d_xpsPackage = Package.Open(xpsStream, FileMode.Open, System.IO.FileAccess.ReadWrite);
                    // The pack URI is constant, so CleanUp must have removed the previous
                    // registration before another in-memory document can be registered.
                    memoryStreamUri = new Uri("pack://temp.xps");
                    PackageStore.AddPackage(memoryStreamUri, d_xpsPackage);
                }

                try
                {
                    if (d_createMode == CreateMode.eToTempFile)
                    {
                        d_xpsDoc = new System.Windows.Xps.Packaging.XpsDocument(d_xpsFileName, FileAccess.Read);
                    }

                    if (d_createMode == CreateMode.eToMemoryStream)
                    {
                        d_xpsDoc = new XpsDocument(d_xpsPackage, CompressionOption.SuperFast, memoryStreamUri.AbsoluteUri);
                    }

                    d_xpsDocUri = d_xpsDoc.Uri;
                }
                catch (Exception ex)
                {
                    sErr = ex.Message;
                    sErr = ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace;
                }
            }
            else
            {
                sErr = "ObroniaGenDoc hat kein inneres Document (ist null).";
            }

            return ((d_xpsDoc != null) && (d_xpsDocUri != null));
        }

        public XpsDocument GetXpsDoc()
        {
            return d_xpsDoc;
        }

        /// <summary>
        /// Returns null, with the reason in sErr, when no document is open or when reading its
        /// fixed document sequence throws.
        /// </summary>
        public FixedDocumentSequence GetXpsFixedDoc(out string sErr)
        {
            sErr = "";
            FixedDocumentSequence fdsq = null;

            if (d_xpsDoc != null)
            {
                try
                {
                    fdsq = d_xpsDoc.GetFixedDocumentSequence();
                }
                catch (Exception ex)
                {
                    sErr = ex.Message;
                    sErr = ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace;
                }
            }
            else
            {
                sErr = "XPSDocument nicht vorhanden (ist null).";
            }

            return fdsq;
        }

        public void CleanUp()
        {
            if (d_xpsDoc != null)
            {
                if (d_createMode == CreateMode.eToTempFile)
                {
                    // In file mode the package is fetched from PackageStore by the document URI
                    // and closed first, so the .xps file is no longer held open when it is
                    // deleted.
                    Package package = PackageStore.GetPackage(d_xpsDocUri);
                    package.Close();
                    System.IO.File.Delete(d_xpsFileName);

                    PackageStore.RemovePackage(d_xpsDocUri);

                    System.IO.File.Delete(d_sTempFile);
                }

                if (d_createMode == CreateMode.eToMemoryStream)
                {
                    d_xpsPackage.Close();
                    PackageStore.RemovePackage(d_xpsDocUri);
                }

                if (d_saveAsTempPDF)
                {
                    if (!string.IsNullOrEmpty(d_sPDFTempFile))
                    {
                        System.IO.File.Delete(d_sPDFTempFile);
                    }
                }

                Reset();
            }
        }
    }
}
