/*
 * Loads an address CSV file through CsvAdressReader and maps caller-defined key names to lists of
 * header column indices, so that each data row can be turned into per-key values. Callers register
 * keys with SetKeyFieldNames, optionally add UI labels and header search strings, then call
 * DoImport. BuildDefaultMap matches the search strings against the imported header, first exactly
 * and then by case-insensitive substring. SetDefaultMapping copies that result into the working
 * map that ComposeKeyValueForDataLine reads. Until then each key has an empty index list and
 * yields an empty string.
 */
using System.Windows;

using System.Collections.Generic;

namespace PRIDALOR
{
    public class CsvAdressImporter
    {
        public enum CsvSepE
        {
            eComma,
            eSemicolon,
            eCommaOrSemicolon,
            eTabulator
        }

        /// <summary>
        /// Returns the space-padded label for a separator choice; a value outside the four cases
        /// gives an empty string.
        /// </summary>
        public static string GetUINameOf( CsvSepE eSepChar )
        {
            string sUI = "";
            switch ( eSepChar )
            {
                case CsvSepE.eComma:             sUI = " , ";       break;
                case CsvSepE.eSemicolon:         sUI = " ; ";       break;
                case CsvSepE.eCommaOrSemicolon:  sUI = " , oder ; "; break;
                case CsvSepE.eTabulator:         sUI = " Tabulator "; break;
            }
            return sUI;
        }
        
        public CsvAdressImporter() : base()
        {
            d_csvRd = new CsvAdressReader();
        }

        /// <summary>
        /// Succeeds only when the reader produced exactly one header row and at least one data row;
        /// otherwise a modal error box is shown and false is returned. d_sFileName is assigned only
        /// after ReadData returns, so it stays empty if reading throws.
        /// </summary>
        public bool DoImport( string sFNm, CsvSepE eSepChar )
        {
            d_impOk       = false;
            d_sFileName   = "";
            d_csvRd.ReadData( sFNm, eSepChar );
            d_sFileName   = sFNm;

            if( null != d_csvRd.OutHdData &&
                1 == d_csvRd.OutHdData.Count &&
                null != d_csvRd.OutAdData &&
                1 <= d_csvRd.OutAdData.Count )
            {
                d_impOk = true;
            }
            else
            {
                string sM = string.Format( "Es ist ein Fehler beim Lesen der Csv-Datei\n\n{0}\n\n" +
                                           "aufgetreten oder es gibt darin keine verwendbaren Daten!", sFNm );
                string sT = "Import Csv-Datei";
                MessageBoxButton  eBtn  =  MessageBoxButton.OK;
                MessageBoxImage   eImg  =  MessageBoxImage.Hand;
                MessageBoxResult  eRslt;
                eRslt = MessageBox.Show( sM, sT, eBtn, eImg );
            }
            return d_impOk;
        }

        public string FileNameImported()
        {
            return d_sFileName;
        }

        /// <summary>
        /// Both getters return null until DoImport has succeeded; GetAdressData hands out the
        /// reader's own list.
        /// </summary>
        public string[] GetHeaderData()
        {
            if( d_impOk )
                return d_csvRd.OutHdData[0];
            else
                return null;
        }

        public List<string[]> GetAdressData()
        {
            if( d_impOk )
                return d_csvRd.OutAdData;
            else
                return null;
        }

