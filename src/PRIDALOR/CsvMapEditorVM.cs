/*
 * Holds the editable mapping between CSV columns and target fields for the editor view. The
 * constructor pulls column names, field display names and two maps, the current and the default
 * one, from a CsvAdressImporter. ReadData then builds one HeaderEntryVM per column and one
 * MapEntryVM per field key in a MapVMColl. In this code links change only through MapVMColl, which
 * rejects duplicates and calls MapEntryVM.Update so the shown column names stay current. WriteData
 * copies the edited links back into TheEditorMap as index lists; until then TheEditorMap keeps its
 * old contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using System.IO;

using PRIDALOR.LIB;

namespace PRIDALOR
{
    public class CsvMapEditorVM : ViewModelBase
    {
        #region Data
        /// <summary>
        /// Column names in file order; a name's array position becomes the column's Index, which
        /// both maps store.
        /// </summary>
        public string[] TheHeaderNames  = null;

        public Dictionary<string, string> TheUIFieldNamesDict = null;

        /// <summary>
        /// Both maps list column indices per field key; TheDefaultMap is only read, while
        /// TheEditorMap is turned into view models and later overwritten by WriteData.
        /// </summary>
        public Dictionary<string, List<int>> TheDefaultMap = null;
        public Dictionary<string, List<int>> TheEditorMap  = null;

        private List<HeaderEntryVM> d_theHeadersColl = null;
        #endregion Data

        #region Properties
        public List<HeaderEntryVM> TheHeadersColl { get { return d_theHeadersColl; } }

        private MapVMColl d_theMapColl = null;
        public MapVMColl TheMapColl { get { return d_theMapColl; } }

        /// <summary>
        /// When true, the editor view moves both list selections forward after each add or remove.
        /// </summary>
        private bool d_doAutoStep = true;
        public bool DoAutoStep
        {
          get { return d_doAutoStep; }
          set
          {
            d_doAutoStep = value;
            OnPropertyChanged("DoAutoStep");
          }
        }

        private string d_sInstruction = "";
        public string SInstruction
        {
          get { return d_sInstruction; }
          set
          {
            d_sInstruction = value;
            OnPropertyChanged("SInstruction");
          }
        }
        #endregion Properties

        #region ctor
        public CsvMapEditorVM(CsvAdressImporter cai)
        {
          this.TheHeaderNames = cai.GetHeaderData();
          this.TheUIFieldNamesDict = cai.GetUIFieldNamesDict();
          this.TheEditorMap = cai.GetMap(false);
          this.TheDefaultMap = cai.GetMap(true);

          string sCsvName = Path.GetFileName(cai.FileNameImported());

          SInstruction = "Editieren Sie die Zuordnung der Csv-Spalten (links) " +
                         "zu den Adressfeldern (rechts).\n" +
                         "Beim Öffnen des Dialogs wird die automatisch ermittelte Zuordnung angezeigt, " +
                         "welche sich an den Namen der Csv-Spalten orientiert.\n" +
                         "Sie können die Zuordnung vollständig aufheben und neu beginnen, " +
                         "oder die vorhandene Zuordnung editeren.";

          ReadData();
        }
        #endregion ctor

        #region Methods

        /// <summary>
        /// Builds fresh collections, so earlier view models are dropped and bindings are told about
        /// the new instances. Does nothing when header names or the editor map are missing. Fields
        /// appear in the dictionary's enumeration order, and a key missing from TheUIFieldNamesDict
        /// gets an empty display name.
        /// </summary>
        public void ReadData()
        {
          if ((TheHeaderNames != null) && (TheEditorMap != null))
          {
            d_theHeadersColl = new List<HeaderEntryVM>();
            d_theMapColl = new MapVMColl();

            int nIdx = 0;
            for (nIdx = 0; nIdx < TheHeaderNames.Length; nIdx++)
            {
              string sNm = TheHeaderNames[nIdx];
              HeaderEntryVM addVM = new HeaderEntryVM(nIdx, sNm);
              d_theHeadersColl.Add(addVM);
            }

            foreach (var curPair in TheEditorMap)
            {
              string sKey = curPair.Key;

              string sUIFieldname = "";
              if (TheUIFieldNamesDict.ContainsKey(sKey)) { sUIFieldname = TheUIFieldNamesDict[sKey]; }

              MapEntryVM amVM = new MapEntryVM(sKey, sUIFieldname);
              d_theMapColl.Add(amVM);

              // An index with no matching column, such as 7 in a five-column file, is skipped; a
              // repeated index is linked once because AddHeader rejects duplicates.
              foreach (int curIdx in curPair.Value)
              {
                HeaderEntryVM curFoundVM = FindHeaderVM(curIdx);
                if (curFoundVM != null)
                {
                  d_theMapColl.AddHeader(amVM.SKeyFieldName, curFoundVM);
                }
              }
            }

            OnPropertyChanged("TheHeadersColl");
            OnPropertyChanged("TheMapColl");
          }
        }

        /// <summary>
        /// Clears all links and then adds the default ones; default keys without a field entry and
        /// indices without a column are ignored, so the field list itself never changes.
        /// </summary>
        public void ApplyDefaultMapping()
        {
          if ((TheHeaderNames != null) && (TheEditorMap != null) && (TheDefaultMap != null))
          {
            ClearMapping();

            foreach (var curDefMapPair in TheDefaultMap)
            {
              MapEntryVM curMapEntry = d_theMapColl.GetMapEntryByKey(curDefMapPair.Key);
              if (curMapEntry != null)
              {
                foreach (int curHdIdx in curDefMapPair.Value)
                {
                  HeaderEntryVM curHdVM = FindHeaderVM(curHdIdx);
                  if (curHdVM != null)
                  {
                    d_theMapColl.AddHeader(curMapEntry.SKeyFieldName, curHdVM);
                  }
                }
              }
            }

            OnPropertyChanged("TheHeadersColl");
            OnPropertyChanged("TheMapColl");
          }
        }

        /// <summary>
        /// Empties each field's column list but keeps the entries; iterating the collection is fine
        /// because only the inner lists change.
        /// </summary>
        public void ClearMapping()
        {
          if ((TheMapColl != null) && (TheMapColl.Count != 0))
          {
            foreach (MapEntryVM curMapEntryVM in d_theMapColl)
            {
              d_theMapColl.RemoveAllHeaders(curMapEntryVM.SKeyFieldName);
            }

            OnPropertyChanged("TheHeadersColl");
            OnPropertyChanged("TheMapColl");
          }
        }

        /// <summary>
        /// True when there is no collection, no entry, or no entry with a linked column.
        /// </summary>
        public bool IsMappingCleared()
        {
          return ((TheMapColl == null) || (TheMapColl.Count == 0) || TheMapColl.IsMappingCleared());
        }

        /// <summary>
        /// Each field gets a new list of indices in the order the columns were linked, e.g. Name
        /// (0) then Ort (4) gives [0, 4]; a field without columns writes an empty list, and keys
        /// absent from TheEditorMap are not added.
        /// </summary>
        public void WriteData()
        {
          if ((d_theMapColl != null) && (TheEditorMap != null))
          {
            foreach (var curMapEntryVM in d_theMapColl)
            {
              string sKey = curMapEntryVM.SKeyFieldName;
              List<int> curNuList = new List<int>();
              foreach (CsvMapEditorVM.HeaderEntryVM curHdEntryVM in curMapEntryVM.ItsHeaders)
              {
                curNuList.Add(curHdEntryVM.Index);
              }
              if (TheEditorMap.ContainsKey(sKey)) { TheEditorMap[sKey] = curNuList; }
            }
          }
        }

        #region Helpers
        /// <summary>
        /// Linear search by Index; returns null when no column has it, such as -1 or an index past
        /// the last column.
        /// </summary>
        private HeaderEntryVM FindHeaderVM(int idx)
        {
          HeaderEntryVM foundHdEntry = null;
          foreach (HeaderEntryVM curHEntry in TheHeadersColl)
          {
            if (curHEntry.Index == idx)
            {
              foundHdEntry = curHEntry;
              break;
            }
          }
          return foundHdEntry;
        }
        #endregion Helpers

        #endregion Methods

        /// <summary>
        /// One CSV column: its name and zero-based file position, both fixed at construction.
        /// </summary>
        public class HeaderEntryVM : ViewModelBase
        {
            #region Data
            private readonly string d_sNm = "";
            public string SName { get { return d_sNm; } }

            private readonly int d_idx = -1;
            public int Index { get { return d_idx; } }
            #endregion Data

            public HeaderEntryVM(int idx, string sNm)
            {
              d_idx = idx;
              d_sNm = sNm;
            }
        }

        /// <summary>
        /// One target field: its key, its display name and the columns linked to it.
        /// </summary>
        public class MapEntryVM : ViewModelBase
        {
            #region Data
            private readonly string d_sKeyFieldName = "";
            public string SKeyFieldName { get { return d_sKeyFieldName; } }

            private readonly string d_sUIFieldname = "";
            public string SUIFieldname { get { return d_sUIFieldname; } }

            /// <summary>
            /// Only this text raises change notification, so changes to ItsHeaders become visible
            /// only after Update.
            /// </summary>
            private string d_sItsHeaderNames = "";
            public string ItsHeaderNames
            {
              get { return d_sItsHeaderNames; }
              set
              {
                d_sItsHeaderNames = value;
                OnPropertyChanged("ItsHeaderNames");
              }
            }

            private readonly List<HeaderEntryVM> d_itsHds = new List<HeaderEntryVM>();
            #endregion Data

            #region ctor
            public MapEntryVM(string sKey, string sUIFieldname)
            {
              d_sKeyFieldName = sKey;
              d_sUIFieldname = sUIFieldname;
            }
            #endregion ctor

            /// <summary>
            /// Rebuilds the display text from ItsHeaders, e.g. columns Name at 0 and Ort at 4 give
            /// "Name (0), Ort (4)"; with no columns it is empty. Call it after each change to
            /// ItsHeaders.
            /// </summary>
            public void Update()
            {
              ItsHeaderNames = "";
              string s = "";
              foreach (HeaderEntryVM curHeaderEntryVM in ItsHeaders)
              {
                if (!string.IsNullOrEmpty(s)) { s += ", "; }
                s += string.Format("{0} ({1})", curHeaderEntryVM.SName, curHeaderEntryVM.Index);
              }
              ItsHeaderNames = s;
            }

            /// <summary>
            /// A plain list without change notification, the same instance for the entry's whole
            /// life.
            /// </summary>
            public List<HeaderEntryVM> ItsHeaders { get { return d_itsHds; } }
        } // eoc MapEntryVM

        public class MapVMColl : ObservableCollection<MapEntryVM>
        {
          public MapVMColl() { }

          /// <summary>
          /// True only when no entry has a linked column; the loop stops at the first entry that
          /// has one.
          /// </summary>
          public bool IsMappingCleared()
          {
            bool bIsCleared = false;
            foreach (var curMapEntryVM in this.Items)
            {
              if (curMapEntryVM.ItsHeaders.Count >= 1)
              {
                bIsCleared = true;
                break;
              }
            }
            return !bIsCleared;
          }

          /// <summary>
          /// Unknown keys and columns already linked are ignored, so repeated adds never create
          /// duplicates; otherwise the column is appended and the entry's text refreshed.
          /// </summary>
          public void AddHeader(string sKey, HeaderEntryVM toAddVM)
          {
            MapEntryVM curFoundEntryVM = GetMapEntryByKey(sKey);
            if (curFoundEntryVM != null)
            {
              if (!curFoundEntryVM.ItsHeaders.Contains(toAddVM))
              {
                curFoundEntryVM.ItsHeaders.Add(toAddVM);
                curFoundEntryVM.Update();
              }
            }
          }

          /// <summary>
          /// Unknown keys and columns not linked to the field leave everything unchanged.
          /// </summary>
          public void RemoveHeader(string sKey, HeaderEntryVM toRemVM)
          {
            MapEntryVM curFoundEntryVM = GetMapEntryByKey(sKey);
            if (curFoundEntryVM != null)
            {
              if (curFoundEntryVM.ItsHeaders.Contains(toRemVM))
              {
                curFoundEntryVM.ItsHeaders.Remove(toRemVM);
                curFoundEntryVM.Update();
              }
            }
          }

          /// <summary>
          /// The text is refreshed even when the field had no columns.
          /// </summary>
          public void RemoveAllHeaders(string sKey)
          {
            MapEntryVM curFoundEntryVM = GetMapEntryByKey(sKey);
            if (curFoundEntryVM != null)
            {
              curFoundEntryVM.ItsHeaders.Clear();
              curFoundEntryVM.Update();
            }
          }

          /// <summary>
          /// Returns the first entry whose key is equal under string.Compare, which is
          /// culture-aware and case-sensitive, or null when none matches.
          /// </summary>
          public MapEntryVM GetMapEntryByKey(string sKey)
          {
            MapEntryVM foundVM = null;
            foreach (MapEntryVM curVM in this.Items)
            {
              if (string.Compare(curVM.SKeyFieldName, sKey) == 0) { foundVM = curVM; break; }
            }
            return foundVM;
          }
        } // eoc ObservableCollection
    } // eoc 
} // eon
