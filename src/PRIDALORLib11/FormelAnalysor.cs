/*
 * Splits a formula string into typed elements by scanning its characters left to right; each
 * element records its start index and its exact characters. AnalyseIt calls FindNextElement until
 * it returns null and requires the scan to have reached the end, bracketing the list with start
 * and end markers. FormelAnalysis then supports lookups of the element around a text position and
 * a rebuild of the text for comparison with the input. It can also test for a lone number and
 * build a category list where repeated digit or space elements collapse, which IsSameCategory uses
 * to compare two formulas' shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PRIDALORLib11
{
  public class FormelAnalysor
  {
    #region zu analysierende Zeichen
    /// <summary>
    /// Element kinds are decided by whether a single character occurs in one of these strings. Name
    /// characters are compared after upper-casing, so lower-case letters match too.
    /// </summary>
    private string SOperators = "+-*/";
    private string SParensOpen = "([";
    private string SParensClose = ")]";
    private string SConstMark = "=";
    private string SSigns = "-+";
    private string SDigits = "0123456789";
    private string SDecSign = ".";
    private string SNamePart = "ABCDEFGHIJKLMNOPQRSTUVWÄÖÜ";
    private string SSpace = " ";
    #endregion

    public FormelAnalysor() {}
    /// <summary>
    /// Only operators, parentheses, the constant marker and signs are replaced; digits, decimal
    /// sign, name characters and space keep their defaults.
    /// </summary>
    public FormelAnalysor(string sOps, string sParensOpen, string sParensClose, string sConstMarker, string sSigns) {
      SOperators = sOps;
      SParensOpen = sParensOpen;
      SParensClose = sParensClose;
      SConstMark = sConstMarker;
      SSigns = sSigns;
    }

    /// <summary>
    /// Null or empty input returns null. For "12+a" the result is Start(0), Number "12"(0),
    /// Operator "+"(2), Name "a"(3), End(4).
    /// </summary>
    public FormelAnalysis AnalyseIt(string sT) {
      FormelAnalysis res = null;
      if (!string.IsNullOrEmpty(sT))
      {
        try {
          res = new FormelAnalysis();
          res.d_sTInput = sT;
          char[] sArr = sT.ToCharArray();
          int icFirst = 0;
          int icLast = sArr.Length - 1;
          // Equals the input length, so the End element sits one past the last character.
          int icEndMark = icLast + 1;
          int icCurrent = icFirst;
          FormelElement eStart = new FormelElement(FormelElement.eKind.eStart, icCurrent);
          res.d_outElems.Add(eStart);
          // Loop
          bool isFinished = false;
          while (!isFinished)
          {
            // The last element found so far is passed in because FindNextElement uses its kind to
            // tell a sign from an operator.
            FormelElement fe = FindNextElement(res.Last(), sArr, ref icCurrent);
            if (fe != null) { res.d_outElems.Add(fe); }
            else
            {
              isFinished = true;
              // A null element means no characters remain; this check confirms the whole input was
              // consumed before the End marker is added.
              if (icCurrent >= icEndMark)
              {
                res.d_outElems.Add(new FormelElement(FormelElement.eKind.eEnd, icEndMark));
              }
              else
              {
                string sErrMsg = string.Format("Vorzeitiger Abbruch des Formelanalysators (icLast = {0}, icCurrent = {1}", icLast, icCurrent);
                throw new Exception(sErrMsg);
              }
            }
          }
          // Outputs überprüfen
          string sCheckOut;
          bool isOutputOK = res.CheckInputVSOutput(out sCheckOut);
          // Kategorieelemente abtrennen;
          res.ConvertToCategory();
        } catch (Exception the_ex) {
          // After an exception the analysis is still returned with the elements collected so far,
          // which may lack the End marker and category list.
          MessageBox.Show(the_ex.Message, "FEHLER bei Analyse des Formeltextes", MessageBoxButton.OK);
        }
      }
      return res;
    }

    #region Element Analysis
    /// <summary>
    /// Tests run in a fixed priority order: control character, digit/number, space, open, close,
    /// sign, operator, name, then not-analysed. Each test is skipped once res is set, so the first
    /// match wins. Every non-null result advances icCurrent by at least one. Null comes back when
    /// prevElem is null or the index is past the end.
    /// </summary>
    private FormelElement FindNextElement(FormelElement prevElem, char[] sArr, ref int icCurrent) {
      FormelElement res = null;
      if (prevElem != null)
      {
        if (icCurrent < sArr.Length)
        {
          if (sArr.Length >= 1)
          {
            int icLast = sArr.Length-1;
            char cCur = sArr[icCurrent];
            string sCur = new string(cCur, 1);
            string sNextChr = "";
            if (icCurrent < icLast)
            {
              char cNext = sArr[icCurrent + 1];
              sNextChr = new string(cNext, 1);
            }
            // Control Char.
            if (res == null && char.IsControl(cCur))
            {
              // CR, LF and CR LF each become one line-break element, with CR LF consuming two
              // characters. Any other control character, such as a tab, throws and aborts the
              // analysis.
              if (cCur.CompareTo('\r') == 0 || cCur.CompareTo('\n') == 0)
              {
                res = new FormelElement(FormelElement.eKind.eLineBreak, icCurrent);
                res.d_sElemStr = sCur;
                icCurrent += 1;
                // Check if CR LF
                if (cCur.CompareTo('\r') == 0 && sNextChr == "\n")
                {
                  res.d_sElemStr += sNextChr;
                  icCurrent += 1;
                }
              }
              else
              {
                string errMsg = string.Format("Unbekannter Control Character ({0})!", sCur);
                throw new Exception(errMsg);
              }
            }
            // Ziffer intern
            if (res == null && IsDigitOrNumberPart(sCur))
            {
              // Nach Ziffer dürfen keine Kommazahlanteile mehr folgen, sonst sind 2 Ziffern.
              bool isNumberPartToFollow = IsDigitOrNumberPart(sNextChr);
              // A digit or decimal sign not followed by another one becomes a single eDigit, so
              // "7" is eDigit. Otherwise an eNumber takes this character, the next one and all
              // further digit or decimal characters, so "7.5" becomes Number "7.5".
              if (!isNumberPartToFollow)
              {
                res = new FormelElement(FormelElement.eKind.eDigit, icCurrent);
                res.d_sElemStr = sCur;
                icCurrent += 1;
              }
              else
              {
                // Highlight als Zahl
                res = new FormelElement(FormelElement.eKind.eNumber, icCurrent);
                res.d_sElemStr += sCur;
                icCurrent += 1;
                // Mit dem 2. Char gleich am Beginn einsteigen
                res.d_sElemStr += sNextChr;
                icCurrent += 1;
                // Jetzt das letzte aufsammeln
                this.CompleteElement(res, sArr, icLast, ref icCurrent, IsDigitOrNumberPart);
              }
            }
            // Space
            if (res == null && IsSpace(sCur))
            {
              res = new FormelElement(FormelElement.eKind.eSpace, icCurrent);
              res.d_sElemStr += sCur;
              icCurrent += 1;
            }
            // KlammerAuf
            if (res == null && IsParenOpen(sCur))
            {
              res = new FormelElement(FormelElement.eKind.eParenOpen, icCurrent);
              res.d_sElemStr += sCur;
              icCurrent += 1;
            }
            // KlammerZu
            if (res == null && IsParenClose(sCur))
            {
              res = new FormelElement(FormelElement.eKind.eParenClose, icCurrent);
              res.d_sElemStr += sCur;
              icCurrent += 1;
            }
            // Vorzeichen, wenn danach Zahl
            if (res == null)
            {
              // The check looks only at the immediately preceding element, so in "2-3" the minus
              // follows a digit and becomes an operator. In "2 -3" it follows a space and becomes
              // a sign.
              if (IsSign(sCur)
                 && prevElem.d_eKind != FormelElement.eKind.eDigit
                 && prevElem.d_eKind != FormelElement.eKind.eNumber
                 && prevElem.d_eKind != FormelElement.eKind.eName
                 && prevElem.d_eKind != FormelElement.eKind.eParenClose)
              {
                // A sign character not followed by a digit or decimal sign falls through to the
                // operator test; with the defaults, "+" and "-" are in both sets.
                if (IsDigitOrNumberPart(sNextChr)) // beachte Trennzeichen "."
                {
                  res = new FormelElement(FormelElement.eKind.eSign, icCurrent);
                  res.d_sElemStr += sCur;
                  icCurrent += 1;
                }
              }
            }
            // Operator
            if (res == null && IsOperator(sCur))
            {
              res = new FormelElement(FormelElement.eKind.eOperator, icCurrent);
              res.d_sElemStr += sCur;
              icCurrent += 1;
            }
            // Namesteil
            if (res == null && IsNamePart(sCur))
            {
              res = new FormelElement(FormelElement.eKind.eName, icCurrent);
              res.d_sElemStr += sCur;
              icCurrent += 1;
              // A single name character followed by a non-name character stays a one-character
              // name; otherwise CompleteElement gathers the rest.
              if (IsNamePart(sNextChr))
              {
                // Mit dem 2. Char gleich am Beginn einsteigen
                res.d_sElemStr += sNextChr;
                icCurrent += 1;
                // Jetzt das letzte aufsammeln
                this.CompleteElement(res, sArr, icLast, ref icCurrent, IsNamePart);
              }
            }
            // Nicht erkannt
            if (res == null)
            {
              res = new FormelElement(FormelElement.eKind.eNotAnalysed, icCurrent);
              res.d_sElemStr += sCur;
              icCurrent += 1;
            }
          }
        }
      }
      return res;
    }
    /// <summary>
    /// Appends consecutive characters from icCurrent while checkDlg accepts them, advancing
    /// icCurrent with each. It stops at the first rejected character or the end of the array,
    /// leaving icCurrent on the first unconsumed index.
    /// </summary>
    private void CompleteElement(FormelElement fe, char[] sArr, int icLast, ref int icCurrent, CheckCharMethode checkDlg) {
      int ic = icCurrent;
      bool isFinished = false;
      while (ic <= icLast && !isFinished)
      {
        char cCur = sArr[ic];
        string sCur = new string(cCur, 1);
        if (checkDlg(sCur))
        {
          fe.d_sElemStr += sCur;
          icCurrent += 1;
        }
        else
        {
          isFinished = true;
        }
        ic++;
      }
    }
    /// <summary>
    /// Empty input returns false, which makes the lookahead at the last character (where the
    /// next-character string is empty) report no continuation.
    /// </summary>
    private bool IsDigitOrNumberPart(string sChr) {
      bool res = false;
      if (!string.IsNullOrEmpty(sChr))
      {
        res = SDigits.Contains(sChr) || SDecSign.Contains(sChr);
      }
      return res;
    }
    private bool IsSpace(string sChr) {
      bool res = false;
      if(!string.IsNullOrEmpty(sChr))
      {
        res = SSpace == sChr;
      }
      return res;
    }
    private bool IsParenOpen(string sChr) {
      bool res = false;
      if(!string.IsNullOrEmpty(sChr))
      {
        res = SParensOpen.Contains(sChr);
      }
      return res;
    }
    private bool IsParenClose(string sChr) {
      bool res = false;
      if(!string.IsNullOrEmpty(sChr))
      {
        res = SParensClose.Contains(sChr);
      }
      return res;
    }
    private bool IsSign(string sChr) {
      bool res = false;
      if (!string.IsNullOrEmpty(sChr)) {
        res = SSigns.Contains(sChr);
      }
      return res;
    }
    private bool IsOperator(string sChr) {
      bool res = false;
      if(!string.IsNullOrEmpty(sChr))
      {
        res = SOperators.Contains(sChr);
      }
      return res;
    }
    private bool IsNamePart(string sChr) {
      bool res = false;
      if(!string.IsNullOrEmpty(sChr))
      {
        res = SNamePart.Contains(sChr.ToUpper());
      }
      return res;
    }
    #endregion
    #region Inneres
    /// <summary>
    /// Lets CompleteElement share one gathering loop for numbers and names.
    /// </summary>
    public delegate bool CheckCharMethode(string sChr);
    #endregion
    #region Innere Klassen
    public class FormelAnalysis
    {
      #region Felder
      /// <summary>
      /// d_outElems keeps elements in text order between the start and end markers;
      /// d_outCategoryElems is filled only by ConvertToCategory.
      /// </summary>
      public string d_sTInput = "";
      /// <summary>
      /// Liste der im Text gefundenen Elemente
      /// </summary>
      public List<FormelElement> d_outElems;
      public List<FormelElement> d_outCategoryElems;
      #endregion
      public FormelAnalysis() {
        d_outElems = new List<FormelElement>();
        d_outCategoryElems = new List<FormelElement>();
      }
      /// <summary>
      /// Enumerable.Last throws on an empty list; AnalyseIt adds the Start element before its first
      /// call.
      /// </summary>
      public FormelElement Last() {
        return d_outElems.Last<FormelElement>();
      }
      public FormelElement GetElementOverOrNext(FormelElement.eKind elemKind, int iSeekStart, out int iStart, out int iLen) {
        List<FormelElement.eKind> ics = new List<FormelElement.eKind>();
        ics.Add(elemKind);
        return this.GetElementOverOrNext(ics, iSeekStart, out iStart, out iLen);
      }
      /// <summary>
      /// Walks backwards from the newest element and returns the first wanted kind that ends at or
      /// before iSeekStart, or starts one before it. For Start, Number "12"(0), Operator "+"(2),
      /// Name "a"(3), End(4), seeking eNumber at 3 skips End, Name and Operator and returns start
      /// 0, length 2. Both outs are -1 when nothing matches.
      /// </summary>
      public FormelElement GetElementOverOrPrev(List<FormelElement.eKind> elemKinds, int iSeekStart, out int iStart, out int iLen) {
        FormelElement res = null;
        iStart = -1;
        iLen = -1;
        if (d_outElems.Count >= 1)
        {
          // Ab dem letztentdeckten Element in der Liste Elemente nach vorn suchern, die die Bedingung erfüllen
          for (int i = d_outElems.Count - 1; i > -1; i--)
          {
            FormelElement curElem = d_outElems[i];
            // Mit dieser Bedingung für ein aktuallles Element kommen auch die nach an die Kette, die ihren vorhandenen Start "umfassen"
            if ((curElem.d_iOrigStartIdx + 1 == iSeekStart)
               || (curElem.d_iOrigStartIdx + curElem.d_sElemStr.Length) <= iSeekStart)
            {
              if (elemKinds.Contains(curElem.d_eKind))
              {
                res = curElem;
                iStart = curElem.d_iOrigStartIdx;
                iLen = curElem.d_sElemStr.Length;
                break;
              }
            }
          }
        }
        return res;
      }
      /// <summary>
      /// Returns the first wanted element that covers iSeekStart or starts after it. For the
      /// elements of "12+a", seeking eName at 2 passes Number (ends at 2) and Operator (wrong
      /// kind), then returns start 3, length 1.
      /// </summary>
      public FormelElement GetElementOverOrNext(List<FormelElement.eKind> elemKinds, int iSeekStart, out int iStart, out int iLen) {
        FormelElement res = null;
        iStart = -1;
        iLen = -1;
        // In der Liste der Elemente nach hinten suchen, die die Bedingung erfüllen
        foreach (FormelElement fe in d_outElems)
        {
          // Mit dieser Bedingung für ein aktuallles Element kommen auch die nach an die Kette, die ihren vorhandenen Start "umfassen"
          if ((fe.d_iOrigStartIdx + fe.d_sElemStr.Length) > iSeekStart
             || fe.d_iOrigStartIdx >= iSeekStart)
          {
            if (elemKinds.Contains(fe.d_eKind))
            {
              res = fe;
              iStart = fe.d_iOrigStartIdx;
              iLen = fe.d_sElemStr.Length;
              break;
            }
          }
        }
        return res;
      }
      public enum eToStringFormat
      {
        asOrigInput = 0,
        asStdOutput = 1
      }
      /// <summary>
      /// Concatenates every element's text except the markers and returns true when the list has
      /// any element. Because each element keeps its exact characters, including spaces and CR LF,
      /// a complete scan reproduces the input.
      /// </summary>
      public bool ElemsToString(eToStringFormat outFmt, bool ignoreLineBreaks, out string sOut) {
        bool res = false;
        sOut = "";
        if (this.d_outElems != null)
        {
          if (d_outElems.Count >= 1)
          {
            foreach (FormelElement fe in d_outElems)
            {
              if (fe.d_eKind != FormelElement.eKind.eStart
                 && fe.d_eKind != FormelElement.eKind.eEnd)
              {
                sOut = sOut + fe.d_sElemStr;
              }
            }
            return true;
          }
        }
        return res;
      }
      /// <summary>
      /// True when no forbidden kind occurs and there is at most one sign, located at index 0. So
      /// "-12" (Start, Sign(0), Number, End) passes, while "2 -3" has its sign at 2 and fails. An
      /// empty list returns false.
      /// </summary>
      public bool IsSingleNumber() {
        if (d_outElems != null)
        {
          if (d_outElems.Count >= 1)
          {
            bool res = true;
            bool hasForbiddenElements = false;
            int iCntSign = 0;
            int iPosSign = -1;
            foreach (FormelElement fe in d_outElems)
            {
              if ((fe.d_eKind == FormelElement.eKind.eNotSet)
                   || (fe.d_eKind == FormelElement.eKind.eLineBreak)
                   || (fe.d_eKind == FormelElement.eKind.eOperator)
                   || (fe.d_eKind == FormelElement.eKind.eParenClose)
                   || (fe.d_eKind == FormelElement.eKind.eParenOpen)
                   || (fe.d_eKind == FormelElement.eKind.eName)
                   || (fe.d_eKind == FormelElement.eKind.eNotAnalysed))
              {
                hasForbiddenElements = true;
                break; // exit for
              }
              else if (fe.d_eKind == FormelElement.eKind.eSign)
              {
                iCntSign += 1;
                iPosSign = fe.d_iOrigStartIdx;
              }
            }
            res = (iCntSign == 0 || (iCntSign == 1 && iPosSign == 0)) && !hasForbiddenElements;
            return res;
          }
        }
        return false;
      }
      /// <summary>
      /// Copies the elements, dropping a digit or space element whose predecessor in the category
      /// list has the same kind. Two spaces in a row therefore leave one space element, while
      /// numbers, names and operators are always kept. The Start marker is copied first, so Last
      /// always has a predecessor to inspect.
      /// </summary>
      public void ConvertToCategory() {
        d_outCategoryElems.Clear();
        foreach (FormelElement fe in d_outElems)
        {
          bool addIt = false;
          if (fe.d_eKind == FormelElement.eKind.eStart || fe.d_eKind == FormelElement.eKind.eEnd)
          {
            // Immer
            addIt = true;
          }
          else
          {
            // Andere prinzipiell
            addIt = true;
            // Im folgenden Abschnitt nachsehen, ob die Anwendung ausgeschlossen ist, z.B.
            // wenn sich die GruppenElemete bilden können durch "…" oder "…"
            if (fe.d_eKind == FormelElement.eKind.eDigit || fe.d_eKind == FormelElement.eKind.eSpace)
            {
              FormelElement fePrev = d_outCategoryElems.Last<FormelElement>();
              if (fePrev.d_eKind == fe.d_eKind)
              {
                addIt = false;
              }
            }
          }
          if (addIt)
          {
            d_outCategoryElems.Add(fe);
          }
        }
      }
      /// <summary>
      /// Both analyses need their category lists built first. Lists must have equal length and
      /// matching kinds at each position; operators and names must also have identical text, while
      /// numbers and signs match by kind alone. So "a+12" and "a+345" match, but "a+12" and "a*12"
      /// do not.
      /// </summary>
      public bool IsSameCategory(FormelAnalysis otherFa) {
        bool res = false;
        List<FormelElement> theirCEs = otherFa.d_outCategoryElems;
        if (d_outCategoryElems.Count == theirCEs.Count)
        {
          int iCount = d_outCategoryElems.Count;
          int iMatchCount = 0;
          for (int i = 0; i < iCount; i++)
          {
            FormelElement myCe = d_outCategoryElems[i];
            FormelElement theirCe = theirCEs[i];
            if (myCe.d_eKind == theirCe.d_eKind)
            {
              bool continueCheck = true;
              if (myCe.d_eKind == FormelElement.eKind.eOperator && myCe.d_sElemStr != theirCe.d_sElemStr)
              {
                continueCheck = false;
              }
              if (myCe.d_eKind == FormelElement.eKind.eName && myCe.d_sElemStr != theirCe.d_sElemStr)
              {
                continueCheck = false;
              }
              if (continueCheck)
              {
                iMatchCount += 1;
              }
            }
          }
          res = (iMatchCount == iCount);
        }
        return res;
      }
      /// <summary>
      /// True only for non-empty input with elements whose rebuilt text equals the input exactly.
      /// </summary>
      public bool CheckInputVSOutput(out string sOut) {
        sOut = "";
        if (!string.IsNullOrEmpty(d_sTInput))
        {
          if (d_outElems.Count >= 1)
          {
            if (ElemsToString(eToStringFormat.asOrigInput, false, out sOut))
            {
              if (d_sTInput == sOut) {
                return true;
              }
            }
          }
        }
        return false;
      }
    }
    public class FormelElement
    {
      #region EINZELNE ELEMENTE
      public eKind d_eKind = eKind.eNotSet;
      /// <summary>
      /// Index of the element's first character in the input; for Start it is 0 and for End it is
      /// the input length, and both markers keep empty text.
      /// </summary>
      public int d_iOrigStartIdx = -1;
      public string d_sElemStr = "";

      public FormelElement(eKind eK, int iIdx) {
        d_eKind = eK;
        d_iOrigStartIdx = iIdx;
      }
      public enum eKind
      {
        eNotSet = 0,
        eStart = 1,
        eSpace = 2,
        /// <summary>
        /// eDigit is a single digit or decimal character; eNumber covers two or more such
        /// characters.
        /// </summary>
        eDigit = 3,
        eNumber = 4,
        eSign = 5,
        eOperator = 6,
        eParenOpen = 7,
        eParenClose = 8,
        eName = 9,
        eLineBreak = 10,
        eNotAnalysed = 11,
        eEnd = 12
      }
      #endregion EINZELNE ELEMENTE
    }
    #endregion Innere Klassen
  }
}
