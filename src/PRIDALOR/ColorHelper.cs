/*
 * Extension helpers for WPF Color values that compare channels, format a color as text, parse such
 * text back, and find the name of a matching Colors property. GetColorDefText writes "A;  R,G,B",
 * and ConvertToColorIf reads that text back through IsTextValidAsColorARGB. GetTooltipColorDefText
 * appends the name found by IsPreDefinedColor, which scans the list GetKnownColors builds by
 * reflection on every call.
 */
namespace PRIDALOR
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  //
  using System.Windows.Media;

    #region ================  public static class D5ColorHelper  
  public static class D5ColorHelper
  {
    #region +++++  public static methodes  +++++

    /// <summary>
    /// Compares the four byte channels one by one and returns true only when all four match.
    /// </summary>
    public static bool AreSameColorValues(this Color col1, Color col2)
    {
      bool ret = false;
      if (col1.A == col2.A && col1.R == col2.R && col1.G == col2.G && col1.B == col2.B )
      {
        ret = true;
      }
      return ret;
    }

    /// <summary>
    /// Example: opaque red gives "255;  255,0,0". IsTextValidAsColorARGB turns the ';' and ',' into
    /// spaces, so this text parses back to the same color.
    /// </summary>
    public static String GetColorDefText(this Color theCol)
    {
      string sA, sR, sG, sB, ret;
      sA = theCol.A.ToString();
      sR = theCol.R.ToString();
      sG = theCol.G.ToString();
      sB = theCol.B.ToString();

      ret = string.Format("{0};  {1},{2},{3}", sA, sR, sG, sB);
      return ret;
    }

    public static String GetTooltipColorDefText(this Color theCol)
    {
      string sA, sR, sG, sB, ret;

      sA = theCol.A.ToString();
      sR = theCol.R.ToString();
      sG = theCol.G.ToString();
      sB = theCol.B.ToString();

      ret = string.Format("Alpha: {0} Rot: {1} Grün: {2}  Blau: {3}", sA, sR, sG, sB);

      string sKnCol = theCol.IsPreDefinedColor();
      if (!string.IsNullOrEmpty(sKnCol)) ret += string.Format(" (={0})", sKnCol);

      return ret;
    }
   
    // try to convert a color text to a .NET Color
    public static Color ConvertToColorIf(this string sT, Color defCol, out bool readOk)
    { 
      // On unreadable text the caller gets defCol back and readOk stays false, so the out bytes
      // are used only after a successful parse.
      Color convertedCol = defCol;
      readOk = false;

      byte bA, bR, bG, bB;
      if (IsTextValidAsColorARGB(sT, out bA, out bR, out bG, out bB))
      {
        convertedCol = Color.FromArgb(bA, bR, bG, bB);
        readOk = true;
      }
      return convertedCol;
    }

    /// <summary>
    /// Returns the name of the first known color equal to checkCol, in the order reflection lists
    /// the Colors properties, or an empty string when none matches.
    /// </summary>
    public static string IsPreDefinedColor(this Color checkCol)
    {
      string ret = "";
      List<KeyValuePair<string, Color>> knownCols = GetKnownColors();
      if (knownCols.Count > 0)
      
        foreach (var knCol in knownCols)
        {
          if(checkCol.Equals(knCol.Value))
          {
            ret = knCol.Key;
            break;
          }
        }
        return ret;
    }
    #endregion

    #region +++++  private static methodes  +++++

    /// <summary>
    /// Accepts three or four numbers separated by ';', ',' or whitespace. Three numbers mean R,G,B
    /// with alpha 255, and four mean A,R,G,B.
    /// </summary>
    private static bool IsTextValidAsColorARGB(string sT, out byte bA, out byte bR, out byte bG, out byte bB)
    {
      bool ret = false;
      string sA = "255";
      bA = byte.Parse(sA);
      bR = byte.Parse(sA);
      bG = byte.Parse(sA);
      bB = byte.Parse(sA);

      // replace ';' and ',' with whitespaces to use split wth whitespaces
      string sT1 = sT.Replace(";", " ");
      string sT2 = sT1.Replace(",", " ");

      // remove white space from start and end
      string sT3 = sT2.Trim();

      // split at sT3 whitespaces but keep
      var linesSplitted = LIB.DartusToolBox02.SplitAtWhiteSpacesAndKeep(sT3);
      var numStrParts = new ArrayList();
      foreach (string sLine in linesSplitted)
      {
        string sL = sLine.Trim();
        if (!string.IsNullOrEmpty(sL))
        {
          // Every non-digit character of a token is dropped, so "R:12" reads as 12. A token with
          // no digits is skipped and does not count as a part.
          char[] charsInLine = sL.ToCharArray();
          string sNumStrII = "";
          for (int i = 0; i < charsInLine.Length; i++)
          {
            char ch = charsInLine[i];
            if (Char.IsDigit(ch))
            {
              string sChStr = new string(ch,1);
              sNumStrII += sChStr;
            }
          }
          if (!string.IsNullOrEmpty(sNumStrII))
          {
            numStrParts.Add(sNumStrII);
          }
        }
      }
      linesSplitted.Clear();

      // Example: "128; 255,0,64" gives parts 128,255,0,64, so alpha is 128 and the indexes stay
      // 1..3. "255,0,64" gives three parts, so the indexes shift to 0..2 and alpha defaults to
      // 255.
      if (numStrParts.Count == 3 ||numStrParts.Count == 4)
      {
        bool bAlphaExist = numStrParts.Count == 3 ? false : true;
        string sDefAlp = "255";

        string sA1 = "";
        int r = 1, g = 2, b = 3;

        if (!bAlphaExist)
        {
          sA1 = sDefAlp;
          r--; g--; b--;
        }
        else
        {
          sA1 = ((string)numStrParts[0]).Trim();
        }
        // Channels are parsed in the order A, R, G, B, and the first value over 255, such as
        // "300", ends the check with false.
        if (byte.TryParse(sA1, out bA))
        {
          var sR = ((string)numStrParts[r]).Trim(); if (byte.TryParse(sR, out bR))
          {
            var sG = ((string)numStrParts[g]).Trim(); if (byte.TryParse(sG, out bG))
            {
              var sB = ((string)numStrParts[b]).Trim(); if (byte.TryParse(sB, out bB))
              {
                ret = true;
              }
            }
          }
        }
      }
      return ret;
    }



    #endregion 

    #region +++++  Tools  +++++

    /// <summary>
    /// Pairs the name of each public static property of Colors with its Color value.
    /// </summary>
    public static List<KeyValuePair<string, Color>> GetKnownColors()
    {
      var ret = new List<KeyValuePair<string, Color>>();
      Type colorType = typeof(System.Windows.Media.Colors);
      System.Reflection.PropertyInfo[] propInfo = colorType.GetProperties(System.Reflection.BindingFlags.Public |
                                   System.Reflection.BindingFlags.Static);
      foreach (var propertyInfo in propInfo)
      {
        ret.Add(new KeyValuePair<string, Color>(propertyInfo.Name, (Color)propertyInfo.GetValue(null, null)));
      }
      return ret;
    }

    #endregion 

  }
  #endregion
}
