/*
 * Validates and converts the short codes used by the Dartus data: version years given with four or
 * two digits, one-letter quantity-type codes, two-digit variable, line and begin-entry numbers,
 * and language codes. Text helpers count the display lines a text box string needs and split text
 * at hard line breaks or after each whitespace character, optionally keeping each piece's
 * character positions. The window helpers center, anchor or clamp a WPF window against a reference
 * window or the screen. All of these are static and share no state. The exceptions are the two
 * year validators, which keep their last result in fields.
 */
using System;
using System.IO;
using System.Collections; // ArrayList
using System.Collections.Generic; // List<T>
using System.Linq;


using System.Windows.Controls;

using System.Windows;
using System.Windows.Media;



using PRIDALOR;


namespace PRIDALOR.LIB
{
  public partial class DartusToolBox02
  {
    // ***********************************************************
    // die beiden Print-Wildcards, die im Editor und beim Ausdruck passend angezeigt werden muessen.
    static public readonly string SPrintingUserMarkerSign = "*";
    static public readonly string SPrintingAlternVarSign = "+";



    // ***********************************************************
    public class VersYear4Validator
    {
      /// <summary>
      /// Each validator instance holds the result of the last assignment to Year4. The string
      /// fields are written only when the input is valid, so IsValidVersYear is the only reliable
      /// sign of whether Year4, Year2 and IntYear4 describe the latest input.
      /// </summary>
      private string d_sJJJJ;  // string version of the given input: 4-digit Year  
      private string d_sJJ;  // string version of the given input: 2-digit Year  
      private int d_intYear4;
      private bool d_isValidVersString;



      // *********************
      public int IntYear4 { get { return d_intYear4; } } // only valid, if IsValidVersYear == true...
      /// <summary>
      /// This is true only if the last value given to Year4 parsed to a year between J4AbsVersMin
      /// and J4AbsVersMax, inclusive.
      /// </summary>
      public bool IsValidVersYear { get { return d_isValidVersString; } }

      // *********************
      public VersYear4Validator() { }
      /// <summary>
      /// The constructor runs the Year4 setter, so the result can be read from IsValidVersYear
      /// right away.
      /// </summary>
      public VersYear4Validator( string sWhat )
      {
        Year4 = sWhat;
      }
      /// <summary>
      /// The int is turned into its decimal text and checked like any string. For example, 2005
      /// becomes "2005", which is valid.
      /// </summary>
      public VersYear4Validator( int iWhat )
      {
        Year4 = iWhat.ToString();
      }

      // *********************
      public string Year4
      { 
        get { return d_sJJJJ; }
        set 
        {
          int iVersJahr;
          // If parsing fails, iVersJahr stays 0, which is below J4AbsVersMin, so text that is not
          // a number falls into the invalid branch. int.TryParse accepts surrounding whitespace
          // and a sign, so " 2005 " is accepted and stored as "2005".
          int.TryParse( value, out iVersJahr );

          // Both bounds are inclusive: 1989 and 2088 are valid, 1988 and 2089 are not.
          if( (iVersJahr >= J4AbsVersMin) && (iVersJahr <= J4AbsVersMax) )
          {
            // Every year in the allowed range already has four digits. The "D4" format therefore
            // only normalizes the text, for example "+2005" becomes "2005".
            d_sJJJJ = iVersJahr.ToString( "D4" );
            d_intYear4 = iVersJahr;
            d_isValidVersString = true;

            // Year2 holds the last two digits, for example 2005 gives "05" and 1999 gives "99".
            d_sJJ = d_sJJJJ.Substring( 2,2 );
          }
          else
          {
            // Only the flag and IntYear4 are reset here. The two strings keep whatever they held
            // before.
            d_isValidVersString = false;
            d_intYear4 = 0;
          }  

        }
      }
      public string Year2 { get { return d_sJJ; } }

      
      // Vorsicht: isValidVersYear muss true sein für Vergleiche!
      public bool IsInRange( VersYear4Validator start, VersYear4Validator end )
      {
        bool bIsInRange = false;

        // All three validators must be valid, otherwise the result is false. The range check is
        // inclusive at both ends: 1995 lies in 1990..1995.
        if( this.IsValidVersYear && start.IsValidVersYear && end.IsValidVersYear )
        {
          bIsInRange = ( (this.IntYear4 >= start.IntYear4) && ( this.IntYear4 <= end.IntYear4 ));
        }

        return bIsInRange;
      }


