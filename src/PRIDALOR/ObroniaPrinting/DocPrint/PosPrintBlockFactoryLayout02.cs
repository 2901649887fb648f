/*
 * Fills the factory interface without producing any output: every Build method returns null, and
 * the header table method adds nothing to the table. The constructor only stores the document and
 * the content kind. It neither measures a print area nor sets the static column captions, so those
 * keep whatever values a previously constructed factory left.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Callers that choose this layout get null from every block builder and must check for that
    /// before using a result.
    /// </summary>
    public class PosPrintBlockFactoryLayout02 : PosPrintBlockFactory
    {
        public PosPrintBlockFactoryLayout02(Document aDoc, eDocContent eDocContent)
        {
            // Storing d_eDocContent changes no caption here, unlike PosPrintBlockFactoryLayout01,
            // whose constructor writes the static captions.
            d_aDoc = aDoc;
            d_eDocContent = eDocContent;
            return;
        }//public PosPrintBlockFactoryLayout02( eDocContent eDocContent )

        public override HeaderPrintBlock BuildHeaderPrintBlock(
            HeaderFooterPrintBlock.HdFtKind hdFtKind,
            KatalogPosition dPosKap,
            int iKap,
            string sHeaderIfPosIsNull,
            int iKapCount,
            HeaderFooterPrintBlock.DocHeaderData docData,
            TeilmengenFilterDescription fltDesc,
            TeilmengenUNDKapitelFilter d_fltDescTmgAndChap,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts
            )
        {
            // Returns null whatever kind, position or data is passed; the footer builder below
            // behaves the same way.
            return null;
        }//public HeaderPrintBlock BuildHeaderPrintBlock()


        public override FooterPrintBlock BuildFooterPrintBlock(
            HeaderFooterPrintBlock.HdFtKind hdFtKind,
            KatalogPosition dPosKap,
            int iKap,
            int iKapCount,
            HeaderFooterPrintBlock.DocHeaderData docData,
            TeilmengenFilterDescription fltDesc,
            TeilmengenUNDKapitelFilter fltDescTmgAndChap,
            Section curSec,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts
            )
        {
            return null;
        }//public FooterPrintBlock BuildFooterPrintBlock()


        /// <summary>
        /// Returns null for every position level, including the levels for which
        /// PosPrintBlockFactoryLayout01 builds a table.
        /// </summary>
        public override PosPrintBlock BuildPrintBlockFor(
            KatalogPosition dPos,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            PosPrintBlock zPPB = null;


            return zPPB;
        }//public PosPrintBlock BuildPrintBlockForPos()


        /// <summary>
        /// Both total overloads return null, whether given a whole devis or a single position.
        /// </summary>
        public override TotalPrintBlock BuildTotalPrintBlockFor(
            NPKDevis d5Devis,
            List<DevisPosition> dSubDetails,
            List<List<DevisPosition>> dSubSubDetails,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            return null;
        }//public TotalPrintBlock BuildTotalPrintBlockForPos()


        public override TotalPrintBlock BuildTotalPrintBlockFor(
            DevisPosition dPos,
            List<DevisPosition> dSubDetails,
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            return null;
        }//public TotalPrintBlock BuildTotalPrintBlockForPos()


        /// <summary>
        /// All three legend builders return null, so this layout creates no legend block.
        /// </summary>
        public override MengenartLegendePrintBlock BuildPrintBlockForLegendeMengenrarten(
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            return null;
        }//public PosTotalPrintBlock BuildPrintBlockForLe... 


        public override PreisartLegendePrintBlock BuildPrintBlockForLegendePreisarten(
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            return null;
        }//public PosTotalPrintBlock BuildPrintBlockForLe... 

        public override MengeneinheitLegendePrintBlock BuildPrintBlockForLegendeMengeneinheiten(
            GenDocPrintInternalConfig config,
            GenDocUserPrintOptions pOpts)
        {
            return null;
        }//public MengeneinheitLegendePrintBlock BuildPrintBlockFoLegendeMengeneinheiten(     

        /// <summary>
        /// No measurement stage list is produced; d5Devis is not read.
        /// </summary>
        public override DocumentAsmEtappenPrintBlock
            BuildPrintBlockForAusmassEtappenListe(
                NPKDevis d5Devis,
                GenDocPrintInternalConfig config,
                GenDocUserPrintOptions pOpts)
        {
            return null;
        }//public PosPrintBlock BuildPrintBlockForLegende(       

        /// <summary>
        /// Leaves theTab unchanged: no rows, cells or padding are added, so a header table built
        /// through this layout stays empty.
        /// </summary>
        public override void MakeGenericPosTableForHeader(
            PageSetup secPgSetup,
            Aspose.Words.Tables.Table theTab,
            string sFontName,
            double iFontSize,
            bool makeVersShort,
            bool isKatalog,
            bool addAusmassLables)
        {
        }//void MakeGenericHeader( Section theSec, Aspose.Words.Tables.Table theTab)


    }//class PosPrintBlockFactoryLayout02 : PosPrintBlockFactory

}//namespace PRIDALOR.ObroniaPrinting.DocPrint
