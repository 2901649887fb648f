/*
 * Joins multi-line text into one line. A hyphen directly before a '\n' is removed together with
 * that newline, which rejoins a split word, and every other '\n' becomes a space. Null or empty
 * input gives "", and text without '\n' is returned unchanged.
 */
using System;
using System.Collections;

namespace PRIDALOR.CTRLS
{
  public class ToolBox
  {
    public static string ReplaceNLRemoveHyphen( string sChapterText)
    {
      string sRet = "";

      if (!string.IsNullOrEmpty(sChapterText))
      {
        int iIndexOfNewLine = sChapterText.IndexOf('\n');

        if (iIndexOfNewLine >= 0)
        {
          ArrayList liHyphenNewLineIndex = new ArrayList();

          char[] charArray = sChapterText.ToCharArray();
          for (int i = 0; i < charArray.Length; i++)
          {
            char cAct = charArray[i];
            if (i >= 1 && cAct == '\n')
            {
              char cPrev = charArray[i - 1];
              if (cPrev == '-')
                liHyphenNewLineIndex.Add(i - 1);
            }
          }

          for (int i = 0; i < charArray.Length; i++)
          {
            char cAct = charArray[i];
            // Example: for "Kata-\nlog\nneu" the first pass records index 4. At i=4 the i++ plus
            // the loop increment skip both '-' and '\n', giving "Katalog neu". Any '\r' characters
            // are copied as they are.
            if (liHyphenNewLineIndex.Contains(i))  
            {
              i++;
              continue; 
            }
            else if (cAct == '\n')
            {
              sRet += ' ';
            }
            else
            {
              sRet += cAct;
            }
          }
        }
        else
        {
          sRet = sChapterText;
        }
      }

      return sRet;
    } // ReplaceNLRemoveHyphen
  } // class
} // namespace