      // Konstants -----------
      static public readonly int J4AbsVersMin = 1989;
      /// <summary>
      /// These bounds are shared by both validators. VersYear2Validator checks its two-digit input
      /// by building four-digit candidates and testing them against this range.
      /// </summary>
      static public readonly int J4AbsVersMax = 2088;
    } // VersYear4Validator



    // ***********************************************************
    public class VersYear2Validator 
    {
      /// <summary>
      /// This class turns a two-digit year into a four-digit year. The two-digit text is expanded
      /// with the 19 century prefix first, then with 20, and each candidate is checked through
      /// VersYear4Validator.
      /// </summary>
      private string d_sJJ;    // string version of the given input: 2-digit Year  
      private string d_sJJJJ;   // string version of the created output: 4-digit Year  
      private int d_intYear4;
      private bool d_isValidVersString;




      // *********************
      public int IntYear4 { get { return d_intYear4; } } // only valid, if IsValidVersYear == true...
      /// <summary>
      /// This is true only if the last Year2 input had exactly two characters and one of its
      /// expansions fell inside 1989..2088.
      /// </summary>
      public bool IsValidVersYear { get { return d_isValidVersString; } }

      // *********************
      public VersYear2Validator() { }
      public VersYear2Validator( string sWhat )
      {
        // The constructor runs the Year2 setter, so validity is known once construction finishes.
        Year2 = sWhat;
      }
      public VersYear2Validator( int iWhat )
      {
        // Only the ints 10..99 give two characters. The ints 0..9 give one character, for example
        // 5 becomes "5", and so they are always invalid; a leading zero can only be supplied as a
        // string such as "05".
        Year2 = iWhat.ToString();
      }

      // *********************
      public string Year2
      { 
        get { return d_sJJ; }
        set 
        {
          string sCheck = value;
          // Exactly two characters are required. "5" and "2005" are both rejected here before any
          // expansion.
          if( sCheck.Length != 2 )
          {
            d_isValidVersString = false;
            d_intYear4 = 0;
            return;
          }
         
                      
          // 19xx ***
          string s4_19xx = "19" + sCheck;
          // The 19xx candidate is valid only for "89".."99", because 1989 is the lower bound.
          VersYear4Validator v4_19xx = new VersYear4Validator( s4_19xx );
          bool b_1900ok = v4_19xx.IsValidVersYear;


          // 20xx ***
          string s4_20xx = "20" + sCheck;
          // The 20xx candidate is valid for "00".."88", because 2088 is the upper bound.
          VersYear4Validator v4_20xx = new VersYear4Validator( s4_20xx );
          bool b_2000ok = v4_20xx.IsValidVersYear;

          
          // The two windows do not overlap, so each two-digit value maps to exactly one year. For
          // example, "95" gives 1995, "05" gives 2005 because 1905 is rejected, and "88" gives
          // 2088. Two non-digit characters such as "ab" fail both candidates.
          if( b_1900ok )
          {
            d_isValidVersString = true; 
            d_sJJ = v4_19xx.Year2;
            d_sJJJJ = v4_19xx.Year4;
            d_intYear4 = v4_19xx.IntYear4;
          }
          else if( b_2000ok )
          {
            d_isValidVersString = true; 
            d_sJJ = v4_20xx.Year2;
            d_sJJJJ = v4_20xx.Year4;
            d_intYear4 = v4_20xx.IntYear4;
          }
          else
          {
            d_isValidVersString = false; 
            // In this case the strings from an earlier valid input are left as they were.
            d_intYear4 = 0;
          }
          

        }
      }
      public string Year4 { get { return d_sJJJJ; } }
    } // VersYear2Validator



    // ***********************************************************
    public class MengenArtInfo
    {
      /// <summary>
      /// Each Is_* test compares the code with one letter using exact, case-sensitive string
      /// equality. "a" or a null code therefore never matches.
      /// </summary>
      public static bool Is_Std_A_VorausmassPlaner( string sMeART )
      {
        if( sMeART == "A" )  return true;

        return false;
      } // Is_Std_A_VorausmassPlaner

