/*
 * View model for choosing a document type. FillList rebuilds DocTypeList from the fixed CRB codes,
 * the catalog code and the MLV entry according to three flags, and each flag setter rebuilds the
 * list at once. After every rebuild the previous selection is restored by its code, or else the
 * first entry is selected, so SelItemVM points to an item of the current list unless that list is
 * empty.
 */
using System.Collections.ObjectModel;
using PRIDALOR.LIB;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Auswahl der Dokumentart (CRB-Codes B..K, Katalog P, MLV)
    /// </summary>
    public class CRBDocTypeSelectorVM : ViewModelBase
    {
        #region Data
        /// <summary>
        /// Codes in display order; each long name is looked up through PrintDokTypeInfo when
        /// AddEntry adds the entry.
        /// </summary>
        private static readonly string[] sCRBCodes = { "B", "C", "D", "E", "F", "G", "H", "K" };
        private const string sKatalogCode = "P";
        private const string sMLVCode = "MLV";

        private bool d_restrictToCRBCodes = false;
        private bool d_restrictToKatalogCodes = false;
        private bool d_showEntryMLV = true;
        #endregion Data

        public CRBDocTypeSelectorVM()
        {
            FillList();
        }

        #region Properties
        private readonly ObservableCollection<DocTypeItemVM> d_docTypeList = new ObservableCollection<DocTypeItemVM>();
        public ObservableCollection<DocTypeItemVM> DocTypeList { get { return d_docTypeList; } }

        private DocTypeItemVM d_selItemVM = null;
        public DocTypeItemVM SelItemVM
        {
            get { return d_selItemVM; }
            set
            {
                d_selItemVM = value;
                OnPropertyChanged("SelItemVM");
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Selects the first item with the given code; with no match, including a null code, the
        /// current selection stays as it was.
        /// </summary>
        public void PreSelect(string sDocCode)
        {
            foreach (DocTypeItemVM itemVM in d_docTypeList)
            {
                if (itemVM.d_docCode == sDocCode)
                {
                    SelItemVM = itemVM;
                    break;
                }
            }
        }

        public void RestrictToCRBCodes(bool bRestrict)
        {
            d_restrictToCRBCodes = bRestrict;
            FillList();
        }

        public void RestrictToKatalogCodes(bool bRestrict)
        {
            d_restrictToKatalogCodes = bRestrict;
            FillList();
        }

        public void ShowEntryMLV(bool bShow)
        {
            d_showEntryMLV = bShow;
            FillList();
        }

        /// <summary>
        /// Example: with no restriction and MLV shown the list holds ten entries, B to K, then P
        /// and MLV; after RestrictToCRBCodes(true) it holds eight, and a previous selection of P
        /// falls back to B. Setting both restrictions leaves the list empty.
        /// </summary>
        private void FillList()
        {
            // The selected code is saved before Clear because the old item objects are discarded
            // and replaced by new ones.
            string sSelCode = (d_selItemVM != null) ? d_selItemVM.d_docCode : null;
            d_docTypeList.Clear();

            if (!d_restrictToKatalogCodes)
            {
                foreach (string sCode in sCRBCodes)
                {
                    AddEntry(sCode);
                }
            }
            if (!d_restrictToCRBCodes)
            {
                AddEntry(sKatalogCode);
            }
            // MLV appears only without either restriction, and its code doubles as its displayed
            // name instead of a PrintDokTypeInfo lookup.
            if (d_showEntryMLV && !d_restrictToCRBCodes && !d_restrictToKatalogCodes)
            {
                d_docTypeList.Add(new DocTypeItemVM(sMLVCode, sMLVCode));
            }

            // The field is reset without notification so that only items of the new list can be
            // selected; the property setter then raises SelItemVM for the chosen item, while an
            // empty list leaves the selection null without a notification.
            d_selItemVM = null;
            PreSelect(sSelCode);
            if (d_selItemVM == null && d_docTypeList.Count != 0)
            {
                SelItemVM = d_docTypeList[0];
            }
        }

        private void AddEntry(string sCode)
        {
            string sLong = PrintDokTypeInfo.GetNameForType(PrintDokTypeInfo.GetInternalTypeFromSCode(sCode), false);
            d_docTypeList.Add(new DocTypeItemVM(sCode, sLong));
        }
        #endregion Methods

        #region SubClass
        public class DocTypeItemVM : ViewModelBase
        {
            public readonly string d_docCode;

            private readonly string d_sDocTLong;
            public string SDocTLong { get { return d_sDocTLong; } }

            public DocTypeItemVM(string sDocCode, string sDocTLong)
            {
                d_docCode = sDocCode;
                d_sDocTLong = sDocTLong;
            }
        }
        #endregion SubClass
    }
}
