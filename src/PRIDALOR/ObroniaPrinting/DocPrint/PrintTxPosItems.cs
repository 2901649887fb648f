using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    // Class PrintTxPosFixTextPart - holds one textpart of a textline, the text part is an textstringpiece that does not represent an variable user adding 
    public class PrintTxPosFixTextPart : IPrintTxPosTextPart
    {
        /// <summary>
        /// Starts empty so that the first SetText call is accepted.
        /// </summary>
        private String d_sFixText = "";
        public PrintTxPosFixTextPart()
        {
        }

        public bool IsFixTextPart()
        {
            return true;
        }

        /// <summary>
        /// Write-once rule: the text is stored only while the stored text is still empty, and the
        /// return value says whether it was stored. Passing an empty string leaves the part open
        /// for a later call.
        /// </summary>
        public bool SetText(string sText)
        {
            if( d_sFixText.Length == 0 )
            {

                d_sFixText = sText;
                return true;
            }
            return false;
        }//public bool SetText( string sText )

        public string GetText()
        {
            return d_sFixText;
        }//public string GetText()

        /// <summary>
        /// Fixed parts never carry an insert marker, so this returns the same -1 "no marker" value
        /// that PrintTxPosVarTextPart uses.
        /// </summary>
        public int GetUserInsertMarkerPos()
        {
            return -1;
        }

        public bool HasUserInsertMarker()
        {
            return false;
        }

        public string GetUserInserMarkerSign()
        {
            return "";
        }

    }//class PrintTxPosFixTextPart : IPrintTxPosTextPart

    /// <summary>
    /// Variable text part: replaceable text with an optional insert-marker position, where the
    /// marker sign is spliced in when the text is read.
    /// </summary>
    public class PrintTxPosVarTextPart : IPrintTxPosTextPart
    {
        private const String cUserInserMarkerSign = "*";
        private String d_sVarText = "";
        /// <summary>
        /// -1 means no marker. Any other value is read by GetText as a character index into
        /// d_sVarText.
        /// </summary>
        private int d_iUserInsertMarker = -1;

        public PrintTxPosVarTextPart()
        {

        }//public PrintTxPosVarTextPart() : base()

        public bool IsFixTextPart()
        {
            return false;
        }


        //intialize -marker for will be overwritten each initialization
        public bool SetText(string sText)
        {
            // Unlike the fixed part, this always overwrites the text. The marker position is kept,
            // so it must still fit the new text.
            d_sVarText = sText;
            return true;
        }//public bool SetText( string sText )


        //Class-Public
        //Only returns the text of the instance
        public string GetText()
        {
            // A marker from 0 up to the text length inserts the sign there: "abc" with marker 1
            // gives "a*bc", and with marker 3 gives "abc*". A value above the length throws
            // ArgumentException. A negative value other than -1 reaches String.Insert, which
            // throws ArgumentOutOfRangeException.
            if( d_iUserInsertMarker == -1 )
                return d_sVarText;
            else if( d_iUserInsertMarker <= d_sVarText.Length )
                return d_sVarText.Insert(d_iUserInsertMarker, cUserInserMarkerSign);
            else
            {
                var mesg = String.Format(
                    "Interne Marke für Einfügepunkt-Unternehmer ist ungültig: Wert = {0}, Textteil = {1}",
                d_iUserInsertMarker, d_sVarText);
                throw new ArgumentException(mesg);
            }
        }//public string GetText()

        /// <summary>
        /// There is no range check here, so a bad position only fails later, in GetText.
        /// </summary>
        public bool SetUserInsertMarkerPos(int iPos)
        {
            d_iUserInsertMarker = iPos;
            return true;
        }//public void SetUserInsertMarkerPos( int iPos )

        public int GetUserInsertMarkerPos()
        {
            return d_iUserInsertMarker;
        }//public int GetUserInsertMarkerPos()


        public bool HasUserInsertMarker()
        {
            // Any value other than -1 counts as a marker.
            return !(d_iUserInsertMarker == -1);
        }//public bool UserInsertMarkerSpecified()

        public string GetUserInserMarkerSign()
        {
            return cUserInserMarkerSign;
        }

    }//class PrintTxPosVarTextPart : IPrintTxPosTextPart



    //##    Tag91Start - Portierung
    //##    class PrintTxLineItem - collects textparts describing one complete textline
    public class PrintTxPosLineItem
    {
        /// <summary>
        /// Line number, master flag and pub code are fixed at construction; only the ordered part
        /// list changes afterwards.
        /// </summary>
        public readonly int d_iLineNum;
        public readonly bool d_isMasterLine;
        public readonly String d_sPubCode;

        public int TextPartCount
        {
            get { return d_textPartList.Count; }
        }
        public int FixTextPartCount
        {
            get
            {
                // The list is counted on every access.
                int zResult = 0;
                foreach( IPrintTxPosTextPart p in d_textPartList )
                {
                    if( p.IsFixTextPart() )
                        zResult++;
                }//	foreach(  IPrintTxPosTextPart p in  d_textPartList )
                return zResult;
            }//get 
        }//public int FixTextPartCount 

        public int VarTextPartCount
        {
            get
            {
                int zResult = 0;
                foreach( IPrintTxPosTextPart p in d_textPartList )
                {
                    if( !p.IsFixTextPart() )
                        zResult++;
                }//	foreach(  IPrintTxPosTextPart p in  d_textPartList )
                return zResult;
            }//get 
        }//public int VarTextPartCount 

        private readonly List<IPrintTxPosTextPart> d_textPartList = new List<IPrintTxPosTextPart>();

        //  __ctor - constructor
        public PrintTxPosLineItem(
            bool isMasterLine,
            int iLineNum,
            String sPubCode
            )
        {
            d_isMasterLine = isMasterLine;
            d_iLineNum = iLineNum;
            d_sPubCode = sPubCode;
        }//public PrintTxLineItem( int iLineNum ) ...


        /// <summary>
        /// Replaces the target's parts with new part objects, so the two lines share none. For a
        /// variable part the sign is cut out of GetText and the same position is set again, so the
        /// copy reads back identically: "a*bc" with marker 1 is stored as "abc" plus marker 1. The
        /// target keeps its own line number, master flag and pub code.
        /// </summary>
        public void CopyDataTo(PrintTxPosLineItem trgLineItem)
        {
            trgLineItem.d_textPartList.Clear();
            foreach( IPrintTxPosTextPart p in d_textPartList )
            {
                if( p.IsFixTextPart() )
                    trgLineItem.AddFixTextPart(p.GetText());
                else
                    trgLineItem.AddVarTextPart(p.GetUserInsertMarkerPos() == -1 ? p.GetText() : p.GetText().Remove(p.GetUserInsertMarkerPos(), p.GetUserInserMarkerSign().Length), p.GetUserInsertMarkerPos());
            }//	foreach(  IPrintTxPosTextPart p in  d_textPartList )
        }//	public void CopyDataTo( PrintTxLineItem trgLineItem )


        //Class-Public
        public IPrintTxPosTextPart GetTextPartAtIndex(int iPart)
        {
            // Returns null for an index outside the list instead of throwing.
            IPrintTxPosTextPart zResult = HasTextPartAtIndex(iPart);
            return zResult;
        }//public IPrintTxPosTextPart GetTextPartAtIndex( int iPart )

        //Class-Public
        public PrintTxPosFixTextPart AddFixTextPart(String sText)
        {
            PrintTxPosFixTextPart zResult = new PrintTxPosFixTextPart();
            zResult.SetText(sText);
            d_textPartList.Add(zResult);
            return zResult;
        }//public PrintTxPosFixTextPart AddFixTextPart( String sText )

        /// <summary>
        /// The marker position is stored as given; pass -1 for none.
        /// </summary>
        public PrintTxPosVarTextPart AddVarTextPart(String sText, int iUserMarker)
        {
            PrintTxPosVarTextPart zResult = new PrintTxPosVarTextPart();
            zResult.SetText(sText);
            zResult.SetUserInsertMarkerPos(iUserMarker);
            d_textPartList.Add(zResult);
            return zResult;
        }//public PrintTxPosVarTextPart AddVarTextPart( String sText, int iUserMarker )


        /// <summary>
        /// Returns the part itself, or null when iPart is negative or not below the part count.
        /// </summary>
        public IPrintTxPosTextPart HasTextPartAtIndex(int iPart)
        {
            IPrintTxPosTextPart zResult = null;
            if( iPart >= 0 && iPart < d_textPartList.Count )
                zResult = d_textPartList[iPart];
            return zResult;
        }//	public IPrintTxPosTextPart HasTextPartAtIndex( int iPart ) 	

    }//public class PrintTxLineItem    
    //##    Tag91End - Portierung 


    //##    Tag91Start - Portierung
    //##    public class PrintTxItem
    public class PrintTxPosItem
    {
        /// <summary>
        /// The constructor always overwrites this -1.
        /// </summary>
        public readonly int d_iVarNum = -1;
        protected List<PrintTxPosLineItem> d_lineItemList = new List<PrintTxPosLineItem>();

        public PrintTxPosItem(int iVarNum)
        {
            d_iVarNum = iVarNum;
        }

        public int TotalLineCount()
        {
            return d_lineItemList.Count;
        }//	public int TotalLineCount()

        public int MasterLineCount()
        {
            int zResult = CountMasterLines(d_lineItemList);
            return zResult;
        }

        public int UserAddedLineCount()
        {
            int zResult = CountUserAddedLines(d_lineItemList);
            return zResult;
        }//	public int MasterLineCount()

        protected PrintTxPosLineItem GetLineItem(int iL)
        {
            PrintTxPosLineItem zResult = HasItem(d_lineItemList, iL);
            return zResult;
        }//	protected PrintTxPosLineItem GetLineItem( int iL ) 

        protected PrintTxPosLineItem AddLineItem(bool isMasterLine, int iL, String sPubCode)
        {
            // Get-or-add: if a line with number iL already exists, it is returned unchanged and
            // isMasterLine and sPubCode are ignored. Line numbers therefore never repeat, and the
            // result is never null.
            PrintTxPosLineItem zResult = HasItem(d_lineItemList, iL);
            if( zResult == null )
            {
                zResult = new PrintTxPosLineItem(isMasterLine, iL, sPubCode);
                d_lineItemList.Add(zResult);
            }
            return zResult;
        }//	protected PrintTxPosLineItem AddLineItem( int iL ) 


        public bool HasVariableTextPart()
        {
            bool zResult = HasVariableTextPart(d_lineItemList);
            return zResult;
        }//	public bool HasVariableTextPart()


        /// <summary>
        /// Finds a line by its line number, not by list position; the first match wins.
        /// </summary>
        private PrintTxPosLineItem HasItem(
            List<PrintTxPosLineItem> theLines,
            int iL)
        {
            PrintTxPosLineItem zResult = null;
            foreach( PrintTxPosLineItem line in theLines )
            {
                if( line.d_iLineNum == iL )
                {
                    zResult = line;
                    break;
                }//if( line.d_iLineNum == iL)
            }//foreach( PrintTxPosLineItem line in theLines )
            return zResult;
        }//	private PrintTxPosLineItem HasLine( List<PrintTxPosLineItem> theLines, int iL

        private int CountMasterLines(
                List<PrintTxPosLineItem> theLines
                )
        {
            int result = 0;
            foreach( PrintTxPosLineItem line in theLines )
            {
                if( line.d_isMasterLine )
                    result++;
            }//foreach( PrintTxPosLineItem line in theLines )
            return result;
        }//private int CountMasterLines()

        private int CountUserAddedLines(
                List<PrintTxPosLineItem> theLines
                )
        {
            int result = 0;
            foreach( PrintTxPosLineItem line in theLines )
            {
                if( !line.d_isMasterLine )
                    result++;
            }//foreach( PrintTxPosLineItem line in theLines )
            return result;
        }//private int CountUserAddedLines()

        /// <summary>
        /// True as soon as any user-added (non-master) line exists, whatever its parts. Otherwise
        /// true only if a master line has at least one variable part. An empty list gives false.
        /// </summary>
        private bool HasVariableTextPart(
            List<PrintTxPosLineItem> theLines
            )
        {
            bool zResult = false;
            if( CountUserAddedLines(theLines) != 0 )
                zResult = true;
            else
            {
                foreach( PrintTxPosLineItem line in theLines )
                {
                    if( line.d_isMasterLine && line.VarTextPartCount != 0 )
                    {
                        zResult = true;
                        break;
                    }//if( line.IsMasterLine && line.VarTextPartCount != 0 )
                }//foreach( PrintTxPosLineItem line in theLines )
            }//else - if( CountUsedAded() != 0 )

            return zResult;
        }


    }//public class PrintTxItem
    //##    Tag91End - Portierung 

    //##    Notation: PrintTxPosItemAllFixText
    //##    Portierung 07.03.2011 von Doc72/_Backup/... auf Doc73/...existing
    //##    Tag91 Zeit = 2min 
    public class PrintTxPosItemAllFixText : PrintTxPosItem
    {
        /// <summary>
        /// Variation whose lines are all master lines holding fixed text.
        /// </summary>
        public PrintTxPosItemAllFixText(int iVarNum)
            : base(iVarNum)
        {

        }//public PrintTxPosItemAllFixText( int iVarNum ) : base( iVarNum )

        //Class-Public
        public PrintTxPosLineItem GetLine(int iLineNum)
        {
            PrintTxPosLineItem zResult = GetLineItem(iLineNum);
            return zResult;
        }//public PrintTxPosLineItem GetLine( int iLineNum )

        //Class-Public
        public bool AddLine(
            int iLineNum,
            String sPubCode,
            String sFixText)
        {
            // This always returns true, because AddLineItem never returns null. For an existing
            // line number, the text is appended as another fixed part of that line rather than
            // starting a new line.
            bool zResult = false;
            PrintTxPosLineItem line = AddLineItem(true, iLineNum, sPubCode);
            if( line != null )
            {
                zResult = true;
                line.AddFixTextPart(sFixText);
            }//if( line != null  )
            return zResult;
        }//	public bool AddLine( int iLineNum, String sPubCode, String, sFixText )

    }//	public class PrintTxPosItemAllFixText : PrintTxPosItem

}//namespace PRIDALOR.ObroniaPrinting.DocPrint