      /// <summary>
      /// For the code "B", the out symbols become "(" and ")". For every other code they are empty
      /// strings.
      /// </summary>
      public static bool Is_Std_B_FestmengePlaner( string sMeART, out string sPreSym, out string sPostSym )
      {
        sPreSym = "";
        sPostSym = "";

        if( sMeART == "B" )
        {
          sPreSym = sBBBSymbolPre;
          sPostSym = sBBBSymbolPost;
          return true;
        }

        return false;
      } // Is_Std_B_FestmengePlaner

      public static bool Is_Std_D_VorausmassAnweisungPlanderEinrechnen( string sMeART )
      {
        if( sMeART == "D" )  return true;

        return false;
      } // Is_Std_D_VorausmassAnweisungPlanderEinrechnen

      /// <summary>
      /// For the code "W", the postfix becomes "PER". Otherwise it is empty.
      /// </summary>
      public static bool Is_Std_W_PerPosition( string sMeART, out string sPostSym )
      {
        sPostSym = "";

        if( sMeART == "W" )
        {
          sPostSym = sWWWSymbollPost;
          return true;
        }

        return false;
      } // Is_Std_W_PerPosition

      public static bool Is_Prim_J_EventualPosVorausmassPlanerEinrechnen( string sMeART )
      {
        if( sMeART == "J" )  return true;

        return false;
      } // Is_Prim_J_EventualPosVorausmassPlanerEinrechnen

      public static bool Is_Prim_K_PrimaerPosFestmengePlanerEinrechnen( string sMeART )
      {
        if( sMeART == "K" )  return true;

        return false;
      } // Is_Prim_K_PrimaerPosFestmengePlanerEinrechnen

      public static bool Is_Prim_M_PrimaerPosAnweisungVorausmassPlanerEinrechnen( string sMeART )
      {
        if( sMeART == "M" )  return true;

        return false;
      } // Is_Prim_M_PrimaerPosAnweisungVorausmassPlanerEinrechnen

      public static bool Is_Evtl_Q_EventualPosVorausmassPlanerNichtEinrechnen( string sMeART )
      {
        if( sMeART == "Q" )  return true;

        return false;
      } // Is_Evtl_Q_EventualPosVorausmassPlanerNichtEinrechnen

      public static bool Is_Evtl_R_EventualPosFestmengePlanerNichtEinrechnen( string sMeART )
      {
        if( sMeART == "R" )  return true;

        return false;
      } // Is_Evtl_R_EventualPosFestmengePlanerNichtEinrechnen

      public static bool Is_Evtl_U_EventualPosAnweisungVorausmassPlanerNichtEinrechnen( string sMeART )
      {
        if( sMeART == "U" )  return true;

        return false;
      } // Is_Evtl_U_EventualPosAnweisungVorausmassPlanerNichtEinrechnen


      // *********************
      public static bool CRBApplyParentheses_OnMenge_ForMengenart( string sMeART, out string sPreSym, out string sPostSym )
      {
        sPreSym = "";
        sPostSym = "";

        // This returns true for the codes "B", "K" and "R". Only "B" fills the symbols, because
        // only Is_Std_B_FestmengePlaner writes them, so "K" and "R" return true with both symbols
        // empty.
        if( Is_Std_B_FestmengePlaner( sMeART, out sPreSym, out sPostSym )
          || Is_Prim_K_PrimaerPosFestmengePlanerEinrechnen( sMeART )
          || Is_Evtl_R_EventualPosFestmengePlanerNichtEinrechnen( sMeART ) )
        {
          return true;
        }

        return false;
      } // CRBApplyParentheses_OnMenge_ForMengenart

