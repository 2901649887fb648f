/*
 * Builds total tables in an Aspose.Words document at three levels: the whole document, one Kapitel
 * and one Abschnitt. Each block runs the same steps in a fixed order. InitializeFrom stores the
 * options for its level. SetData extracts the main amount, the optional MEGL and ASMZ data and any
 * subtotals into fields. BuildDocElements counts the needed rows and has BuildTableTotal create
 * the table and its row handles. AppendPrint places the table between two fixed-height spacer
 * paragraphs at the end of the last section, then fills the rows, so it depends on the two earlier
 * calls having run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.LANLAVIK;
using PRIDALOR.LIB;
using static PRIDALOR.LIB.DartusToolBox02;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;


namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Document-level block: prints the document total, optional MEGL and ASMZ rows, and one
    /// subtotal row per Kapitel with its Abschnitte, then an optional Konditionen block.
    /// d_dokHasTotale starts true and is replaced in SetData; when it is false, BuildDocElements
    /// and AppendPrint add nothing.
    /// </summary>
    public class DocumentTotalPrintBlock : TotalPrintBlock, IPrintableBlock
    {
        private GenDocUserPrintOptions.TotalPrintOption d_dokOpts;
        private PrintNumberSpec d_psNumBetrag;
        private List<SubTotalData> d_subTotalDataList;
        private Table d_tabTotal;
        private Row d_rowTotalHeader;
        private List<Row> d_rowsMEGLs;
        private List<Row> d_rowsASMZs;
        private List<Row> d_rowsSubTotals;
        private Row d_rowTotalEntry;
        /// <summary>
        /// Public so the caller can attach it; it is printed after the total table only when
        /// non-null.
        /// </summary>
        public DocumentKonditionenPrintBlock d_kondPrintBlock;
        private readonly List<DataMEGL> d_dataListMEGL = new List<DataMEGL>();
        private readonly List<DataASMZ> d_dataListASMZ = new List<DataASMZ>();
        private readonly CRBBetragAngabeConverter d_betragConverter = new CRBBetragAngabeConverter();
        private bool d_dokHasTotale = true;

        public override void InitializeFrom(PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {
            // Base initialization runs first, then the document-level total options and the shared
            // Ausmass options are taken from pOpts.
            base.InitializeFrom(itsFact, config, pOpts);
            d_dokOpts = pOpts.d_totals.d_dokument;
            d_asmOpts = pOpts.d_ausmasse;
        }

        /// <summary>
        /// subTotDetails holds the Kapitel positions; subSubTotDetails, when given, holds one list
        /// of Abschnitt positions per entry of subTotDetails, matched by index.
        /// </summary>
        public void SetData(NPKDevis d5Devis, List<DevisPosition> subTotDetails, List<List<DevisPosition>> subSubTotDetails)
		{
	        d_dokHasTotale = d5Devis.HasTotale;

	        PrintNumberSpec psZwRaw;

	        // Fills d_psNumBetrag, which AppendPrint later writes into the final TOTAL row.
	        ExtractMainTotalData(d5Devis, ConfiguredPrintBlock.PrintContext.eDokumentTotal, d_betragConverter,   // in
					             out d_psNumBetrag, out psZwRaw);   // out

            // MEGL
            if (d_dokOpts.d_doPrintMEGLSubTotals)
                ExtractMEGLTotalData(d5Devis.Totale, d_betragConverter, d_dataListMEGL);

            // ASMZ
            if (d_asmOpts.DoPrintAnyAusmasse()
	         && d_asmOpts.DoPrintEtappenTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eDokument))
	            ExtractASMZTotalData(d5Devis.Total, d_betragConverter, d_dataListASMZ);


	        // sub totals
	        if (subTotDetails != null && subTotDetails.Count > 0)
	        {
                // Created only when there are Kapitel entries; otherwise it stays null and
                // BuildDocElements counts zero subtotal rows.
                d_subTotalDataList = new List<SubTotalData>();

	            // Starts at -1 and is raised at the top of each pass, so it equals the index of
	            // kap even for skipped entries and picks the matching Abschnitt list.
	            int iKap = -1;
				foreach(var kap in subTotDetails)
				{
                    iKap++;
	                ePosLevel ePL = kap.Posnum.Level();
	                // Only Kapitel-level entries that have a total produce a subtotal row; other
	                // entries are skipped but still advance iKap.
	                if (ePL == ePosLevel.eKapitel   &&  kap.Total != null)
	                {
	                    var subTotData = new KapitelSubTotalData();
	                    subTotData.SetData(this, kap, d_betragConverter);
						d_subTotalDataList.Add(subTotData);
						
	                    // Abschnitt lists are used only when both lists have the same length. For
	                    // example, 3 Kapitel with 2 Abschnitt lists yields Kapitel subtotals only.
	                    if (subSubTotDetails != null && subSubTotDetails.Count == subTotDetails.Count)
	                    {
	                        var absList = subSubTotDetails[iKap];
	                        if (absList != null)
	                        {
	                            foreach(var abs in absList)
	                            {
	                                ePosLevel ePLAbs = abs.Posnum.Level();
	                                // Abschnitt rows are added right after their Kapitel row, so
	                                // the list reads Kapitel, its Abschnitte, next Kapitel, and so
	                                // on.
	                                if (ePLAbs == ePosLevel.eAbschnitt   &&  abs.HasTotal)
	                                {
	                                    var subSubTotData = new AbschnittSubTotalData();
	                                    subSubTotData.SetData(this, abs, d_betragConverter);
								        d_subTotalDataList.Add(subSubTotData);
	                                }
	                            }
                            }
	                    }
					}
                }
			}
        }

        public void BuildDocElements(Document aDoc)
        {
            // Reihenfolge: Rt - Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra - (Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra)...
            if (d_dokHasTotale)
            {
                // One table row per subtotal entry. BuildTableTotal adds the header and entry rows
                // on top of these.
                int nSubs = 0;          if (d_subTotalDataList != null)  nSubs = d_subTotalDataList.Count;          // + 1 header row + 1 entry row
                int nASMZs = 0;         if (d_dataListASMZ != null)   nASMZs = d_dataListASMZ.Count;

                int nLinesMEGLHeaders = 0;
                // Counts one line for each enabled group (Soll, geplant, bisher, neu), giving 0 to
                // 4.
                if (d_asmOpts.DoPrintAnyAusmasse()   &&  d_asmOpts.DoPrintEtappenMEGLTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eDokument))
                {
                    if (d_asmOpts.DoPrintSollAusmass)  nLinesMEGLHeaders++;
                    if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eGeplant))  nLinesMEGLHeaders++;
                    if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eBisher))  nLinesMEGLHeaders++;
                    if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eNeu))  nLinesMEGLHeaders++;
                }

                // One line per MEGL entry, plus one extra header line for each entry with a
                // non-empty sNGL or sRGL. Example: entries A (sNGL set), B (neither), C (sRGL set)
                // give 5 lines and mglHeaderLines = [1, 4].
                int nLinesTotalMEGLs = d_dataListMEGL.Count;
                int curLine = 0;
                List<int> mglHeaderLines = new List<int>();
                foreach (var devMegl in d_dataListMEGL)
                {
                    if (!string.IsNullOrEmpty(devMegl.sNGL)   ||   !string.IsNullOrEmpty(devMegl.sRGL))
                    {
                        nLinesTotalMEGLs++;
                        curLine++;   mglHeaderLines.Add(curLine);
                    }
                    curLine++;
                }
				
				// Creates the table and hands back the header, MEGL, subtotal, ASMZ and entry rows
				// that AppendPrint fills later.
				d_tabTotal = BuildTableTotal(aDoc, nLinesTotalMEGLs, mglHeaderLines, nLinesMEGLHeaders, nSubs, nASMZs, d_dokOpts.borderColorDokument,
											out d_rowTotalHeader, out d_rowsMEGLs, out d_rowsSubTotals, out d_rowsASMZs, out d_rowTotalEntry);
			}
        }


        public void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
        {
            // Reihenfolge: Rt - Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra - (Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra)...

            if (d_dokHasTotale)
            {
                // Appends to the body of the last section, so the table follows whatever was
                // printed before it.
                Body blRoot = aDoc.Sections[aDoc.Sections.Count-1].Body;

                // A 2 mm exact-height paragraph marked KeepWithNext, so it stays on the same page
                // as the table below it.
                Paragraph pTop = new Paragraph(aDoc);
                pTop.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                pTop.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(2.0);     // pixel size to room for formfeed
                pTop.ParagraphFormat.KeepWithNext = true;
                Run rBar = new Run(aDoc, "");
                pTop.ChildNodes.Add(rBar);
                blRoot.ChildNodes.Add(pTop);

                blRoot.ChildNodes.Add(d_tabTotal);

                // An 8 mm spacer after the table. It has no KeepWithNext, so a page break may fall
                // here.
                Paragraph pDummy = new Paragraph(aDoc);
                pDummy.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                pDummy.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(8.0);     // pixel size to room for formfeed
                blRoot.ChildNodes.Add(pDummy);


                // header
                string sHeaderPart2 = string.Format("{0}", d_dokOpts.sHeaderPart2Dokument);

                // Rows are filled in table order: header, MEGL, subtotals, ASMZ, then the closing
                // entry. Each group is filled only when BuildTableTotal returned rows for it.
                AppendPrintHeaderPart1(this, aDoc, d_rowTotalHeader, d_dokOpts.sHeaderPart1Text, sHeaderPart2, d_dokOpts.sHeaderPart1Betrag);

                // megl
                if (d_rowsMEGLs != null  &&  d_rowsMEGLs.Count > 0)
                    AppendPrintMEGLData(this, aDoc, d_rowsMEGLs, d_dataListMEGL);

                // sub totals 
                if (d_rowsSubTotals != null  &&  d_rowsSubTotals.Count > 0)
                    AppendPrintSubTotals(this, aDoc, d_rowsSubTotals, d_subTotalDataList, aParams);

                // ASMZ
                if (d_rowsASMZs != null  &&  d_rowsASMZs.Count > 0)
                    AppendPrintASMZData(this, aDoc, d_rowsASMZs, d_dataListASMZ);
                
                // last row: total
                List<string> sBetragInfoList = new List<string>();
                // At document level the entry row has a fixed "TOTAL" label with "BRUTTO" as its
                // single info line, and passes true with aDocBld, where the Kapitel and Abschnitt
                // blocks pass false and null.
                sBetragInfoList.Add("BRUTTO");
				
                AppendPrintEntryPart(this, aDoc, d_rowTotalEntry, "TOTAL", sBetragInfoList, d_psNumBetrag, true, aDocBld);


                // When a parts manager is present, the finished table and all of its row handles
                // and subtotal data are registered with it, with the flag false.
                if (aParams.aDocPartsMgr != null)
                {
                    aParams.aDocPartsMgr.AddDocTotalTableSourceObj(d_tabTotal, false,
                                                                d_rowTotalHeader, d_rowsMEGLs, d_rowsASMZs, d_rowsSubTotals, d_subTotalDataList, d_rowTotalEntry);
                }

                // The Konditionen block is appended after the total table and its trailing spacer.
                if (d_kondPrintBlock != null)
                {
                    d_kondPrintBlock.AppendPrint(aDoc, aDocBld, aParams);
                }
            }
        }
    }







    /// <summary>
    /// Kapitel-level block: the same pipeline for one Kapitel, with its Abschnitte as subtotals. It
    /// has no HasTotale flag and always prints.
    /// </summary>
    public class KapitelTotalPrintBlock : TotalPrintBlock, IPrintableBlock
    {
        private GenDocUserPrintOptions.TotalPrintOption d_kapOpts;
        private PrintNumberSpec d_psNumBetrag;
        private List<SubTotalData> d_subTotalDataList;
        private Table d_tabTotal;
        private Row d_rowTotalHeader;
        private List<Row> d_rowsMEGLs;
        private List<Row> d_rowsSubTotals;
        private List<Row> d_rowsASMZs;
        private Row d_rowTotalEntry;
        /// <summary>
        /// The formatted number goes into the header text; the raw number labels the final entry
        /// row.
        /// </summary>
        private string d_sKapNum = "";
		private string d_sKapNumRaw = "";
		private List<string> d_sKapTextList = new List<string>();
        private readonly List<DataMEGL> d_dataListMEGL = new List<DataMEGL>();
        private readonly List<DataASMZ> d_dataListASMZ = new List<DataASMZ>();
        private readonly CRBBetragAngabeConverter d_betragConverter = new CRBBetragAngabeConverter();

        public override void InitializeFrom(PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {
            // Same order as the document block, but it reads the Kapitel total options.
            base.InitializeFrom(itsFact, config, pOpts);
            d_kapOpts = pOpts.d_totals.d_kapitel;
            d_asmOpts = pOpts.d_ausmasse;
        }

        public void SetData(DevisPosition kapPos, List<DevisPosition> subTotDetails)
		{
	        // Fills the number strings, the text lines and the amount used by the final entry row.
	        ExtractMainTotalData(kapPos, ConfiguredPrintBlock.PrintContext.eKapitelTotal, d_betragConverter,   // in
					             out d_sKapNum, out d_sKapNumRaw, d_sKapTextList,   // out
					             out d_psNumBetrag);   // out


            // MEGL
            if (d_kapOpts.d_doPrintMEGLSubTotals)
            {
                ExtractMEGLTotalData(kapPos.Totale, d_betragConverter, d_dataListMEGL);
            }

            // ASMZ
            if (d_asmOpts.DoPrintAnyAusmasse()
	         && d_asmOpts.DoPrintEtappenTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eKapitel))
	            ExtractASMZTotalData(kapPos.Total, d_betragConverter, d_dataListASMZ);


			// sub totals
	        if (subTotDetails != null && subTotDetails.Count > 0)
	        {
                // Created only when subtotal positions were given; otherwise BuildDocElements
                // counts zero subtotal rows.
                d_subTotalDataList = new List<SubTotalData>();

				foreach(var abs in subTotDetails)
				{
	                ePosLevel ePL = abs.Posnum.Level();
	                // Any entry that is not Unterkapitel level and has a total becomes an
	                // Abschnitt subtotal. This is looser than the document block, which requires
	                // Abschnitt level exactly.
	                if (ePL != ePosLevel.eUnterkapitel   &&  abs.Total != null)
	                {
	                    var subTotData = new AbschnittSubTotalData();
	                    subTotData.SetData(this, abs, d_betragConverter);
						d_subTotalDataList.Add(subTotData);
					}
				}
			}
		}

		/// <summary>
		/// Row counting matches the document block but checks the MEGL option at Kapitel level.
		/// </summary>
		public void BuildDocElements(Document aDoc)
        {
            // Reihenfolge: Rt - Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra
            int nSubs = 0;          if (d_subTotalDataList != null)  nSubs = d_subTotalDataList.Count;          // + 1 header row + 1 entry row
            // This list is never null, since it is initialized at declaration, so nASMZs is simply
            // its count.
            int nASMZs = 0;         if (d_dataListASMZ != null)   nASMZs = d_dataListASMZ.Count;
            
            int nLinesMEGLHeaders = 0;
            if (d_asmOpts.DoPrintAnyAusmasse()   &&  d_asmOpts.DoPrintEtappenMEGLTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eKapitel))
            {
                if (d_asmOpts.DoPrintSollAusmass)  nLinesMEGLHeaders++;
                if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eGeplant))  nLinesMEGLHeaders++;
                if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eBisher))  nLinesMEGLHeaders++;
                if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eNeu))  nLinesMEGLHeaders++;
            }

            // Same MEGL line count: one line per entry plus a header line before each entry that
            // has sNGL or sRGL.
            int nLinesTotalMEGLs = d_dataListMEGL.Count;
            int curLine = 0;
            List<int> mglHeaderLines = new List<int>();
            foreach (var devMegl in d_dataListMEGL)
            {
                if (!string.IsNullOrEmpty(devMegl.sNGL)   ||   !string.IsNullOrEmpty(devMegl.sRGL))
                {
                    nLinesTotalMEGLs++;
                    curLine++;   mglHeaderLines.Add(curLine);
                }
                curLine++;
            }

			
			// Uses the Kapitel border colour; all five row outputs are kept for AppendPrint.
			d_tabTotal = BuildTableTotal(aDoc, nLinesTotalMEGLs, mglHeaderLines, nLinesMEGLHeaders, nSubs, nASMZs, d_kapOpts.borderColorKapitel,
                                        out d_rowTotalHeader, out d_rowsMEGLs, out d_rowsSubTotals, out d_rowsASMZs, out d_rowTotalEntry);
		}

		/// <summary>
		/// Unlike the document block there is no guard, so BuildDocElements must have created
		/// d_tabTotal before this runs.
		/// </summary>
		public void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
        {
            // Reihenfolge: Rt - Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra
            Body blRoot = aDoc.Sections[aDoc.Sections.Count-1].Body;

            Paragraph pTop = new Paragraph(aDoc);
            pTop.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            pTop.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(2.0);     // pixel size to room for formfeed
            pTop.ParagraphFormat.KeepWithNext = true;
            Run rBar = new Run(aDoc, "");
            pTop.ChildNodes.Add(rBar);
            blRoot.ChildNodes.Add(pTop);

            blRoot.ChildNodes.Add(d_tabTotal);

            Paragraph pDummy = new Paragraph(aDoc);
            pDummy.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            pDummy.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(8.0);     // pixel size to room for formfeed
            blRoot.ChildNodes.Add(pDummy);


            // header
            string sHeaderPart2 = string.Format("{0} {1}", d_kapOpts.sHeaderPart2Kapitel, d_sKapNum);

            AppendPrintHeaderPart1(this, aDoc, d_rowTotalHeader, d_kapOpts.sHeaderPart1Text, sHeaderPart2, d_kapOpts.sHeaderPart1Betrag);


            // megl
            if (d_rowsMEGLs != null  &&  d_rowsMEGLs.Count > 0)
                AppendPrintMEGLData(this, aDoc, d_rowsMEGLs, d_dataListMEGL);

            
            // sub totals 
            if (d_rowsSubTotals != null  &&  d_rowsSubTotals.Count > 0)
                AppendPrintSubTotals(this, aDoc, d_rowsSubTotals, d_subTotalDataList, aParams);

            // ASMZ
            if (d_rowsASMZs != null  &&  d_rowsASMZs.Count > 0)
                AppendPrintASMZData(this, aDoc, d_rowsASMZs, d_dataListASMZ);
            
            // last row: total
            AppendPrintEntryPart(this, aDoc, d_rowTotalEntry, d_sKapNumRaw, d_sKapTextList, d_psNumBetrag, false, null);
		}
	}







    /// <summary>
    /// Abschnitt-level block: the same pipeline for one Abschnitt with no subtotal rows. Its entry
    /// row is filled before the ASMZ rows.
    /// </summary>
    public class AbschnittTotalPrintBlock : TotalPrintBlock, IPrintableBlock
    {
        private GenDocUserPrintOptions.TotalPrintOption d_absOpts;
        private PrintNumberSpec d_psNumBetrag;
        private Table d_tabTotal;
        private Row d_rowTotalHeader;
        private List<Row> d_rowsMEGLs;
        private List<Row> d_rowsASMZs;
        private Row d_rowTotalEntry;
        /// <summary>
        /// The raw number is used in the header and the formatted one in the entry row, the reverse
        /// of the Kapitel block.
        /// </summary>
        private string d_sAbsNum = "";
		private string d_sAbsNumRaw = "";
		private List<string> d_sAbsTextList = new List<string>();
        private readonly List<DataMEGL> d_dataListMEGL = new List<DataMEGL>();
        private readonly List<DataASMZ> d_dataListASMZ = new List<DataASMZ>();
        private readonly CRBBetragAngabeConverter d_betragConverter = new CRBBetragAngabeConverter();

        public override void InitializeFrom(PosPrintBlockFactory itsFact, GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
        {
            base.InitializeFrom(itsFact, config, pOpts);
            // Reads the Abschnitt total options; the Ausmass options are shared by all three
            // levels.
            d_absOpts = pOpts.d_totals.d_abschnitt;
            d_asmOpts = pOpts.d_ausmasse;
        }
		
		/// <summary>
		/// Takes only the Abschnitt position, because this level has no subtotals.
		/// </summary>
		public void SetData(DevisPosition absPos)
		{
	        ExtractMainTotalData(absPos, ConfiguredPrintBlock.PrintContext.eAbschnittTotal, d_betragConverter,   // in
					             out d_sAbsNum, out d_sAbsNumRaw, d_sAbsTextList,   // out
					             out d_psNumBetrag);   // out


            // MEGL
            if (d_absOpts.d_doPrintMEGLSubTotals)
            {
                // MEGL data is collected only when the Abschnitt options request MEGL subtotals.
                ExtractMEGLTotalData(absPos.Totale, d_betragConverter, d_dataListMEGL);
            }

            // ASMZ
            if (d_asmOpts.DoPrintAnyAusmasse()
	         && d_asmOpts.DoPrintEtappenTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eAbschnitt))
	            ExtractASMZTotalData(absPos.Total, d_betragConverter, d_dataListASMZ);
		}

		public void BuildDocElements(Document aDoc)
        {
            // Reihenfolge: Rt - Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra
            int nASMZs = 0;         if (d_dataListASMZ != null)   nASMZs = d_dataListASMZ.Count;
            
            int nLinesMEGLHeaders = 0;
            // MEGL header lines are counted against the Abschnitt reference level.
            if (d_asmOpts.DoPrintAnyAusmasse()   &&  d_asmOpts.DoPrintEtappenMEGLTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eAbschnitt))
            {
                if (d_asmOpts.DoPrintSollAusmass)  nLinesMEGLHeaders++;
                if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eGeplant))  nLinesMEGLHeaders++;
                if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eBisher))  nLinesMEGLHeaders++;
                if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eNeu))  nLinesMEGLHeaders++;
            }

            // Each MEGL entry takes one line, plus a header line for each entry that has sNGL or
            // sRGL set.
            int nLinesTotalMEGLs = d_dataListMEGL.Count;
            int curLine = 0;
            List<int> mglHeaderLines = new List<int>();
            foreach (var devMegl in d_dataListMEGL)
            {
                if (!string.IsNullOrEmpty(devMegl.sNGL)   ||   !string.IsNullOrEmpty(devMegl.sRGL))
                {
                    nLinesTotalMEGLs++;
                    curLine++;   mglHeaderLines.Add(curLine);
                }
                curLine++;
            }

			
			// Needed only to satisfy the out parameter. With 0 subtotals requested, this level has
			// no rows to fill from it.
			List<Row> rSub;   // not used
			// The zero subtotal count keeps any subtotal section out of this table.
			d_tabTotal = BuildTableTotal(aDoc, nLinesTotalMEGLs, mglHeaderLines, nLinesMEGLHeaders, 0, nASMZs, d_absOpts.borderColorAbschnitt,
                                        out d_rowTotalHeader, out d_rowsMEGLs, out rSub, out d_rowsASMZs, out d_rowTotalEntry);
		}

		public void AppendPrint(Document aDoc, DocumentBuilder aDocBld, AppendPrintParams aParams)
        {
            // Reihenfolge: Rt - Ro - (Rsk.. or Rsa..) - Rte - Rk/Rss - Ra
            Body blRoot = aDoc.Sections[aDoc.Sections.Count-1].Body;

            Paragraph pTop = new Paragraph(aDoc);
            pTop.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            pTop.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(2.0);     // pixel size to room for formfeed
            pTop.ParagraphFormat.KeepWithNext = true;
            Run rBar = new Run(aDoc, "");
            pTop.ChildNodes.Add(rBar);
            blRoot.ChildNodes.Add(pTop);

            blRoot.ChildNodes.Add(d_tabTotal);

            Paragraph pDummy = new Paragraph(aDoc);
            pDummy.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            pDummy.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(8.0);     // pixel size to room for formfeed
            blRoot.ChildNodes.Add(pDummy);


            // header
            string sHeaderPart2 = string.Format("{0} {1}", d_absOpts.sHeaderPart2Abschnitt, d_sAbsNumRaw);

            AppendPrintHeaderPart1(this, aDoc, d_rowTotalHeader, d_absOpts.sHeaderPart1Text, sHeaderPart2, d_absOpts.sHeaderPart1Betrag);

            // megl
            if (d_rowsMEGLs != null  &&  d_rowsMEGLs.Count > 0)
                AppendPrintMEGLData(this, aDoc, d_rowsMEGLs, d_dataListMEGL);
            
            // last row: total
            AppendPrintEntryPart(this, aDoc, d_rowTotalEntry, d_sAbsNum, d_sAbsTextList, d_psNumBetrag, false, null);
            
            // ASMZ
            if (d_rowsASMZs != null  &&  d_rowsASMZs.Count > 0)
                AppendPrintASMZData(this, aDoc, d_rowsASMZs, d_dataListASMZ);
		}
	}
}
