/*
 * Static helpers that shape Aspose.Words documents for printing: page size, orientation and
 * margins of sections, borders of cells, tables and paragraphs, spacer paragraphs, and date and
 * page-count fields written into header or footer table cells. Sizes come in as millimetres and
 * are converted to points before being stored. The page-count helpers cooperate:
 * PrintThePagesInfoToCell inserts a NUMPAGES field and hands it back, and ModifySectionPagesCount
 * later takes such fields, reads the first field result, adds the offset of a section starting
 * number other than 1, and uses ReplacePageNumFields and RemoveField to swap each field for plain
 * text.
 */
using Aspose.Words;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Form = System.Windows.Forms.Form;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
	/// <summary>
	/// All members are static and work only on the document objects passed in; the class keeps no
	/// state between calls.
	/// </summary>
	public class ATools
	{	// *Methods*
		#region SectionSetup

		public static void SetupSectionPage(Section sec, PaperSize aPapSize, Orientation aPapOrient, double margLmm, double margTmm, double margRmm, double margBmm)
		{
			// PaperSize.Custom is refused here because this overload passes NaN for the custom
			// height and width, so the size could not be set.
			if (aPapSize == PaperSize.Custom)
			{
				string sErr = string.Format("ATools.SetupSectionPage: Parameter 'aPapSize' == PaperSize.Custom nicht unterstützt!");
				throw new ArgumentException(sErr);
			}
			SetupSectionPage(sec, aPapSize, aPapOrient, double.NaN, double.NaN, false, margLmm, margTmm, margRmm, margBmm);
		}

		/// <summary>
		/// Heights, widths and margins are in points and millimetres respectively. With
		/// isInternalCustom the orientation follows the two values: height 842 and width 595 keep
		/// portrait, while height 595 and width 842 store height 842, width 595 and Landscape.
		/// Without it the values are taken as given and the page is marked portrait.
		/// </summary>
		public static void SetupSectionPage(Section sec, PaperSize aPapSize, Orientation aPapOrient, double customHpnts, double customWpnts, bool isInternalCustom, double margLmm, double margTmm, double margRmm, double margBmm)
		{
			if (aPapSize == PaperSize.Custom)
			{
				// A custom request without both dimensions falls back to A4.
				if (double.IsNaN(customHpnts) || double.IsNaN(customWpnts))
				{
					sec.PageSetup.PaperSize = PaperSize.A4;
					aPapOrient = Orientation.Portrait;
				}
				else
				{
					if (isInternalCustom)
					{
						if (customHpnts > customWpnts)
						{
							//portrait
							sec.PageSetup.PageHeight = customHpnts;
							sec.PageSetup.PageWidth = customWpnts;
							sec.PageSetup.Orientation = Orientation.Portrait;
						}
						else
						{
							//landscape
							sec.PageSetup.PageHeight = customWpnts;
							sec.PageSetup.PageWidth = customHpnts;
							sec.PageSetup.Orientation = Orientation.Landscape;
						}
					}
					else
					{
						sec.PageSetup.PageHeight = customHpnts;
						sec.PageSetup.PageWidth = customWpnts;
						sec.PageSetup.Orientation = Orientation.Portrait;
					}
				}
			}
			else
			{
				sec.PageSetup.PaperSize = aPapSize;
				sec.PageSetup.Orientation = aPapOrient;
			}
			// Header and footer distances reuse the top and bottom margins, so header and footer
			// start at the same offset as the body margins.
			sec.PageSetup.HeaderDistance = ConvertUtil.MillimeterToPoint(margTmm);
			sec.PageSetup.FooterDistance = ConvertUtil.MillimeterToPoint(margBmm);
			SetupMargins(sec, margLmm, margTmm, margRmm, margBmm);
		}

		public static void SetupMargins(Section sec, double margLmm, double margTmm, double margRmm, double margBmm)
		{
			sec.PageSetup.LeftMargin = ConvertUtil.MillimeterToPoint(margLmm);
			sec.PageSetup.TopMargin = ConvertUtil.MillimeterToPoint(margTmm);
			sec.PageSetup.RightMargin = ConvertUtil.MillimeterToPoint(margRmm);
			sec.PageSetup.BottomMargin = ConvertUtil.MillimeterToPoint(margBmm);
		}

		/// <summary>
		/// Collects the FieldStart nodes of NUMPAGES fields in every section, headers and footers
		/// included, because the child search is deep; returns an empty list when none exist.
		/// </summary>
		public static List<Node> GetPageNumFieldNodes(Document aDoc)
		{
			List<Node> res = new List<Node>();
			foreach (Section sec in aDoc.Sections)
			{
				Node[] nodeArr = sec.GetChildNodes(NodeType.FieldStart, true).ToArray();
				foreach (Node nd in nodeArr)
				{
					FieldStart aFldSt = (FieldStart)nd;
					if (aFldSt.FieldType == FieldType.FieldNumPages)
					{
						res.Add(aFldSt);
					}
				}
			}
			return res;
		}

		public enum NumPagesKind { eAuto, eNone, eManual };

		#endregion SectionSetup

		#region PageBreaksAndSectionBreaks

		/// <summary>
		/// Only acts when the first section's starting page number is not 1 and at least one field
		/// is given. Example: starting number 5 and a field result of "3" gives 3 + (5 - 1) = 7,
		/// written as text in place of every field in the list. doPreUpdateFlds refreshes the
		/// layout first so the field results are current; doPostUpdateFlds repaginates after the
		/// replacement.
		/// </summary>
		public static void ModifySectionPagesCount(Document aDoc, List<Field> numPagesFld, bool doPreUpdateFlds, bool doPostUpdateFlds)
		{
			Section aSec = aDoc.FirstSection;
			if (aSec != null)
			{
				int iStartPageIdx = aSec.PageSetup.PageStartingNumber;
				if (iStartPageIdx != 1)
				{
					if (numPagesFld.Count >= 1)
					{
						if (doPreUpdateFlds)
							aDoc.UpdatePageLayout();

						#region get valid field

						//nur die erste Field.Result kann beruecksichtigt werden!
						string fldResult = "";
						Field aPageNumFld = null;

						// Only the first field with a non-empty result is read; if none has a
						// result the document is left unchanged.
						foreach (Field aFld in numPagesFld)
						{
							if (!string.IsNullOrEmpty(aFld.Result))
							{
								aPageNumFld = aFld;
								break;
							}
						}
						if (aPageNumFld == null)
						{
							//no > 0 valid field found...
							return;
						}
						else
							fldResult = aPageNumFld.Result;
						#endregion get valid field
						{
							// int.Parse throws if the field result is not a plain integer.
							int iPgsCount = int.Parse(fldResult);
							#region correct page count value
							{
								int iPgsCountMod = (iPgsCount + (iStartPageIdx - 1));
								ReplacePageNumFields(iPgsCountMod, numPagesFld);

								//fix it now
								if (doPostUpdateFlds)
									aDoc.UpdatePageLayout();
							}
							#endregion correct page count value
						}
					}
				}
			}
		}

		/// <summary>
		/// A field whose preceding sibling is not a Run, or that has no preceding sibling, is left
		/// in place; only fields that got the number appended are removed.
		/// </summary>
		public static void ReplacePageNumFields(int iPgsCountMod, List<Field> numPagesFld)
		{
			//each NUM_PAGES_FIELD:
			// append the corrected number to the run in front of the field
			// remove the field

			string ssMod = iPgsCountMod.ToString();
			foreach (Field fld in numPagesFld)
			{
				FieldStart fStart = fld.Start;
				FieldEnd fEnd = fld.End;
				Node fStartPrev = fStart.PreviousSibling;
				if (fStartPrev != null)
				{
					if (fStartPrev is Run)
					{
						Run rNumPages = fStartPrev as Run;
						rNumPages.Text = rNumPages.Text + ssMod;
						RemoveField(fStart);
					}
				}
			}
		}

		#endregion PageBreaksAndSectionBreaks


		#region KeepSomeEmptySpace

		/// <summary>
		/// Formats the paragraph as an empty spacer of the given height.
		/// </summary>
		public static void FormatAsDistanceHolderEmptyParagraph(ref Aspose.Words.Paragraph pE, double distMM, bool pageBreak = false)
		{
			// Exact line spacing equal to the requested distance makes the empty line take exactly
			// that height, e.g. 10 mm gives about 28.35 pt.
			pE.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
			pE.ParagraphFormat.LineSpacing = ConvertUtil.MillimeterToPoint(distMM);
			if (pageBreak)
				pE.ParagraphFormat.PageBreakBefore = true;
			// The empty run gives the paragraph content so the spacing has something to apply to.
			AddRun(pE, "");
		}

		public static Run AddRun(Paragraph trgPara, string sRawText)
		{
			// The run is appended after existing children, at the end of the paragraph.
			Run aRunLocal = new Run(trgPara.Document, sRawText);
			trgPara.ChildNodes.Add(aRunLocal);
			return aRunLocal;
		}

		#endregion KeepSomeEmptySpace


		#region SectionHeadersAndFooters

		/// <summary>
		/// The cursor is placed by section, header/footer type, table, row, cell and character
		/// position, and is moved back into the section body at the end. DateTime.MinValue means
		/// live printing and inserts a DATE field; any other value writes that date as fixed text
		/// using the current culture's short date format.
		/// </summary>
		public static void PrintThePrintDateToCell(Document aDoc, DocumentBuilder aDocBld, int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos, Color textColor, DateTime thePrintDate, string sFontNm, double iFontSize)
		{
			aDocBld.MoveToSection(secIdx);
			aDocBld.MoveToHeaderFooter(hdftType);
			aDocBld.MoveToCell(tabIdx, rowIdx, cellIdx, cellPos);
			Paragraph printDatePara = aDocBld.CurrentParagraph;
			// Only the builder's colour is saved and restored; the font name, size and bold set in
			// the field branch stay on the builder.
			Color tmpCol = aDocBld.Font.Color;

			if (thePrintDate == DateTime.MinValue)
			{
				//(via printing)
				aDocBld.Font.Name = sFontNm;
				aDocBld.Font.Size = iFontSize;
				aDocBld.Font.Bold = false;
				aDocBld.Font.Color = textColor;
				aDocBld.InsertField("DATE");
			}
			else
			{
				//fileprint
				string ssDate = thePrintDate.ToShortDateString();
				Run printDateRun = new Aspose.Words.Run(aDoc, ssDate);
				printDateRun.Font.Name = sFontNm;
				printDateRun.Font.Size = iFontSize;
				printDateRun.Font.Bold = false;
				printDateRun.Font.Color = textColor;
				// The run is appended to the end of the cell's current paragraph, not at the
				// cursor position.
				printDatePara.ChildNodes.Add(printDateRun);
			}

			aDocBld.Font.Color = tmpCol;
			aDocBld.MoveToSection(secIdx);
		}

		/// <summary>
		/// Writes "PAGE", then for eAuto " / " plus a NUMPAGES field, for eManual " / " plus
		/// iManualCount as text, and for eNone only the page number. autoPgNumFld is the NUMPAGES
		/// field in the eAuto case and null otherwise, so callers can collect it for
		/// ModifySectionPagesCount.
		/// </summary>
		public static void PrintThePagesInfoToCell(Document aDoc, DocumentBuilder aDocBld, int secIdx, HeaderFooterType hdftType, int tabIdx, int rowIdx, int cellIdx, int cellPos, Color textColor, NumPagesKind numPgsE, int iManualCount, out Field autoPgNumFld)
		{
			autoPgNumFld = null;
			aDocBld.MoveToSection(secIdx);
			aDocBld.MoveToHeaderFooter(hdftType);
			aDocBld.MoveToCell(tabIdx, rowIdx, cellIdx, cellPos);
			Color tmpCol = aDocBld.Font.Color;	//save for restore
			aDocBld.Font.Color = textColor;
			aDocBld.InsertField("PAGE", "");
			switch (numPgsE)
			{
				case NumPagesKind.eAuto:
					#region Numpages AUTO
					{
						aDocBld.Write(" / ");
						autoPgNumFld = aDocBld.InsertField("NUMPAGES", "");
					}
					break;
				#endregion Numpages AUTO
				case NumPagesKind.eManual:
					#region Numpages MANUAL
					{
						aDocBld.Write(" / ");
						//number:
						aDocBld.Write(iManualCount.ToString());
					}
					#endregion Numpages MANUAL
					break;
				default:
					break;
			}

			aDocBld.Font.Color = tmpCol;	//restore color
			aDocBld.MoveToSection(secIdx);
		}

		/// <summary>
		/// Concatenates the text of the runs from the field start up to its separator or end, i.e.
		/// the field code without the result; the walk is pre-order over the whole document and
		/// stops early if it runs out of nodes.
		/// </summary>
		public static string GetFieldCode(FieldStart fieldStart)
		{
			StringBuilder builder = new StringBuilder();
			Node curNode = fieldStart;
			while (curNode != null && curNode.NodeType != NodeType.FieldSeparator && curNode.NodeType != NodeType.FieldEnd)
			{
				if (curNode.NodeType == NodeType.Run)
					builder.Append(curNode.GetText());

				curNode = curNode.NextPreOrder(curNode.Document);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Removes nodes in document pre-order from the field start through the first FieldEnd
		/// reached, including the result runs in between. The next node is taken before removing
		/// the current one, because a removed node no longer has a position to continue from.
		/// </summary>
		public static void RemoveField(FieldStart fieldStart)
		{
			Node curNode = fieldStart;
			bool isRemoving = true;

			while (curNode != null && isRemoving)
			{
				// If we encountered a field end node, it means we got to the end of the field, so we can stop removing nodes
				if (curNode.NodeType == NodeType.FieldEnd)
					isRemoving = false;

				// Save the next node before we remove this one
				Node nextNode = curNode.NextPreOrder(curNode.Document);

				// Remove the node
				curNode.Remove();

				curNode = nextNode;
			}
		}

		#endregion SectionHeadersAndFooters

		#region DocBuilder CoreMethods
		/// <summary>
		/// Berechnet die Breite vom PrintArea anhand der Seiten- und Rand-Angaben.
		/// </summary>
		public static double CalcPrintAreaWPnts(PageSetup secPgSetup)
		{
			//width
			double cPageWPnts = secPgSetup.PageWidth;						//PageWidth of PaperSize A4 landscape: 841,89
			// Example: A4 landscape width 841.89 pt minus two 20 mm margins of about 56.69 pt each
			// leaves about 728.50 pt.
			double amountWReserved = secPgSetup.LeftMargin + secPgSetup.RightMargin;
			double cEffWPnts = cPageWPnts - amountWReserved;

			return cEffWPnts;
		}

		public static Run AddRunNewLineChar(Document aDoc, Paragraph trgPara)
		{
			
			// ControlChar.LineBreak inserts a soft line break inside the same paragraph, not a new
			// paragraph.
			Run aRunLocal = new Run(aDoc, ControlChar.LineBreak);
			trgPara.ChildNodes.Add(aRunLocal);
			return aRunLocal;
		}

		public static Cell AddNewCell(Document aDoc, Row rx)
		{
			//create a new (unformatted) cell
			Cell createdCell;
			createdCell = new Cell(aDoc);
			rx.Cells.Add(createdCell);
			// The new cell is appended at the end of the row, and its borders are cleared so it
			// starts without inherited border formatting.
			createdCell.CellFormat.Borders.ClearFormatting();
			return createdCell;
		}

		#region TableFormatting
		#region CellFormatting

		#region CellBorderProperties

		public static void AddBorders(Cell trgCell, LineStyle lnStyle, double lineWidthMM, Color col)
		{
			//setup for each type of border!!
			BorderCollection aColBord = trgCell.CellFormat.Borders;
			// Setting these on the collection applies them to every border of the cell at once.
			aColBord.LineWidth = ConvertUtil.MillimeterToPoint(lineWidthMM);
			aColBord.LineStyle = lnStyle;
			aColBord.Color = col;
		}

		/// <summary>
		/// Only Top, Bottom, Left and Right have an effect; the other border types are ignored, and
		/// an empty list changes nothing.
		/// </summary>
		public static void AddBorders(Cell trgCell, List<BorderType> bordTypeList, LineStyle lnStyle, double lineWidthMM, Color col)
		{
			List<Border> borderList = new List<Border>();
			foreach (BorderType bTyp in bordTypeList)
			{
				switch (bTyp)
				{
					case BorderType.None:
						break;
					case BorderType.Bottom:
						borderList.Add(trgCell.CellFormat.Borders.Bottom);
						break;
					case BorderType.Left:
						borderList.Add(trgCell.CellFormat.Borders.Left);
						break;
					case BorderType.Right:
						borderList.Add(trgCell.CellFormat.Borders.Right);
						break;
					case BorderType.Top:
						borderList.Add(trgCell.CellFormat.Borders.Top);
						break;
					case BorderType.Horizontal:
						break;
					case BorderType.Vertical:
						break;
					case BorderType.DiagonalDown:
						break;
					case BorderType.DiagonalUp:
						break;
					default:
						break;
				}
			}

			foreach (Border bord in borderList)
			{
				bord.LineWidth = ConvertUtil.MillimeterToPoint(lineWidthMM);
				bord.LineStyle = lnStyle;
				bord.Color = col;
			}
		}

		public static void CopyBorders(Row trgRow, List<BorderType> bordTypeList, Row srcRow)
		{
			#region CopyAllBordersFromOneRowToAnother
			// Borders are copied only between rows with the same number of cells, matched by
			// index; otherwise the target row is left unchanged.
			if (trgRow.Cells.Count == srcRow.Cells.Count)
			{
				for (int cIdx = 0; cIdx < srcRow.Cells.Count; cIdx++)
				{
					Cell cCh = srcRow.Cells[cIdx];
					Cell ceCh = trgRow.Cells[cIdx];
					Border bordC;
					Border bordCe;
					foreach (BorderType bT in bordTypeList)
					{
						bordC = cCh.CellFormat.Borders[bT];
						bordCe = ceCh.CellFormat.Borders[bT];
						// Clearing first means any target border attribute not copied below
						// returns to its default.
						bordCe.ClearFormatting();
						bordCe.Color = bordC.Color;
						bordCe.DistanceFromText = bordC.DistanceFromText;
						bordCe.LineStyle = bordC.LineStyle;
						bordCe.LineWidth = bordC.LineWidth;
						bordCe.Shadow = bordC.Shadow;
					}
				}
			}
			#endregion CopyAllBordersFromOneRowToAnother
		}
		#endregion CellBorderProperties
		#endregion CellFormatting
		#region TableBorders


		/// <summary>
		/// Line widths are given in millimetres; a side with LineStyle.None gets width 0. The outer
		/// borders are set on the table with cell borders overridden, then horizontally merged
		/// cells are adjusted so that the outer left border appears on a merge starting in the
		/// first cell, and the outer right border on the starting cell of a merge that ends the
		/// row.
		/// </summary>
		public static void DrawTableBorders(Table aTab, LineStyle aLnStyleL, LineStyle aLnStyleT, LineStyle aLnStyleR, LineStyle aLnStyleB, double lineWmm, Color bordCol)
		#region TableBordersDraw
		{
			double lineWpnts = ConvertUtil.MillimeterToPoint(lineWmm);
			double lineWLpnts = lineWpnts;
			double lineWTpnts = lineWpnts;
			double lineWRpnts = lineWpnts;
			double lineWBpnts = lineWpnts;
			if (aLnStyleL == LineStyle.None)
				lineWLpnts = 0;
			if (aLnStyleT == LineStyle.None)
				lineWTpnts = 0;
			if (aLnStyleR == LineStyle.None)
				lineWRpnts = 0;
			if (aLnStyleB == LineStyle.None)
				lineWBpnts = 0;

			aTab.SetBorder(BorderType.Left, aLnStyleL, lineWLpnts, bordCol, true);
			aTab.SetBorder(BorderType.Top, aLnStyleT, lineWTpnts, bordCol, true);
			aTab.SetBorder(BorderType.Right, aLnStyleR, lineWRpnts, bordCol, true);
			aTab.SetBorder(BorderType.Bottom, aLnStyleB, lineWBpnts, bordCol, true);

			int rowCnt = aTab.Rows.Count;
			int iRow = 0;
			foreach (Row r in aTab.Rows)
			{
				iRow++;
				int iCel = 0;
				int cellCnt = r.Cells.Count;
				foreach (Cell c in r.Cells)
				{
					iCel++;
					bool isFirstCell = iCel == 1;
					bool isLastCell = iCel == cellCnt;

					CellMerge cMerge = c.CellFormat.HorizontalMerge;
					switch (cMerge)
					{
						default:
							break;
						case CellMerge.First:
							#region CellIsFirst
							{
								//only outer border on the left!
								if (lineWLpnts != 0)
								{
									if (isFirstCell)
									{
										c.CellFormat.Borders.Left.LineStyle = aLnStyleL;
										c.CellFormat.Borders.Left.LineWidth = lineWLpnts;
										c.CellFormat.Borders.Left.Color = bordCol;
									}
								}
							}
							#endregion CellIsFirst
							break;
						case CellMerge.Previous:
							#region CellIsMerged
							{
								//outer border on the right goes to the first cell of the merge
								if (lineWRpnts != 0)
								{
									// Example: in a row of four cells where cells 3 and 4 are
									// merged, cell 4 is Previous and last, the backward search
									// finds cell 3 as First, and cell 3 receives the right border.
									if (isLastCell && iCel >= 2)
									{
										Cell aLastCell = null;
										for (int i = iCel; i >= 1; i--)
										{
											Cell aTestCell = r.Cells[i - 1];
											if (aTestCell.CellFormat.HorizontalMerge == CellMerge.First)
											{
												aLastCell = aTestCell;
												break;
											}
										}
										if (aLastCell != null)
										{
											aLastCell.CellFormat.Borders.Right.LineStyle = aLnStyleR;
											aLastCell.CellFormat.Borders.Right.LineWidth = lineWRpnts;
											aLastCell.CellFormat.Borders.Right.Color = bordCol;
										}
									}
								}
							}
							#endregion CellIsMerged
							break;
					}
				}
			}
		}
		#endregion TableBordersDraw
		#endregion TableBorders
		#region ParagraphFormatting
		#region ParagraphBorderProperties

		/// <summary>
		/// Same width rule as DrawTableBorders: a side with LineStyle.None gets width 0, all four
		/// sides get the same colour.
		/// </summary>
		public static void DrawParagraphBorders(Paragraph aPara, LineStyle aLnStyleL, LineStyle aLnStyleT, LineStyle aLnStyleR, LineStyle aLnStyleB, double lineWmm, Color bordCol)
		{
			double lineWpnts = ConvertUtil.MillimeterToPoint(lineWmm);
			double lineWLpnts = lineWpnts;
			double lineWTpnts = lineWpnts;
			double lineWRpnts = lineWpnts;
			double lineWBpnts = lineWpnts;
			if (aLnStyleL == LineStyle.None)
				lineWLpnts = 0;
			if (aLnStyleT == LineStyle.None)
				lineWTpnts = 0;
			if (aLnStyleR == LineStyle.None)
				lineWRpnts = 0;
			if (aLnStyleB == LineStyle.None)
				lineWBpnts = 0;
			aPara.ParagraphFormat.Borders.Left.LineStyle = aLnStyleL;
			aPara.ParagraphFormat.Borders.Left.LineWidth = lineWLpnts;
			aPara.ParagraphFormat.Borders.Left.Color = bordCol;
			aPara.ParagraphFormat.Borders.Top.LineStyle = aLnStyleT;
			aPara.ParagraphFormat.Borders.Top.LineWidth = lineWTpnts;
			aPara.ParagraphFormat.Borders.Top.Color = bordCol;
			aPara.ParagraphFormat.Borders.Right.LineStyle = aLnStyleR;
			aPara.ParagraphFormat.Borders.Right.LineWidth = lineWRpnts;
			aPara.ParagraphFormat.Borders.Right.Color = bordCol;
			aPara.ParagraphFormat.Borders.Bottom.LineStyle = aLnStyleB;
			aPara.ParagraphFormat.Borders.Bottom.LineWidth = lineWBpnts;
			aPara.ParagraphFormat.Borders.Bottom.Color = bordCol;
		}
		#endregion ParagraphBorderProperties
		#endregion ParagraphFormatting

		public static void SetTablePadding(Table tab, double leftPaddingMM, double rightPaddingMM)
		{
			// Padding is converted from millimetres to points and set on the table as a whole.
			tab.LeftPadding = ConvertUtil.MillimeterToPoint(leftPaddingMM);
			tab.RightPadding = ConvertUtil.MillimeterToPoint(rightPaddingMM);
		}
		#endregion TableFormatting

		/// <summary>
		/// Kuerzt einen String im rechts angegeben Zeichensatz.
		/// </summary>
		public static string RemoveTrailingNewLinesIf(string sIn)
		{
			// Trims only when the string ends with the pair "\r\n", and then removes every
			// trailing '\r' and '\n': "a\n\r\n" becomes "a", while "a\n" is returned unchanged. A
			// null input throws.
			string ret = sIn;
			string ChrSet = "\r\n";
			if (ret.EndsWith(ChrSet))
				ret = sIn.TrimEnd('\n', '\r');
			return ret;
		}

		#endregion DocBuilder CoreMethods



	}
}