      public static bool CRBApplyParentheses_OnBetrag_ForMengenart( string sMeART )
      {
        // This returns true for the codes "Q", "R" and "U", the same three letters that the
        // Is_Evtl_* tests check.
        if( Is_Evtl_Q_EventualPosVorausmassPlanerNichtEinrechnen( sMeART )
          || Is_Evtl_R_EventualPosFestmengePlanerNichtEinrechnen( sMeART )
          || Is_Evtl_U_EventualPosAnweisungVorausmassPlanerNichtEinrechnen( sMeART ) )
        {
          return true;
        }

        return false;
      } // CRBApplyParentheses_OnBetrag_ForMengenart


      // Konstants -----------
      static private readonly string sFixMainFillSymbol = ".";
      /// <summary>
      /// The "(" and ")" pair is what Is_Std_B_FestmengePlaner hands out as prefix and postfix.
      /// "PER" is the postfix for the code "W".
      /// </summary>
      static public readonly string sBBBSymbolPre = "(";
      static public readonly string sBBBSymbolPost = ")";
      static public readonly string sCCCSymbolPre = "[";
      static public readonly string sCCCSymbolMain = sFixMainFillSymbol;
      static public readonly string sCCCSymbolPost = "]";
      static public readonly string sWWWSymbollPost = "PER";
    } // MengenArtInfo



    // === === === === === === === === === === === === === === === === === ==


    // *************************************************************************************** 
    // in: string, out: integer
    public static int DartusVarNummerToInt( string sDartusVarNummer )
    {
      // This returns -1 when the text is not an integer. The 00..99 range is not checked here, so
      // "150" gives 150 and "-3" gives -3.
      int iVarNum = -1;

      int iTmp;
      if( Int32.TryParse( sDartusVarNummer, out iTmp ) )
        iVarNum = iTmp;

      return iVarNum;
    } // DartusVarNummerToInt



    // in: integer, out: string
    public static string IntToDartusVarNummer( int iVarNum )
    {
      string sDartusVarNummer = "";
      // Valid numbers become two characters with a leading zero when below 10, for example 7
      // becomes "07" and 42 becomes "42". Numbers outside 0..99 give an empty string.
      if( IsValidDartusVarNummerRange( iVarNum ) )
      {
        string sTmp = iVarNum.ToString();
        if( iVarNum < 10 )       sDartusVarNummer = "0";
        sDartusVarNummer = sDartusVarNummer + sTmp;          
      }

      return sDartusVarNummer;
    } // IntToDartusVarNummer



    // ***************************************************************************************
    // Dartus Var Num *************************************
    // "00" hex00  ... "99" hex63           iVarNum
    private static bool IsValidDartusVarNummerRange( int iVarNum )
    {
      // Variable numbers include 0, unlike line numbers.
      if( (iVarNum >= 0) && (iVarNum <= 99) )  return true;

      return false;
    } // private static bool IsValidDartusVarNummerRange 





    // ***************************************************************************************
    // in: string, out: integer
    public static int DartusLineNummerToInt( string sDartusLineNummer )
    {
      // As with variable numbers, non-numeric text gives -1 and the range is not checked.
      int iLineNum = -1;
      int iTmp;

      if( Int32.TryParse( sDartusLineNummer, out iTmp ) )
        iLineNum = iTmp;

      return iLineNum;
    } // DartusLineNummerToInt

    
    
    // ***************************************************************************************
    // in: integer, out: string
    public static string IntToDartusLineNummer( int iL )
    {
      string sLineNummer = "";
      // The formatting is the same as for variable numbers, but 0 counts as out of range, so 0
      // gives "" while 1 gives "01".
      if( IsValidDartusLineNummerRange( iL ) )
      {
        string sTmp = iL.ToString();
        if( iL < 10 )       sLineNummer = "0";
        sLineNummer = sLineNummer + sTmp;          
      }
      return sLineNummer;
    } // IntToDartusLineNummer



    // ***************************************************************************************
    // LineNumbers *************************************
    // "01" hex01  ... "99" hex63          iL     iLineNum
    //      hex00 => invalid dartus data   => INVALID
    private static bool IsValidDartusLineNummerRange( int iL )
    {
      // Line numbers run from 1 to 99, and 0 is rejected.
      if( (iL >= 1) && (iL <= 99) )
        return true;

      return false;
    } // IsValidDartusLineNummerRange



