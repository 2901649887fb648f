/*
 * Defines the difference codes a position-and-text comparison line can carry, turns a line's set
 * of codes into a short marker string for a table cell, and groups lines by code for statistics.
 * PosTextResultToString checks the element's code set in a fixed order, appends each present
 * code's abbreviation from CodeToString, and wraps a non-empty result in dots. PosTextStatistics
 * keeps one list of StatEntry records per code in a dictionary. AddEntry creates a code's list on
 * first use, and GetEntriesByCode hands back that same list, or null for a code never added.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;
using Aspose.Words;
using Aspose.Words.Tables;
using Aspose.Words.Drawing;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
    /// <summary>
    /// LAYOUT 02: Generates document, special case of an offert comparision: Only similiar offerts per project branch are printed
    /// and at the beginning a project overview table is printed, followed by a long table with all comparision lines and a page break
    /// after each line. 
    /// NOTE: Also provides statistics generation, because for the moment we need to create a lot of these comparision sheets where
    /// it is important to know what came up and what not.
    /// </summary>
    public partial class OffertCmpDocGeneratorLay02 : OffertCmpDocGeneratorBase, IDisposable
    {        
        public enum ModifyProcesses
        {
            ePageSetup, eMargins
        }

        /// <summary>
        /// eSkip is pinned to 0, so the enum's default value, such as an unassigned field of this
        /// type, means skip.
        /// </summary>
        private enum eAddCellTextKind
        {
            eSkip = 0,
            eAddSubElemCell,
            eAddEmptyCell,
            eAddTextCell,
            eAddTextListCell
        }

        public partial class PosTextDiffElement
        {
            /// <summary>
            /// Possible flags for difference over overall settings
            /// </summary>
            public enum PosTextDiffCode
            {
                /// <summary>
                /// eNone is the default value and maps to an empty abbreviation in CodeToString, so
                /// it never adds text to a cell marker.
                /// </summary>
                eNone = 0,
                eVarAdded,
                eVarMissing,
                /// <summary>
                /// Allowed and forbidden variants come in pairs that CodeToString tells apart by
                /// case: the allowed form is lowercase (v~, t, t+) and the forbidden form is
                /// uppercase (V~, T, T+).
                /// </summary>
                eVarAltChangedAllowed,
                eVarAltChangedForbidden,
                /// <summary>
                /// The "all missing" codes get an "a" prefix on the plain missing abbreviation,
                /// giving aV- and aT-.
                /// </summary>
                eVarAllMissing,
                eZNr,
                eUserMarker,
                eTextDiffAllowed,
                eTextDiffForbidden,
                eTextLineAddedAllowed,
                eTextLineAddedForbidden,
                eTextLineMissing,
                eTextLineAllMissing,
                ePositionMissing
            }

            /// <summary>
            /// One possible result for POS+TEXT
            /// </summary>
            /// <returns>String of result codes supplied to cell deviated from requested position</returns>
            public string PosTextResultToString()
            {
                // Abbreviations are appended with no separator between them, so the result is
                // readable only because of the fixed check order below.
                string tempStr = "";
                // The order of these checks sets the output order, not the enum order:
                // TextLineMissing is checked before the TextLineAdded codes. For example, the set
                // {eTextLineAddedAllowed, eTextLineMissing} yields "T-t+".
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eNone))
                {
                    // This branch appends an empty string, so a set holding only eNone leaves
                    // tempStr empty.
                    tempStr += CodeToString(PosTextDiffCode.eNone);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eVarAdded))
                {
                    tempStr += CodeToString(PosTextDiffCode.eVarAdded);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eVarMissing))
                {
                    tempStr += CodeToString(PosTextDiffCode.eVarMissing);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eVarAltChangedAllowed))
                {
                    tempStr += CodeToString(PosTextDiffCode.eVarAltChangedAllowed);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eVarAltChangedForbidden))
                {
                    tempStr += CodeToString(PosTextDiffCode.eVarAltChangedForbidden);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eVarAllMissing))
                {
                    tempStr += CodeToString(PosTextDiffCode.eVarAllMissing);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eZNr))
                {
                    tempStr += CodeToString(PosTextDiffCode.eZNr);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eUserMarker))
                {
                    tempStr += CodeToString(PosTextDiffCode.eUserMarker);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eTextDiffAllowed))
                {
                    tempStr += CodeToString(PosTextDiffCode.eTextDiffAllowed);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eTextDiffForbidden))
                {
                    tempStr += CodeToString(PosTextDiffCode.eTextDiffForbidden);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eTextLineMissing))
                {
                    tempStr += CodeToString(PosTextDiffCode.eTextLineMissing);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eTextLineAddedAllowed))
                {
                    tempStr += CodeToString(PosTextDiffCode.eTextLineAddedAllowed);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eTextLineAddedForbidden))
                {
                    tempStr += CodeToString(PosTextDiffCode.eTextLineAddedForbidden);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.eTextLineAllMissing))
                {
                    tempStr += CodeToString(PosTextDiffCode.eTextLineAllMissing);
                }
                if (PosText_ResultCodeSet.Contains(PosTextDiffCode.ePositionMissing))
                {
                    tempStr += CodeToString(PosTextDiffCode.ePositionMissing);
                }

                // Only a non-empty result is wrapped, so an empty set, or one holding only eNone,
                // returns "" rather than "..". For example, {eVarAdded, eTextDiffForbidden} builds
                // "V+T", which becomes ".V+T.".
                if (!String.IsNullOrEmpty(tempStr))
                {
                    tempStr = String.Format(".{0}.",tempStr);
                }

                return tempStr;
            }

            /// <summary>
            /// Converts from code to string
            /// </summary>
            /// <param name="diffCode">Code</param>
            /// <returns>Converted to string</returns>
            public static string CodeToString(PosTextDiffCode diffCode)
            {
                // Starts empty so that eNone and any value without a case both return "".
                string retStr = "";

                switch (diffCode)
                {
                    case PosTextDiffCode.eNone:
                        {
                            retStr = "";
                            break;
                        }
                    case PosTextDiffCode.eVarAdded:
                        {
                            retStr = "V+";
                            break;
                        }                            
                    case PosTextDiffCode.eVarMissing:
                        {
                            retStr = "V-";
                            break;
                        }
                    case PosTextDiffCode.eVarAllMissing:
                        {
                            retStr = "aV-";
                            break;
                        }
                    case PosTextDiffCode.eVarAltChangedAllowed:
                        {
                            retStr = "v~";
                            break;
                        }
                    case PosTextDiffCode.eVarAltChangedForbidden:
                        {
                            retStr = "V~";
                            break;
                        }
                    case PosTextDiffCode.eZNr:
                        {
                            retStr = "Z";
                            break;
                        }
                    case PosTextDiffCode.eUserMarker:
                        {
                            retStr = "E";
                            break;
                        }
                    case PosTextDiffCode.eTextDiffAllowed:
                        {
                            retStr = "t";
                            break;
                        }
                    case PosTextDiffCode.eTextDiffForbidden:
                        {
                            retStr = "T";
                            break;
                        }
                    case PosTextDiffCode.eTextLineAddedAllowed:
                        {
                            retStr = "t+";
                            break;
                        }
                    case PosTextDiffCode.eTextLineAddedForbidden:
                        {
                            retStr = "T+";
                            break;
                        }
                    case PosTextDiffCode.eTextLineMissing:
                        {
                            retStr = "T-";
                            break;
                        }
                    case PosTextDiffCode.eTextLineAllMissing:
                        {
                            retStr = "aT-";
                            break;
                        }
                    case PosTextDiffCode.ePositionMissing:
                        {
                            retStr = "P-";
                            break;
                        }
                    // An integer cast to PosTextDiffCode that matches no member ends here and
                    // yields the empty string.
                    default:
                        {
                            break;
                        }
                }
                return retStr;
            }
        }

        /// <summary>
        /// Gathers, for each difference code, every comparison line reported with it, along with
        /// the offer IDs involved.
        /// </summary>
        public class PosTextStatistics
        {
            public class StatEntry
            {
                public PosTextDiffElement.PosTextDiffCode d_eCode;
                public PrintDataLine d_theLn;
                /// <summary>
                /// AddEntry stores the caller's list reference itself, so later changes the caller
                /// makes to that list are seen through this entry.
                /// </summary>
                public List<int> d_offIDList;
                public StatEntry()
                {
                }
            }

            /// <summary>
            /// Created empty, so code can add codes to it without first checking for null.
            /// </summary>
            public HashSet<PosTextDiffElement.PosTextDiffCode> CodesToGather = new HashSet<PosTextDiffElement.PosTextDiffCode>();

            /// <summary>
            /// Maps each code to its entries in the order they were added. A code has a key only
            /// after its first AddEntry.
            /// </summary>
            private readonly Dictionary<PosTextDiffElement.PosTextDiffCode, List<StatEntry>> d_stats 
                = new Dictionary<PosTextDiffElement.PosTextDiffCode, List<StatEntry>>();
            
            public PosTextStatistics()
            {                
            }

            /// <summary>
            /// Adding the same code and line twice gives two separate entries. The code does not
            /// check pLn or iOffList for null before storing them.
            /// </summary>
            public void AddEntry(PosTextDiffElement.PosTextDiffCode eCode, PrintDataLine pLn, List<int> iOffList)
            {
                StatEntry temp = new StatEntry();
                temp.d_eCode = eCode;
                temp.d_theLn = pLn;
                temp.d_offIDList = iOffList;
                List<StatEntry> listToAdd = null;
                // Creates the code's list on first use, so GetEntriesByCode can tell never-seen
                // codes apart by returning null.
                if (!d_stats.ContainsKey(temp.d_eCode))
                {
                    listToAdd = new List<StatEntry>();
                    d_stats.Add(temp.d_eCode,listToAdd);
                }
                // Reads the list back from the dictionary on both paths, so the new entry always
                // goes into the stored list.
                listToAdd = d_stats[temp.d_eCode];
                listToAdd.Add(temp);
            }

            /// <summary>
            /// Returns the live dictionary list, not a copy, so adding to or removing from it
            /// changes the statistics. It returns null, not an empty list, for a code that never
            /// had an entry, so callers must check for null.
            /// </summary>
            public List<StatEntry> GetEntriesByCode(PosTextDiffElement.PosTextDiffCode eCode)
            {
                List<StatEntry> retList = null;
                if (d_stats.ContainsKey(eCode))
                {
                    retList = d_stats[eCode];
                }
                return retList;
            }
        }        
    }
}
