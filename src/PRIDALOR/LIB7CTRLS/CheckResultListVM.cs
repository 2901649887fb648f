/*
 * Keeps a titled list of check results for display. Each Add method wraps a message and its
 * severity (error, warning or ok/info) in an EntryVM and appends it to one ObservableCollection,
 * so bound views see every addition and the single reset from ClearAll. Entries keep insertion
 * order, and duplicates are kept.
 */
using System.Collections.ObjectModel;
using PRIDALOR.LIB;

namespace PRIDALOR.LIB7CTRLS
{
    /// <summary>
    /// Liste der Prüfresultate (Fehler, Warnungen, Hinweise) mit Titel
    /// </summary>
    public class CheckResultListVM : ViewModelBase
    {
        public CheckResultListVM(string sTitle)
        {
            STitle = sTitle;
        }

        #region Properties
        public string STitle { get; }

        /// <summary>
        /// Readonly only fixes the collection instance. Entries hands out this same instance, so
        /// callers can change its contents too.
        /// </summary>
        private readonly ObservableCollection<EntryVM> d_entries = new ObservableCollection<EntryVM>();
        public ObservableCollection<EntryVM> Entries { get { return d_entries; } }
        #endregion Properties

        #region Methods
        public void AddEntryError(string sMsg)   { d_entries.Add(new EntryVM(EntryVM.ResT.error, sMsg)); }
        public void AddEntryWarning(string sMsg) { d_entries.Add(new EntryVM(EntryVM.ResT.warning, sMsg)); }
        public void AddEntryOkInfo(string sMsg)  { d_entries.Add(new EntryVM(EntryVM.ResT.okInfo, sMsg)); }

        public void ClearAll()
        {
            d_entries.Clear();
        }
        #endregion Methods

        #region SubClass
        public class EntryVM : ViewModelBase
        {
            public enum ResT
            {
                error,
                warning,
                okInfo
            }

            public ResT EResT { get; }
            public string SMsg { get; }

            public EntryVM(ResT eResT, string sMsg)
            {
                EResT = eResT;
                SMsg = sMsg;
            }
        }
        #endregion SubClass
    }
}