    // ***************************************************************************************
    // Int to DartusBeginEintrag
    public static string IntToDartusBeginEintrag( int iBeginEintrag )
    {
      string sBE = "";
      // This uses the same 0..99 range and zero padding as variable numbers: 3 becomes "03", and
      // 100 becomes "".
      if( (iBeginEintrag >= 0) && (iBeginEintrag <= 99) )
      {
        string sTmp = iBeginEintrag.ToString();
        if( iBeginEintrag < 10 )       sBE = "0";
        sBE = sBE + sTmp;          
      }
      return sBE;
    } // IntToDartusBeginEintrag



    // ===========================================================================
    public static bool IsUserMarkerValidFor( int iUserMarker, string sVarPart, out bool isAtStart, out bool isAtEnd ) 
    {
      bool bRes = false;
      isAtStart = false;
      isAtEnd = false;

      // The marker is an insertion position between characters, so it may equal the length. For
      // "abc", positions 0..3 are valid, 0 sets isAtStart and 3 sets isAtEnd. With an empty
      // string, position 0 sets both flags.
      if( (iUserMarker >= 0) && (iUserMarker <= sVarPart.Length) )
      {
        bRes = true;

        if( iUserMarker == 0 )
          isAtStart = true;

        if( iUserMarker == sVarPart.Length )
          isAtEnd = true;
      } // if valid

      return bRes;
    } // IsUserMarkerValidFor
    


    // CrbCodes ==================================================================
    public static string CRBLangToDartusNumCode( string sCRBLang )
    {
      // This maps the lowercase codes de, fr, it and en to "1".."4". Any other value, including
      // uppercase or null, gives "".
      string sDartusCode = "";

      if( sCRBLang == "de" ) sDartusCode = "1";
      if( sCRBLang == "fr" ) sDartusCode = "2";
      if( sCRBLang == "it" ) sDartusCode = "3";
      if( sCRBLang == "en" ) sDartusCode = "4";

      return sDartusCode;
    } // CRBLangToDartusNumCode



    // ===========================================================
    public static string DartusNumCodeToCRBLang( string sDartusLgCodeNum )
    {
      string sCRBCode = "";

      // This is the reverse of CRBLangToDartusNumCode. An unknown digit gives "".
      if( sDartusLgCodeNum == "1" ) sCRBCode = "de";
      if( sDartusLgCodeNum == "2" ) sCRBCode = "fr";
      if( sDartusLgCodeNum == "3" ) sCRBCode = "it";
      if( sDartusLgCodeNum == "4" ) sCRBCode = "en";

      return sCRBCode;
    } // DartusNumCodeToCRBLang






    // === === === === === === === === === === === === === === === === === ==




    // ===========================================================
    public static int CalcTextBoxLinesNeeded( string sTBString, int iCharPerLine )
    {
      // Each hard line counts as at least one line. A line longer than iCharPerLine adds
      // ceil(length/iCharPerLine) - 1 wrapped lines. A null or empty string needs 0 lines.
      int iLinesNeededCount = 0;
      
      if( !string.IsNullOrEmpty(sTBString) )
      {
        // TextBox.Text delimitiert Zeilen mit \r\n

        string[] delimit = new string[] { "\r\n" };
        // Empty pieces are kept, so a trailing "\r\n" adds one empty line to the count. A lone
        // "\n" is not a delimiter.
        string[] lines = sTBString.Split( delimit, StringSplitOptions.None );

        // !Vorsicht: hier wird die Anzahl der hardBreaks gezählt
        iLinesNeededCount = lines.Count();

        // der eigentliche softbreak-count erfolgt "pro" hardbreak eintrag...
        int iSoftBreaksNeeded;

        foreach( string s in lines )
        {
          if( s.Length > iCharPerLine )
          {
            // For example, with 4 characters per line, a 10-character line needs ceil(10/4) = 3
            // lines, which adds 2. The text "abcdefghij\r\nxy" therefore needs 2 + 2 = 4 lines.
            iSoftBreaksNeeded = (int)Math.Ceiling(s.Length / (double)iCharPerLine );

            iLinesNeededCount = iLinesNeededCount + (iSoftBreaksNeeded - 1);
          }
        }



      } // not nullOrEmpty

      return iLinesNeededCount;
    } // CalcTextBoxLinesNeeded



