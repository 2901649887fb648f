/*
 * Builds the total section of a printed Devis as an Aspose.Words table: a heading row, optional
 * quantity-breakdown (MEGL) rows with their measurement-total (ASMZ) rows, optional subtotal rows,
 * a closing total row and optional trailing ASMZ rows. The Extract methods first turn a position,
 * the Devis or a set of Teilmengen into plain data objects (SubTotalData, DataMEGL, DataASMZ)
 * holding formatted numbers, texts and amounts. BuildTableTotal then creates the empty rows and
 * cells with widths and borders and hands the rows back in lists, and the AppendPrint methods fill
 * those rows with paragraphs and runs. Rows and data are matched only by list position, so the row
 * counts given to BuildTableTotal must agree with the data appended later. InitializeFrom must run
 * first, because the option fields it sets are read throughout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using Aspose.Words;
using Aspose.Words.Tables;

using PRIDALOR.LANLAVIK;
using static PRIDALOR.LIB.DartusToolBox02;

using PRIDALOR.ObroniaPrinting.Devis.DocGen;





namespace PRIDALOR.ObroniaPrinting.DocPrint
{
	/// <summary>
	/// Summary description for TotalPrintBlock.
	/// </summary>
	public abstract class TotalPrintBlock : ConfiguredPrintBlock
	{
		/// <summary>
		/// Option groups taken from the user print options in InitializeFrom; they stay null until
		/// that call.
		/// </summary>
		protected GenDocUserPrintOptions.TotalPrintOptions d_totalOpts;
		protected GenDocUserPrintOptions.AusmassPrintOptions d_asmOpts;
		protected GenDocUserPrintOptions.TocOptions d_tocOpts;

		/// <summary>
		/// Border widths in points: the bold value draws the outer frame of the table, the normal
		/// value the thin inner separators and row bottoms.
		/// </summary>
		private const double d_borderWidthNormal = 0.2;
		private const double d_borderWidthBold = 0.4;

		/// <summary>
		/// Width of the first column, the position-number column, converted from millimetres to
		/// points.
		/// </summary>
		private double GetMainTabCell00WPnts()
		{
			double w_w = ConvertUtil.MillimeterToPoint(DevisPosCellWs.d_mmPOS);
			return w_w;
		}

		/// <summary>
		/// The middle column spans the text, type, quantity, unit and price widths of a position
		/// row, so the total table lines up with the position columns.
		/// </summary>
		private double GetMainTabCell01WPnts()
		{
			double w_mm = 
				DevisPosCellWs.d_mmTEXTorMEGL +
				DevisPosCellWs.d_mmART + 
				DevisPosCellWs.d_mmMENGE + 
				DevisPosCellWs.d_mmMEH + 
				DevisPosCellWs.d_mmPREIS
				;

			double w_w = ConvertUtil.MillimeterToPoint(w_mm);
			return w_w;
		}

		/// <summary>
		/// Takes whatever remains of the print area, so the three main column widths always add up
		/// to d_printAreaWPnts; if the first two columns are wider than the print area, the result
		/// is negative.
		/// </summary>
		private double GetMainTabCell02WPnts()
		{
			double w_w = d_printAreaWPnts - (GetMainTabCell00WPnts() + GetMainTabCell01WPnts());
			return w_w;
		}

		/// <summary>
		/// The base initialisation runs first, then the totals, Ausmass and table-of-contents
		/// option groups are kept for the extract and print methods.
		/// </summary>
		public override void InitializeFrom(PosPrintBlockFactory itsFact,
			GenDocPrintInternalConfig config, GenDocUserPrintOptions pOpts)
		{
			base.InitializeFrom(itsFact, config, pOpts);
			d_totalOpts = pOpts.d_totals;
			d_asmOpts = pOpts.d_ausmasse;
			d_tocOpts = pOpts.d_tocOpts;
		}

		/// <summary>
		/// Data for one subtotal row: the position number with a tab (d_sNum) and without one
		/// (d_sNumRaw), the text lines and the formatted amount, all filled through
		/// ExtractMainTotalData.
		/// </summary>
		public class SubTotalData
		{
			public string d_sNum = "";
			public string d_sNumRaw = "";
			public List<string> d_sTextList = new List<string>();
			public PrintNumberSpec d_psNumBetrag;
			public void SetSubTotalData(TotalPrintBlock pB, ConfiguredPrintBlock.PrintContext ePrintCtx, 
				DevisPosition dPos, 
				CRBBetragAngabeConverter betragConv)
			{
				pB.ExtractMainTotalData(dPos, ePrintCtx, betragConv, out d_sNum, out d_sNumRaw, d_sTextList, out d_psNumBetrag);
			}
            	}

		/// <summary>
		/// Kapitel subtotal; AppendPrintSubTotals recognises this type to print the raw number and,
		/// in document totals, bold text.
		/// </summary>
		public class KapitelSubTotalData : SubTotalData
		{
			public void SetData(TotalPrintBlock pB, DevisPosition kapPos, CRBBetragAngabeConverter betragConv)
			{
				SetSubTotalData(pB, PrintContext.eKapitelSubTotal, kapPos, betragConv);
			}
            	}

		/// <summary>
		/// Abschnitt subtotal; AppendPrintSubTotals prints it with the tabbed number.
		/// </summary>
		public class AbschnittSubTotalData : SubTotalData
		{
			public void SetData(TotalPrintBlock pB, DevisPosition absPos, CRBBetragAngabeConverter betragConv)
			{
				SetSubTotalData(pB, PrintContext.eAbschnittSubTotal, absPos, betragConv);
			}
            	}

		/// <summary>
		/// Devis-wide variant: delegates to ExtractNPKDevisTotalBetrag for the brutto and netto
		/// amounts; ePrintCtx is not used on this path.
		/// </summary>
		public void ExtractMainTotalData(NPKDevis d5Devis,  PrintContext ePrintCtx, 
			CRBBetragAngabeConverter betragConv, 
			out PrintNumberSpec psNumBruttoBetrag,
			out PrintNumberSpec psNumNettoBetrag)
		{
			ExtractNPKDevisTotalBetrag(
				d5Devis, 
				betragConv,
				out psNumBruttoBetrag, 
 				out psNumNettoBetrag
				);
		}

		/// <summary>
		/// Position variant: builds the tabbed and raw number, appends one text line and converts
		/// the position total into an amount spec for the given context.
		/// </summary>
		public void ExtractMainTotalData(DevisPosition dPos,  PrintContext ePrintCtx, 
			CRBBetragAngabeConverter betragConv, 
			out string sNum, 
			out string sNumRaw, 
			List<string> textList,
			out PrintNumberSpec psNumBetrag)
		{
			psNumBetrag = null;

			// The number is formatted once and passed to both formatters with the same flags, so
			// the two outputs differ only in the tab stop.
			string sPosNum = dPos.Posnum.ToString(eToStringFormat.ePP);
			string ecoMarkerChar;
			string ecoMarkerPos;

			ecoMarkerChar = PosPrintBlock.ExtractFirstEcoMarkerOfPosition(dPos,
				out ecoMarkerPos);
			// An eco marker counts as present only when the extracted marker text is non-empty;
			// its position string goes to both formatters.
			bool hasEcoMarker = !string.IsNullOrEmpty(ecoMarkerChar);

			bool isFirstPositionVar99 = PosPrintBlock.IsFirstPosVar99(dPos);
			
			sNum = PosNumPrintFormatter.FormatUsingTabStop(
				sPosNum,
				dPos.Posnum.IsReservefenster(),
				dPos.Postext.IsSpezialposition,
				hasEcoMarker,
				ecoMarkerPos,
				isFirstPositionVar99
				);

			sNumRaw = PosNumPrintFormatter.FormatWithoutTabStop(
				sPosNum,
				dPos.Posnum.IsReservefenster(),
				dPos.Postext.IsSpezialposition,
				hasEcoMarker,
				ecoMarkerPos,
				isFirstPositionVar99
				);
	
			// Levels 2, 3 and 4 all take the search title text; at any other level w_pst stays
			// null and that null is passed to GetAsOneCRBLine.
			ePosLevel w_p_level = dPos.Posnum.Level();
			IPositionstext w_pst = null;
			if(w_p_level == ePosLevel.eLevel2)
			{
				w_pst = dPos.Suchtiteltext;
			}

			if(w_p_level == ePosLevel.eLevel4 || w_p_level == ePosLevel.eLevel3)
			{
				w_pst = dPos.Suchtiteltext;
			}

			string sText = GetAsOneCRBLine(w_pst);
			// Exactly one line is appended per call; the list is not cleared, so a list reused
			// across calls keeps growing.
			textList.Add(sText);

			decimal dBetrag = GetDecimalBetrag(ePrintCtx, dPos.Total);
			// The amount is converted with the fill character '0' and an empty unit string.
			psNumBetrag = BetragToPrintNumSpec_IfA18(ePrintCtx, dBetrag, '0', "", betragConv);
		}


		/// <summary>
		/// Creates one DataMEGL line for each filtered Teilmenge and skips the others; ii still
		/// counts the skipped ones, so each line stores its index in the full list. Example: with
		/// entries 0 and 2 filtered, two lines are made, with indices 0 and 2.
		/// </summary>
		public void ExtractMEGLTotalData(ITeilmengen totalTeilMgs, CRBBetragAngabeConverter betragConverter, 
			List<DataMEGL> dataListMEGL)
		{
			for(int ii = 0; ii < totalTeilMgs.CountTeilmengen;ii++)
			{
				ITeilmenge tmg = totalTeilMgs.Liste[ii];
				if (tmg.IsFiltered)
				{
					var data = new DataMEGL(DataMEGL.Usage.eDataLine, ii);
					data.sKA = tmg.KostenArt;
					data.sOGLPSL = tmg.ObjPos;
					data.sEG = tmg.ElementArt;
					data.sErTYP = tmg.EinrTyp;
					data.sVAR = tmg.VarGr;
					data.sNGL = tmg.Nutzungsgliederung;
					data.sRGL = tmg.Raumgliederung;

					// A null vRG gives null text; otherwise the text of its value.
					data.sVRG =
						tmg.vRG == null ?
						null :
						tmg.vRG.Value.ToString();

					// A null rate leaves both text and flag null; a rate of exactly 0 sets only
					// MWStSatzIsZero to true and does not assign sMWST; any other rate sets the
					// flag to false and the text to the decimal's ToString in the current culture,
					// so 7.7 gives "7.7" or "7,7".
					if (tmg.MWStSatz == null)
					{
						data.sMWST = null;
						data.MWStSatzIsZero = null;
					}
					else
					{
						decimal dMwst = tmg.MWStSatz.Value;
						if(dMwst == (decimal)0.0)
						{
							data.MWStSatzIsZero = true;
						}
						else
						{
							data.MWStSatzIsZero = false;
							data.sMWST = dMwst.ToString();
						}
					}

					data.sMeART = "";

					// The amount is read from the Teilmenge itself with the MEGL detail context,
					// not from a position.
					decimal dBetrag = GetDecimalBetrag(PrintContext.eMEGLTotalAsDetailOfTotal, tmg);
					data.d_psTotalBetrag = BetragToPrintNumSpec_IfA18(PrintContext.eMEGLTotalAsDetailOfTotal, 
						dBetrag, '0', data.sMeART, betragConverter);
					dataListMEGL.Add(data);
				
					// ASMZ detail lines are attached to a MEGL line only when the document type
					// can print Ausmasse and the option for this block's level is on. The level is
					// chosen by the runtime type of this block: an Abschnitt, Kapitel or Document
					// total block checks the eAbschnitt, eKapitel or eDokument option.
					if(d_thePrintDokTypeInfo.ItsDokCaps.CanPrintAusmasse)
					{
						bool doPrintMEGLTotalAsmz = false;
						if(this is AbschnittTotalPrintBlock 
							&& d_asmOpts.DoPrintEtappenMEGLTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eAbschnitt)
							)
						{
							doPrintMEGLTotalAsmz = true;
						}

						if(this is KapitelTotalPrintBlock 
							&& d_asmOpts.DoPrintEtappenMEGLTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eKapitel)
							)
						{
							doPrintMEGLTotalAsmz = true;
						}

						if(this is DocumentTotalPrintBlock 
							&& d_asmOpts.DoPrintEtappenMEGLTotalOnLevel(GenDocUserPrintOptions.AusmassPrintOptions.RefLevel.eDokument)
							)
						{
							doPrintMEGLTotalAsmz = true;
						}

						if(doPrintMEGLTotalAsmz)
						{
							ExtractASMZTotalData(tmg, betragConverter, data.d_asmzDataList);
						}
					}				
				}
			}
		}

		/// <summary>
		/// Appends up to four ASMZ lines for one Teilmenge in a fixed order: Soll, Geplant, Bisher,
		/// Neu, each only when its option is on. Each line carries the Teilmenge key KeyMGL and an
		/// amount read with its own print context. With only Soll and Neu enabled, two lines are
		/// appended, Soll first.
		/// </summary>
		public void ExtractASMZTotalData(ITeilmenge posTotal, CRBBetragAngabeConverter betragConverter, 
			List<DataASMZ> dataListASMZ)
		{
			if (d_asmOpts.DoPrintSollAusmass)
			{
				var data = new DataASMZ(DataASMZ.Usage.eSollVorausmass, posTotal.KeyMGL);
				data.sDesc = DataASMZ.SLabelSoll;
				decimal dAsmzBetrag = GetDecimalBetrag(PrintContext.eASMZTotalSollAsDetailOfTotal,
					posTotal);
				data.d_psBetrag = BetragToPrintNumSpec_IfA18(PrintContext.eASMZTotalSollAsDetailOfTotal, 
					dAsmzBetrag, '0', "", betragConverter);
				dataListASMZ.Add(data);
			}

			//
			// Teilabrechnungen
			//
			if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eGeplant))
			{
				var data = new DataASMZ(DataASMZ.Usage.eEtpGroupTotalGeplantLine, posTotal.KeyMGL);
				data.sDesc = DataETAP.SLabelGeplant; 
				decimal dAsmzBetrag = GetDecimalBetrag(PrintContext.eASMZTotalGeplantAsDetailOfTotal,
					posTotal);
				data.d_psBetrag = BetragToPrintNumSpec_IfA18(PrintContext.eASMZTotalGeplantAsDetailOfTotal, 
					dAsmzBetrag, '0', "", betragConverter);
				dataListASMZ.Add(data);
			}

			if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eBisher))
			{
				var data = new DataASMZ(DataASMZ.Usage.eEtpGroupTotalBisherLine, posTotal.KeyMGL);
				data.sDesc = DataETAP.SLabelBisher;
				decimal dAsmzBetrag = GetDecimalBetrag(PrintContext.eASMZTotalBisherAsDetailOfTotal,
					posTotal);
				data.d_psBetrag = BetragToPrintNumSpec_IfA18(PrintContext.eASMZTotalBisherAsDetailOfTotal, 
					dAsmzBetrag, '0', "", betragConverter);
				dataListASMZ.Add(data);
			}

			if (d_asmOpts.DoPrintEtpGroupeTotal(DataETAP.EtpStatusGroup.eNeu))
			{
				var data = new DataASMZ(DataASMZ.Usage.eEtpGroupTotalNeuLine, posTotal.KeyMGL);
				data.sDesc = DataETAP.SLabelNeu;
				decimal dAsmzBetrag = GetDecimalBetrag(PrintContext.eASMZTotalNeuAsDetailOfTotal,
					posTotal);
				data.d_psBetrag = BetragToPrintNumSpec_IfA18(PrintContext.eASMZTotalNeuAsDetailOfTotal, 
					dAsmzBetrag, '0', "", betragConverter);
				dataListASMZ.Add(data);
			}
	
		}

		/// <summary>
		/// Creates the empty total table and returns its rows through the out parameters; a row
		/// list stays null when its count is 0. Rows come in this order: heading row, MEGL rows
		/// with the ASMZ rows of each entry, subtotal rows, closing total row, trailing ASMZ rows.
		/// The outer frame is drawn by bold left borders on first cells, bold right borders on last
		/// cells, a bold top on the heading row and a bold bottom on the closing row.
		/// </summary>
		public Aspose.Words.Tables.Table BuildTableTotal(Document aDoc, 
			int iNumRowsMEGL,
			List<int> iAdditionalMEGLRowIdxList,
			int iNumRowsPerMEGLSubAsmzTotals,
			int iNumRowsSubTotals, 
			int iNumRowsASMZ,
			Color tableBorderColor,
			out Aspose.Words.Tables.Row rowTotalPart1,
			out List<Aspose.Words.Tables.Row> rowsMEGLs,
			out List<Aspose.Words.Tables.Row> rowsSubTotals,
			out List<Aspose.Words.Tables.Row> rowsASMZs,
			out Aspose.Words.Tables.Row rowTotalPart2
			)
		{
			Aspose.Words.Tables.Table tabTotal = new Aspose.Words.Tables.Table(aDoc);
	
			rowsMEGLs = null;
			rowsSubTotals = null;
			rowsASMZs = null;

			Aspose.Words.Tables.Row rowTotal1 = new Aspose.Words.Tables.Row(aDoc);
			// AllowBreakAcrossPages false keeps each row whole on one page; HeadingFormat marks
			// this row as a heading row, which Word repeats at the top of each page the table runs
			// onto.
			rowTotal1.RowFormat.AllowBreakAcrossPages = false;
			rowTotal1.RowFormat.HeadingFormat = true;
			tabTotal.Rows.Add(rowTotal1);
			rowTotalPart1 = rowTotal1;

			// The heading row has three cells with the main column widths; every cell gets a bold
			// top and a normal bottom, and the outer cells also get a bold outer side.
			int maxidx = 2;
			for(int i = 0; i <= maxidx; i++)
			{
				Aspose.Words.Tables.Cell cTotal = ATools.AddNewCell(aDoc, rowTotal1);
				
				double dWidth = 0.0;
				switch (i)
				{
					case 0: dWidth = GetMainTabCell00WPnts();
						break;
					case 1: dWidth = GetMainTabCell01WPnts();
						break;
					case 2: dWidth = GetMainTabCell02WPnts();
						break;
					default: Debug.Assert(false); break;
				}
				cTotal.CellFormat.Width = dWidth;

				if (i == 0)
				{
					SetCellBorder(cTotal.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					SetCellBorder(cTotal.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					SetCellBorder(cTotal.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
				}
				else if (i == maxidx)
				{
					SetCellBorder(cTotal.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					SetCellBorder(cTotal.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					SetCellBorder(cTotal.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
				}
				else
				{
					SetCellBorder(cTotal.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					SetCellBorder(cTotal.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
				}
			}

			//
			// Mengengliederungszeilen
			//
			if (iNumRowsMEGL != 0)
			{
				// iAdditionalMEGLRowIdxList holds values of i that count only MEGL rows, not the
				// ASMZ rows inserted between them; each listed row is a second line belonging to
				// the MEGL row before it.
				rowsMEGLs = new List<Aspose.Words.Tables.Row>();
				int clastmegl = iNumRowsMEGL - 1;
				for(int i = 0; i < iNumRowsMEGL;i++)
				{
					Aspose.Words.Tables.Row rowMEGL = new Aspose.Words.Tables.Row(aDoc);
					rowMEGL.RowFormat.AllowBreakAcrossPages = false;
					
					bool isAdditionalMEGLRow = iAdditionalMEGLRowIdxList.Contains(i);
					bool isAdditionalMEGLRowNext = iAdditionalMEGLRowIdxList.Contains(i + 1);
					
					tabTotal.Rows.Add(rowMEGL);
					rowsMEGLs.Add(rowMEGL);

					int iCount2Add = 0;
					// Normal rows have 9 cells and additional rows 5; c9idx is the last cell
					// index, 8 or 4.
					if (!isAdditionalMEGLRow)
					{
						iCount2Add = 9;
					}
					else iCount2Add = 5;

					int c9idx = iCount2Add - 1;
					double dCellWidthSum = 0.0;
					for(int j = 0; j < iCount2Add;j++)
					{
						Aspose.Words.Tables.Cell cMEGL = ATools.AddNewCell(aDoc, rowMEGL);

						double dWidth = 0.0;
						if (!isAdditionalMEGLRow)
						{
							// Cell 0 matches the first main column, cells 1 to 6 use fixed widths,
							// cell 7 takes the rest of the middle column and cell 8 matches the
							// last column, so the row is as wide as the main rows. Example: if
							// cells 1 to 6 sum to 100 pt and the middle column is 300 pt, cell 7
							// gets 200 pt.
							switch (j)
							{
								case 0: 
									dWidth = GetMainTabCell00WPnts();
									break;
								case 1: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell01MM);
									dCellWidthSum += dWidth;
									break;
								case 2: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell02MM);
									dCellWidthSum += dWidth;
									break;
								case 3: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell03MM);
									dCellWidthSum += dWidth;
									break;
				
								// Jetzt die additional cells
								case 4: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell01aMM);
									dCellWidthSum += dWidth;
									break;
								case 5: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell02aMM);
									dCellWidthSum += dWidth;
									break;
								case 6: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell03aMM);
									dCellWidthSum += dWidth;
									break;
								case 7: 
									dWidth = GetMainTabCell01WPnts() - dCellWidthSum;
									break;

								case 8: 
									dWidth = GetMainTabCell02WPnts();
									break;
								default: 
									Debug.Assert(false);
									break;
							}
						}

						else
						{
							// Additional row: two fixed cells, then cell 3 fills the rest of the
							// middle column, so it also keeps the main outline.
							switch (j)
							{
								case 0: 
									dWidth = GetMainTabCell00WPnts();
									break;
								case 1: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell01bMM);
									dCellWidthSum += dWidth;
									break;
								case 2: 
									dWidth = ConvertUtil.MillimeterToPoint(DevisPosCellWs.DevisTotalMengengliederungCellWs.d_cell02bMM);
									dCellWidthSum += dWidth;
									break;
								case 3: 
									dWidth = GetMainTabCell01WPnts() - dCellWidthSum;
									break;
								case 4: 
									dWidth = GetMainTabCell02WPnts();
									break;
								default: 
									Debug.Assert(false);
									break;
							}
						}

						cMEGL.CellFormat.Width = dWidth;
						
						// Cell 1 gets a left separator, and cells 2 to c9idx-2 get left and right
						// separators: cells 2 to 6 in a 9-cell row, only cell 2 in a 5-cell row.
						if (j == 1)
						{
							// BorderL for separation from arbeitgangsart
							ApplyBorderMEGLKeyCellSeparatorL(cMEGL.CellFormat.Borders);
						}
						else if ((j >= 2)
							&& (j <= (c9idx - 2)))
						{
							// Borders LR for separation from arbeitpakket/preis
							ApplyBorderMEGLKeyCellSeparatorLR(cMEGL.CellFormat.Borders);
						}
		
				
						if (i == 0)
						{
							SetCellBorder(cMEGL.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
						}
						if (j == 0)
						{
							SetCellBorder(cMEGL.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
						}
					
						if (j == c9idx)
						{
							SetCellBorder(cMEGL.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
						}

						// A row followed by an additional row gets no bottom line, so that the two
						// read as one entry. Without per-entry ASMZ rows, only the last MEGL row
						// gets a bottom line; with them, each completed entry gets one on every
						// cell except the last.
						bool doPrintBottomBordW = false;
						if (!isAdditionalMEGLRowNext)
						{
							if (iNumRowsPerMEGLSubAsmzTotals == 0)
							{
								doPrintBottomBordW = (i == clastmegl);
							}
							else
							{
								doPrintBottomBordW = true;
								if (j == c9idx)
								{
									doPrintBottomBordW = false;
								}
							}
						}
						if (doPrintBottomBordW)
						{
							SetCellBorder(cMEGL.CellFormat.Borders.Bottom, 
								LineStyle.Single, tableBorderColor, d_borderWidthNormal);
						}
					}

					// After each completed entry, iNumRowsPerMEGLSubAsmzTotals ASMZ rows are added
					// and also recorded in rowsMEGLs, so that list mixes entry rows and ASMZ rows.
					// Example: 3 MEGL rows, additional index {1}, 2 per entry gives M0, A1, Z, Z,
					// M2, Z, Z.
					if (!isAdditionalMEGLRowNext)
					{
						AddASMZTotalRows(aDoc, tabTotal, true, 
							iNumRowsPerMEGLSubAsmzTotals,
							tableBorderColor, d_borderWidthNormal, rowsMEGLs);
					}

				}
			}


			//
			// SubTotal
			//
			if(iNumRowsSubTotals != 0)
			{
				// Subtotal rows use the three main columns; they get a bold top only on the first
				// row, and only when no MEGL rows come before them, and a normal bottom only on
				// the last row.
				rowsSubTotals = new List<Aspose.Words.Tables.Row>();
				for(int i = 0; i < iNumRowsSubTotals;i++)
				{
					Aspose.Words.Tables.Row rowSubTotal = new Aspose.Words.Tables.Row(aDoc);
					rowSubTotal.RowFormat.AllowBreakAcrossPages = false;
					tabTotal.Rows.Add(rowSubTotal);
					rowsSubTotals.Add(rowSubTotal);
					for(int j = 0; j <= 2;j++)
					{
						Aspose.Words.Tables.Cell cSubTotal = ATools.AddNewCell(aDoc, rowSubTotal);

						double dWidth = 0.0;
						switch (j)
						{
							case 0: 
								dWidth = GetMainTabCell00WPnts();
								break;
							case 1: 
								dWidth = GetMainTabCell01WPnts();
								break;
							case 2: 
								dWidth = GetMainTabCell02WPnts();
								break;
							default: 
								Debug.Assert(false);
								break;
						}
						cSubTotal.CellFormat.Width = dWidth;

						if (iNumRowsMEGL == 0)
						{
							if (i == 0)
							{
								SetCellBorder(cSubTotal.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
							}
						}
					

						if (j == 0)
						{
							SetCellBorder(cSubTotal.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
						}

						if (j == 2)
						{
							SetCellBorder(cSubTotal.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
						}
		
						if (i == (iNumRowsSubTotals-1))
						{
							SetCellBorder(cSubTotal.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthNormal);
						}

					}
				}
			}

			// Closing total row: it gets a bold top only when it directly follows the heading row,
			// and a bold bottom on all cells.
			Aspose.Words.Tables.Row rowTotal2 = new Aspose.Words.Tables.Row(aDoc);
			rowTotal2.RowFormat.AllowBreakAcrossPages = false;
			tabTotal.Rows.Add(rowTotal2);
			rowTotalPart2 = rowTotal2;

			int maxidx2 = 2;
			for(int i = 0; i <= maxidx2; i++)
			{
				Aspose.Words.Tables.Cell cTotal = ATools.AddNewCell(aDoc, rowTotal2);
				
				double dWidth = 0.0;
				switch (i)
				{
					case 0: dWidth = GetMainTabCell00WPnts();
						break;
					case 1: dWidth = GetMainTabCell01WPnts();
						break;
					case 2: dWidth = GetMainTabCell02WPnts();
						break;
					default: Debug.Assert(false); break;
				}
				cTotal.CellFormat.Width = dWidth;

				if (iNumRowsMEGL == 0 && iNumRowsSubTotals == 0)
				{
					SetCellBorder(cTotal.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
				}

				if (i == 0)
				{
					SetCellBorder(cTotal.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					SetCellBorder(cTotal.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthBold);
				}
				else if (i == maxidx2)
				{
					SetCellBorder(cTotal.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					SetCellBorder(cTotal.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthBold);
				}
				else
				{
					SetCellBorder(cTotal.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, d_borderWidthBold);
				}
			}

			// Trailing ASMZ rows follow the closing row, and their last row gets a bold bottom
			// instead of a normal one, so they close the frame.
			if (iNumRowsASMZ != 0)
			{
				rowsASMZs = new List<Aspose.Words.Tables.Row>();

				AddASMZTotalRows(aDoc, tabTotal, false, iNumRowsASMZ,
					tableBorderColor, d_borderWidthBold, rowsASMZs);
			}

			// Padding is set once for the whole table, after all rows exist.
			ATools.SetTablePadding(tabTotal, 0.5, 0.5);			

			return tabTotal;
		}

		/// <summary>
		/// Appends iNum three-column rows to the table and to outRows, with each cell vertically
		/// centred. Sides are bold, and only the last row gets a bottom line, of width
		/// lastRowBottomBordW. For rows that are not under a MEGL entry, the first row gets 1.5 mm
		/// top padding. With iNum 0 nothing is added.
		/// </summary>
		private void AddASMZTotalRows(Document aDoc, Aspose.Words.Tables.Table tabTotal, 
			bool isMEGLSubTotal,
			int iNum, Color tableBorderColor, double lastRowBottomBordW,
			List<Aspose.Words.Tables.Row> outRows)
		{
			int clast = iNum - 1;

			for(int i = 0; i < iNum;i++)
			{
				Aspose.Words.Tables.Row rowAsm = new Aspose.Words.Tables.Row(aDoc);
				rowAsm.RowFormat.AllowBreakAcrossPages = false;
				tabTotal.Rows.Add(rowAsm);
				outRows.Add(rowAsm);

				int maxidx = 2;
				for(int j = 0; j <= maxidx;j++)
				{
					Aspose.Words.Tables.Cell cAsm = ATools.AddNewCell(aDoc, rowAsm);

					double dWidth = 0.0;
					switch (j)
					{
						case 0: dWidth = GetMainTabCell00WPnts();
							break;
						case 1: dWidth = GetMainTabCell01WPnts();
							break;
						case 2: dWidth = GetMainTabCell02WPnts();
							break;
						default: Debug.Assert(false); break;
					}
					cAsm.CellFormat.Width = dWidth;
					cAsm.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;

					if (!isMEGLSubTotal)
					{
						if (i == 0)
						{
							cAsm.CellFormat.TopPadding = ConvertUtil.MillimeterToPoint(1.5); 
						}
					}


					if (iNum == 0)
					{
						if(i == 0)
						{
							SetCellBorder(cAsm.CellFormat.Borders.Top, LineStyle.Single, tableBorderColor, d_borderWidthBold);
						}
					}
					

					if(j == 0)
					{
						SetCellBorder(cAsm.CellFormat.Borders.Left, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					}

					if (j == maxidx)
					{
						SetCellBorder(cAsm.CellFormat.Borders.Right, LineStyle.Single, tableBorderColor, d_borderWidthBold);
					}
		
					if(i == clast)
					{
						SetCellBorder(cAsm.CellFormat.Borders.Bottom, LineStyle.Single, tableBorderColor, lastRowBottomBordW);
					}

				}

			}

		}

		//
		// BuildPrintData
		//
		public void AppendPrintHeaderPart1(TotalPrintBlock ownerBlock,
			Document aDoc,
			Aspose.Words.Tables.Row rowHd, 
			string sHdCommon, string sHdPart1, string sHdBetrag)
		{
			// Only cells 1 and 2 receive a paragraph. Cell 1 shows the common and specific header
			// texts joined by a space and gets an outline level when totals go to the TOC. Cell 2
			// is right aligned, with two spaces after the amount heading.
			for(int i = 0; i < rowHd.Cells.Count; i++)
			{
				if(i == 1 || i ==2)
				{
					Aspose.Words.Tables.Cell c = rowHd.Cells[i];
					Aspose.Words.Paragraph paraHd = new Aspose.Words.Paragraph(aDoc);
					c.ChildNodes.Add(paraHd);
					paraHd.ParagraphFormat.KeepWithNext = false;
					string sText = "";
					if(i == 1)
					{
						sText = string.Format("{0} {1}", sHdCommon, sHdPart1);

						if (d_totalToTOC)
						{
							paraHd.ParagraphFormat.OutlineLevel = d_totalToTOCLevel;
						}
					}
					if(i == 2)
					{
						paraHd.ParagraphFormat.Alignment = ParagraphAlignment.Right;
						sText = string.Format("{0}  ", sHdBetrag);
					}
					var r = new Run(aDoc, sText);
					ApplyTotalHeaderFontNameAndSize(r);
					paraHd.ChildNodes.Add(r);
				}
			}
		}
		
		/// <summary>
		/// Fills the closing total row: the number in cell 0, the text lines in cell 1 separated by
		/// line breaks, and the amount in cell 2.
		/// </summary>
		public void AppendPrintEntryPart(TotalPrintBlock ownerBlock,
			Document aDoc,
			Aspose.Words.Tables.Row rowTotal, 
			string sNum, List<string> sTextList, 
			PrintNumberSpec psNumBetrag,
			bool isDevisTotalBrutto,
			DocumentBuilder aDocBld
			)
		{
			// Text is bold only in a document total block whose d_doPrintSubSubTotals is true;
			// null or false leaves normal weight.
			bool doBoldTotalLine = false;
			if(ownerBlock is DocumentTotalPrintBlock)
			{
				bool? doIt = d_totalOpts.d_dokument.d_doPrintSubSubTotals;
				if(doIt != null && doIt == true)
				{
					doBoldTotalLine = true;
				}
			}

			for(int i = 0; i < rowTotal.Cells.Count; i++)
			{
				Aspose.Words.Tables.Cell c = rowTotal.Cells[i];
				Paragraph paraTotal = new Paragraph(aDoc);
				c.ChildNodes.Add(paraTotal);

				paraTotal.ParagraphFormat.KeepWithNext = false;
				string sText = "";
				if(i == 0)
				{					
					// A number containing a tab needs a tab stop in its paragraph, at the same
					// millimetre position used for position numbers, so the parts after the tab
					// line up.
					if(sNum.Contains(ControlChar.Tab))
					{
						TabStop t = new TabStop(ConvertUtil.MillimeterToPoint(DevisPosCellWs.d_cell01DecTabStopPosMM), TabAlignment.Left, TabLeader.None);
						paraTotal.ParagraphFormat.TabStops.Add(t);
					}

					sText = sNum;
					var r = new Run(aDoc, sText);
					ApplyTotalEntryFontNameAndSize(r, null);
					r.Font.Bold = doBoldTotalLine;

					paraTotal.ChildNodes.Add(r);
				}
				if(i == 1)
				{
					for(int j = 0; j < sTextList.Count; j++)
					{
						sText = "";
						if(j > 0)
						{
							var r1 = new Run(aDoc, ControlChar.LineBreak);
							paraTotal.ChildNodes.Add(r1);
						}
						sText = sTextList[j];
						var r = new Run(aDoc, sText);
						ApplyTotalEntryFontNameAndSize(r, null);
						r.Font.Bold = doBoldTotalLine;
						paraTotal.ChildNodes.Add(r);
					}
				}
				if (i == 2)
				{
					bool? isOmitSym = null;
					string sTxt = BuildTotalBetragPrintString(paraTotal, c, PrintContext.eAbschnittTotal, psNumBetrag);
					// isOmitSym is true when the amount spec marks every symbol as omitted, and it
					// is passed to the font helper.
					isOmitSym = psNumBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.everySymOmitted;

					var r = new Run(aDoc,sTxt );
					ApplyTotalEntryFontNameAndSize(r, isOmitSym);
					r.Font.Bold = doBoldTotalLine;
					paraTotal.ChildNodes.Add(r);

					// For the brutto Devis total, when brutto/netto TOC entries are enabled, the
					// builder moves to the amount run and a TC field is inserted there.
					if(isDevisTotalBrutto && d_entryBruttoNettoToTOC)
					{
						aDocBld.MoveTo(r);
						GenDocTOCGenerator.InsertTCFieldForBruttoNettoEntry(aDocBld, 
							d_entryBruttoNettoToTOCLevel,
							"Devis Total BRUTTO");
					}
				}
			}

		}

		/// <summary>
		/// Fills MEGL rows from the data lines. k is the row cursor in rowsMEGLs; for each line it
		/// moves past the optional additional row and the ASMZ rows, so the list must have the
		/// layout produced by BuildTableTotal.
		/// </summary>
		public void AppendPrintMEGLData(TotalPrintBlock ownerBlock,
			Document aDoc,
			List<Aspose.Words.Tables.Row> rowsMEGLs, 
			List<DataMEGL> dataListMEGL)
		{
			int j = -1;
			int k = -1;
			foreach(DataMEGL d in dataListMEGL)
			{
				j++;
				k++;
				Aspose.Words.Tables.Row rowMEGL = rowsMEGLs[k];
				for(int i = 0; i < rowMEGL.Cells.Count; i++)
				{
					Aspose.Words.Tables.Cell cMEGL = rowMEGL.Cells[i];
					Paragraph paraMEGL = new Paragraph(aDoc);
					cMEGL.ChildNodes.Add(paraMEGL);
					paraMEGL.ParagraphFormat.KeepWithNext = false;
					if(i != 0)
					{

						// Cells 1 to 3 always take key fields, and cells 4 to 6 are filled only
						// when HasGruppe02a; cell 7 matches no case. Null or empty text adds no
						// run, leaving an empty paragraph.
						if(i < 8)
						{
							string sText =  null;
							switch (i)
							{
								case 1:
									sText = d.sKA;
									break;
								case 2:
									sText = d.sOGLPSL;
									break;
								case 3:
									sText = d.sEG;
									break;
								// case: 4, 5, 6
								// are omitted here, because
								// they are for the additional row
							}

							if(d.HasGruppe02a())
							{
								switch (i)
								{
									case 4:
										sText = d.sErTYP;
										break;
									case 5:
										sText = d.sVAR;
										break;
									case 6:
										sText = d.sPreisVB;
										break;
								}
							}

							if(!string.IsNullOrEmpty(sText))
							{
								var r = new Run(aDoc,sText);
								ApplyMEGLTextFontNameAndSize(r, null);
								paraMEGL.ChildNodes.Add(r);
							}
						}

						else if (i == 8)
						{
							// Cell 8 holds the amount; isOmitSym stays null when the line has no
							// amount spec.
							bool? isOmitSym = null;
							string sTxt = BuildTotalBetragPrintString(paraMEGL, cMEGL, PrintContext.eMEGLDataTotalLine, d.d_psTotalBetrag);
							if(d.d_psTotalBetrag != null)
							{
								isOmitSym = 
									d.d_psTotalBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.everySymOmitted;
							}

							var r = new Run(aDoc, sTxt);
							ApplyMEGLBetragFontNameAndSize(r, isOmitSym);
							paraMEGL.ChildNodes.Add(r);
						}
					}
				}

				// A line with HasGruppe02b uses the next row as its additional row; only cells 1
				// and 2 receive text.
				if(d.HasGruppe02b())
				{					
					k++;
					Aspose.Words.Tables.Row rowMEGL7 = rowsMEGLs[k];

					for(int i = 0; i < rowMEGL7.Cells.Count;i++)
					{
						Aspose.Words.Tables.Cell cMEGL7 = rowMEGL7.Cells[i];
						Paragraph paraMEGL7 = new Paragraph(aDoc);
						cMEGL7.ChildNodes.Add(paraMEGL7);
						paraMEGL7.ParagraphFormat.KeepWithNext = false;
						if(i != 0)
						{
							string sText = null;
							switch (i)
							{
								case 1:
									sText = d.sNGL;
									break;
								case 2:
									sText = d.sRGL;
									break;
								case 3:
									break;
								case 4:
									break;
							}
							if(!string.IsNullOrEmpty(sText))
							{
								var r = new Run(aDoc,sText);
								ApplyMEGLTextFontNameAndSize(r, null);
								paraMEGL7.ChildNodes.Add(r);
							}
						}
					}
				}

				//
				// ASMZ Data
				// NOTE: I am assuming, that the ASMZdata (if present)
				// are next to the MEGLData
				//
				if(d.d_asmzDataList.Count != 0)
				{
					// The ASMZ rows are taken at k+1 through k+count, and then k moves past them.
					// count comes from the data line, so it must equal the per-entry row count
					// used in BuildTableTotal for the cursor to stay aligned.
					int count = d.d_asmzDataList.Count;
					List<Aspose.Words.Tables.Row> rowspAsmz = new List<Aspose.Words.Tables.Row>();
					for(int l = 0; l < count; l++)
					{
						var row = rowsMEGLs[k + (l + 1)];
						rowspAsmz.Add(row);
					}

					AppendPrintASMZData(this, aDoc, rowspAsmz, d.d_asmzDataList);
					k += rowspAsmz.Count;
				}
			}
		}

		/// <summary>
		/// Fills subtotal rows one-to-one with subTotalDataList by index.
		/// </summary>
		public void AppendPrintSubTotals(TotalPrintBlock ownerBlock,
			Document aDoc,
			List<Aspose.Words.Tables.Row> rowsSubTotals, 
			List<SubTotalData> subTotalDataList,
			AppendPrintParams aParams)
		{
			// Kapitel subtotals become bold only in a document total that has at least one Kapitel
			// and one Abschnitt subtotal. Example: [Kapitel, Abschnitt, Abschnitt] gives numK 1
			// and numA 2, so the Kapitel row is bold; [Kapitel, Kapitel] prints nothing bold.
			bool printDoc = false;
			bool printBoldKap = false;
			int numK = 0;
			int numA = 0;
			if(ownerBlock is DocumentTotalPrintBlock)
			{
				printDoc = true;
				foreach(SubTotalData d in subTotalDataList)
				{
					if(d is KapitelSubTotalData) ++numK;
					if(d is AbschnittSubTotalData) ++numA;
				}
				printBoldKap = (printDoc && (numK >= 1) && (numA >= 1));
			}

			int j = -1;
			foreach(Aspose.Words.Tables.Row rowSubTotal in rowsSubTotals)
			{
				j++;
				SubTotalData subData = subTotalDataList[j];
				// For a plain SubTotalData the context stays eNotSet, and cell 0 then receives an
				// empty number text.
				PrintContext ctx = PrintContext.eNotSet;
				if (subData is KapitelSubTotalData)
				{
					ctx = PrintContext.eKapitelSubTotal;
				}
				if (subData is AbschnittSubTotalData)
				{
					ctx = PrintContext.eAbschnittSubTotal;
				}
				for(int i = 0; i < rowSubTotal.Cells.Count; i++)
				{
					Aspose.Words.Tables.Cell cSubTotal = rowSubTotal.Cells[i];
					Paragraph paraSubTotal = new Paragraph(aDoc);
					cSubTotal.ChildNodes.Add(paraSubTotal);
					
					paraSubTotal.ParagraphFormat.KeepWithNext = false;
					string sText = "";
					if(i == 0)
					{
						// The tab stop is added for both kinds, although Kapitel rows print the
						// number without a tab and Abschnitt rows with one.
						TabStop t = new TabStop(ConvertUtil.MillimeterToPoint(DevisPosCellWs.d_cell01DecTabStopPosMM), TabAlignment.Left, TabLeader.None);
						paraSubTotal.ParagraphFormat.TabStops.Add(t);

						if (ctx == PrintContext.eKapitelSubTotal)
						{
							sText = subData.d_sNumRaw;
						}
						if (ctx == PrintContext.eAbschnittSubTotal)
						{
							sText = subData.d_sNum;
						}

						var r = new Run(aDoc, sText);
						ApplySubTotalEntryFontNameAndSize(r, null);
						if (printDoc)
						{
							if (printBoldKap && (ctx == PrintContext.eKapitelSubTotal))
							{
								r.Font.Bold = true;
							}
						}

						paraSubTotal.ChildNodes.Add(r);
					}
					if(i == 1)
					{
                        for (int k = 0; k < subData.d_sTextList.Count; k++)
						{
							sText = "";
							if (k > 0)
							{
								var r1 = new Run(aDoc, ControlChar.LineBreak);
								paraSubTotal.ChildNodes.Add(r1);
							}
                            sText = subData.d_sTextList[k];
							var r = new Run(aDoc, sText);
							ApplySubTotalEntryFontNameAndSize(r, null);
							if (printDoc)
							{
								if (printBoldKap && (ctx == PrintContext.eKapitelSubTotal))
								{
									r.Font.Bold = true;
								}
							}
							paraSubTotal.ChildNodes.Add(r);
						}
					}
					if(i == 2)
					{
						bool? isOmitSym = null;							
						string sTxt = BuildTotalBetragPrintString(paraSubTotal, 
							cSubTotal, 
							ctx, 
							subData.d_psNumBetrag);

                        if (subData.d_psNumBetrag != null)
						{
                            isOmitSym = subData.d_psNumBetrag.d_eMainT == PrintNumberSpec.PrintTypeMainPart.everySymOmitted;

						}

						{
							var r = new Run(aDoc,sTxt );
							ApplySubTotalEntryFontNameAndSize(r, isOmitSym);
							if(printDoc)
							{
								if(printBoldKap && (ctx == PrintContext.eKapitelSubTotal))
								{
									r.Font.Bold = true;
								}
							}
							paraSubTotal.ChildNodes.Add(r);
						}
					}
				}

				// For Kapitel rows of a document total, the data and its row index j also go to
				// the document parts manager as mail-merge source data, when one is given.
				if(aParams != null && aParams.aDocPartsMgr != null)
				{
					if(printDoc && ctx == PrintContext.eKapitelSubTotal)
					{
						aParams.aDocPartsMgr.AddMailMergeSourceDocKapTotalRowData(
							j,subData as KapitelSubTotalData);
					}
				}
			}

		}

		/// <summary>
		/// Fills ASMZ rows one-to-one with dataListASMZ by index.
		/// </summary>
		public void AppendPrintASMZData(TotalPrintBlock ownerBlock,
			Document aDoc,
			List<Aspose.Words.Tables.Row> rowsASMZs, 
			List<DataASMZ> dataListASMZ)
		{
			int j = -1;
			foreach(Aspose.Words.Tables.Row rowAsm in rowsASMZs)
			{
				j++;
				DataASMZ d = dataListASMZ[j];

				PrintContext ctx = PrintContext.eNotSet;
				// The usage selects the print context that drives the fonts; a usage not listed
				// here leaves eNotSet.
				switch (d.e_usage)
				{
					case DataASMZ.Usage.eDataLine:
						ctx = PrintContext.eASMZDataEntryLine;
						break;
					case DataASMZ.Usage.eEtpGroupHeaderLine:
						ctx = PrintContext.eASMZDataEtpGroupHeader;
						break;
					case DataASMZ.Usage.eSollVorausmass:
						ctx = PrintContext.eASMZTotalSollAsDetailOfTotal;
						break;
					case DataASMZ.Usage.eEtpGroupTotalGeplantLine:
						ctx = PrintContext.eASMZTotalGeplantAsDetailOfTotal;
						break;
					case DataASMZ.Usage.eEtpGroupTotalBisherLine:
						ctx = PrintContext.eASMZDataEtpGroupTotalBisher;
						break;
					case DataASMZ.Usage.eEtpGroupTotalNeuLine:
						ctx = PrintContext.eASMZDataEtpGroupTotalNeu;
						break;
				}

				int countCells = rowAsm.Cells.Count;
				
				for(int i = 0; i < rowAsm.Cells.Count; i++)
				{
					Aspose.Words.Tables.Cell cAsm = rowAsm.Cells[i];
					Paragraph paraAsm = new Paragraph(aDoc);
					cAsm.ChildNodes.Add(paraAsm);
					paraAsm.ParagraphFormat.KeepWithNext = false;
					
					// Applied to every paragraph, including the one in cell 0 that stays empty.
					ApplyBreakFontNameAndSizeASMZ(ctx, paraAsm);

					// Cell 0 stays empty, and cell 1 gets the right-aligned description. Only cell
					// 2 breaks out of the switch to reach the amount code below; every other index
					// continues to the next cell.
					switch (i)
					{
						case 0:
						{
							continue;
						}
						case 1:
						{
							paraAsm.ParagraphFormat.Alignment = ParagraphAlignment.Right;
							if (!string.IsNullOrEmpty(d.sDesc))
							{
								string sText = d.sDesc;
								var r = new Run(aDoc, sText);
								ApplyASMZTextFontNameAndSize(ctx, r);
								paraAsm.ChildNodes.Add(r);
							}
							continue;
						}
						case 2:
						{
							break;
						}
						default:
						{
							continue;
						}
						
					}

					// The amount text is built with the MEGL data context, while its font uses
					// ctx.
					string sBetragTxt = BuildTotalBetragPrintString(paraAsm, cAsm, PrintContext.eMEGLDataTotalLine, d.d_psBetrag);
					var r1 = new Run(aDoc,  sBetragTxt);
					ApplyASMZBetragFontNameAndSize(ctx, r1);
					paraAsm.ChildNodes.Add(r1);
				}
			}
		}
	
		// FONT CTX 4
		private void ApplyTotalHeaderFontNameAndSize(Run r1)
		{
			// Headers pass null for isOmitSym; the entry, subtotal and MEGL helpers below forward
			// theirs unchanged.
			ApplyFontNameAndSize(r1, null);
		}

		private void ApplyTotalEntryFontNameAndSize(Run r1, bool? isOmitSym)
		{				
			ApplyFontNameAndSize(r1, isOmitSym);
		}

		private void ApplySubTotalEntryFontNameAndSize(Run r1, bool? isOmitSym)
		{
			ApplyFontNameAndSize(r1, isOmitSym);
		}

		private void ApplyMEGLTextFontNameAndSize(Run r1, bool? isOmitSym)
		{
			ApplyFontNameAndSize(r1, isOmitSym);
		}

		private void ApplyMEGLBetragFontNameAndSize(Run r1, bool? isOmitSym)
		{
			ApplyFontNameAndSize(r1, isOmitSym);
		}

		private void ApplyASMZTextFontNameAndSize(PrintContext eAsmCtx, Run r1)
		{
			// The ASMZ text and amount helpers differ only in the cell context, eText or
			// eNumBetrag.
			ApplyFontNameAndSizeASMZ(eAsmCtx, CellContext.eText, r1);
		}

		private void ApplyASMZBetragFontNameAndSize(PrintContext eAsmCtx, Run r1)
		{
			ApplyFontNameAndSizeASMZ(eAsmCtx, CellContext.eNumBetrag, r1);
		}

		private string BuildTotalBetragPrintString(Paragraph p1, Aspose.Words.Tables.Cell c1, PrintContext ePrintCtx, PrintNumberSpec psNumText)
		{
			// The paragraph and cell are passed on with the context, and the resulting string is
			// returned unchanged.
			string sFormattedNumber = BuildSumString(p1, c1, ePrintCtx, psNumText);

		   
			return sFormattedNumber;
		}
	}
}
