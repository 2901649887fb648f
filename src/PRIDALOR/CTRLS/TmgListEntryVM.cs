/*
 * View model for a small table of entries. It holds the entry collection, the selected entry and
 * visibility values for the list, its header and a not-applicable text. Boolean properties drive
 * matching Visibility properties: IsNA switches between the n/a text and the list, and ShowHeader
 * sets ShowHeaderVis. Entries are built as TmgEntryVM objects, may be given their optional columns
 * through AddNoneKeyData, and are then added with AddEntry, which leaves the n/a state and copies
 * the entry's optional-column flag to the list. Each setter in both classes calls
 * OnPropertyChanged with its own property name.
 */
using System.Collections.ObjectModel;

namespace PRIDALOR.CTRLS
{
    using LIB;
    using System.Windows;

    /// <summary>
    /// kleines Viewmodel für eine einfache Liste von Tonmodulen mit wichtigen TMG-Infos zu jedem; enthält auch
    /// Sichtbarkeit von ggf. opt. Spalten in der Tabelle
    /// </summary>
    public class TmgListEntryVM: ViewModelBase
    {
        /// <summary>
        /// Starts as true while d_naVIS starts at the enum default Visible, so before any entry is
        /// added the n/a text shows and the list is collapsed without the setter having run.
        /// </summary>
        private bool d_isNA = true;
        private Visibility d_listVIS = Visibility.Collapsed;
        private Visibility d_showHeaderVis = Visibility.Collapsed;
        private bool d_showHeader;
        private bool d_showOptionalCols;
        private string d_sNotApplicableString = "n/a";
        /// <summary>
        /// Setting IsNA updates NaVIS and ListVIS together, so exactly one of them is Visible after
        /// each assignment.
        /// </summary>
        public bool IsNA
        {
            get { return d_isNA; }
            set
            {
                d_isNA = value;
                OnPropertyChanged("IsNA");
                if (d_isNA)
                {
                    NaVIS = Visibility.Visible;
                    ListVIS = Visibility.Collapsed;
                }
                else
                {
                    NaVIS = Visibility.Collapsed;
                    ListVIS = Visibility.Visible;
                }
            }
        }

        public Visibility ListVIS
        {
            get {return d_listVIS; }
            set
            {
                d_listVIS = value;
                OnPropertyChanged("ListVIS");
            }
        }

        /// <summary>
        /// Also sets ShowHeaderVis, so the assignment in the constructors keeps the two in step
        /// from the start.
        /// </summary>
        public bool ShowHeader
        {
            get { return d_showHeader; }
            set
            {
                d_showHeader = value;
                OnPropertyChanged("ShowHeader");
                if (d_showHeader)
                    ShowHeaderVis = Visibility.Visible;
                else
                    ShowHeaderVis = Visibility.Collapsed;
            }
        }

        public Visibility ShowHeaderVis
        {
            get { return d_showHeaderVis; }
            set
            {
                d_showHeaderVis = value;
                OnPropertyChanged("ShowHeaderVis");
            }
        }

        /// <summary>
        /// DoAddEntry overwrites this on every add, so the most recently added entry decides
        /// whether the optional columns show.
        /// </summary>
        public bool ShowOptionalCols
        {
            get { return d_showOptionalCols; }
            set
            {
                d_showOptionalCols = value;
                OnPropertyChanged("ShowOptionalCols");
            }
        }

        public string SNotApplicableString
        {
            get { return d_sNotApplicableString; }
            set
            {
                d_sNotApplicableString = value;
                OnPropertyChanged("SNotApplicableString");
            }
        }

        private Visibility d_naVIS;
        public Visibility NaVIS
        {
            get { return d_naVIS; }
            set
            {
                d_naVIS = value;
                OnPropertyChanged("NaVIS");
            }
        }

        // kleine Liste mit entryVMs der Module
        private ObservableCollection<TmgEntryVM> d_tmgList;
        /// <summary>
        /// Both constructors create an empty collection. DoAddEntry adds to the field directly, so
        /// it must not be null when an entry is added.
        /// </summary>
        public ObservableCollection<TmgEntryVM> TheTmgList
        {
            get { return d_tmgList; }
            set
            {
                d_tmgList = value;
                OnPropertyChanged("TheTmgList");
            }
        }

        private TmgEntryVM d_selVM;
        public TmgEntryVM SelVM
        {
            get { return d_selVM; }
            set
            {
                d_selVM = value;
                OnPropertyChanged("SelVM");
            }
        }

