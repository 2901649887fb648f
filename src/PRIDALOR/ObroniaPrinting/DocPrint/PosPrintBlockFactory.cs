/*
 * Defines what a document layout must supply to turn catalogue or offer data into Aspose.Words
 * print blocks. A subclass implements one builder for each block kind, such as header, footer,
 * position, totals and legend blocks, and fills the header table of a position list. Every builder
 * takes the internal print configuration and the user's print options, so one factory can serve
 * differently configured runs. Subclasses keep the target Document, the content kind and a page
 * setup in protected fields, and the usable print width is public. The column titles are static
 * strings, so one value is shared by every factory in the process.
 */
using System.Collections.Generic;
using Aspose.Words;
using PRIDALOR.LANLAVIK;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Erzeugt die Print-Blöcke eines Layouts (Devis oder Katalog); die Layouts leiten davon ab
    /// </summary>
    public abstract class PosPrintBlockFactory
    {
        public enum eDocContent
        {
            eDocIsDevis,
            /// <summary>
            /// Alias of eDocIsDevis: both names have the same value, so they compare equal and
            /// cannot both be case labels in one switch.
            /// </summary>
            eDocIsDev = eDocIsDevis,
            eDocIsKatalog
        }

        #region Spalten-Titel (je nach Dokument-Inhalt vom Layout gesetzt)
        /// <summary>
        /// These are static and empty until a layout sets them, so a value written for one document
        /// stays in force for every later document in the process until it is overwritten.
        /// </summary>
        public static string S_sT1LongVersCol00 = "";
        public static string S_sT1LongVersCol01 = "";
        public static string S_sT1LongVersCol04 = "";

        public static string S_ASM_sT1LongVersCol00 = "";
        public static string S_ASM_sT1LongVersCol01 = "";
        public static string S_ASM_sT1LongVersCol04 = "";

        public static string S_SHORT_COL0 = "";
        public static string S_SHORT_COL1 = "";
        public static string S_SHORT_COL2 = "";
        public static string S_SHORT_COL2Kat = "";
        public static string S_SHORT_COL3Kat = "";
        #endregion

        protected Document d_aDoc;
        protected eDocContent d_eDocContent;
        protected PageSetup d_sec01PageSetup;
        /// <summary>
        /// Public, unlike the other state, so callers can read it; nothing here assigns it, so it
        /// stays 0 until a subclass or caller sets it.
        /// </summary>
        public double d_pagePrintAreaWPnts;

        public abstract HeaderPrintBlock BuildHeaderPrintBlock(HeaderFooterPrintBlock.HdFtKind hdFtKind, KatalogPosition dPosKap, int iKap,
            string sHeaderIfPosIsNull, int iKapCount, HeaderFooterPrintBlock.DocHeaderData docData, TeilmengenFilterDescription fltDesc,
            TeilmengenUNDKapitelFilter fltDescTmgAndChap, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        public abstract FooterPrintBlock BuildFooterPrintBlock(HeaderFooterPrintBlock.HdFtKind hdFtKind, KatalogPosition dPosKap, int iKap,
            int iKapCount, HeaderFooterPrintBlock.DocHeaderData docData, TeilmengenFilterDescription fltDesc,
            TeilmengenUNDKapitelFilter fltDescTmgAndChap, Section curSec, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        public abstract PosPrintBlock BuildPrintBlockFor(KatalogPosition dPos, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        /// <summary>
        /// There are two totals overloads: this one works on a whole NPKDevis with nested lists of
        /// sub-details, and the next works on one DevisPosition with its direct sub-details.
        /// </summary>
        public abstract TotalPrintBlock BuildTotalPrintBlockFor(NPKDevis d5Devis, List<DevisPosition> dSubDetails,
            List<List<DevisPosition>> dSubSubDetails, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        public abstract TotalPrintBlock BuildTotalPrintBlockFor(DevisPosition dPos, List<DevisPosition> dSubDetails,
            GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        public abstract MengenartLegendePrintBlock BuildPrintBlockForLegendeMengenrarten(GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        public abstract PreisartLegendePrintBlock BuildPrintBlockForLegendePreisarten(GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        public abstract MengeneinheitLegendePrintBlock BuildPrintBlockForLegendeMengeneinheiten(GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        public abstract DocumentAsmEtappenPrintBlock BuildPrintBlockForAusmassEtappenListe(NPKDevis d5Devis,
            GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts);

        /// <summary>
        /// Unlike the builders, this returns nothing: the caller creates the table and the method
        /// writes the header content into it.
        /// </summary>
        public abstract void MakeGenericPosTableForHeader(PageSetup secPgSetup, Aspose.Words.Tables.Table theTab, string sFontName,
            double iFontSize, bool makeVersShort, bool isKatalog, bool addAusmassLables);
    }
}
