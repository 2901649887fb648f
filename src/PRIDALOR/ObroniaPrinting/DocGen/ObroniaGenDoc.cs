/*
 * Wraps an Aspose.Words Document together with a document type tag, a print name and the print
 * configuration used. GenDocLink pairs a LANLAVIK.DevisPosition with a Run.
 */
using Aspose.Words;

namespace PRIDALOR.ObroniaPrinting.DocGen
{
    public class GenDocLink
    {
        public LANLAVIK.DevisPosition  d_dPos;
        public Run                d_posNum;

        public GenDocLink()
        {
        }
    }

    public class ObroniaGenDoc
    {
        public enum eDocT
        {
            eNotSet,
            eDevis,
            eAsmDevis,
            eNPKKatalog,
            eOffertCmp,
            eLogFile
        }

        /// <summary>
        /// Only code in the same assembly can create the wrapper; this constructor sets the type to
        /// eNotSet.
        /// </summary>
        internal ObroniaGenDoc( Document aDoc )
        {
            d_aDoc   = aDoc;
            DocType  = eDocT.eNotSet;
        }

        internal ObroniaGenDoc( Document aDoc, eDocT eT )
        {
            d_aDoc  = aDoc;
            DocType = eT;
        }

        internal Document GetInnerDocument()
        {
            return d_aDoc;
        }

        public string DocPrintName { set; get; }
        public eDocT  DocType      { set; get; }

        private readonly Document    d_aDoc;
        public           PrintConfig d_configUsed;
    } // class ObroniaGenDoc
} // ns