        /// <summary>
        /// Returns the reader's data row count whenever its data list exists, even after a failed
        /// import; -1 means neither a data list nor a single header row exists.
        /// </summary>
        public int GetDataLineCount()
        {
            if( null != d_csvRd.OutAdData )
                return d_csvRd.OutAdData.Count;
            else if( null != d_csvRd.OutHdData && 1 == d_csvRd.OutHdData.Count )
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Each new key starts with an empty column list; names already registered are skipped, so
        /// their mappings are kept.
        /// </summary>
        public void SetKeyFieldNames( List<string> sKeyNames )
        {
            foreach( var sKey in sKeyNames )
            {
                if( ! d_dictKn2Hi.ContainsKey( sKey ) )
                {
                    d_dictKn2Hi.Add( sKey, new List<int>() );
                }
            }
        }

        /// <summary>
        /// A label is stored only for a key already registered through SetKeyFieldNames, and the
        /// first label for a key wins.
        /// </summary>
        public void AddUIFieldName( string sKey, string sUIFldName  )
        {
            if( d_dictKn2Hi.ContainsKey( sKey ) && ! d_dictKn2UIName.ContainsKey( sKey ) )
            {
                d_dictKn2UIName.Add( sKey, sUIFldName );
            }
        }

        public Dictionary<string,string> GetUIFieldNamesDict()
        {
            return d_dictKn2UIName;
        }

        /// <summary>
        /// Ignored for unregistered keys, and the first call for a key wins. The outer lists are
        /// copied, but the inner partial-search lists are shared with the caller. Each inner list
        /// is one combination whose names must all match.
        /// </summary>
        public void SetDefaultMapSearchStringsForKey( string sKey, List<string> sColSearchNamesExact,
                                                      List<List<string>> sColSearchNamesPartial )
        {
            if( d_dictKn2Hi.ContainsKey( sKey ) )
            {
                if( ! d_searchDictKn2HiExact.ContainsKey( sKey ) )
                {
                    d_searchDictKn2HiExact.Add( sKey, new List<string>( sColSearchNamesExact ) );
                }
                if( ! d_searchDictKn2HiPartial.ContainsKey( sKey ) )
                {
                    d_searchDictKn2HiPartial.Add( sKey, new List<List<string>>( sColSearchNamesPartial ) );
                }
            }
        }

        /// <summary>
        /// Needs a successful DoImport, because otherwise no header name is found. Partial search
        /// is tried only for keys that also have an exact search entry. Example: exact ["Strasse"]
        /// fails and the partial combinations are [["str"], ["weg"]]; "str" matches header
        /// "STRASSE_NR" at index 3, so the key maps to [3] and "weg" is not tried. A key with no
        /// match gets an empty list.
        /// </summary>
        public void BuildDefaultMap()
        {
            bool tryPartialSearch, addedExact, addedPartial;
            d_dictKn2HiDefault.Clear();
            foreach( var sKey in d_dictKn2Hi.Keys )
            {
                tryPartialSearch  = false;
                addedExact        = false;
                addedPartial      = false;

                if( d_searchDictKn2HiExact.ContainsKey( sKey ) )
                {
                    tryPartialSearch  = true;
                    List<string>  sFldNamesE;
                    sFldNamesE  =  d_searchDictKn2HiExact[sKey];
                    addedExact  =  AddDefaultMappEntryIfFound( sKey, sFldNamesE, true );
                    if( ! addedExact && d_searchDictKn2HiPartial.ContainsKey( sKey ) )
                    {
                        List<List<string>>   sFldNamesP;
                        sFldNamesP  =  d_searchDictKn2HiPartial[sKey];
                        foreach( var fldNamesP in sFldNamesP )
                        {
                            addedPartial = AddDefaultMappEntryIfFound( sKey, fldNamesP, false );
                            if ( addedPartial )
                                break; // found something, no need to check next partial search names combo
                        }
                    }
                }
                
                // Afterwards every registered key has a default entry, which the count check in
                // SetDefaultMapping relies on.
                if( ! tryPartialSearch || (! addedExact && ! addedPartial ) )
                {
                    if( ! d_dictKn2HiDefault.ContainsKey( sKey ) )
                    {
                        var iArrH = new List<int>();
                        d_dictKn2HiDefault.Add( sKey, iArrH );
                    }
                }
            } // for keys
        }
        
        /// <summary>
        /// Copies only when both maps hold the same number of keys, as they do right after
        /// BuildDefaultMap; otherwise nothing changes. Each list is copied, so later edits to the
        /// working map leave the defaults intact.
        /// </summary>
        public void SetDefaultMapping()
        {
            if( d_dictKn2Hi.Count == d_dictKn2HiDefault.Count )
            {
                List<int>  iArrH;
                foreach ( string sKn in d_dictKn2HiDefault.Keys )
                {
                    iArrH = d_dictKn2HiDefault[sKn];
                    if( d_dictKn2Hi.ContainsKey( sKn ) )
                    {
                        d_dictKn2Hi[sKn] = new List<int>( iArrH );
                    }
                }
            } 
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers can change the mapping
        /// directly.
        /// </summary>
        public Dictionary<string,List<int>> GetMap( bool getDefaultMap )
        {
            if( getDefaultMap )
                return d_dictKn2HiDefault;
            else
                return d_dictKn2Hi;
        }

        /// <summary>
        /// Adds an entry only when every name in sColNms matches a header: nF counts the names and
        /// is decremented on each hit. Indices keep the order of the names. An empty name list
        /// counts as found and maps the key to an empty list.
        /// </summary>
        private bool AddDefaultMappEntryIfFound( string  sKeyName, List<string> sColNms, bool wantExactMatch )
        {
            bool           added  =  false;
            List<int>      iArrH  =  new List<int>();
            int            nF     =  0;

            foreach( var sFldNm in sColNms )
            {
                nF++;
                int iA = FindHdArrayIdxByName( sFldNm, wantExactMatch );
                if( iA >= 0 )
                {
                    nF--;
                    iArrH.Add( iA );
                }
            }
            if( nF == 0 )
                d_dictKn2HiDefault.Add( sKeyName, iArrH );
            added   =  ( nF == 0 );
            return added;
        }

        /// <summary>
        /// Returns the first matching header index, or -1 when nothing matches or no import
        /// succeeded. Exact mode uses case-sensitive string.Compare. Otherwise both strings are
        /// uppercased and tested as a substring, so "plz" matches "PLZ/Ort".
        /// </summary>
        public int FindHdArrayIdxByName( string sHdToFind, bool wantExactMatch )
        {
            int idx = -1;
            if( d_impOk )
            {
                string[] sHds = GetHeaderData();
                for ( int n = 0; n < sHds.Length && idx == -1; ++n )
                {
                    string sHeader   = sHds[n];
                    bool   isMatched = false;
                    if( wantExactMatch )
                        isMatched = ( 0 == string.Compare( sHeader, sHdToFind ) );
                    else
                    {
                        string sUCHdr  =  sHeader.ToUpper();
                        string sUCTF   =  sHdToFind.ToUpper();
                        isMatched      =  ( -1 != sUCHdr.IndexOf( sUCTF ) );
                    }
                    if ( isMatched )
                        idx = n;
                }
            }
            return idx;
        }

        /// <summary>
        /// Joins the row's cells at the key's mapped indices, in map order, with sSeparator between
        /// them; indices past the end of a short row are skipped. It needs a successful import,
        /// since GetAdressData returns null otherwise. Example: indices [2, 3] with cells "Haupt"
        /// and "12" and separator " " give "Haupt 12". A row index past the end gives an empty
        /// string.
        /// </summary>
        public string ComposeKeyValueForDataLine( int idxAdData, string sKeyName, string sSeparator )
        {
            string sS = "";
            List<string[]> sD = GetAdressData();
            if( idxAdData < sD.Count )
            {
                string[] sA = sD[idxAdData];
                if ( d_dictKn2Hi.ContainsKey( sKeyName ) )
                {
                    List<int> idxHA  =  d_dictKn2Hi[sKeyName];
                    string sA1;
                    foreach( var iH in idxHA )
                    {
                        if( iH < sA.Length )
                        {
                            sA1  =  sA[iH];
                            // The separator is added only once text exists, so an empty first cell
                            // yields no leading separator.
                            if ( ! string.IsNullOrEmpty( sS ) )
                                sS   +=  sSeparator;
                            sS   +=  sA1;
                        }
                    }
                }
            }
            return sS;
        }

        private readonly CsvAdressReader                               d_csvRd;
        
        private bool                                                   d_impOk      =  false;         
        /// <summary>
        /// Working map from key name to header column indices, read by ComposeKeyValueForDataLine.
        /// </summary>
        private readonly Dictionary<string,List<int>>                  d_dictKn2Hi  =  new Dictionary<string, List<int>>();

        private readonly Dictionary<string,List<string>>               d_searchDictKn2HiExact   = new Dictionary<string,List<string>>();
        private readonly Dictionary<string,List<List<string>>>         d_searchDictKn2HiPartial = new Dictionary<string,List<List<string>>>();
        private readonly Dictionary<string,List<int>>                  d_dictKn2HiDefault       = new Dictionary<string, List<int>>();

        private string                                                 d_sFileName  =  "";

        private readonly Dictionary<string,string>                     d_dictKn2UIName = new Dictionary<string, string>();
    } // class CsvAdressImporter
}
