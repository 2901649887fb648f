/*
 * Turns a generated workbook into an XPS document that WPF can show, either through a temporary
 * .xps file or through an in-memory package registered in the PackageStore. CreateXpsDocument
 * first clears any earlier document with CleanUp, saves the workbook in the chosen mode,
 * optionally writes a temporary PDF copy, and opens the XpsDocument. GetXpsDoc and GetXpsFixedDoc
 * then read from that document. CleanUp closes the package, unregisters it and deletes the temp
 * files, and it must run in the same d_createMode that created the document.
 */
using PRIDALOR.Cells.Generating;
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace PRIDALOR.Cells.Printing
{
    public class CellWkbViewerXpsCreator
    {
        private Package d_xpsPackage = null;
        private XpsDocument d_xpsDoc = null;
        private Uri d_xpsDocUri = null;

         public enum CreateMode { eToTempFile, eToMemoryStream }
        public CellWkbViewerXpsCreator.CreateMode d_createMode = CreateMode.eToTempFile;

        public bool d_saveAsTempPDF=false;

        private string d_sTempFile = "";
        private string d_xpsFileName = "";
        private string d_sPDFTempFile= "";
        public CellWkbViewerXpsCreator() { }

        /// <summary>
        /// Called at the end of CleanUp, so a later CleanUp or CreateXpsDocument sees no document
        /// and skips the teardown.
        /// </summary>
        private void Reset()
        {
            d_xpsFileName = "";
            d_xpsPackage = null;
            d_xpsDoc = null;
            d_xpsDocUri = null;
        }

        /// <summary>
        /// Returns true only when an XpsDocument was opened and its URI read. Otherwise sErr holds
        /// the reason, for example the exception message followed by a blank line and the stack
        /// trace.
        /// </summary>
        public bool CreateXpsDocument(DartusGenCellsWkb cellsWkb, out string sErr)
        {
            if (d_xpsDoc != null)
                CleanUp();

            sErr = ""; // no error

            Aspose.Cells.Workbook aWkb = cellsWkb.GetInnerDocument();

            if (aWkb != null)
            {
                if (d_createMode == CreateMode.eToTempFile)
                {
                    // GetTempFileName creates an empty file, and the XPS is written to that name
                    // plus ".xps", so CleanUp deletes both paths.
                    d_sTempFile = Path.GetTempFileName();
                    d_xpsFileName = d_sTempFile + ".xps";
                    aWkb.Save(d_xpsFileName, Aspose.Cells.SaveFormat.Xps);
                }

                if(d_saveAsTempPDF) 
                {
                    d_sPDFTempFile = Path.GetTempFileName();
                    d_sPDFTempFile += ".pdf";
                    aWkb.Save(d_sPDFTempFile, Aspose.Cells.SaveFormat.Pdf);
                }

                Uri uri = null;

                if (d_createMode == CreateMode.eToMemoryStream)
                {
                    MemoryStream memstr = new MemoryStream();
                    aWkb.Save(memstr, Aspose.Cells.SaveFormat.Xps);
                    // Rewinds the stream after Save so that Package.Open reads the XPS from its
                    // first byte.
                    memstr.Position = 0;

                    d_xpsPackage = Package.Open(memstr, FileMode.Open, FileAccess.ReadWrite);

                    // The fixed URI lets the XpsDocument constructor below find the package
                    // through the PackageStore. It stays registered until CleanUp removes it.
                    string packageUri1 = @"pack://temp.xps";
                    uri = new Uri(packageUri1);
                    PackageStore.AddPackage(uri, d_xpsPackage);
                }
                try
                {
                    if (d_createMode == CreateMode.eToTempFile)
                    {
                        d_xpsDoc = new XpsDocument(d_xpsFileName, FileAccess.Read);
                    }
                    if (d_createMode == CreateMode.eToMemoryStream)
                    {
                        d_xpsDoc = new XpsDocument(d_xpsPackage, CompressionOption.SuperFast, uri.AbsoluteUri);
                    }

                    d_xpsDocUri = d_xpsDoc.Uri;
                }
                catch (Exception ex)
                {
                    // Only exceptions raised while opening the XpsDocument are caught here, and
                    // the message is then extended with the stack trace.
                    sErr = ex.Message;
                    sErr = ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace;
                }
            }
            else
                sErr = "DartusGenDoc hat kein inneres Document (ist null).";

            return d_xpsDoc != null && d_xpsDocUri != null;
        }

        public XpsDocument GetXpsDoc()
        {
            return d_xpsDoc;
        }
        /// <summary>
        /// Returns null with sErr set when no document exists or when reading its fixed document
        /// sequence throws.
        /// </summary>
        public FixedDocumentSequence GetXpsFixedDoc(out string sErr)
        {
            sErr = "";
            FixedDocumentSequence fds = null;
            if (d_xpsDoc != null)
            {
                try
                {
                    fds = d_xpsDoc.GetFixedDocumentSequence();
                }
                catch (Exception ex)
                {
                    sErr = ex.Message;

                    sErr = ex.Message + Environment.NewLine + Environment.NewLine + ex.StackTrace;
                }
            }
            else
                sErr = "XPSDocument nicht vorhanden (ist null).";

            return fds;
        }

        public void CleanUp()
        {
            if (d_xpsDoc != null)
            {
                // The branch follows the current d_createMode, so the mode must not change between
                // creating and cleaning up.
                if (d_createMode == CreateMode.eToTempFile)
                {
                    // The package is closed before its file is deleted, and the bare file name
                    // from GetTempFileName is deleted as well.
                    Package p = PackageStore.GetPackage(d_xpsDocUri);

                    p.Close();
                    File.Delete(d_xpsFileName);
                    PackageStore.RemovePackage(d_xpsDocUri);

                    File.Delete(d_sTempFile);
                }
                if (d_createMode == CreateMode.eToMemoryStream)
                {
                    d_xpsPackage.Close();
                    PackageStore.RemovePackage(d_xpsDocUri);
                }
                if (d_saveAsTempPDF)
                {
                    if (!string.IsNullOrEmpty(d_sPDFTempFile))
                        if (File.Exists(d_sPDFTempFile))
                            File.Delete(d_sPDFTempFile);
                }

                Reset();
            }

        }
    }
}
