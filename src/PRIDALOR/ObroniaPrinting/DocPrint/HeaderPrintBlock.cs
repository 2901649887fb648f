/*
 * Builds the page header for one section of an Aspose.Words document, for both catalog and Devis
 * documents. InitializeFrom copies fonts, colours and labels from the config and options, and
 * fills the chapter or section number and text according to the header kind. BuildDocElements then
 * prepares the title paragraph. AppendPrint creates a new section and builds the shaded info table
 * through AddDocHeaderPart. It then adds the title paragraph and a positions column-header table,
 * and may add a separate first-page header, supplier lines in the body and a TOC entry. The calls
 * must run in that order, because AppendPrint inserts the paragraph built earlier and
 * AddPositionenTableHeader reads the section that AppendPrint created.
 */
namespace PRIDALOR.ObroniaPrinting.DocPrint
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using Aspose.Words;
	using Aspose.Words.Tables;
	using PRIDALOR.LANLAVIK;
	using ObroniaPrinting.Devis.DocGen;
	using DocGen;

	public class HeaderPrintBlock : HeaderFooterPrintBlock, IPrintableBlock
	{
		#region +-+ construction +-+ patching test string

		public const string d_sPatchTestDummyString = "Das ist ein Patch Test. DLL Size Change erreichen.";

		#endregion

		public void InitializeFrom(
			PosPrintBlockFactory itsFact,
			HeaderFooterPrintBlock.HdFtKind hdFtKind,
			KatalogPosition dPos, int iKap, string sHeaderIfPosIsNull,
			int iKapCount,
			DocHeaderData docData,
			TeilmengenFilterDescription fltDesc, TeilmengenUNDKapitelFilter fltDescTmgAndChap,
			GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)

		{
			// Must run first, because the switch below reads d_hdFtKind, which this class never
			// assigns. The labels copied next are defaults that the switch may then override for
			// each kind.
			InitializeFrom(itsFact, hdFtKind, iKap, iKapCount, docData, fltDesc, fltDescTmgAndChap, config, pOpts);
			d_HdFontName = config.d_HdFontName;
			d_HdFontSize = config.d_HdFontSize;
			d_HdFilterDescFontName = config.d_HdFilterDescFontName;
			d_HdFilterDescFontSize = config.d_HdFilterDescFontSize;
			d_bodyFontName = config.d_FontName;
			d_bodyFontSize = config.d_FontSizeRegular;
			// Rebuilds each option colour as a System.Drawing.Color channel by channel, keeping
			// alpha, so a transparent option colour stays transparent in the cell shading.
			d_tableBackShadeCol = System.Drawing.Color.FromArgb(pOpts.d_headerBkgColor.A, pOpts.d_headerBkgColor.R, pOpts.d_headerBkgColor.G, pOpts.d_headerBkgColor.B);
			d_tableBorderCol = System.Drawing.Color.FromArgb(pOpts.d_headerFrmColor.A, pOpts.d_headerFrmColor.R, pOpts.d_headerFrmColor.G, pOpts.d_headerFrmColor.B);
			// These fixed widths in millimetres replace the field defaults of 1.0 and 0.5.
			d_tableBorderBoldMM = 0.5;
			d_tableBorderSmallMM = 0.25;

			d_sHdLabelSeite = config.d_sHdLabelSeite;
			d_sHdLabelProj = config.d_sHdLabelProj;
			d_sHdLabelDatum = config.d_sHdLabelDatum;
			d_sHdLabelObje = config.d_sHdLabelObje;
			// Doc-level kinds keep only the caller's title. Chapter and catalog-section kinds
			// derive their number and text from dPos. eKatalogTOC and eKatalogAbschnitt replace
			// the configured labels with fixed texts. eDevisTOC changes nothing.
			switch (d_hdFtKind)
			{
				case HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel:
					d_sHeaderIfPosIsNull = sHeaderIfPosIsNull;
					break;

				case HeaderFooterPrintBlock.HdFtKind.eDevisKapitel:
					{
						// dPos is read only for the chapter and section kinds; the doc-level kinds
						// use sHeaderIfPosIsNull instead.
						d_sKapNum = GetKapitelPrintNummer(dPos);
						d_sKapText = GetKapitelPrintTextline(dPos);
						break;
					}
				case HeaderFooterPrintBlock.HdFtKind.eKatalogTOC:
					d_sHdLabelProj = "Nummer";
					d_sHdLabelDatum = "Datum";
					d_sHdLabelObje = "Version";
					break;

				case HeaderFooterPrintBlock.HdFtKind.eKatalogDocLevel:
					d_sHeaderIfPosIsNull = sHeaderIfPosIsNull;
					break;

				case HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt:
					{
						// Empty project and object labels leave those label cells blank in
						// catalog-section headers.
						d_sHdLabelProj = "";
						d_sHdLabelDatum = "Datum";
						d_sHdLabelObje = "";
						d_sKapNum = HeaderFooterPrintBlock.GetAbschnittPrintNummer(dPos);
						// Limit of 60 passed to the base helper, together with the doubled-width
						// option and the content type.
						int maxLen = 60;
						d_sKapText = HeaderFooterPrintBlock.GetAbschnittPrintTextline(
							dPos, pOpts.d_printDoubledWidth, d_theContentTypeToPrint, maxLen);
						break;
					}

				case HeaderFooterPrintBlock.HdFtKind.eDevisTOC:
					break;
			}
		}

		#region +-+ Font ApplyFontNameAndSize +-+

		/// <summary>
		/// Every inline styled through the base gets the header font and size; isOmitSym is not
		/// consulted.
		/// </summary>
		protected override void ApplyFontNameAndSize(Inline aInl, bool? isOmitSym)
		{
			aInl.Font.Name = d_HdFontName;
			aInl.Font.Size = d_HdFontSize;
		}

		#endregion


		#region +-+ build HD elements from parts: build +-+

		/// <summary>
		/// Builds the title paragraph once and keeps it in d_p2 for AppendPrint, which must be
		/// given the same Document because the paragraph is created for aDoc. It uses the base font
		/// fields d_sFontName and d_fontSize, not the header font copied in InitializeFrom.
		/// </summary>
		public void BuildDocElements(Document aDoc)
		{
			d_p2 = BuildSectionHeaderPart(
				aDoc, d_hdFtKind,
				d_paraSpaceBeforeSecHeaderKapitelTextMM, d_paraSpaceAfterSecHeaderKapitelTextMM,
				d_sHeaderIfPosIsNull, d_sKapNum, d_sKapText, d_sFontName, d_fontSize);
		}

		/// <summary>
		/// Returns a paragraph whose spacing is converted from millimetres. Doc-level kinds get one
		/// bold run holding the title. Chapter and section kinds get a plain prefix followed by a
		/// bold number and text separated by four spaces; for example, number 2 and text X give
		/// "ABSCHNITT: " then "2    X". eKatalogTOC, eDevisTOC and any other kind return the
		/// paragraph empty, but with its spacing still set.
		/// </summary>
		private static Paragraph BuildSectionHeaderPart(
			Document aDoc, HeaderFooterPrintBlock.HdFtKind hdKind,
			double paraSpaceBefore, double paraSpaceAfter,
			string sHeaderIfPosIsNull, string sKapNum, string sKapText, string sFontNm,
			double iFontSize
		)
		{
			Paragraph para = new Paragraph(aDoc);
			para.ParagraphFormat.SpaceBefore = ConvertUtil.MillimeterToPoint(paraSpaceBefore);
			para.ParagraphFormat.SpaceAfter = ConvertUtil.MillimeterToPoint(paraSpaceAfter);
			switch (hdKind)
			{
				case HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel:
					{
						string s = string.Format("{0}", sHeaderIfPosIsNull);
						Run r = new Run(aDoc, s);
						r.Font.Name = sFontNm;
						r.Font.Size = iFontSize;
						r.Font.Bold = true;
						para.AppendChild(r);
						break;
					}
				case HeaderFooterPrintBlock.HdFtKind.eDevisKapitel:
					{
						string s1 = string.Format("KAPITEL: ");
						Run r1 = new Run(aDoc, s1);
						r1.Font.Name = sFontNm;
						r1.Font.Size = iFontSize;
						para.AppendChild(r1);

						string s2 = string.Format("{0}    {1}", sKapNum, sKapText);
						Run r2 = new Run(aDoc, s2);
						r2.Font.Name = sFontNm;
						r2.Font.Size = iFontSize;
						r2.Font.Bold = true;
						para.AppendChild(r2);
						break;
					}
				case HeaderFooterPrintBlock.HdFtKind.eKatalogDocLevel:
					{
						string s = string.Format("{0}", sHeaderIfPosIsNull);
						Run r = new Run(aDoc, s);
						r.Font.Name = sFontNm;
						r.Font.Size = iFontSize;
						r.Font.Bold = true;
						para.AppendChild(r);
						break;
					}
				case HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt:
					{
						string s1 = string.Format("ABSCHNITT: ");
						Run r1 = new Run(aDoc, s1);
						r1.Font.Name = sFontNm;
						r1.Font.Size = iFontSize;
						para.AppendChild(r1);

						string s2 = string.Format("{0}    {1}", sKapNum, sKapText);
						Run r2 = new Run(aDoc, s2);
						r2.Font.Name = sFontNm;
						r2.Font.Size = iFontSize;
						r2.Font.Bold = true;
						para.AppendChild(r2);
						break;
					}
				case HeaderFooterPrintBlock.HdFtKind.eKatalogTOC:
					break;
			}
			return para;
		}

		#endregion


		#region +-+ build HD elements from parts: append +-+

		/// <summary>
		/// Renders this block into a fresh section. It adds the primary header with the info table,
		/// title paragraph and column header, and may add a first-page header, supplier lines in
		/// the body and a TC field. d_p2 must already exist from BuildDocElements.
		/// </summary>
		public void AppendPrint(
			Document aDoc, DocumentBuilder aDocBld,
			AppendPrintParams aParams
		)
		{
			// the outSection has to be 'created' here, not before. if the input file passed by
			// dartus for a pdf generation is a template-file that in turn includes template
			// sections then on some conditions these sections are not kept by 'AddNewSection'.
			// so it's important to to prepare the sections not before printing starts.
			d_outSection = AddNewSection(aDoc);
			// The index is used both to move the builder and to detect the document's first
			// section, which is the only one that gets the first-page header and the body supplier
			// block.
			int curSectFromSFArr = aDoc.Sections.IndexOf(d_outSection);
			aDocBld.MoveToSection(curSectFromSFArr);

			HeaderFooter aHeaderFooter = AddDocHeaderPart(aDoc, aDocBld, aParams, HeaderFooterType.HeaderPrimary);
			// The title paragraph goes after the info table that AddDocHeaderPart placed in the
			// header.
			aHeaderFooter.Paragraphs.Add(d_p2);

			// Marks catalog kinds, so that the first-page header below uses the section layout
			// instead of the chapter layout. eKatalogTOC gets no column-header table.
			bool isKatAbs = false;
			switch (d_hdFtKind)
			{
				case HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel:
					AddPositionenTableHeader(aDoc, aHeaderFooter, HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel);
					break;

				case HeaderFooterPrintBlock.HdFtKind.eDevisKapitel:
					AddPositionenTableHeader(aDoc, aHeaderFooter, HeaderFooterPrintBlock.HdFtKind.eDevisKapitel);
					break;

				case HeaderFooterPrintBlock.HdFtKind.eKatalogTOC:
					isKatAbs = true;
					break;

				case HeaderFooterPrintBlock.HdFtKind.eKatalogDocLevel:
					isKatAbs = true;
					AddPositionenTableHeader(aDoc, aHeaderFooter, HeaderFooterPrintBlock.HdFtKind.eKatalogDocLevel);
					break;

				case HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt:
					isKatAbs = true;
					AddPositionenTableHeader(aDoc, aHeaderFooter, HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt);
					break;
			}

			// because this method is used for every doc page, we need to apply certain sets for first page only
			if (GenDocPrintInternalConfig.d_doFirstPageHeaderFooterDifferent && curSectFromSFArr == 0)
			{
				HeaderFooter
				aFirstPageHeaderFooter = AddDocHeaderPart(aDoc, aDocBld, aParams, HeaderFooterType.HeaderFirst);
				// A null setting counts as false. Without a leading TOC, the first-page header
				// therefore shows a chapter or section title and column header, chosen by isKatAbs
				// rather than by this block's own kind.
				if (!HeaderFooterPrintBlock.PrintsTocAtDocStart.GetValueOrDefault())
				{
					// hack to get Capitel Title on page 1
					HdFtKind kindToUse = HeaderFooterPrintBlock.HdFtKind.eDevisKapitel;
					if (isKatAbs)
					{
						kindToUse = HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt;
					}
					Paragraph p2 = BuildSectionHeaderPart(
							 aDoc, kindToUse,
							 d_paraSpaceBeforeSecHeaderKapitelTextMM, d_paraSpaceAfterSecHeaderKapitelTextMM,
							 d_sHeaderIfPosIsNull, d_sKapNum, d_sKapText, d_sFontName, d_fontSize);
					aFirstPageHeaderFooter.Paragraphs.Add(p2);
					AddPositionenTableHeader(aDoc, aFirstPageHeaderFooter, kindToUse);
				}
			}

			#region +-+ add anbieter-infos to body pages (if no different set for first page)

			// Returns the builder from the header story to the body of the section before any body
			// text is written.
			aDocBld.MoveToSection(curSectFromSFArr);
			// Applies only to the first section, only when the first page has no separate header,
			// and only when at least one body line exists. It writes a bold, underlined heading,
			// one line per entry, and two paragraph breaks.
			if (!GenDocPrintInternalConfig.d_doFirstPageHeaderFooterDifferent && curSectFromSFArr == 0 && d_docData.d_sAnbieterInformationForBody.Count >= 1)
			{
				SetBodyDefaultFont(aDocBld);
				/// - position the dcbld to the page body
				aDocBld.Writeln(" ");
				aDocBld.InsertParagraph();

				// Bold and underline are switched off after the heading, so the entries print
				// plain.
				aDocBld.Font.Bold = true;
				aDocBld.Font.Underline = Underline.Single;
				aDocBld.Writeln("Anbieter");
				aDocBld.Font.Bold = false;
				aDocBld.Font.Underline = Underline.None;
				foreach (string s2 in d_docData.d_sAnbieterInformationForBody)
				{
					aDocBld.Writeln(s2);
				}
				aDocBld.InsertBreak(BreakType.ParagraphBreak);
				aDocBld.InsertBreak(BreakType.ParagraphBreak);
			}
			#endregion
			// Catalog blocks never insert a TC field here. The TOC kind and sections with
			// d_katalogAbsToTOC return early, and other catalog kinds simply fall through to the
			// end.
			if (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKATALOG)
			{
				if (d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eKatalogTOC)    // the only case currently incl doing TOC
				{
					return;
				}
				else if (d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt)
				{
					if (d_katalogAbsToTOC)
					{
						return;
					}
				}
			}
			else   // DokumentType.eDEVIS
			{
				if (d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eDevisTOC)    // the only case currently incl doing TOC
				{
					return;
				}

				/// print TOC line "item" for every chapter within doc's pages
				if (d_chapterToTOC)
				{
					// Only the doc-level and chapter kinds name the entry; any other kind reaching
					// here inserts the TC field with an empty name.
					string chapName = "";
					switch (d_hdFtKind)
					{
						case HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel:
							chapName = d_sHeaderIfPosIsNull;
							break;

						case HeaderFooterPrintBlock.HdFtKind.eDevisKapitel:
							chapName = string.Format("Kapitel: {0} {1}", d_sKapNum, d_sKapText);
							break;
					}
					// The field goes at the builder's current body position, at level
					// d_chapterToTOCLevel.
					GenDocTOCGenerator.InsertTCFieldForChapter(aDocBld, d_chapterToTOCLevel, chapName);
				}
			}
		}

		#endregion


		#region +-+ build HD elements from parts: add functions general +-+

		/// <summary>
		/// Builds the shaded info table for header type hdType and returns that header. Row 0 holds
		/// the document type and page number, row 1 the project and date, and row 2 the object and
		/// document; optional filter and supplier rows follow. Text is added as runs, except the
		/// PAGE, NUMPAGES and DATE fields, which are inserted through the builder and so depend on
		/// the builder addressing this table.
		/// </summary>
		private HeaderFooter AddDocHeaderPart(Document aDoc, DocumentBuilder aDocBld, 
			AppendPrintParams aParams, HeaderFooterType hdType)
		{
			// Reuses an existing header of this type or creates and attaches one. The builder then
			// moves into it, so the later MoveToCell calls address tables in this header.
			HeaderFooter hdFt = aDocBld.CurrentSection.HeadersFooters[hdType];
			if (hdFt == null)
			{
				hdFt = new HeaderFooter(aDoc, hdType);
				aDocBld.CurrentSection.HeadersFooters.Add(hdFt);
			}

			aDocBld.MoveToHeaderFooter(hdType);

			// Catalog documents merge the first three cells of rows 1 and 2 and print values there
			// in place of labels.
			bool bIsKatNpk = (d_thePrintDokTypeInfo.ItsDokType == DokumentType.eKATALOG);

			Cell hdCell_PageNum = null;
			Cell hdCell_DocTitle = null;
			Cell hdCell_SectionNum = null;

			Cell hdCell_ProjeketNum = null;
			Cell hdCell_ProjektTitel = null;
			Cell hdCell_ProjektBez = null;
			Cell hdCell_PrintDate = null;
			Cell hdCell_DateValue = null;

			Cell hdCell_DokumentenID = null;
			Cell hdCell_ObjektBez = null;
			Cell hdCell_DevisName = null;
			Cell hdCell_LeerColumn = null;

			Cell hdCell_Filterdesc_Holder = null;
			Cell hdCell_AnbieterInfo_LeftSide = null;
			Cell hdCell_AnbieterInfo_RightSide = null;

			int rowCount = 3;
			int iFltDescriptionRowInd = -1; int iAnbieterInfoRowInd = -1;
			// Filter and supplier rows appear only on the first-page header, on every header of a
			// Devis doc-level block, and on the primary header of a Devis TOC block. In each case
			// the matching data must also be non-null.
			bool hasFilterDesc = ((d_fltDesc != null) && (hdType == HeaderFooterType.HeaderFirst || d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel
				|| (hdType == HeaderFooterType.HeaderPrimary && d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eDevisTOC)));
			bool hasAnbieterInfo = (d_docData.d_sAnbieterInformationForHeader != null) && (hdType == HeaderFooterType.HeaderFirst || d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel
				|| (hdType == HeaderFooterType.HeaderPrimary && d_hdFtKind == HeaderFooterPrintBlock.HdFtKind.eDevisTOC));
			// Optional rows are appended after the fixed three. With both present, rowCount is 5,
			// the filter row is index 3 and the supplier row index 4; with only supplier data, the
			// supplier row is index 3.
			if (hasFilterDesc)
			{
				rowCount += 1;
				iFltDescriptionRowInd = rowCount - 1;
			}
			if (hasAnbieterInfo)
			{
				rowCount += 1;
				iAnbieterInfoRowInd = rowCount - 1;
			}

			Table table = new Table(aDoc);

			for (int rowInd = 0; rowInd < rowCount; rowInd++)
			{
				Row nextRow = new Row(aDoc);
				table.Rows.Add(nextRow);
				if (rowInd == 0)
				{
					// Running sum of the cell widths so far, in points despite its name. The last
					// cell takes d_printAreaWPnts minus this sum, so the row spans the print area.
					// For example, 20 + 130 + 15 mm is about 467.7 points, and a 510-point print
					// area leaves about 42.3 points for the page-number cell.
					double roundWidthMM = 0.0;
					// Three fixed columns plus one filler column give four cells.
					int toExclHeadCols = 3;
					int columnCount = toExclHeadCols;
					columnCount += 1;
					for (int colInd0 = 0; colInd0 < columnCount; colInd0++)
					{
						Cell nextCell = ATools.AddNewCell(aDoc, nextRow);
						switch (colInd0)
						{
							case 0:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(20);
								hdCell_PageNum = nextCell;
								break;

							case 1:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(130);
								hdCell_DocTitle = nextCell;
								break;

							case 2:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(15);
								hdCell_SectionNum = nextCell;
								break;

							case 3:
								nextCell.CellFormat.Width = d_printAreaWPnts - roundWidthMM;
								hdCell_LeerColumn = nextCell;
								break;
						}
						roundWidthMM += nextCell.CellFormat.Width;
						nextCell.CellFormat.Shading.BackgroundPatternColor = d_tableBackShadeCol;
					}
				}
				if (rowInd == 1)
				{
					double iRound2 = 0.0;
					// Widths of 20, 25, 105 and 15 mm put the date label at 150 to 165 mm,
					// directly under the page label of row 0 (20 + 130 to 165).
					for (int colInd = 0; colInd < 5; colInd++)
					{
						Cell nextCell = ATools.AddNewCell(aDoc, nextRow);
						switch (colInd)
						{
							case 0:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(20);
								hdCell_ProjeketNum = nextCell;
								break;

							case 1:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(25);
								hdCell_ProjektTitel = nextCell;
								break;

							case 2:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(105);
								hdCell_ProjektBez = nextCell;
								break;

							case 3:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(15);
								hdCell_PrintDate = nextCell;
								break;

							case 4:
								nextCell.CellFormat.Width = d_printAreaWPnts - iRound2;
								hdCell_DateValue = nextCell;
								break;
						}
						iRound2 += nextCell.CellFormat.Width;
						nextCell.CellFormat.Shading.BackgroundPatternColor = d_tableBackShadeCol;
					}
					// In catalog documents the first three cells become one 150 mm cell, so the
					// project name written into the first cell spans all three.
					if (bIsKatNpk)
                    {
						/// Merge Cells horizontally
						hdCell_ProjeketNum.CellFormat.HorizontalMerge = CellMerge.First;
						hdCell_ProjektTitel.CellFormat.HorizontalMerge = CellMerge.Previous;
						hdCell_ProjektBez.CellFormat.HorizontalMerge = CellMerge.Previous;
					}
				}

				if (rowInd == 2)
				{
					double iRoundMax = 0.0;
					// The third cell takes whatever remains after the 45 mm of the first two.
					for (int colInd = 0; colInd < 3; colInd++)
					{
						Cell nextCell = ATools.AddNewCell(aDoc, nextRow);
						switch (colInd)
						{
							case 0:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(20);
								hdCell_DokumentenID = nextCell;
								break;

							case 1:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(25);
								hdCell_ObjektBez = nextCell;
								break;

							case 2:
								nextCell.CellFormat.Width = d_printAreaWPnts - iRoundMax;
								hdCell_DevisName = nextCell;
								break;
						}
						iRoundMax += nextCell.CellFormat.Width;
						nextCell.CellFormat.Shading.BackgroundPatternColor = d_tableBackShadeCol;
					}
					if (bIsKatNpk)
					{
						hdCell_DokumentenID.CellFormat.HorizontalMerge = CellMerge.First;
						hdCell_ObjektBez.CellFormat.HorizontalMerge = CellMerge.Previous;
						hdCell_DevisName.CellFormat.HorizontalMerge = CellMerge.Previous;
					}
				}
				// A single full-width cell, with a thin top border in the header frame colour that
				// separates it from the rows above.
				if (rowInd == iFltDescriptionRowInd)
				{
					Cell nextCell = ATools.AddNewCell(aDoc, nextRow);
					hdCell_Filterdesc_Holder = nextCell;
					nextCell.CellFormat.Width = d_printAreaWPnts;
					ConfiguredPrintBlock.SetCellBorder(nextCell.CellFormat.Borders.Top,
						Aspose.Words.LineStyle.Single, d_headerFrameColor, d_tableBorderSmallMM);
					nextCell.CellFormat.Shading.BackgroundPatternColor = d_tableBackShadeCol;
				}
				// A 20 mm cell for the "Anbieter:" label and a second cell filling the rest of the
				// width.
				if (rowInd == iAnbieterInfoRowInd)
				{
					double iRoundMax = 0.0;
					for (int colInd = 0; colInd < 2; colInd++)
					{
						Cell nextCell = ATools.AddNewCell(aDoc, nextRow);
						switch (colInd)
						{
							case 0:
								nextCell.CellFormat.Width = ConvertUtil.MillimeterToPoint(20);
								hdCell_AnbieterInfo_LeftSide = nextCell;
								break;

							case 1:
								nextCell.CellFormat.Width = d_printAreaWPnts - iRoundMax;
								hdCell_AnbieterInfo_RightSide = nextCell;
								break;
						}
						iRoundMax += nextCell.CellFormat.Width;
						nextCell.CellFormat.Shading.BackgroundPatternColor = d_tableBackShadeCol;
					}
				}
			}

			/// table alignment to left/right within border
			ATools.SetTablePadding(table, 1, 1);

			// Single lines in the border colour on all four sides, or double-line styles in the
			// header frame colour passed in the second and fourth positions. Any other frame kind
			// draws no frame here.
			switch (d_headerFrameKind)
			{
				case PRIDALOR.ObroniaPrinting.DocGen.DocHeaderFrameKindE.eSingleLTRB:
					{
						ATools.DrawTableBorders(table,
							Aspose.Words.LineStyle.Single, Aspose.Words.LineStyle.Single,
							Aspose.Words.LineStyle.Single, Aspose.Words.LineStyle.Single,
							d_tableBorderBoldMM, d_tableBorderCol);
					}
					break;

				case PRIDALOR.ObroniaPrinting.DocGen.DocHeaderFrameKindE.eDoubleLinesTB:
					ATools.DrawTableBorders(table,
					Aspose.Words.LineStyle.None, Aspose.Words.LineStyle.ThinThickMediumGap,
					Aspose.Words.LineStyle.None, Aspose.Words.LineStyle.ThickThinMediumGap,
					d_tableBorderBoldMM, d_headerFrameColor);
					break;
			}
			// The table must be in the header before the MoveToCell calls below. They address
			// table index 0 of the header story, which is this table when the header starts empty.
			hdFt.Tables.Add(table);
			aDocBld.Font.Name = d_sFontName;
			aDocBld.Font.Bold = false;

			bool getsHeaderBold = true;
			// Despite its name, colInd2 holds the row index passed to MoveToCell.
			int colInd2 = -1;
			colInd2 = 0;

			#region page nr

			{
				Paragraph parTenBla = new Paragraph(aDoc);
				hdCell_PageNum.ChildNodes.Add(parTenBla);
				// Row 0: the fixed base text at 12 pt black, then the document type name, then the
				// page label at 10 pt.
				Run run = new Run(aDoc, S_NPK_Bau);
				run.Font.Name = d_sFontName;
				run.Font.Size = 12;
				run.Font.Bold = false;
				run.Font.Color = Color.Black;
				parTenBla.ChildNodes.Add(run);

				Paragraph parTenBla2 = new Paragraph(aDoc);
				hdCell_DocTitle.ChildNodes.Add(parTenBla2);
				string sDookika2 = "";
				// Catalogs use a fixed title; other documents use the name that PrintDokTypeInfo
				// gives for their type.
				if (bIsKatNpk)
				{
					sDookika2 = "Normpositionen-Katalog NPK";
				}
				else
				{
					sDookika2 = PrintDokTypeInfo.GetNameForType(d_thePrintDokTypeInfo.ItsDokType, false);
				}
				Run run2s = new Run(aDoc, sDookika2);
				run2s.Font.Name = d_sFontName;
				run2s.Font.Size = 12;
				run2s.Font.Bold = false;
				run2s.Font.Color = d_headerTextColor;
				parTenBla2.ChildNodes.Add(run2s);

				Paragraph parTenBla3 = new Paragraph(aDoc);
				hdCell_SectionNum.ChildNodes.Add(parTenBla3);
				string sDookika = d_sHdLabelSeite;
				Run run3s = new Run(aDoc, sDookika);
				run3s.Font.Name = aDocBld.Font.Name;
				run3s.Font.Size = 10;
				run3s.Font.Bold = false;
				run3s.Font.Color = d_headerTextColor;
				parTenBla3.ChildNodes.Add(run3s);

				{
					// Column 3 is the filler cell of row 0, which receives the page fields.
					int secCel4 = 2;
					secCel4 += 1;
					int cellToUse = secCel4;

					Paragraph parTen = new Paragraph(aDoc);
					hdCell_LeerColumn.ChildNodes.Add(parTen);
					// Moves the builder to row 0, cell 3 of table 0 and inserts PAGE as a field
					// rather than a run, so each page shows its own number.
					aDocBld.MoveToCell(0, colInd2, cellToUse, 0);
					aDocBld.Font.Name = d_sFontName;
					aDocBld.Font.Size = 10;
					aDocBld.Font.Bold = false;
					aDocBld.Font.Color = d_headerTextColor;
					aDocBld.InsertField("PAGE", "");
					// Auto appends " / " and a NUMPAGES field, which is recorded in
					// d_numPagesFldList with a flag for later adjustment. Keine shows the page
					// number alone. Any other value prints as a fixed total; for example, 12 gives
					// "PAGE / 12".
					if (d_iDocPagesCount == HeaderFooterPrintBlock.DocPagesCountCodeAuto || d_iDocPagesCount == HeaderFooterPrintBlock.DocPagesCountCodeKeine)
					{
						if (d_iDocPagesCount == HeaderFooterPrintBlock.DocPagesCountCodeAuto)
						{
							aDocBld.Write(" / ");
							{
								var field2 = aDocBld.InsertField("NUMPAGES", "");
								if (field2 != null)
								{
									d_numPagesFldList.Add(field2);
									d_needsModifySectionPagesCount = true;
								}
							}
						}
					}
					else
					{
						aDocBld.Write(" / ");
						aDocBld.Write(d_iDocPagesCount.ToString());
					}
				}

				colInd2 = 1;
				Paragraph parTen2 = new Paragraph(aDoc);
				hdCell_ProjeketNum.ChildNodes.Add(parTen2);
				string sDookika0 = "";
				bool bool01 = false;
				// Catalogs put the project name, in bold, into the merged cell. Other documents
				// put the label here and the project number and title into the next two cells.
				if (bIsKatNpk)
				{
					sDookika0 = d_docData.d_sDataProjName;
					bool01 = true;
				}
				else
				{
					sDookika0 = d_sHdLabelProj;

				}
				Run run5sJ = new Run(aDoc, sDookika0);
				run5sJ.Font.Name = d_sFontName;
				run5sJ.Font.Size = 10;
				run5sJ.Font.Bold = bool01;
				run5sJ.Font.Color = d_headerTextColor;
				parTen2.ChildNodes.Add(run5sJ);

				if (!bIsKatNpk)
				{
					Paragraph parTenHa = new Paragraph(aDoc);
					hdCell_ProjektTitel.ChildNodes.Add(parTenHa);
					string sDookika3 = "";
					if (d_docData.d_sDataProjName != null)
					{
						sDookika3 = d_docData.d_sDataProjName;
						// When a parts manager is present, the project number text and the project
						// title run are registered as mail-merge sources under their template
						// names.
						if (aParams.aDocPartsMgr != null)
						{
							aParams.aDocPartsMgr.AddMailMergeSourceObj(DocPartsManager.D5D4DocTplNames.SProjektNummer, sDookika3, false);
						}
					}
					Run run6 = new Run(aDoc, sDookika3);
					run6.Font.Name = d_sFontName;
					run6.Font.Size = 10;
					run6.Font.Bold = getsHeaderBold;
					run6.Font.Color = d_headerTextColor;
					parTenHa.ChildNodes.Add(run6);

					Paragraph parTen3 = new Paragraph(aDoc);
					hdCell_ProjektBez.ChildNodes.Add(parTen3);
					string sDookika4 = "";
					if (d_docData.d_sDataProjBez != null)
					{
						sDookika4 = d_docData.d_sDataProjBez;
					}
					Run run7s3 = new Run(aDoc, sDookika4);
					run7s3.Font.Name = d_sFontName;
					run7s3.Font.Size = 10;
					run7s3.Font.Bold = getsHeaderBold;
					run7s3.Font.Color = d_headerTextColor;
					parTen3.ChildNodes.Add(run7s3);
					if (aParams.aDocPartsMgr != null)
					{
						aParams.aDocPartsMgr.AddMailMergeSourceObj(DocPartsManager.D5D4DocTplNames.SProjektTitel, run7s3, true);
					}
				}
			}

			#endregion

			#region Datum

			{
				Paragraph parTen4 = new Paragraph(aDoc);
				hdCell_PrintDate.ChildNodes.Add(parTen4);
				string sDookika = d_sHdLabelDatum;
				Run run8s = new Run(aDoc, sDookika);
				run8s.Font.Name = d_sFontName;
				run8s.Font.Size = 10;
				run8s.Font.Bold = false;
				run8s.Font.Color = d_headerTextColor;
				parTen4.ChildNodes.Add(run8s);

				Paragraph parTen5 = new Paragraph(aDoc);
				hdCell_DateValue.ChildNodes.Add(parTen5);
				aDocBld.MoveToCell(0, colInd2, 4, 0);
				aDocBld.Font.Name = d_sFontName;
				aDocBld.Font.Size = 10;
				aDocBld.Font.Bold = false;
				aDocBld.Font.Color = d_headerTextColor;
				// MinValue means no fixed print date, so a DATE field shows the date when fields
				// are updated. Otherwise the stored date prints in the current culture's short
				// format.
				if (d_printDateTime == DateTime.MinValue)
				{
					aDocBld.InsertField("DATE", "");
				}
				else
				{
					string sDookika3 = d_printDateTime.ToShortDateString();
					Run run10as = new Run(aDoc, sDookika3);
					run10as.Font.Name = d_sFontName;
					run10as.Font.Size = 10;
					run10as.Font.Bold = false;
					run10as.Font.Color = d_headerTextColor;
					parTen5.ChildNodes.Add(run10as);

				}
				{
					// A dot in the cell's shading colour follows the date, so it does not show
					// against the background.
					Run run11s3 = new Run(aDoc, ".");
					run11s3.Font.Name = d_sFontName;
					run11s3.Font.Size = 10;
					run11s3.Font.Bold = false;
					run11s3.Font.Color = hdCell_DateValue.CellFormat.Shading.BackgroundPatternColor;
					parTen5.ChildNodes.Add(run11s3);
				}
			}

			#endregion
			colInd2 = 2;


			{
				Paragraph parTen6 = new Paragraph(aDoc);
				hdCell_DokumentenID.ChildNodes.Add(parTen6);
				string sDookika = "";
				bool bool02 = false;
				// Mirrors row 1: catalogs put the document ID in bold into the merged cell, and
				// others put the label here and the values in the next two cells.
				if (bIsKatNpk)
				{
					sDookika = d_docData.d_sDataDevisDokID;
					bool02 = true;
				}
				else
				{
					sDookika = d_sHdLabelObje;

				}
				Run run13ssJ = new Run(aDoc, sDookika);
				run13ssJ.Font.Name = d_sFontName;
				run13ssJ.Font.Size = 10;
				run13ssJ.Font.Bold = bool02;
				run13ssJ.Font.Color = d_headerTextColor;
				parTen6.ChildNodes.Add(run13ssJ);

				if (!bIsKatNpk)
				{
					Paragraph parTen7 = new Paragraph(aDoc);
					hdCell_ObjektBez.ChildNodes.Add(parTen7);
					string sDookika3 = "";
					if (d_docData.d_sDataDevisDokID != null)
					{
						sDookika3 = d_docData.d_sDataDevisDokID;
					}
					Run run14a = new Run(aDoc, sDookika3);
					run14a.Font.Name = d_sFontName;
					run14a.Font.Size = 10;
					run14a.Font.Bold = getsHeaderBold;
					run14a.Font.Color = d_headerTextColor;
					parTen7.ChildNodes.Add(run14a);

					Paragraph parTen8 = new Paragraph(aDoc);
					hdCell_DevisName.ChildNodes.Add(parTen8);
					string sDookika4 = "";
					if (d_docData.d_sDataDevisName != null)
					{
						sDookika4 = d_docData.d_sDataDevisName;
					}
					Run run15as = new Run(aDoc, sDookika4);
					run15as.Font.Name = d_sFontName;
					run15as.Font.Size = 10;
					run15as.Font.Bold = getsHeaderBold;
					run15as.Font.Color = d_headerTextColor;
					parTen8.ChildNodes.Add(run15as);
				}
			}

			// add print of filter description
			if (hasFilterDesc && hdCell_Filterdesc_Holder != null)
			{
				colInd2 = iFltDescriptionRowInd;
				Paragraph parTen9 = new Paragraph(aDoc);
				hdCell_Filterdesc_Holder.ChildNodes.Add(parTen9);
				parTen9.ParagraphBreakFont.Name = d_HdFilterDescFontName;
				parTen9.ParagraphBreakFont.Size = d_HdFilterDescFontSize;
				int cntFilterDescLine = 0;
				// An optional chapter line comes first, built with a limit of 20. A null result
				// skips it, and the main filter line then starts the paragraph.
				if (d_fltDescTmgAndChap != null && d_fltDescTmgAndChap.IsActive)
				{
					///' optional chapter filter
					int maxChrs = 20;
					string dbgSel = d_fltDescTmgAndChap.GetChaptersInfoStringForDevisHeader(maxChrs);

					if (dbgSel != null)
					{
						string linParT0 = string.Format("\t{0}: {1}", d_sFilterDescCHAP, dbgSel);
						Run runB3 = new Run(aDoc, linParT0);
						runB3.Font.Name = d_HdFilterDescFontName;
						runB3.Font.Size = d_HdFilterDescFontSize;
						runB3.Font.Bold = false;
						runB3.Font.Color = d_headerTextColor;
						parTen9.ChildNodes.Add(runB3);
						cntFilterDescLine += 1;
					}
				}

				// print TAB row first for all the other stored filters
				double tabSetToDo = 0.0;
				tabSetToDo += 20;
				parTen9.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(tabSetToDo), TabAlignment.Left, TabLeader.None);

				tabSetToDo += 20;
				parTen9.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(tabSetToDo), TabAlignment.Left, TabLeader.None);

				tabSetToDo += 42;
				parTen9.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(tabSetToDo), TabAlignment.Left, TabLeader.None);

				tabSetToDo += 22;
				parTen9.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(tabSetToDo), TabAlignment.Left, TabLeader.None);

				tabSetToDo += 28;
				parTen9.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(tabSetToDo), TabAlignment.Left, TabLeader.None);

				tabSetToDo += 26;
				parTen9.ParagraphFormat.TabStops.Add(ConvertUtil.MillimeterToPoint(tabSetToDo), TabAlignment.Left, TabLeader.None);

				string linPartA1 = string.Format("Filter\t{0}: {1}\t{2}: {3}\t{4}: {5}\t{6}: {7}\t{8}: {9}\t{10}: {11}",
					d_sFilterDescKA, d_fltDesc.KostenArt,
					d_sFilterDescOGPSL, d_fltDesc.ObjPos,
					d_sFilterDescEG, d_fltDesc.ElementArt,
					d_sFilterDescTYP, d_fltDesc.EinrTyp,
					d_sFilterDescVARGR, d_fltDesc.VarGr,
					d_sFilterDescVB, d_fltDesc.PreisRelVB
				   );
				if (cntFilterDescLine != 0)
				{
					Run runB2 = new Run(aDoc, ControlChar.LineBreak);
					runB2.Font.Name = d_HdFilterDescFontName;
					runB2.Font.Size = d_HdFilterDescFontSize;
					runB2.Font.Bold = false;
					runB2.Font.Color = d_headerTextColor;
					parTen9.ChildNodes.Add(runB2);
				}
				Run runB = new Run(aDoc, linPartA1);
				runB.Font.Name = d_HdFilterDescFontName;
				runB.Font.Size = d_HdFilterDescFontSize;
				runB.Font.Bold = false;
				runB.Font.Color = d_headerTextColor;
				parTen9.ChildNodes.Add(runB);
				cntFilterDescLine += 1;

				// A second filter line is printed only when either division value is non-empty.
				// Its two leading tabs place the first pair at the 40 mm stop.
				bool isNutzngOrRaumgliederungFlt = ((!String.IsNullOrEmpty(d_fltDesc.Nutzungsgliederung))
						|| (!String.IsNullOrEmpty(d_fltDesc.Raumgliederung)));
				if (isNutzngOrRaumgliederungFlt)
				{
					///print next row filter
					string linPartA2 = ControlChar.LineBreak + string.Format("Filter\t\t{0}: {1}\t{2}: {3}",
						d_sFilterDescNGL, d_fltDesc.Nutzungsgliederung,
						d_sFilterDescRGL, d_fltDesc.Raumgliederung
					   );
					Run runC = new Run(aDoc, linPartA2);
					runC.Font.Name = d_HdFilterDescFontName;
					runC.Font.Size = d_HdFilterDescFontSize;
					runC.Font.Bold = false;
					runC.Font.Color = d_headerTextColor;
					parTen9.ChildNodes.Add(runC);
					cntFilterDescLine += 1;
				}
				// Attribute criteria print only when exactly one entry exists; with zero entries
				// or several, no criteria line is added.
				if (d_fltDesc.ZusammenfassungAttributKriterien.Count == 1)
				{
					if (cntFilterDescLine != 0)
					{
						Run runB2 = new Run(aDoc, ControlChar.LineBreak);
						runB2.Font.Name = d_HdFilterDescFontName;
						runB2.Font.Size = d_HdFilterDescFontSize;
						runB2.Font.Bold = false;
						runB2.Font.Color = d_headerTextColor;
						parTen9.ChildNodes.Add(runB2);
					}
					TeilmengenAttributKriterien onlyInColl =
						d_fltDesc.ZusammenfassungAttributKriterien.ElementAt(0);
					string linPartA3 = string.Format("\t{0}: {1}\t\t{2}: {3}\t\t{4}: {5}",
						d_sAttFilterLabelMENGEN, onlyInColl.FilterExpressionMengen,
						d_sAttFilterLabelPREISE, onlyInColl.FilterExpressionPreise,
						d_sAttFilterLabelAUSMASSE, onlyInColl.FilterExpressionAusmasse
					   );
					Run runD = new Run(aDoc, linPartA3);
					runD.Font.Name = d_HdFilterDescFontName;
					runD.Font.Size = d_HdFilterDescFontSize;
					runD.Font.Bold = false;
					runD.Font.Color = d_headerTextColor;
					parTen9.ChildNodes.Add(runD);

					cntFilterDescLine += 1;
				}
			}

			// Puts "Anbieter:" in the left cell and joins the header lines with line breaks in the
			// right cell; for example, three entries give one paragraph with two breaks.
			if (hasAnbieterInfo && hdCell_AnbieterInfo_LeftSide != null && hdCell_AnbieterInfo_RightSide != null)
			{
				colInd2 = iAnbieterInfoRowInd;
				Paragraph parTen9 = new Paragraph(aDoc);
				hdCell_AnbieterInfo_LeftSide.ChildNodes.Add(parTen9);
				parTen9.ParagraphBreakFont.Name = d_HdFilterDescFontName;
				parTen9.ParagraphBreakFont.Size = d_HdFilterDescFontSize;
				string linParAnA1 = "Anbieter:";
				Run runAnA = new Run(aDoc, linParAnA1);
				runAnA.Font.Name = d_HdFilterDescFontName;
				runAnA.Font.Size = d_HdFilterDescFontSize;
				runAnA.Font.Bold = false;
				runAnA.Font.Color = d_headerTextColor;
				parTen9.ChildNodes.Add(runAnA);

				Paragraph parTenAnbieter = new Paragraph(aDoc);
				hdCell_AnbieterInfo_RightSide.ChildNodes.Add(parTenAnbieter);
				parTenAnbieter.ParagraphBreakFont.Name = d_HdFilterDescFontName;
				parTenAnbieter.ParagraphBreakFont.Size = d_HdFilterDescFontSize;
				// An empty list leaves the right cell with only an empty paragraph.
				if (d_docData.d_sAnbieterInformationForHeader.Count >= 1)
				{
					int cntAnbieterInfoLine = 0;
					foreach (string sLinAnb in d_docData.d_sAnbieterInformationForHeader)
					{
						cntAnbieterInfoLine += 1;
						string linParAnA2 = (cntAnbieterInfoLine > 1 ? ControlChar.LineBreak : "") + sLinAnb;
						Run runAnA2 = new Run(aDoc, linParAnA2);
						runAnA2.Font.Name = d_HdFilterDescFontName;
						runAnA2.Font.Size = d_HdFilterDescFontSize;
						runAnA2.Font.Bold = false;
						runAnA2.Font.Color = d_headerTextColor;
						parTenAnbieter.ChildNodes.Add(runAnA2);
					}
				}

			}

			{
				// Removes a leading paragraph whose text is blank after trimming, so the info
				// table sits at the top of the header. A paragraph with any visible text is kept.
				Paragraph ftParTenZero = hdFt.FirstParagraph;
				if (ftParTenZero != null)
				{
					string sFirstParaText = ftParTenZero.GetText().Trim();
					if (string.IsNullOrEmpty(sFirstParaText))
					{
						hdFt.Paragraphs.Remove(ftParTenZero);
					}
                }
				return hdFt;
			}
		}

		/// <summary>
		/// Appends the standard column-header table, sized from the page setup of d_outSection, so
		/// it only works after AppendPrint has created that section. Doc-level Devis and catalog
		/// kinds ask for portrait layout, while eDevisKapitel passes false. An empty paragraph
		/// follows, so the header ends with a paragraph rather than with the table.
		/// </summary>
		private Table AddPositionenTableHeader(
			Document aDoc, HeaderFooter hd, HeaderFooterPrintBlock.HdFtKind eHdKind)
		{
			bool portraitPrint = false;
			bool isKatalogKind = eHdKind == HeaderFooterPrintBlock.HdFtKind.eKatalogDocLevel
				|| eHdKind == HeaderFooterPrintBlock.HdFtKind.eKatalogAbschnitt;

			if (eHdKind == HeaderFooterPrintBlock.HdFtKind.eDevisDocLevel
				|| isKatalogKind)
			{
				portraitPrint = true;
			}

			Table table = GetStandardPosTable(
				aDoc, d_outSection.PageSetup,
				portraitPrint, isKatalogKind);

			hd.Tables.Add(table);
			Paragraph posLineParaHeader = new Paragraph(aDoc);
			hd.Paragraphs.Add(posLineParaHeader);
			return table;
		}

		private void SetHeaderDefaultFont(DocumentBuilder aDocBld, bool isFilterDesc)
		{
			if (isFilterDesc)
			{
				aDocBld.Font.Name = d_HdFilterDescFontName;
				aDocBld.Font.Size = d_HdFilterDescFontSize;
			}
			else
			{
				aDocBld.Font.Name = d_HdFontName;
				aDocBld.Font.Size = d_HdFontSize;
			}
		}

		/// <summary>
		/// Uses the body font from the config, not the header font, for the supplier lines written
		/// into the body.
		/// </summary>
		private void SetBodyDefaultFont(DocumentBuilder aDocBld)
		{
			aDocBld.Font.Name = d_bodyFontName;
			aDocBld.Font.Size = d_bodyFontSize;
		}

		#endregion

		#region +-+ members +-+

		private string d_HdFontName = "";               /// font name for normal print
		private string d_bodyFontName = "";               /// font name for body 
		private double d_HdFontSize = 0.0;                /// font size for normal print

		private string d_HdFilterDescFontName = "";     /// font name for filter description print
		private double d_HdFilterDescFontSize = 0.0;      /// font size for filter description print

		/// <summary>
		/// InitializeFrom replaces these defaults with the option colours, and sets the border
		/// widths to 0.5 and 0.25 mm.
		/// </summary>
		private System.Drawing.Color d_tableBorderCol = System.Drawing.Color.Black;
		private System.Drawing.Color d_tableBackShadeCol = System.Drawing.Color.LightGray;
		private double d_tableBorderBoldMM = 1.0;        /// mm size outer border
		private double d_tableBorderSmallMM = 0.5;
		private double d_bodyFontSize = 0.0;

		/// <summary>
		/// Title paragraph created by BuildDocElements and added to the primary header by
		/// AppendPrint.
		/// </summary>
		private Paragraph d_p2;
		private string d_sHdLabelSeite = "";
		private string d_sHdLabelProj = "";
		private string d_sHdLabelDatum = "";
		private string d_sHdLabelObje = "";

		/// <summary>
		/// Set only for the Devis chapter and catalog-section kinds; empty for the others.
		/// </summary>
		private string d_sKapNum = "";
		private string d_sKapText = "";
		/// <summary>
		/// Set for the doc-level kinds, where it is the header title; for Devis doc level it also
		/// names the TC entry.
		/// </summary>
		private string d_sHeaderIfPosIsNull = "";

		#endregion

		#region +-+ outsection prop +-+

		/// <summary>
		/// Null until AppendPrint runs; after that, the section it created and filled.
		/// </summary>
		public Section OutSection
		{
			get
			{
				return d_outSection;
			}
		}

		private Section d_outSection = null;
		#endregion
	}
}