    // ***************************************
    // Splitter: hardLineBreaks bedeuten neuen TB-Print
    public static string[] SplitIntoHardLineBreakParts( string sTBString )
    {
      // Empty pieces are kept so that the line count matches the count of "\r\n" plus one. For
      // example, "a\r\n\r\nb" gives "a", "" and "b".
      string[] delimit = new string[] { "\r\n" };
      string[] lines = sTBString.Split( delimit, StringSplitOptions.None );
      return lines;
    } // SplitIntoHardLineBreakParts


    // ***************************************
    // Splitter: mit eigenen Trennzeichen
    public static string[] SplitIntoHardLineBreakParts( string sTBString, string[] sDelimit )
    {
      // This behaves like the one-argument overload but splits at any of the given delimiters,
      // keeping empty pieces.
      string[] lines = sTBString.Split( sDelimit, StringSplitOptions.None );
      return lines;
    } // SplitIntoHardLineBreakParts



    // ***************************************
    // Splitter: softLineBreaks bei weissräumen erlaubt!
    public static ArrayList SplitAtWhiteSpacesAndKeep( string sT )
    {
      // Split... keeps the white spaces (spaces, tabs, end-of-lines, etc) at the end of the atoms!
      ArrayList atoms = new ArrayList();

      // Each whitespace character closes the current atom and stays attached to its end. Joining
      // the atoms gives back the input exactly. For example, "ab  c" gives "ab ", " " and "c", and
      // an empty input gives an empty list.
      char[] chars = sT.ToCharArray();
      string sAktAtom = "";
      foreach( char c in chars )
      {
        string s = new string( c, 1 );
        sAktAtom = sAktAtom + s;

        if( Char.IsWhiteSpace( c ) )
        {
          atoms.Add( sAktAtom );
          sAktAtom = "";
        }
      }
      // Trailing text that is not ended by whitespace becomes the last atom.
      if( sAktAtom.Length > 0 )
        atoms.Add( sAktAtom );


      return atoms;
    }// SplitAtWhiteSpacesAndKeep



    // ***************************************
    // Splitter: softLineBreaks bei weissräumen erlaubt!
    public static List<WordPos> SplitWordPosAtWhiteSpacesAndKeep( string sT )
    {
      // Split... keeps the white spaces (spaces, tabs, end-of-lines, etc) at the end of the atoms!
      List<WordPos> atoms = new List<WordPos>();

      char[] chars = sT.ToCharArray();

      // The atoms are split like in SplitAtWhiteSpacesAndKeep, but each also records where it sits
      // in the input. iStart is the index of its first character and iEnd is one past its last, so
      // iEnd - iStart equals the atom's length.
      int iAkt_iStart = 0;
      string sAk_sAkt = "";
      int iAkt_iEnd = 0;
      for( int i=0; i<chars.Length; i++ )
      {
        // An empty buffer means a new atom starts at i.
        if( string.IsNullOrEmpty(sAk_sAkt) )
        {
          iAkt_iStart = i;
          iAkt_iEnd = i;          
        }

        char c = chars[i];
        string s = new string( c, 1 );
        sAk_sAkt = sAk_sAkt + s;
        // iEnd is increased after adding the character, which keeps it exclusive. For "ab c" this
        // gives ("ab ", 0, 3) and then ("c", 3, 4).
        iAkt_iEnd++;

        if( Char.IsWhiteSpace(c) )
        {
          WordPos wp = new WordPos();
          wp.iStart = iAkt_iStart;
          wp.iEnd = iAkt_iEnd;
          wp.sT = sAk_sAkt;
          atoms.Add( wp );

          sAk_sAkt = "";
        }
      } // for chars

      // The last atom, if it has no trailing whitespace, is added after the loop with its own
      // start and end positions.
      if( sAk_sAkt.Length > 0 )
      {
        WordPos wp = new WordPos();
        wp.iStart = iAkt_iStart;
        wp.iEnd = iAkt_iEnd;
        wp.sT = sAk_sAkt;
        atoms.Add( wp );
      }

      return atoms;
    }// SplitWordPosAtWhiteSpacesAndKeep








