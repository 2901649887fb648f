/*
 * Binds a document, its builder, config and user options to the LayoutFactory logic. The fields
 * are assigned first because AddFirstSection reads the config paper settings and the option
 * margins.
 */
#region using ...
using Aspose.Words.Tables;
using Aspose.Words.Fields;

using PRIDALOR.ObroniaPrinting.DocPrint;

using Aspose.Words;

using PRIDALOR.ObroniaPrinting.D5_Logging.DocGen;
#endregion

namespace PRIDALOR.ObroniaPrinting.D5_Logging.DocPrint
{
    public class Layout01 : LayoutFactory
    {
        #region ctor()
        public Layout01(Document aDoc, DocumentBuilder aDocBld, InternalConfig config, UserPrintOptions pOpts)
        {
            d_aDoc = aDoc;
            d_aDocBld = aDocBld;
            d_config = config;
            d_opts = pOpts;

            AddFirstSection(d_config.d_papSize, d_config.d_papOrient);
        }
        #endregion

    }
}
