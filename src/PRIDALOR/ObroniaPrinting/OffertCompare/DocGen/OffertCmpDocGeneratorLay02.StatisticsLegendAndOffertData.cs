/*
 * Builds the statistics legend and the per-offert address data for layout 02.
 * FormatStatEntriesOfCode reads the entries gathered in d_posTextDiffStats and turns them into two
 * lists of text lines, a code label and its occurrences. The two row methods write lists like
 * these into a three-column table cell and set borders, shading and page-break behaviour.
 * Lay02OffertDataMgr must be given print data through Init before lookups. It then indexes each
 * offert's name, street, postal code and town, flags, rank and comment lines by offert ID and by
 * 1-based sort position.
 */
namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
	using PRIDALOR.ObroniaPrinting.DocPrint;
	using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
	using PRIDALOR.LIB;
	using Aspose.Words;
	using Aspose.Words.Tables;
	using Aspose.Words.Drawing;
	using Aspose.Words.Lists;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Controls;
	using System.Windows.Media;
	using Point = System.Drawing.Point;
	using PointF = System.Drawing.PointF;
	using TextRenderingHint = System.Drawing.Text.TextRenderingHint;
	using FontStyle = Aspose.Words.Font;
	using TextLineFmt = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory.TextLineFmt;

	public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable
	{



		/// <summary>
		/// Works only when both lists are given. Both are cleared first, so column 1 always ends up
		/// with exactly one line.
		/// </summary>
		private void FormatStatEntriesOfCode(PosTextDiffElement.PosTextDiffCode eCode, bool codeIgnoredForStats, List<TextLineFmt> sTFmtListCol01, List<TextLineFmt> sTFmtListCol02)
		{
			if (sTFmtListCol01 != null && sTFmtListCol02 != null)
			{
				sTFmtListCol01.Clear();
				sTFmtListCol02.Clear();

				string sCount = PosTextDiffElement.CodeToString(eCode);

				// A code that is ignored for statistics gets a grey label and a grey placeholder,
				// and no entries are read for it.
				if (codeIgnoredForStats)
				{
					var txtModify = new TextLineFmt(sCount, false, false);
					txtModify.d_fontCol = System.Drawing.Color.Gray;
					sTFmtListCol01.Add(txtModify);

					var txtList = new TextLineFmt("- (keine Statistikdaten ermittelt)", false, false);
					txtList.d_fontCol = System.Drawing.Color.Gray;
					sTFmtListCol02.Add(txtList);
					return;
				}
				sTFmtListCol01.Add(new TextLineFmt(sCount, false, false));

				List<PosTextStatistics.StatEntry> sEntList = this.d_posTextDiffStats.GetEntriesByCode(eCode);
				if (sEntList != null && sEntList.Count > 0)
				{
					// Missing positions are grouped per offert so that each offert gets one
					// summary line instead of one line per position.
					if (eCode == PosTextDiffElement.PosTextDiffCode.ePositionMissing)
					{
						var d_MissDict = new Dictionary<int, List<string>>();
						foreach (var e in sEntList)
						{
							PrintDataLabel pdLabel = e.d_theLn.ItsLabel;
							string sPosNum = pdLabel.PosNum;
							sPosNum = sPosNum.Replace("\t", "");
							foreach (int iOffID in e.d_offIDList)
							{
								List<string> lstMiss = null;
								if (!d_MissDict.ContainsKey(iOffID))
								{
									d_MissDict.Add(iOffID, new List<string>());
								}
								lstMiss = d_MissDict[iOffID];

								// A position number is listed only once per offert, even when
								// several entries name it.
								if (lstMiss.Count == 0 || !lstMiss.Contains(sPosNum))
								{
									lstMiss.Add(sPosNum);
								}
							}
						}
						// Lines follow SortedOffertList order. Offerts with no missing positions
						// get no line.
						foreach (var o in this.d_pD.SortedOffertList)
						{
							int iOffID = o.TheOffID;
							if (d_MissDict.ContainsKey(iOffID))
							{
								var lstMiss = d_MissDict[iOffID];
								string sEntry = "";
								// With a single missing position, the line gives only the count
								// and not the position number.
								if (lstMiss.Count == 1)
								{
									sEntry = String.Format("In der Offerte {0} fehlt 1 Position ", iOffID);
								}
								else
								{
									sEntry = String.Format("In der Offerte {0} fehlen {1} Positionen ", iOffID, lstMiss.Count);
									sEntry += "(";

									int cnt = 0;
									// At most two position numbers are shown. Example: 1.1, 1.2
									// and 2.0 missing in offert 7 gives "In der Offerte 7 fehlen 3
									// Positionen (1.1, 1.2, ...)", while exactly two give "(1.1,
									// 1.2)".
									bool abortExists = (lstMiss.Count > 2);
									foreach (string s in lstMiss)
									{
										string sPrintNum = s.Replace("\t", "");
										++cnt;

										if (cnt > 2)
										{
											if (!abortExists)
											{
												break;
											}
											sEntry += ", ...";
											break;
										}

										if (cnt != 1)
										{
											sEntry += ", ";
										}
										sEntry += sPrintNum;
									}

									sEntry += ")";
								}

								sTFmtListCol02.Add(new TextLineFmt(sEntry, false, true));
							}
						}
						// The final line gets no line break, so the cell does not end with an
						// empty line.
						sTFmtListCol02.Last().d_addNewLine = false;
					}
					else
					{
						// Each statistics entry becomes one line, for example "Position 1.1
						// (Offerten Nr: 3, 5)". The word takes the plural "n" when more than one
						// offert is listed.
						foreach (var e in sEntList)
						{
							string sPosNum = e.d_theLn.ItsLabel.PosNum;
							sPosNum = sPosNum.Replace("\t", "");
							string sRelation = "Offerte";
							if (e.d_offIDList.Count > 1) sRelation += "n";
							string s = String.Format("Position {0} ({1} Nr: ", sPosNum, sRelation);

							bool isFirstEntry = true;
							foreach (int iID in e.d_offIDList)
							{
								if (!isFirstEntry)
									s += ", ";
								s += (iID).ToString();
								isFirstEntry = false;
							}
							s += ")";
							sTFmtListCol02.Add(new TextLineFmt(s, false, true));
						}
						if (sTFmtListCol02.Count >= 1)
						{
							sTFmtListCol02.Last().d_addNewLine = false;
						}
					}
				}
				else
				{
					// A code with no entries still gets a placeholder, so the row is not empty.
					TextLineFmt txtList = new TextLineFmt("- (keine Vorkommen)", false, false);
					sTFmtListCol02.Add(txtList);
				}

			}
		}

		private void AddStatisticsDiffTextRow(Section sec, Row row, int iCol, List<TextLineFmt> sTFmtList,
			Aspose.Words.LineStyle lineStyle, double lineWidthMM, System.Drawing.Color lineCol,
			bool isLastRow)
		{
			if (sec != null && row != null)
			{
				// Column 0 spans the full width, column 1 holds the centred position number and
				// column 2 holds the text. Other column indexes are ignored.
				if (iCol == 0 || iCol == 1 || iCol == 2)
				{
					bool bIsHeadingRow = row.RowFormat.HeadingFormat;

					var eTextCtx = Layout02Factory.eLay02ColumnContext.eNotSet;
					ParagraphAlignment paraAlign = ParagraphAlignment.Left;
					if (iCol == 0) { eTextCtx = Layout02Factory.eLay02ColumnContext.eFullSize; }
					if (iCol == 1) { eTextCtx = Layout02Factory.eLay02ColumnContext.eLabelPosNum; paraAlign = ParagraphAlignment.Center; }
					if (iCol == 2) { eTextCtx = Layout02Factory.eLay02ColumnContext.eLabelPosTextOrOffName; }

					Cell cell;
					Paragraph para;
					List<Run> txtRuns;
					this.AddCellParaRunText(Layout02Factory.eLay02ElemContext.eBodyMainTableLegendeDiffText,
						sTFmtList, false,
						row, sec.PageSetup, eTextCtx, BaseLayoutFactory.eFormatContext.eNotSet, out cell, out para, out txtRuns,
						lineStyle, lineWidthMM, lineCol);
					if (cell != null)
					{
						// Only the last row gets a solid bottom border, which closes the table.
						// Heading rows are shaded light grey except in the full-width column.
						if (isLastRow)
						{
							List<BorderType> solidBorders = new List<BorderType>();
							solidBorders.Add(BorderType.Bottom);
							ATools.AddBorders(cell, solidBorders, lineStyle, lineWidthMM, lineCol);
						}

						if (bIsHeadingRow)
						{
							if (iCol != 0)
							{
								cell.CellFormat.Shading.BackgroundPatternColor = System.Drawing.Color.LightGray;
							}
						}
					}
					if (para != null)
					{
						// KeepWithNext is false, so a long diff legend may break across pages
						// between rows.
						para.ParagraphFormat.KeepWithNext = false;
						para.ParagraphFormat.Alignment = paraAlign;
					}
				}
			}
		}

		private void GenerateLegendeLowHighKeyOpts(Section sec)
		{
			// The legend is drawn with twice the factory's single line width.
			double lineWidthMM = d_fact02.cSingleLineWmm * 2.0;
			this.GenerateLegendeLowHighKeyOpts(sec, lineWidthMM);
		}

		/// <summary>
		/// Works like AddStatisticsDiffTextRow, but data rows take the given background colour.
		/// </summary>
		protected override void AddLegendeLowHighKeyOptsRow(Section sec, Row row, int iColumn, List<TextLineFmt> sTFmtList,
			Aspose.Words.LineStyle lineStyle, double lineWidthMM, 
			System.Drawing.Color lineColor, bool isLastRow, System.Drawing.Color dataCellBackColor)
		{
			if (sec != null && row != null)
			{
				if (iColumn == 0 || iColumn == 1 || iColumn == 2)
				{
					bool bIsHeadingRow = row.RowFormat.HeadingFormat;

					var eTextCtx = Layout02Factory.eLay02ColumnContext.eNotSet;
					ParagraphAlignment paraAlign = ParagraphAlignment.Left;
					if (iColumn == 0) { eTextCtx = Layout02Factory.eLay02ColumnContext.eFullSize; }
					if (iColumn == 1) { eTextCtx = Layout02Factory.eLay02ColumnContext.eLabelPosNum; paraAlign = ParagraphAlignment.Center; }
					if (iColumn == 2) { eTextCtx = Layout02Factory.eLay02ColumnContext.eLabelPosTextOrOffName; }

					//---------------------------------------------------------------------------------
					Cell cell;
					Paragraph para;
					List<Run> txtRuns;
					this.AddCellParaRunText(Layout02Factory.eLay02ElemContext.eBodyMainTableLegendeLowHighKeyMarker,
						sTFmtList, false,
						row, sec.PageSetup, eTextCtx, BaseLayoutFactory.eFormatContext.eNotSet, out cell, out para, out txtRuns,
						lineStyle, lineWidthMM, lineColor);
					if (cell != null)
					{
						if (isLastRow)
						{
							List<BorderType> solidBorders = new List<BorderType>();
							solidBorders.Add(BorderType.Bottom);
							ATools.AddBorders(cell, solidBorders, lineStyle, lineWidthMM, lineColor);
						}

						if (bIsHeadingRow)
						{
							if (iColumn != 0)
							{
								cell.CellFormat.Shading.BackgroundPatternColor = System.Drawing.Color.LightGray;
							}
						}
						if (!bIsHeadingRow)
						{
							cell.CellFormat.Shading.BackgroundPatternColor = dataCellBackColor;
						}
					}
					if (para != null)
					{
						// KeepWithNext is true, so the key rows stay on the same page as the rows
						// that follow.
						para.ParagraphFormat.KeepWithNext = true;
						para.ParagraphFormat.Alignment = paraAlign;
					}
				}
			}
		}

		private void OnDocumentPrintFinished()
		{
			// Called once the document has printed, so the factory can correct the section page
			// counts.
			this.d_fact02.ModifySectionPagesCount();
		}

		public void Dispose()
		{
		}

		// Attributes
		private Layout02Factory d_fact02 = null;
		private OffertCmpPrintData d_pD = null;

		private readonly PosTextStatistics d_posTextDiffStats = new PosTextStatistics();

		class Lay02OffertDataMgr
		{
			#region class OffertData

			public class OffertData
			{
				public readonly PrintDataOffert TheSrcOffert = null;
				public int IUserSortID = -1;
				public string SName = "";
				public string SStreet = "";
				public string SPlzOrt = "";
				public bool IsKV = false;
				public bool IsCalcBasis = false;
				public int IRang = -20;
				public readonly List<string> SUserCommentLines = new List<string>();

				public OffertData(PrintDataOffert pSrcData)
				{
					this.TheSrcOffert = pSrcData;
				}

				/// <summary>
				/// The first three elements, in list order, give the name, street, and postal code
				/// and town. An element marked missing sets "---", and because that runs after the
				/// present check, it wins when both kinds are present.
				/// </summary>
				public void ReadElements(List<PrintDataElement> elemList)
				{
					if (elemList != null)
					{
						int cntPdEle = 0;
						foreach (var pdEle in elemList)
						{
							++cntPdEle;
							if (pdEle.ItsRole == PrintDataElement.Role.eDataPresent)
							{
								PrintDataSubElement pDataPresent = pdEle.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.eAdr_Text);
								PrintDataSubElement pDataMissing = pdEle.ItsSubElems.Find(p => p.ItsRole == PrintDataSubElement.Role.eAdr_Text_Missing);
								if (pDataPresent != null)
								{
									if (cntPdEle == 1) this.SName = pDataPresent.SData;
									if (cntPdEle == 2) this.SStreet = pDataPresent.SData;
									if (cntPdEle == 3) this.SPlzOrt = pDataPresent.SData;
								}
								if (pDataMissing != null)
								{
									if (cntPdEle == 1) this.SName = "---";
									if (cntPdEle == 2) this.SStreet = "---";
									if (cntPdEle == 3) this.SPlzOrt = "---";
								}
							}

							// The first element also supplies the offert-level flags, the rank and
							// the comment split at hard line breaks, whatever that element's role
							// is.
							if (cntPdEle == 1) // the name (Bezeichnung der Offerte)
							{
								this.IsKV = pdEle.TheOffData.IsKV;
								this.IsCalcBasis = pdEle.TheOffData.IsCalcBasis;
								this.IRang = pdEle.TheOffData.IRang;
								if (!string.IsNullOrEmpty(pdEle.TheOffData.SMultiLineUserComment))
								{
									var richComment = pdEle.TheOffData.SMultiLineUserComment;
									var lines = PRIDALOR.LIB.DartusToolBox02.SplitIntoHardLineBreakParts(richComment);
									foreach (string s in lines)
									{
										this.SUserCommentLines.Add(s);
									}
								}
							}
						}
					}

				} // ReadElements
			}

			#endregion class OffertData

			#region class Lay02OffertDataMgr

			public Lay02OffertDataMgr()
			{
			}
			/// <summary>
			/// Must be called before any lookup, because both dictionaries are null until then.
			/// Calling it again rebuilds both dictionaries from scratch.
			/// </summary>
			public void Init(OffertCmpPrintData pD)
			{
				this.d_dict2UserSortID = new Dictionary<int, OffertData>();
				this.d_dict2OffID = new Dictionary<int, OffertData>();
				this.BuildDicts(pD);
			}
			public int GetCount()
			{
				return this.d_dict2OffID.Count;
			}
			public OffertData GetOffertDataBySortID(int iSortID)
			{
				OffertData ed = null;
				if (this.d_dict2UserSortID.ContainsKey(iSortID))
				{
					ed = this.d_dict2UserSortID[iSortID];
				}
				return ed;
			}
			public OffertData GetOffertDataByOffID(int iOffID)
			{
				OffertData ed = null;
				if (this.d_dict2OffID.ContainsKey(iOffID))
				{
					ed = this.d_dict2OffID[iOffID];
				}
				return ed;
			}

			/// <summary>
			/// For each offert, every address line is scanned and its elements for that offert ID
			/// are collected in line order.
			/// </summary>
			private void BuildDicts(OffertCmpPrintData pD)
			{
				List<PrintDataLine> thePrintLines = pD.AdrData.DataLines;
				int cntSorted = 0;
				foreach (var p in pD.SortedOffertList)
				{
					++cntSorted;
					OffertData ofData = new OffertData(p);
					// The sort ID is the offert's 1-based position in SortedOffertList.
					ofData.IUserSortID = cntSorted;

					int iFound = 0;
					List<PrintDataElement> pElemList = null;
					foreach (PrintDataLine pLn in thePrintLines)
					{
						foreach (PrintDataElement pElem in pLn.ItsElems)
						{
							PrintDataOffert pOffer = pElem.TheOffData;
							if (pOffer.TheOffID == ofData.TheSrcOffert.TheOffID)
							{
								++iFound;
								if (iFound == 1)
								{
									pElemList = new List<PrintDataElement>();
								}
								pElemList.Add(pElem);
							}
						}
					}

					// An offert with no elements in the address data stops the whole build with an
					// ArgumentException. Offerts indexed before it stay in the dictionaries.
					if (iFound >= 1 && pElemList != null)
					{
						ofData.ReadElements(pElemList);
						// Dictionary.Add throws if the same offert ID appears twice in
						// SortedOffertList.
						this.d_dict2OffID.Add(ofData.TheSrcOffert.TheOffID, ofData);
						this.d_dict2UserSortID.Add(ofData.IUserSortID, ofData);
					}
					else
					{
						// no data found!
						string sError = string.Format("Offerte {0} nicht gefunden in der Druckdaten-Aufbereitung. Grund: {1}",
							p.TheOffID, "Unbekannt.");
						throw new ArgumentException(sError);
					}
				}
			}

			// Attributes
			private Dictionary<int, OffertData> d_dict2OffID;
			private Dictionary<int, OffertData> d_dict2UserSortID;

			#endregion class Lay02OffertDataMgr
		}
	}
}