    // === === === === === === === === === === === === === === === === === ==
    public static string ReplaceInvalidFilePathCharsIf( string sText )
    {
      // Every character that Path.GetInvalidFileNameChars lists is replaced by '_'. On Windows
      // this includes the path separators, so the result is meant for a single file name and not a
      // path. The length never changes.
      char[] invalidInFileName = Path.GetInvalidFileNameChars();

      char[] workChars = sText.ToCharArray();

      for( int i1=0; i1<workChars.Length; i1++ )
      {
        char c1 = workChars[i1];
        
        if( invalidInFileName.Contains(c1) )
        {
          workChars[i1] = '_';
        }
      }

      string sRes= new string(workChars);
      return sRes;
    } // ReplaceInvalidFilePathCharsIf



    // === === === === === === === === === === === === === === === === === ==
    public static int ReplaceNullStringsWithEmptyString( List<string> sList )
    {
      int iCount = 0;

      // A null or empty list is left alone and 0 is returned.
      if( sList != null )
      {
        if( sList.Count != 0 )
        {
          // The items are copied into a snapshot first, because the list itself is cleared and
          // refilled. The caller's list object is changed in place, keeping its order.
          string[] sA = sList.ToArray();
          List<string> sListIn = new List<string>(sA);

          sList.Clear();

          foreach( string s in sListIn )           
          {
            if( s == null )
            {
              sList.Add( "" );
              // The count returned is the number of null entries that were replaced, for example 2
              // for {null, "x", null}.
              iCount++;
            }
            else
            {
              sList.Add( s );
            }
          } // foreach

        } // needed
      } // sList not null

      return iCount;
    } // ReplaceNullStringsWithEmptyString






    // === === === === === === === === === === === === === === === === === ==
    static public void SmartCenterWindowPosition( Window trgWnd, Window refWnd )
    {
      // This does nothing if refWnd is null. It reads ActualWidth and ActualHeight, which WPF
      // fills only after layout, so the target window must already be laid out for the sizes to be
      // real.
      if( refWnd != null )
      {
        double iWorkingAreaHeightPercentage = 1.0;
        double iWorkingAreaWidthPercentage = 1.0;

        double dWkAreaW = System.Windows.SystemParameters.WorkArea.Width * iWorkingAreaWidthPercentage;
        double dWkAreaH = System.Windows.SystemParameters.WorkArea.Height * iWorkingAreaHeightPercentage;

        double dTTW = 0;
        double dTTH = 0;
        // These are the largest Top and Left values that still keep the target inside a work area
        // starting at 0,0. Only the work area's size is used, not its position.
        double dBRW = dWkAreaW - trgWnd.ActualWidth;
        double dBRH = dWkAreaH - trgWnd.ActualHeight;



        // This top-left position puts the target's center on the reference window's center.
        double dNewTop
            = refWnd.Top + (refWnd.ActualHeight/2.0) - (trgWnd.ActualHeight/2.0);
        double dNewLeft
            = refWnd.Left + (refWnd.ActualWidth/2.0) - (trgWnd.ActualWidth/2.0);

              
        // standard centered
        if( ( trgWnd.ActualWidth > dWkAreaW ) || (trgWnd.ActualHeight > dWkAreaH) )
        {
          // If the target is wider or taller than the work area in either direction, it goes to
          // 0,0 and no centering is tried.
          trgWnd.Top = dTTH;
          trgWnd.Left = dTTW;
        }
        else
        {

          // firstCheck
          bool bTTH = dNewTop < dTTH;
          // The centered position is clamped separately on each axis. For example, with a
          // 1920-wide work area, a 400-wide target and newLeft 1800, Left becomes 1520.
          bool bBRH = dNewTop > dBRH;
          bool bTTW = dNewLeft < dTTW;
          bool bBRW = dNewLeft > dBRW;


          // coordinates *****************************
          if( !bTTH && !bBRH )
          {
            trgWnd.Top = dNewTop;
          }
          else
          {
            if( bTTH )
              trgWnd.Top = dTTH;
            if( bBRH )
              trgWnd.Top = dBRH;
          }

          if( !bTTW && !bBRW )
          {
            trgWnd.Left = dNewLeft;
          }
          else
          {
            if( bTTW )
              trgWnd.Left = dTTW;
            if( bBRW )
              trgWnd.Left = dBRW;
          }

        } // standard centered

        // SPECIAL: If there is NOT enough space anywhere to place the msgBox with centering,
        // conserve space and prefer the top left corner.
      } // if refWnd is given
    } // SmartCenterWindowPosition









