/*
 * Holds the print model of one position's text as a list of per-variable items, each either all
 * fixed text or carrying variable text, looked up by variable number. The Add...If methods create
 * an item the first time a number is used and return the existing one after that, so each number
 * appears at most once. They bump ClosedVarCount or OpenVarCount only when they create an item.
 * Variable-text items carry an alternate group code and add master or user lines, and
 * CheckAlternateConflicts scans those codes for duplicates across items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


namespace PRIDALOR.ObroniaPrinting.DocPrint
{
    /// <summary>
    /// Wraps an alternate group code, which is fixed when the object is constructed.
    /// </summary>
    public class PrintTxAlternateGroup
    {
        public string Code { get { return d_sCode; } }

        readonly string d_sCode = "";


        public PrintTxAlternateGroup( string sCode)
        {
            d_sCode = sCode;
        }
    }
    /// <summary>
    /// Per-variable item with variable text. Its alternate group is built from the constructor's
    /// code and never replaced, while IsAlternateVar can still be changed later.
    /// </summary>
    public class PrintTxPosItemWithVarText : PrintTxPosItem
    {
        readonly PrintTxAlternateGroup d_alternateGroup;
        bool d_isAlternateVar = false;

        public bool IsAlternateVar
        {
            get { return d_isAlternateVar; } 
            set { d_isAlternateVar = value; }
        }

        public PrintTxAlternateGroup AlternateGroup { get { return d_alternateGroup; } }

        public PrintTxPosItemWithVarText(int iVarNum, string sAlternateCode, bool isAlternVar):base(iVarNum)
        {
            d_alternateGroup = new PrintTxAlternateGroup( sAlternateCode);
            d_isAlternateVar =  isAlternVar;
        }

        /// <summary>
        /// Master and user lines differ only in the flag passed to AddLineItem: true for master,
        /// false for user.
        /// </summary>
        public PrintTxPosLineItem AddMasterLine(int iLineNum, string sPubCode)
        {
            PrintTxPosLineItem ln = null;
            ln =  AddLineItem(true, iLineNum, sPubCode);
            return ln;
        }
        public PrintTxPosLineItem AddUserLine(int iLineNum, string sPubCode)
        {
            PrintTxPosLineItem ln = null;
            ln = AddLineItem(false, iLineNum, sPubCode);
            return ln;
        }

        public PrintTxPosLineItem GetLine(int iLineNum)
        {
            PrintTxPosLineItem ln = GetLineItem(iLineNum);
            return ln;
        }
    }
    public class PrintTxPos
    {
        readonly List<PrintTxPosItem> d_PrintTxPosItems = new List<PrintTxPosItem>();

        /// <summary>
        /// These are incremented only when a new item is created, not when an existing one is
        /// returned, so they count distinct variable numbers. Nothing here decrements them.
        /// </summary>
        public int ClosedVarCount = 0;
        public int OpenVarCount = 0;

        public int VarCount { get { return d_PrintTxPosItems.Count; } }
        /// <summary>
        /// Sums the line counts of all items.
        /// </summary>
        public int TotalLineCount
        {
            get
            {
                int iTotalLines = 0;
                for (int i = 0; i < d_PrintTxPosItems.Count; i++)
                {
                    PrintTxPosItem curVr = d_PrintTxPosItems[i];
                    iTotalLines += curVr.TotalLineCount();
                }
                return iTotalLines;
            }
        }

        public PrintTxPos()
        {
        }

        /// <summary>
        /// Returns null for an index outside 0..VarCount-1.
        /// </summary>
        public PrintTxPosItem GetPosItemByIndex(int idx)
        {
            PrintTxPosItem crntVariabele = null;
            if (idx >= 0 && idx < d_PrintTxPosItems.Count)
            {
                crntVariabele = d_PrintTxPosItems[idx];
            }
            return crntVariabele;
        }
        public PrintTxPosItem GetPosItemByCRBVarNum(int iCRBVarNum)
        {
            PrintTxPosItem crntVariabele = null;
            crntVariabele = HasItem( iCRBVarNum);
            return crntVariabele;
        }


        /// <summary>
        /// Returns the existing item when it is all-fixed. If the number already belongs to a
        /// variable-text item, existed is true but the result is null, and callers must handle
        /// that.
        /// </summary>
        public PrintTxPosItemAllFixText AddFixPosItemIf( int iVarNum, out bool existed )
        {
            PrintTxPosItemAllFixText retTxPositem = null;
            existed = false;

            //  does a variabele with the specified index already exist?
            PrintTxPosItem hasVariabele = HasItem(iVarNum);
            if (hasVariabele == null)
            {
                //  create new fix pos item and close the variabele
                retTxPositem = new PrintTxPosItemAllFixText(iVarNum);
                d_PrintTxPosItems.Add(retTxPositem);
                ClosedVarCount++;
            }
            else
            {
                //  so; a Pos Item with a fix full text exists.
                existed = true;

                if (hasVariabele is PrintTxPosItemAllFixText)
                {
                    retTxPositem = (hasVariabele as PrintTxPosItemAllFixText);
                }
            }
            return retTxPositem;
        }
        //  if not exist yet - add PosItem with variabel positions
        public PrintTxPosItemWithVarText AddPosItemWithVarTextIf(int iVarNum, string sAlternateCode, bool isAlternVar, out bool existed)
        {
            // Works like AddFixPosItemIf: a number already used by an all-fixed item gives null
            // with existed set to true. For an existing item, the alternate code and flag passed
            // in are ignored.
            PrintTxPosItemWithVarText retPosItem = null;
            existed = false;

            //  does a variabele with the specified index already exist?
            PrintTxPosItem hasVariabele = HasItem(iVarNum);
            if (hasVariabele == null)
            {
                //  create new variabel pos item and keep the variabele open
                existed = false;

                retPosItem = new PrintTxPosItemWithVarText( iVarNum, sAlternateCode, isAlternVar);
                d_PrintTxPosItems.Add(retPosItem);
                OpenVarCount++;
            }
            else
            {
                existed = true;
                if ( hasVariabele is PrintTxPosItemWithVarText)
                {
                    retPosItem = (hasVariabele as PrintTxPosItemWithVarText);
                }
            }
            return retPosItem;
        }

        /// <summary>
        /// Scans the list linearly and returns the last item with the number, or null if none
        /// matches. Only the two Add...If methods fill the list, so each number occurs at most
        /// once.
        /// </summary>
        PrintTxPosItem HasItem(int iCRBVarNum)
        {
            PrintTxPosItem foundItem = null;
            foreach (PrintTxPosItem curVp in d_PrintTxPosItems)
            {
                if (curVp.d_iVarNum == iCRBVarNum)
                {
                    foundItem = curVp;
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Pruefung ob und welche Alternativcodes im Devisausdruck vorkommen
        /// es muessen alle Device:Position soweit abgeprueft werden, bis alle Alternativcodes bekannt & registriert.
        /// Wenn ein Code zum zweitem Mal vorkommt, dann ist diese ein mehrfacher.
        /// </summary>
        /// <returns>true, wenn kein Alternativcode mehrfach vorkommt</returns>
        public bool CheckAlternateConflicts(out ArrayList allCodes, out ArrayList conflictCodes)
        {
            bool success = true;
            allCodes = new ArrayList();
            conflictCodes = new ArrayList();

            foreach (PrintTxPosItem curVp in d_PrintTxPosItems)
            {
                if (curVp is PrintTxPosItemWithVarText)
                {
                    PrintTxPosItemWithVarText txPvTxt = (PrintTxPosItemWithVarText)curVp;

                    if (txPvTxt.AlternateGroup != null)
                    {
                        string sCode = txPvTxt.AlternateGroup.Code;
                        // An empty code or a single space means no alternate group and is skipped.
                        // Example: codes A, B, A, A give allCodes [A, B] and conflictCodes [A], so
                        // the result is false.
                        if (sCode.Length != 0 && sCode != " ")
                        {

                            if (!allCodes.Contains(sCode))
                            {
                                allCodes.Add(sCode);
                            }
                            else
                            {
                                if (!conflictCodes.Contains(sCode))
                                {
                                    conflictCodes.Add(sCode);
                                }
                            }
                        }
                    }
                }
            }
            success = ( conflictCodes.Count == 0);
            return success;
        }

    }


}
