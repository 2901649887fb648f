/*
 * Builds, per offert ID, the list of position-text diff elements for one print line, and answers
 * queries against those lists. The constructor fills the dictionary with BuildDiffPosText first
 * and then hands the line's per-code offert lists to the shared PosTextStatistics. The dictionary
 * and the reference offert ID are shared by all queries. Diff checks, statistics and the
 * missing-data check all skip the reference offert. FormatPosTextRef can also join pairs of
 * reference text lines before formatting them for a doubled-width column.
 */
namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
	using PRIDALOR.ObroniaPrinting.DocPrint;
	using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Media;
	using Aspose.Words;
	using Aspose.Words.Drawing;
	using Aspose.Words.Tables;
	using Aspose.Words.Lists;
	using Point = System.Drawing.Point;
	using PointF = System.Drawing.PointF;
	using TextRenderingHint = System.Drawing.Text.TextRenderingHint;
	using FontStyle = Aspose.Words.Font;
	using PRIDALOR.LIB;

	public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase
	{
		#region class PosTextDiffMgr

		public partial class PosTextDiffMgr
		{
			/// <summary>
			/// The ignore flag is stored before BuildDiffPosText runs so that it is set during the
			/// build. Statistics come last because they read the per-offert lists in d_dict.
			/// </summary>
			public PosTextDiffMgr(Dictionary<int, List<PrintDataElement>> elemDataDict, int iRefOffertID, List<int> skipOffIDList, PrintDataLine pLn, PosTextStatistics posTextDiffStats, bool configIgnoreTrailingSpaces)
			{
				this.d_ignoreTrailingSpaces = configIgnoreTrailingSpaces;
				this.BuildDiffPosText(elemDataDict, iRefOffertID, skipOffIDList);
				this.GenerateStatistics(pLn, posTextDiffStats);
			}
			/// <summary>
			/// Returns null, not an empty list, when the offert ID has no entry, and the
			/// FormatPosText overload passes that null on.
			/// </summary>
			public List<PosTextDiffElement> GetPosText(int iOffID)
			{
				List<PosTextDiffElement> pdel = null;

				if (this.d_dict.ContainsKey(iOffID))
				{
					pdel = this.d_dict[iOffID];
				}

				return pdel;
			}
			/// <summary>
			/// Reports diffs only when at least two offerts have entries, because one entry alone
			/// leaves nothing to compare.
			/// </summary>
			public bool HasOffertDiffs()
			{
				bool hasDiff = false;

				if (this.d_dict.Count >= 2)
				{
					hasDiff = true;
				}
				else if (this.d_dict.Count == 0)
				{
					hasDiff = false;
				}
				else
				{
					// ok, there is one element in the dict - but is it possibly the reference offert?
					hasDiff = false;
				}

				return hasDiff;
			}
			/// <summary>
			/// The result is cached in d_allMissingData only when HasOffertDiffs is true; otherwise
			/// false is returned without caching. It is true when each non-reference offert has
			/// exactly one element whose only code is ePositionMissing. Example: reference 1,
			/// offert 2 missing and offert 3 with text gives cntDiff 2 and cntMiss 1, so the result
			/// is false.
			/// </summary>
			public bool HasOffertDiffAllByMissingData()
			{
				if (!this.d_allMissingData.HasValue)
				{
					if (this.HasOffertDiffs())
					{
						int cntDiff = 0;
						int cntMiss = 0;
						foreach (int iOffID in this.d_dict.Keys)
						{
							if (iOffID != d_iRefOffertID)
							{
								++cntDiff;
								var pdelList = this.GetPosText(iOffID);
								if (pdelList.Count == 1)
								{
									var pdel = pdelList.First();
									if ((pdel.PosText_ResultCodeSet.Count == 1) && (pdel.PosText_ResultCodeSet.First() == PosTextDiffElement.PosTextDiffCode.ePositionMissing))
										++cntMiss;
								}
							}
						}
						this.d_allMissingData = (cntDiff == cntMiss);
					}
					else
					{
						return false;
					}
				}
				return this.d_allMissingData.Value;
			}
			private void GenerateStatistics(PrintDataLine pLn, PosTextStatistics posTextDiffStats)
			{
				// A code that no offert has gets null back and adds no statistics entry.
				foreach (var eCode in posTextDiffStats.CodesToGather)
				{
					List<int> listOffIDs = this.StatisticsGetOffertsHaving(eCode);
					if (listOffIDs != null)
					{
						posTextDiffStats.AddEntry(eCode, pLn, listOffIDs);
					}
				}
			}
			/// <summary>
			/// Returns null rather than an empty list when fewer than two offerts exist or when no
			/// non-reference offert has the code. An offert matches as soon as any one of its
			/// elements holds the code.
			/// </summary>
			public List<int> StatisticsGetOffertsHaving(PosTextDiffElement.PosTextDiffCode eCode)
			{
				List<int> lstOffIDs = null;

				if (this.HasOffertDiffs())
				{
					foreach (int iOffID in this.d_dict.Keys)
					{
						if (iOffID != d_iRefOffertID)
						{
							bool match = false;
							List<PosTextDiffElement> lstPosDiffEle = this.GetPosText(iOffID);
							foreach (PosTextDiffElement diffEle in lstPosDiffEle)
							{
								if (diffEle.PosText_ResultCodeSet.Count > 0)
								{
									if (diffEle.PosText_ResultCodeSet.Contains(eCode) == true)
									{
										match = true;
										break;
									}
								}
							}

							if (match)
							{
								if (lstOffIDs == null)
								{
									lstOffIDs = new List<int>();
								}
								lstOffIDs.Add(iOffID);
							}
						}
					}
				}

				return lstOffIDs;
			}

			public bool HasOffertDiffs(int iOffID)
			{
				if (iOffID == this.d_iRefOffertID)
				{
					return false; // reference offert has no diffs!
				}
				return this.d_dict.ContainsKey(iOffID);
			}
			public List<PosTextDiffElement> GetPosTextDiffRef()
			{
				return this.GetPosText(d_iRefOffertID);
			}
			public List<BaseLayoutFactory.TextLineFmt> FormatPosTextRef(bool textOnly, bool fmtDoubledWidth)
			{
				List<BaseLayoutFactory.TextLineFmt> txtList = null;

				List<PosTextDiffElement> pdel = this.GetPosText(this.d_iRefOffertID);


				// For a doubled-width column, consecutive text lines are joined in pairs. The
				// underline marker is never joined, and a line is not joined with a following
				// underline or new-paragraph marker. Example: "A", "B", "C" become "A B" and "C".
				if (fmtDoubledWidth)
				{
					List<PosTextDiffElement> lstNew = new List<PosTextDiffElement>();
					if (pdel.Count >= 2)
					{
						for (int i = 0; i < pdel.Count; ++i)
						{
							int iNow = i;
							int iNext = i + 1;
							int iNextNxt = i + 2;
							PosTextDiffElement ptdeNow = pdel[iNow];

							bool nowIsUnderline = (string.Compare(ptdeNow.d_subE.SData, PosPrintBlock.d_crbUnderline30Text) == 0);

							if (nowIsUnderline)
							{
								lstNew.Add(ptdeNow);
								continue;
							}
							//----------------------------------------
							PosTextDiffElement ptdeNxt = null;
							bool nextIsEmpty = false;
							bool nextIsUnderline = false;
							bool nextIsNewAbsatz = false;
							bool nextStartsUpper = false;

							if (iNext < pdel.Count)
							{
								ptdeNxt = pdel[iNext];
								nextIsEmpty = (ptdeNxt.d_subE.SData.Length == 0);
								if (!nextIsEmpty)
								{
									nextIsUnderline = (string.Compare(ptdeNxt.d_subE.SData, PosPrintBlock.d_crbUnderline30Text) == 0);
									nextIsNewAbsatz = ptdeNxt.d_subE.SData.StartsWith(PosPrintBlock.d_crbIsNewAbsatzMarker);

									// Text counts as starting upper when its first character
									// equals its upper-case form, so digits and punctuation count
									// too. "Teil-" followed by "2" keeps the hyphen.
									if (!nextIsUnderline && !nextIsNewAbsatz)
									{
										string s01 = ptdeNxt.d_subE.SData.Substring(0, 1);
										string s02 = s01.ToUpper();
										nextStartsUpper = (s01 == s02);
									}
								}
							}
							if (ptdeNxt == null)
							{
								// just add it
								lstNew.Add(ptdeNow);
								continue;
							}
							if (nowIsUnderline)
							{
								lstNew.Add(ptdeNow);
								continue;
							}
							if (nextIsUnderline || nextIsNewAbsatz)
							{
								lstNew.Add(ptdeNow);
								continue;
							}
							// okay, NOW may be combined with next
							PosTextDiffElement pdeNow = new PosTextDiffElement(ptdeNow.d_subE);
							PosTextDiffElement.PosTextDiffCode[] tempArrCdsNow = new PosTextDiffElement.PosTextDiffCode[ptdeNow.PosText_ResultCodeSet.Count];
							ptdeNow.PosText_ResultCodeSet.CopyTo(tempArrCdsNow);
							pdeNow.PosText_ResultCodeSet = new HashSet<PosTextDiffElement.PosTextDiffCode>(tempArrCdsNow);

							if (!string.IsNullOrEmpty(pdeNow.d_subE.SData))
							{
								// A trailing hyphen before lower-case text is a word split and is
								// dropped: "Beton-" plus "mischung" becomes "Betonmischung", while
								// "Beton-" plus "Mischung" becomes "Beton-Mischung". Text without
								// a hyphen gets one separating space.
								if (pdeNow.d_subE.SData.EndsWith("-"))
								{
									if (!nextStartsUpper)
									{
										// remove the hyphen
										pdeNow.d_subE.SData = pdeNow.d_subE.SData.Remove(pdeNow.d_subE.SData.Length - 1);
									}
								}
								else if (!pdeNow.d_subE.SData.EndsWith(" "))
								{
									pdeNow.d_subE.SData += " ";
								}
							}

							pdeNow.d_subE.SData += ptdeNxt.d_subE.SData;

							PosTextDiffElement ptdeNxtNxt = null;
							bool nextNxtIsEmpty = false;
							bool nextNxtIsUnderline = false;
							if (iNextNxt < pdel.Count)
							{
								ptdeNxtNxt = pdel[iNextNxt];
								nextNxtIsEmpty = (ptdeNxtNxt.d_subE.SData.Length == 0);
								if (!nextNxtIsEmpty)
								{
									nextNxtIsUnderline = (string.Compare(ptdeNxtNxt.d_subE.SData, PosPrintBlock.d_crbUnderline30Text) == 0);
								}
							}
							// add the combined result
							lstNew.Add(pdeNow);

							// skip next, don't add it!
							++i;
						}
					}
					else if (pdel.Count == 1)
					{
						PosTextDiffElement pdeNow = pdel[0];
						lstNew.Add(pdeNow);
					}

					txtList = this.FormatPosText(lstNew, textOnly);
				}
				else
				{
					txtList = this.FormatPosText(pdel, textOnly);
				}

				return txtList;
			}
			public List<BaseLayoutFactory.TextLineFmt> FormatPosText(int iOffID, bool textOnly)
			{
				List<PosTextDiffElement> pdel = this.GetPosText(iOffID);

				return this.FormatPosText(pdel, textOnly);
			}

			// Attributes
			private readonly bool d_ignoreTrailingSpaces = false;
			private readonly Dictionary<int, List<PosTextDiffElement>> d_dict = new Dictionary<int, List<PosTextDiffElement>>();
			private int d_iRefOffertID = -2;
			/// <summary>
			/// Null means the all-missing check has not been computed yet.
			/// </summary>
			private bool? d_allMissingData = null;
		}

		#endregion
	}
}