    // === === === === === === === === === === === === === === === === === ==
    static public void SetWndTopLeftToControlPosOfWnd( Window trgWnd, Control refC, Window refWnd )
    {
      // where is the control ON the referenceScreen?
      GeneralTransform selectedPLTextTransformToParent = refC.TransformToAncestor( refWnd );
      // This is the control's top-left corner in refWnd coordinates. TransformToAncestor requires
      // refC to be inside refWnd's visual tree.
      Point selectedPLTextPosOnReferenceParent = selectedPLTextTransformToParent.Transform( new Point( 0,0) );

      // The target opens 16 units to the right of and 32 units below the control's top-left
      // corner, offset from the reference window's Left and Top.
      double dPop_hOffset_Small = 16;
      double dPop_vOffset_Small = 32;

      trgWnd.Top = refWnd.Top + selectedPLTextPosOnReferenceParent.Y + dPop_vOffset_Small;
      trgWnd.Left = refWnd.Left + selectedPLTextPosOnReferenceParent.X + dPop_hOffset_Small;
    } // SetWndTopLeftToControlPosOfWnd






    // ===========================================================
    // KeepWindowPositionFullyWithinScreen
    static public void KeepWindowPositionFullyWithinScreen( Window trgWnd )
    {
      // ***
      double dTTW = 0;
      double dTTH = 0;

      // The left and top edges are clamped to at least 0 first. The right and bottom corrections
      // below run afterwards and therefore win, so a window larger than the screen can end up with
      // a negative Left or Top.
      trgWnd.Left = Math.Max( dTTW, trgWnd.Left );
      trgWnd.Top = Math.Max( dTTH, trgWnd.Top );


      // ***
      double dMainHeight = SystemParameters.MaximizedPrimaryScreenHeight;
      double dMainWidth = SystemParameters.MaximizedPrimaryScreenWidth;
      
      // There is room for two border widths on the right. For the bottom, CaptionHeight minus
      // BorderWidth is kept free.
      double dRightMultiBorder = 2.0 * SystemParameters.BorderWidth;
      
      double dMinusXtraBorder = SystemParameters.CaptionHeight - SystemParameters.BorderWidth;      

      // For example, with a screen width of 1936, a border width of 1 and a 500-wide window at
      // Left 1500, 1500 + 500 + 2 > 1936, so Left becomes 1434.
      if( (trgWnd.Left + trgWnd.ActualWidth + dRightMultiBorder) > dMainWidth )
      {
        trgWnd.Left = dMainWidth - (trgWnd.ActualWidth + dRightMultiBorder);
      }
      if( (trgWnd.Top + trgWnd.ActualHeight + dMinusXtraBorder) > dMainHeight )
      {
        trgWnd.Top = dMainHeight - (trgWnd.ActualHeight + dMinusXtraBorder);
      }      
    } // KeepWindowPositionFullyWithinScreen
    





    // ===========================================================
    // KeepWindowMaxSmallerThanScreen
    static public void KeepWindowMaxSmallerThanScreen( Window trgWnd )
    {
      double dSideBorders = 0.0;

      // WPF's default MaxWidth and MaxHeight are infinite, so a window with defaults is always
      // capped to the primary screen size here. The actual Width and Height are not touched.
      if( (trgWnd.MaxWidth + dSideBorders) > SystemParameters.PrimaryScreenWidth )
      {
        trgWnd.MaxWidth = SystemParameters.PrimaryScreenWidth - dSideBorders;
      }
      if( (trgWnd.MaxHeight + dSideBorders) > SystemParameters.PrimaryScreenHeight )
      {
        trgWnd.MaxHeight = SystemParameters.PrimaryScreenHeight - dSideBorders;
      }
    } // KeepWindowMaxSmallerThanScreen


  } // class
}