        /// <summary>
        /// kleines Viewmodel für einen Listeneintrag: enthält TmgKey, KA- und OGLPSL-Number,
        /// EINH-Informationen (ART, TYP, RGL, NGL)
        /// </summary>
        public class TmgEntryVM : ViewModelBase
        {
            /// <summary>
            /// Every text field starts as an empty string rather than null, so bound cells show
            /// blank until they are set.
            /// </summary>
            private string d_sKey = "";
            public string SKey
            {
                get { return d_sKey; }
                set {
                    d_sKey = value;
                    OnPropertyChanged("SKey");
                }
            }
            private string d_sKA = "";
            public string StrKA
            {
                get { return d_sKA; }
                set {
                    d_sKA = value;
                    OnPropertyChanged("StrKA");
                }
            }
            private string d_sOGLPSL = "";
            public string StrOGLPSL
            {
                get { return d_sOGLPSL; }
                set
                {
                    d_sOGLPSL = value;
                    OnPropertyChanged("StrOGLPSL");
                }
            }
            private string d_sEA = "";
            public string StrEA
            {
                get { return d_sEA; }
                set
                {
                    d_sEA = value;
                    OnPropertyChanged("StrEA");
                }
            }
            private string d_sTYP = "";
            public string StrTYP
            {
                get { return d_sTYP; }
                set
                {
                    d_sTYP = value;
                    OnPropertyChanged("StrTYP");
                }
            }
            private string d_sNGL = "";
            public string StrNGL
            {
                get { return d_sNGL; }
                set
                {
                    d_sNGL = value;
                    OnPropertyChanged("StrNGL");
                }
            }
            private string d_sRGL = "";
            public string StrRGL
            {
                get { return d_sRGL; }
                set
                {
                    d_sRGL = value;
                    OnPropertyChanged("StrRGL");
                }
            }
            private string d_sVAR = "";
            public string StrVAR
            {
                get { return d_sVAR; }
                set
                {
                    d_sVAR = value;
                    OnPropertyChanged("StrVAR");
                }
            }
            private string d_sVB = "";
            public string StrVB
            {
                get { return d_sVB; }
                set
                {
                    d_sVB = value;
                    OnPropertyChanged("StrVB");
                }
            }
            // optionale Spalten:Mengenart, Preis, Preisart; nicht änderbar
            private string d_sMengenArt = "";
            public string StrMengenArt
            {
                get { return d_sMengenArt; }
                set
                {
                    d_sMengenArt = value;
                    OnPropertyChanged("StrMengenArt");
                }
            }
            private string d_sPreis = "";
            public string StrPreis
            {
                get { return d_sPreis; }
                set
                {
                    d_sPreis = value;
                    OnPropertyChanged("StrPreis");
                }
            }
            private string d_sPreisArt = "";
            public string StrPreisArt
            {
                get { return d_sPreisArt; }
                set
                {
                    d_sPreisArt = value;
                    OnPropertyChanged("StrPreisArt");
                }
            }

            /// <summary>
            /// Assigns the nine key values through the property setters, so each assignment raises
            /// a notification. The optional columns stay empty until AddNoneKeyData is called.
            /// </summary>
            public TmgEntryVM(string sTmgKey, string sKA, string sOGLPSL, string sElemArt,
                  string sEinrTyp, string sNGL, string sRGL, string sVarGr, string sPreisRelVB)
            {
                SKey = sTmgKey;
                StrKA = sKA;
                StrOGLPSL = sOGLPSL;
                StrEA = sElemArt;
                StrTYP = sEinrTyp;
                StrNGL = sNGL;
                StrRGL = sRGL;
                StrVAR = sVarGr;
                StrVB = sPreisRelVB;
            }

            // optionale Spalten ausfüllen
            public bool d_showOptCols = false; // steht auch in listvm, wann angezeigt werden soll
            /// <summary>
            /// Fills the three optional columns and stores show in d_showOptCols, which DoAddEntry
            /// reads. Call it before the entry is added, because the flag is copied to the list
            /// only when the entry is added.
            /// </summary>
            public void AddNoneKeyData(bool show, string sMengenArt, string sPreis, string sPreisArt)
            {
                d_showOptCols = show;
                StrMengenArt = sMengenArt;
                StrPreis = sPreis;
                StrPreisArt = sPreisArt;
            }

        }

        /// <summary>
        /// ShowHeader is set through its property so ShowHeaderVis follows, and
        /// SNotApplicableString keeps its n/a default.
        /// </summary>
        public TmgListEntryVM(bool showHeader)
        {
            ShowHeader = showHeader;
            TheTmgList = new ObservableCollection<TmgEntryVM>();
        }

        /// <summary>
        /// Same as the other constructor, but replaces the default not-applicable text.
        /// </summary>
        public TmgListEntryVM(bool showHeader, string sNotApplicableString)
        {
            ShowHeader = showHeader;
            SNotApplicableString = sNotApplicableString;
            TheTmgList = new ObservableCollection<TmgEntryVM>();
        }

        /// <summary>
        /// Adds the entry without selecting it, so SelVM keeps its previous value.
        /// </summary>
        public void AddEntry(TmgEntryVM tmgE)
        {
            DoAddEntry(tmgE, false);
        }

        public void AddEntry(TmgEntryVM tmgE, bool isPreSel)
        {
            DoAddEntry(tmgE, isPreSel);
        }

        /// <summary>
        /// The first add sets IsNA to false, which shows the list instead of the n/a text, and
        /// nothing here sets it back. With isPreSel the entry also becomes SelVM. For example,
        /// adding A with show true and then B with show false leaves ShowOptionalCols false.
        /// </summary>
        private void DoAddEntry(TmgEntryVM tmgE, bool isPreSel)
        {
            IsNA = false;
            d_tmgList.Add(tmgE);
            if (isPreSel)
                SelVM = tmgE;
            ShowOptionalCols = tmgE.d_showOptCols;
        }
    }
}
