/*
 * Compares the position text lines of several offers with those of one reference offer and turns
 * the outcome into formatted print lines. BuildDiffPosText groups the reference lines and each
 * offer's lines by variable number. It pairs each reference variable with an offer variable,
 * either by the same number or by a shared alternate code, and compares the pairs line by line
 * with ComparePosTextPrintDataLine. It stores a list of PosTextDiffElement per offer ID in d_dict,
 * each carrying a set of result codes. FormatPosText later renders such a list: allowed changes in
 * dark green, forbidden ones in red with the result entry underlined. Comparison settings come
 * from the shared fields d_iRefOffertID and d_ignoreTrailingSpaces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint;
using PRIDALOR.ObroniaPrinting.DocPrint;
using TextLineFmt = PRIDALOR.ObroniaPrinting.OffertCompare.DocPrint.BaseLayoutFactory.TextLineFmt;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable
    {
        public partial class PosTextDiffMgr
        {
            /// <summary>
            /// Fills d_dict with the reference lines under iRefOffertID and, for every other offer
            /// with differences, a list holding only the differing or synthetic rows. Each
            /// reference variable is resolved in this order: same number in the offer, then an
            /// alternate offer variable, else a "missing" placeholder. Offer variables left
            /// unmatched afterwards are reported as added or as forbidden replacements. Because
            /// d_dict.Add throws on an existing key, d_dict must not yet hold these offer IDs.
            /// </summary>
            private void BuildDiffPosText(Dictionary<int, List<PrintDataElement>> elemDataDict, int iRefOffertID, List<int> skipOffIDList)
            {
                // Always true here; it makes an offer with no variables at all get a single
                // summary row instead of one "missing" row per reference variable.
                bool bNoVarIsAllowed = true;

                d_iRefOffertID = iRefOffertID;
                PrintDataElement theRefElem;
                // theRefElem is the reference offer's first element; the list is null when the
                // reference offer is absent from the dictionary or has no first element.
                var refSubElems = GetSubDataElements(elemDataDict, iRefOffertID,
                    PrintDataSubElement.Role.ePos_TextLine, out theRefElem);
                // Without reference lines nothing is stored, not even an entry for the reference
                // offer.
                if (refSubElems == null)
                {
                    return;
                }
                // Every reference line gets exactly the code eNone, so the reference column
                // renders as unchanged baseline text.
                List<PosTextDiffElement> refDiffElems = new List<PosTextDiffElement>();
                foreach (var elem in refSubElems)
                {
                    PosTextDiffElement refDiffE = new PosTextDiffElement(elem);
                    refDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eNone);
                    refDiffElems.Add(refDiffE);
                }
                d_dict.Add(iRefOffertID, refDiffElems);

                if (elemDataDict != null && elemDataDict.Count != 0 && refDiffElems.Count != 0)
                {
                    // The reference ID is also a key here unless it is skipped. Compared with
                    // itself, every line yields 0 and is dropped, so no second entry is added for
                    // it.
                    foreach (var offID in elemDataDict.Keys)
                    {
                        bool bDoIt = true;
                        if (skipOffIDList != null && skipOffIDList.Contains(offID))
                        {
                            bDoIt = false;
                        }

                        if (bDoIt)
                        {
                            // Regrouped from the same reference list for each offer. Each group
                            // keeps the original line order, which the index-wise comparison below
                            // relies on.
                            var dictRefVar2Diffs = BuildDictVar2Diff(refDiffElems);
                            int iRefCnt = dictRefVar2Diffs.Count;

                            PrintDataElement theOffElem;
                            // When an offer has no element or no first element, it gets no d_dict
                            // entry at all. Otherwise theOffElem is non-null below.
                            var offSubElems = GetSubDataElements(elemDataDict, offID,
                                PrintDataSubElement.Role.ePos_TextLine, out theOffElem);
                            if (offSubElems == null)
                            {
                                continue;
                            }
                            // iOffCnt is the number of distinct variables in the offer; it is 0
                            // only when the offer has no text lines.
                            var dictOffVar2Elems = BuildDictVar2SubE(offSubElems);
                            int iOffCnt = dictOffVar2Elems.Count;
                            // Holds only reference alternate variables whose number is absent in
                            // the offer, each mapped to the offer variable with the same alternate
                            // code.
                            var dictRefVar2altOffVar = BuildDictRefVar2OffAltVar(dictRefVar2Diffs, dictOffVar2Elems);
                            List<PosTextDiffElement> offDiffElems = new List<PosTextDiffElement>();

                            string sRefVar;
                            // sRefVar is declared outside the loop because it is reused later as
                            // the out target of HasOffVarGroupeRefVar.
                            foreach (var kvp in dictRefVar2Diffs)
                            {
                                sRefVar = kvp.Key;
                                var refDiffsVar = kvp.Value;
                                int iRefCnt3 = refDiffsVar.Count;

                                bool isAltOffVar = false;
                                string sAltOffVar = null;
                                List<PrintDataSubElement> offSubElemsVar = null;
                                if (dictOffVar2Elems.ContainsKey(sRefVar))
                                {
                                    offSubElemsVar = dictOffVar2Elems[sRefVar];
                                }
                                else if (dictRefVar2altOffVar.ContainsKey(sRefVar))
                                {
                                    sAltOffVar = dictRefVar2altOffVar[sRefVar];
                                    offSubElemsVar = dictOffVar2Elems[sAltOffVar];
                                    isAltOffVar = true;
                                }

                                // The reference variable has no counterpart. If the offer has no
                                // variables at all, only the first pass adds a row:
                                // ePositionMissing when the offer element's role is eDataMissing,
                                // otherwise eVarAllMissing. Later passes add nothing. Otherwise
                                // one eVarMissing row carrying sRefVar is added, and the
                                // surplus-variable pass can find and remove it by that number.
                                if (offSubElemsVar == null || offSubElemsVar.Count == 0)
                                {
                                    if (bNoVarIsAllowed && iOffCnt == 0)
                                    {
                                        if (offDiffElems.Count == 0)
                                        {
                                            if (theOffElem.ItsRole == PrintDataElement.Role.eDataMissing)
                                            {
                                                PosTextDiffElement diffE = AddOffertDiffElement(offDiffElems,
                                                    PosTextDiffElement.PosTextDiffCode.ePositionMissing,
                                                    "<<<--- Keine Variablen, weil Position fehlt!", "", null, "");
                                            }
                                            else
                                            {
                                                PosTextDiffElement diffE = AddOffertDiffElement(offDiffElems,
                                                    PosTextDiffElement.PosTextDiffCode.eVarAllMissing, //Red
                                                    "<<<--- Alle Variablen fehlen!", "", null, "");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        PosTextDiffElement diffE = AddOffertDiffElement(offDiffElems,
                                            PosTextDiffElement.PosTextDiffCode.eVarMissing, //Red
                                           "<<<--- Variable fehlt!", sRefVar, null, "");
                                    }
                                    continue;
                                }
                                // An allowed alternate replaces the reference variable wholesale.
                                // One summary row is added, then every line of the alternate
                                // variable is copied with both allowed codes and no line-by-line
                                // comparison.
                                if (isAltOffVar)
                                {
                                    string sCode = string.Format("<<<--- {0} ersetzt mit alternativer Variable {1}.", sRefVar, sAltOffVar);
                                    PosTextDiffElement diffE = AddOffertDiffElement(offDiffElems,
                                        PosTextDiffElement.PosTextDiffCode.eVarAltChangedAllowed, //Green
                                        sCode, sRefVar, null, "");
                                    
                                    for (int i = 0; i < offSubElemsVar.Count; i++)
                                    {
                                        var offSubElem = offSubElemsVar[i];
                                        PosTextDiffElement pdiff = new PosTextDiffElement(offSubElem);
                                        pdiff.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eVarAltChangedAllowed);
                                        pdiff.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eTextLineAddedAllowed);
                                        offDiffElems.Add(pdiff);
                                    }
                                    continue;
                                }

                                // Lines are paired by position within the variable: the i-th
                                // reference line against the i-th offer line.
                                int iOffCnt3 = offSubElemsVar.Count;
                                int? iOffMarker = null;
                                for (int i = 0; i < iRefCnt3; i++)
                                {
                                    var refDiffE = refDiffsVar[i];
                                    // iOffMarker keeps the first numeric user marker met among
                                    // this variable's reference lines and holds it for all later
                                    // lines. For markers "", "12", "5" the first line is compared
                                    // with no marker, and the second and third with 12.
                                    if (int.TryParse(refDiffE.d_subE.PosText_SUserPosMarker, out int iTheMarker))
                                    {
                                        if (!iOffMarker.HasValue)
                                        {
                                            iOffMarker = iTheMarker;
                                        }
                                    }
                                    if (i < iOffCnt3)
                                    {
                                        var offSubElem = offSubElemsVar[i];
                                        PosTextDiffElement offDiffE = new PosTextDiffElement(offSubElem);
                                        // Only pairs with a non-zero result are kept. Identical
                                        // lines are not written to the offer's list.
                                        int iRes = ComparePosTextPrintDataLine(refDiffE, offDiffE, iOffMarker);
                                        if (iRes != 0)
                                        {
                                            offDiffElems.Add(offDiffE); 
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the reference variable has more lines than
                                        // the offer variable. Each surplus reference line becomes
                                        // a placeholder row.
                                        if (bNoVarIsAllowed && iOffCnt3 == 0)
                                        {
                                            if (offDiffElems.Count == 0)
                                            {
                                                if (theOffElem.ItsRole == PrintDataElement.Role.eDataMissing)
                                                {
                                                    PosTextDiffElement diffE = AddOffertDiffElement(offDiffElems,
                                                        PosTextDiffElement.PosTextDiffCode.ePositionMissing,
                                                        "<<<--- Kein Text, weil Position fehlt!", "", null, "");
                                                }
                                                else
                                                {
                                                    PosTextDiffElement diffE = AddOffertDiffElement(offDiffElems,
                                                        PosTextDiffElement.PosTextDiffCode.eTextLineAllMissing, //Red
                                                        "<<<--- Alle Zeilen fehlen!", "", null, "");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The placeholder row copies variable number, line
                                            // number and line number text from the reference line,
                                            // so it lines up with the reference when rendered.
                                            PosTextDiffElement diffE = AddOffertDiffElement(offDiffElems,
                                            PosTextDiffElement.PosTextDiffCode.eTextLineMissing, //Red
                                            "<<<--- Zeile fehlt!", refDiffE.d_subE.PosText_SVarNr,
                                            refDiffE.d_subE.PosText_ZNr, refDiffE.d_subE.PosText_SZNr);
                                        }
                                    }
                                }

                                if (iOffCnt3 > iRefCnt3 && iRefCnt3 != 0)
                                {
                                    for (int i = iRefCnt3; i < iOffCnt3; i++)
                                    {
                                        var offSubElem = offSubElemsVar[i];
                                        PosTextDiffElement offDiffE = new PosTextDiffElement(offSubElem);
                                        if (!iOffMarker.HasValue)
                                        {
                                            offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eTextLineAddedForbidden);
                                        }
                                        else
                                        {
                                            offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eTextLineAddedAllowed);
                                        }
                                        offDiffElems.Add(offDiffE);
                                    }
                                }
                            }
                            // Set difference of variable numbers: offer variables with no
                            // reference variable of the same number.
                            var hsetRef = new HashSet<string>();
                            foreach(string sVar in dictRefVar2Diffs.Keys)
                            {
                                hsetRef.Add(sVar);
                            }
                            var hsetOff = new HashSet<string>();
                            foreach (string sVar in dictOffVar2Elems.Keys)
                            {
                                hsetOff.Add(sVar);
                            }
                            string[] surplusOffVars = hsetOff.Except(hsetRef).ToArray();
                            foreach (string sMissVar in surplusOffVars)
                            {
                                // Offer variables already used as an allowed alternate were
                                // reported above and are skipped here.
                                if (!dictRefVar2altOffVar.ContainsValue(sMissVar))
                                {
                                    var offSubElemsVar = dictOffVar2Elems[sMissVar];
                                    PosTextDiffElement.PosTextDiffCode eDC = PosTextDiffElement.PosTextDiffCode.eNone;
                                    // An unmatched offer variable that shares an alternate code
                                    // with some reference variable counts as a forbidden
                                    // replacement of that reference variable; any other unmatched
                                    // variable counts as added.
                                    bool bHasOffVarGr = HasOffVarGroupeRefVar(sMissVar, offSubElemsVar, dictRefVar2Diffs, out sRefVar);
                                    if (bHasOffVarGr)
                                    {
                                        eDC = PosTextDiffElement.PosTextDiffCode.eVarAltChangedForbidden;
                                        //Remove missing refVar ehlement
                                        PosTextDiffElement pDelMissingVarE = null;
                                        foreach (var diffE in offDiffElems)
                                        {
                                            // Only a plain "variable missing" placeholder has
                                            // exactly one code. It is removed because the
                                            // replacement summary row added next describes the
                                            // same reference variable.
                                            if (diffE.PosText_ResultCodeSet.Count == 1 &&
                                                diffE.PosText_ResultCodeSet.Contains(PosTextDiffElement.PosTextDiffCode.eVarMissing) &&
                                                (diffE.d_subE.PosText_SVarNr.CompareTo(sRefVar) == 0))
                                            {
                                                pDelMissingVarE = diffE;
                                                break;
                                            }
                                        }
                                        if (pDelMissingVarE != null)
                                        {
                                            offDiffElems.Remove(pDelMissingVarE);
                                        }
                                        //end of remove
                                        string sCode = string.Format("<<<--- {0} unzulässig ersetzt mit Variable {1}.", sRefVar, sMissVar);
                                        AddOffertDiffElement(offDiffElems, eDC, sCode, sRefVar, null, "");
                                    }
                                    else
                                    {
                                        eDC = PosTextDiffElement.PosTextDiffCode.eVarAdded; //Red
                                    }
                                    // All lines of the unmatched offer variable are appended, each
                                    // with its variable code plus eTextLineAddedForbidden, so they
                                    // render in red.
                                    for (int i = 0; i < offSubElemsVar.Count; i++)
                                    {
                                        var offSubElem = offSubElemsVar[i];
                                        PosTextDiffElement offDiffE = new PosTextDiffElement(offSubElem);
                                        offDiffE.PosText_ResultCodeSet.Add(eDC);
                                        offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eTextLineAddedForbidden);
                                        offDiffElems.Add(offDiffE);
                                    }
                                }
                            }
                            // An offer without differences gets no d_dict entry, so a missing key
                            // means either no differences, a skipped offer or an absent offer.
                            if (offDiffElems != null && offDiffElems.Count != 0)
                            {
                                d_dict.Add(offID, offDiffElems);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Uses only the first line's alternate code as the code of the whole offer variable.
            /// An empty or null code yields false. Otherwise it returns true and the number of the
            /// first reference variable, in dictionary order, whose first line has an equal code.
            /// </summary>
            public bool HasOffVarGroupeRefVar(string sOffVar, List<PrintDataSubElement> pOffElemsVar,
                Dictionary<string, List<PosTextDiffElement>>  dictRefVar2Diffs, out string sRefVarNr)
            {
                bool res = false;
                sRefVarNr = null;
                PrintDataSubElement displayerByVar = pOffElemsVar.FirstOrDefault();
                if (displayerByVar != null)
                {
                    string sPosCat1 = displayerByVar.PosText_SAlternateCode;
                    if (!String.IsNullOrEmpty(sPosCat1))
                    {
                        foreach (List<PosTextDiffElement> pRefElemsVar in dictRefVar2Diffs.Values)
                        {
                            PosTextDiffElement pRefElemDiffVar = pRefElemsVar.FirstOrDefault();
                            if (pRefElemDiffVar != null && 
                                sPosCat1.CompareTo(pRefElemDiffVar.d_subE.PosText_SAlternateCode) == 0)
                            {
                                res = true;
                                sRefVarNr = pRefElemDiffVar.d_subE.PosText_SVarNr;
                                break;
                            }
                        }
                    }
                }
                return res;
            }

            /// <summary>
            /// Builds a synthetic text line that comes from no offer. SData holds the message shown
            /// in the text column, and the line number is set only when iZNr has a value. The
            /// element is both appended to diffList and returned.
            /// </summary>
            private PosTextDiffElement AddOffertDiffElement(List<PosTextDiffElement> diffList, PosTextDiffElement.PosTextDiffCode eCode,
                 string sDataCode, string sVarNr, int? iZNr, string sZNr)
            {
                PrintDataSubElement oE = new PrintDataSubElement();
                oE.ItsRole = PrintDataSubElement.Role.ePos_TextLine;
                oE.PosText_SVarNr = sVarNr;
                if (iZNr.HasValue)
                {
                    oE.PosText_ZNr = iZNr.Value;
                }
                oE.PosText_SZNr = sZNr;
                oE.SData = sDataCode;
                PosTextDiffElement diffE = new PosTextDiffElement(oE);
                diffE.PosText_ResultCodeSet.Add(eCode);
                diffList.Add(diffE);

                return diffE;
            }

            /// <summary>
            /// Groups diff elements by variable number, keeping input order inside each group. For
            /// variables A, B, A the result is A → first and third element, B → second element.
            /// </summary>
            private Dictionary<string, List<PosTextDiffElement>> BuildDictVar2Diff(List<PosTextDiffElement> allDiffs)
            {
                Dictionary<string, List<PosTextDiffElement>> dictVar2Diffs
                    = new Dictionary<string, List<PosTextDiffElement>>();
                HashSet<string> hsetVar = new HashSet<string>();
                foreach (var diffElem in allDiffs)
                {
                    hsetVar.Add(diffElem.d_subE.PosText_SVarNr);
                }
                foreach (var sKey in hsetVar)
                {
                    var subElems = allDiffs.FindAll(p => p.d_subE.PosText_SVarNr == sKey);
                    if (!dictVar2Diffs.ContainsKey(sKey))
                    {
                        dictVar2Diffs.Add(sKey, subElems);
                    }
                }
                return dictVar2Diffs;
            }

            /// <summary>
            /// Same grouping as BuildDictVar2Diff, but over raw sub-elements.
            /// </summary>
            private Dictionary<string, List<PrintDataSubElement>> BuildDictVar2SubE(List<PrintDataSubElement> allElems)
            {
                Dictionary<string, List<PrintDataSubElement>> dictVar2Elem
                    = new Dictionary<string, List<PrintDataSubElement>>();
                HashSet<string> hsetVar = new HashSet<string>();
                foreach (var elem in allElems)
                {
                    hsetVar.Add(elem.PosText_SVarNr);
                }
                foreach (var sKey in hsetVar)
                {
                    var subElems = allElems.FindAll(p => p.PosText_SVarNr == sKey);
                    if (!dictVar2Elem.ContainsKey(sKey))
                    {
                        dictVar2Elem.Add(sKey, subElems);
                    }
                }
                return dictVar2Elem;
            }

            /// <summary>
            /// Only reference variables flagged PosText_IsAlternateVar can get an entry. A
            /// reference variable present in the offer under its own number gets none, so an exact
            /// number match wins over an alternate. The offer variable picked is the first in
            /// dictionary order whose first line has the same alternate code.
            /// </summary>
            private Dictionary<string, string> BuildDictRefVar2OffAltVar(Dictionary<string, List<PosTextDiffElement>>
                dictRefVar2Diffs, Dictionary<string, List<PrintDataSubElement>> dictOffVar2Elems)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                if (dictRefVar2Diffs != null && dictRefVar2Diffs.Count != 0)
                {
                    if (dictRefVar2Diffs != null)
                    {
                        foreach (List<PosTextDiffElement> refDiffs in dictRefVar2Diffs.Values)
                        {
                            PosTextDiffElement refElem = refDiffs.FirstOrDefault();
                            if (refElem != null)
                            {
                                PrintDataSubElement refSubE = refElem.d_subE;
                                if (refSubE.PosText_IsAlternateVar)
                                {
                                    string sRefVar = refSubE.PosText_SVarNr;
                                    string sRefAltCode = refSubE.PosText_SAlternateCode;
                                    if (dictOffVar2Elems.ContainsKey(sRefVar))
                                    {
                                        var offSubElems = dictOffVar2Elems[sRefVar];
                                    }
                                    else
                                    {
                                        string sOffVarFound = null;
                                        foreach (var kvp in dictOffVar2Elems)
                                        {
                                            var offSubElems = kvp.Value;
                                            PrintDataSubElement offSubElem = offSubElems.FirstOrDefault();
                                            if (offSubElem != null && sRefAltCode.CompareTo(offSubElem.PosText_SAlternateCode) == 0)
                                            {
                                                sOffVarFound = offSubElem.PosText_SVarNr;
                                                break;
                                            }
                                        }
                                        if (sOffVarFound != null && !dict.ContainsKey(sRefVar))
                                        {
                                            dict.Add(sRefVar, sOffVarFound);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                return dict;
            }

            /// <summary>
            /// Returns the first non-zero comparison among variable number, line number text, user
            /// marker and text, in that order. It returns 0 only when all four match. Along the way
            /// it adds codes to offDiffE for differing line number, marker and text. A differing
            /// variable number adds no code of its own.
            /// </summary>
            private int ComparePosTextPrintDataLine(PosTextDiffElement refDiffE, PosTextDiffElement offDiffE, int? iUserMark)
            {
                int iRes = 0;
                if (refDiffE != null && offDiffE != null)
                {
                    PrintDataSubElement e1 = refDiffE.d_subE;
                    PrintDataSubElement e2 = offDiffE.d_subE;
                    if (e1 != null && e2 != null)
                    {
                        if (e1.ItsRole == PrintDataSubElement.Role.ePos_TextLine
                            && e2.ItsRole == PrintDataSubElement.Role.ePos_TextLine)
                        {
                            // string.Compare here is culture-sensitive and only its sign is used
                            // by callers.
                            int irv = string.Compare(e1.PosText_SVarNr, e2.PosText_SVarNr);
                            int irz = string.Compare(e1.PosText_SZNr, e2.PosText_SZNr);
                            int iru = string.Compare(e1.PosText_SUserPosMarker, e2.PosText_SUserPosMarker);
                            int ird = 0;
                            // With d_ignoreTrailingSpaces set, "abc  " and "abc" count as equal
                            // text. Only spaces are trimmed, not tabs.
                            if (d_ignoreTrailingSpaces)
                            {
                                string sRef1 = e1.SData.TrimEnd(' ');
                                ird = string.Compare(sRef1, e2.SData.TrimEnd(' '));
                            }
                            else
                            {
                                ird = string.Compare(e1.SData, e2.SData);
                            }

                            if (irz != 0)
                            {
                                offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eZNr);
                            }
                            if (iru != 0)
                            {
                                offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eUserMarker);
                            }

                            // A text difference is forbidden when the reference line has no
                            // marker. With a marker, the first differing position decides: for
                            // iUserMark 12, a first difference at index 15 is allowed and one at
                            // index 3 is forbidden. The position is taken from the untrimmed
                            // texts.
                            if (ird != 0)
                            {
                                if (String.IsNullOrEmpty(e1.PosText_SUserPosMarker))
                                {
                                    offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eTextDiffForbidden);
                                }
                                else if (iUserMark.HasValue)
                                {
                                    int pos = FindPosOfFirstDiff(e1.SData, e2.SData);
                                    if (pos < iUserMark)
                                    {
                                        offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eTextDiffForbidden);
                                    }
                                    else
                                    {
                                        offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eTextDiffAllowed);
                                    }
                                }
                            }
                            if (irv != 0)
                            {
                                iRes = irv;
                            } else if (irz != 0)
                            {
                                iRes = irz;
                            }
                            else if (iru != 0)
                            {
                                iRes = iru;
                            }
                            else
                            {
                                iRes = ird;
                                // A line equal in all four fields is reset to exactly eNone, so
                                // earlier codes cannot remain on an unchanged line.
                                if (iRes == 0)
                                {
                                    offDiffE.PosText_ResultCodeSet.Clear();
                                    offDiffE.PosText_ResultCodeSet.Add(PosTextDiffElement.PosTextDiffCode.eNone);
                                }
                            }
                        }
                    }
                }
                return iRes;
            }

            /// <summary>
            /// Returns the index of the first differing character, or the shorter length when one
            /// string is a prefix of the other; it never returns -1. "ABCD" against "ABXD" gives 2,
            /// "AB" against "ABC" gives 2, and identical strings give their length.
            /// </summary>
            private static int FindPosOfFirstDiff(string sRef, string sToCheck)
            {
                int iPos = -1;
                string sLong = sRef.Length >= sToCheck.Length ? sRef : sToCheck;
                string sShort = sRef.Length < sToCheck.Length ? sRef : sToCheck;
                for (int i = 0; i < sShort.Length; i++)
                {
                    if (sShort[i] != sLong[i])
                    {
                        iPos = i; break;
                    }
                }
                if (iPos == -1)
                {
                    iPos = sShort.Length;
                }
                return iPos;
            }

            /// <summary>
            /// Looks only at the first element of the offer's list. theElem is that element or
            /// null, and the list is null whenever theElem is null.
            /// </summary>
            private List<PrintDataSubElement> GetSubDataElements(Dictionary<int, List<PrintDataElement>> elemDataDict,
                int iOffID, PrintDataSubElement.Role theRole, out PrintDataElement theElem)
            {
                List<PrintDataSubElement> list = null;
                theElem = null;
                if (elemDataDict != null && elemDataDict.ContainsKey(iOffID))
                {
                    var elemList = elemDataDict[iOffID];
                    theElem = elemList.FirstOrDefault();
                    if (theElem != null)
                    {
                        list = theElem.GetPosTextSubElems();
                    }
                }
                return list;
            }
        
            /// <summary>
            /// Turns a diff list into print entries. In text-only mode it writes one entry per
            /// line. Otherwise it writes five tab-prefixed entries per line: result text, variable
            /// number, line number text, user marker and text. Only elements with role
            /// ePos_TextLine are rendered.
            /// </summary>
            private List<TextLineFmt> FormatPosText(List<PosTextDiffElement> posDiffElemList, bool textOnly)
            {
                List<TextLineFmt> fmtList = new List<TextLineFmt>();

                if (posDiffElemList != null)
                {
                    string sLastVar = "";
                    foreach (var diffElem in posDiffElemList)
                    {
                        PrintDataSubElement subE = diffElem.d_subE;
                        if (diffElem.d_subE.ItsRole == PrintDataSubElement.Role.ePos_TextLine)
                        {
                            if (textOnly)
                            {
                                string sTextToAdd = "";
                                sTextToAdd = diffElem.d_subE.SData;
                                TextLineFmt fmt = new TextLineFmt(sTextToAdd, false, true);
                                fmtList.Add(fmt);
                                // A line equal to the underline marker text is not printed itself
                                // but removed again. It underlines the preceding entry, except
                                // when the marker is the first entry, which then stays as text.
                                if (String.Compare(sTextToAdd, PosPrintBlock.d_crbUnderline30Text) == 0)
                                {
                                    if (fmtList.Count > 1)
                                    {
                                        fmtList.Remove(fmtList.Last());
                                        // The preceding entry is left plain when the list is
                                        // exactly one longer than the remaining entries. For three
                                        // elements whose third is the marker, two entries remain,
                                        // 3 equals 2 + 1, and nothing is underlined.
                                        if (posDiffElemList.Count != fmtList.Count + 1)
                                        {
                                            fmtList.Last().SetUnderLine = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string sResult = diffElem.PosTextResultToString();
                                string sShowVar = "";
                                // The variable number is printed only on the first row of each run
                                // of equal numbers; following rows get a blank so the column shows
                                // groups.
                                if (String.Compare(sLastVar, subE.PosText_SVarNr) != 0)
                                {
                                    sShowVar = subE.PosText_SVarNr;
                                }
                                else
                                {
                                    sShowVar = " ";
                                }
                                string sShowZNr = subE.PosText_SZNr;
                                string sUserMark = "";
                                if (!String.IsNullOrEmpty(subE.PosText_SUserPosMarker))
                                {
                                    sUserMark = string.Format("*{0}", diffElem.d_subE.PosText_SUserPosMarker);
                                }
                                string sText = diffElem.d_subE.SData;
                                bool bUnderline = false;
                                Color color = Color.Empty;
                                // No codes or only eNone leaves the color empty. Exactly one
                                // allowed code, text change or added line, gives dark green. Any
                                // set with eVarAltChangedAllowed, such as the copied alternate
                                // lines carrying two codes, is also dark green. Everything else is
                                // red with the result entry underlined.
                                if (diffElem.PosText_ResultCodeSet.Count != 0)
                                {
                                    if (diffElem.PosText_ResultCodeSet.Count != 1
                                        || !diffElem.PosText_ResultCodeSet.Contains(PosTextDiffElement.PosTextDiffCode.eNone))
                                    {
                                        bool bChangeIsAllowed = (diffElem.PosText_ResultCodeSet.Count == 1)
                                            && (diffElem.PosText_ResultCodeSet.Contains(PosTextDiffElement.PosTextDiffCode.eTextDiffAllowed)
                                            || diffElem.PosText_ResultCodeSet.Contains(PosTextDiffElement.PosTextDiffCode.eTextLineAddedAllowed));
                                        bool bRefVarChangedToAlt = (!bChangeIsAllowed)
                                                        && diffElem.PosText_ResultCodeSet.Contains(PosTextDiffElement.PosTextDiffCode.eVarAltChangedAllowed);
                                        if (bChangeIsAllowed)
                                        {
                                            color = Color.DarkGreen;
                                        }
                                        else if (bRefVarChangedToAlt)
                                        {
                                            color = Color.DarkGreen;
                                        }
                                        else
                                        {
                                            color = Color.Red;
                                            bUnderline = true;
                                        }
                                    }
                                }
                                string resultText = string.Format("\t{0}", sResult);
                                // The underline flag applies only to the result entry; the text
                                // entry gets the same color but no underline.
                                TextLineFmt fmtResult = new TextLineFmt(resultText, bUnderline, color, false);
                                fmtList.Add(fmtResult);
                                string sVarNr = string.Format("\t{0}", sShowVar);
                                TextLineFmt fmtVarNr = new TextLineFmt(sVarNr, false, false);
                                fmtList.Add(fmtVarNr);
                                string sZNr = string.Format("\t{0}", sShowZNr);
                                TextLineFmt fmtZNr = new TextLineFmt(sZNr, false, false);
                                fmtList.Add(fmtZNr);
                                string sMarker = string.Format("\t{0}", sUserMark);
                                TextLineFmt fmtMark = new TextLineFmt(sMarker, false, false);
                                fmtList.Add(fmtMark);
                                string sPosText = string.Format("\t{0}", sText);
                                TextLineFmt fmtPosText = new TextLineFmt(sPosText, false, color, true);
                                fmtList.Add(fmtPosText);
                                sLastVar = diffElem.d_subE.PosText_SVarNr;
                            }
                        }
                    }
                    // Only the block's final entry has d_addNewLine cleared; all others keep their
                    // own setting.
                    if (fmtList.Count != 0)
                    {
                        fmtList.Last().d_addNewLine = false;
                    }
                }
                return fmtList;
            }

        }

        public partial class PosTextDiffElement
        {

            /// <summary>
            /// Either a real line from the reference or an offer, or a synthetic message row built
            /// by AddOffertDiffElement.
            /// </summary>
            public PrintDataSubElement d_subE;
            /// <summary>
            /// An empty set means no code was assigned; a set holding only eNone means unchanged.
            /// Being a set, repeated adds of one code collapse into one entry, which the count
            /// checks in FormatPosText rely on.
            /// </summary>
            public HashSet<PosTextDiffCode> PosText_ResultCodeSet = new HashSet<PosTextDiffCode>();


            public PosTextDiffElement(PrintDataSubElement subE)
            {
                d_subE = subE;
            }
        }

    }
}
