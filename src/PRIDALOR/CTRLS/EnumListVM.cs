/*
 * Keeps a selectable list of items, each keyed by either an integer or a string object key, with a
 * position key (list key) and an attached source object. Items enter through AddItem or
 * AddItemsForEnum, which skip keys already present and hand new items to AddNewItem. AddNewItem
 * applies the list's key-visibility flags, links the item back to the list, wires its change
 * callback and can select it. Assigning TheSelEntry marks that one item selected and copies its
 * key, source object and tooltip into the list's selection state, raising change notifications.
 * RemoveEntriesOfDelObjs drops items whose keys are missing from a supplied key list and renumbers
 * the list keys, and PropertyChanged on a source object surfaces as TheSrcObjChangedEntry.
 */
using PRIDALOR.LIB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace PRIDALOR.CTRLS
{
    // 09.03.2018 Klasse für SelectionBestantsListe. Es gibt eine Liste von Items (EnumListItemVM).
    // Z.B. TmgCatGruZeitenVzMe (Zeit), TmgCatTatG (TaetigkTyp,Preis,KA,OG/PSL), ...
    // Jedes Item hat: EntryName, ToolTip, ImgSource,a) IntegerObjKey, b) ListKey, c) SrcObj (normalerweise Objekt der DM-Klasse)
    // das a) Int.ObjKeyist der im DM für Zugriffe verwendete Schlüssel
    // das b) ListKey wird in der Presi-Schicht auf FensterEbene für das spätere Kopieren von Speicher-Einträgen verwendet
    // der SrcObj für den Zugriff auf die Werte bzw. für Aktionen (Löschen, Neuanlage)
    // Der neu  2.6. hinzugekommene Objektschlüssel (String) d_sObjKey wird benutzt für Zeiten (hh:mm) als Schlüssel. in w)
    // Nur eine der beiden Listen (b) oder w) ist jarweils gefüllt)
    public class EnumListVM : ViewModelBase
    {
        /// <summary>
        /// Replacing the whole collection only raises a notification; items already in it do not
        /// get the visibility flags, back reference or change callback that AddNewItem sets.
        /// </summary>
        public EnumListItemVMColl TheEnumListItemsColl
        {
            get { return d_itemsColl; }
            set
            {
                d_itemsColl = value;
                OnPropertyChanged("TheEnumListItemsColl");
            }
        }

        private EnumListItemVMColl d_itemsColl = new EnumListItemVMColl();
        private EnumListItemVM d_selEntry;
        /// <summary>
        /// Stays -1 until an integer-keyed item is selected, and keeps its last value while
        /// string-keyed items are selected.
        /// </summary>
        private int d_selIntKey = -1;
        /// <summary>
        /// Stays empty until a string-keyed item is selected, and keeps its last value while
        /// integer-keyed items are selected.
        /// </summary>
        private string d_selStringKey = "";
        /// <summary>
        /// Copied from the selected item when the selection is made; a later change to that item's
        /// SrcObj is not copied here until the item is selected again.
        /// </summary>
        private object d_selSrcObj;
        private bool d_showListKey;
        private bool d_showObjKey;
        /// <summary>
        /// Set by SrcObjPropChangedHandler to the item whose source object last raised
        /// PropertyChanged.
        /// </summary>
        private EnumListItemVM d_theSrcObjChangedEntry;
        /// <summary>
        /// Nothing in this class reads this flag; it is only stored and announced for binding.
        /// </summary>
        private bool d_IsComboClosed = true;
        private string d_sToolTip = "";

        public EnumListItemVM TheSelEntry // TheSelectedItemVM 10-09-18
        {
            get { return d_selEntry; }
            set
            {
                // Assigning null skips the whole block, so SelIntKey, SelStringKey, SelSrcObj and
                // SToolTip keep the values of the previous selection.
                d_selEntry = value;
                if (d_selEntry != null)
                {
                    // Sets IsSelected on the new item and clears it on every other item in the
                    // collection, so at most one item in the collection carries the flag.
                    UpdateIsSelected(d_selEntry);
                    // Only the key of the item's own kind is copied. If you select integer item 7
                    // and then string item "08:30", SelIntKey still returns 7.
                    switch (d_selEntry.d_keyKind)
                    {
                        case EnumListItemVM.KeyKindE.eObjKeyIsInteger:
                            d_selIntKey = d_selEntry.IntegerObjKey;
                            break;
                        case EnumListItemVM.KeyKindE.eObjKeyIsString:
                            d_selStringKey = d_selEntry.StringObjKey;
                            break;
                    }

                    // Read once here; SelSrcObj does not follow later assignments to the item's
                    // SrcObj.
                    d_selSrcObj = d_selEntry.SrcObj;

                    // Only the key property that actually changed is announced, so a binding to
                    // the other key is not refreshed.
                    switch (d_selEntry.d_keyKind)
                    {
                        case EnumListItemVM.KeyKindE.eObjKeyIsInteger:
                            // notify int property only when integer key used
                            OnPropertyChanged("SelIntKey");
                            break;
                        case EnumListItemVM.KeyKindE.eObjKeyIsString:
                            // notify string property only when string key used
                            OnPropertyChanged("SelStringKey");
                            break;
                    }
                    OnPropertyChanged("SelSrcObj");
                    // Writes the field and raises the notification by hand, which has the same
                    // effect as going through the SToolTip setter.
                    d_sToolTip = d_selEntry.SEntryTooltip;
                    OnPropertyChanged("SToolTip");
                }
                OnPropertyChanged("TheSelEntry");
                // Runs on every assignment, including null and reassigning the same item.
                DocIsDirty = true;  // 09-11-2018
            }
        }

        /// <summary>
        /// Read-only; it changes only when TheSelEntry is assigned.
        /// </summary>
        public int SelIntKey
        {
            get { return d_selIntKey; }
        }

        public string SelStringKey
        {
            get { return d_selStringKey; }
        }

        /// <summary>
        /// Source object of the last non-null selection; it can be null when the item was added
        /// without one, as AddItemsForEnum does.
        /// </summary>
        public object SelSrcObj
        {
            get { return d_selSrcObj; }
        }

        /// <summary>
        /// Setting this pushes Visible or Collapsed to the items already in the list; items added
        /// later get the current value in AddNewItem.
        /// </summary>
        public bool ShowListKey
        {
            get
            {
                return d_showListKey;
            }
            set
            {
                d_showListKey = value;
                OnPropertyChanged("ShowListKey");
                // Sichtbarkeit der einzelnen Items umschalten.
                if (d_itemsColl.Count >= 1)
                {
                    foreach (EnumListItemVM itemVM in d_itemsColl)
                    {
                        if (d_showListKey)
                        {
                            // The item's ListKeyVis setter turns this into Hidden when its
                            // IListKey is negative.
                            itemVM.ListKeyVis = Visibility.Visible;
                        }
                        else
                        {
                            itemVM.ListKeyVis = Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Setting this pushes Visible or Collapsed to the items already in the list; AddNewItem
        /// applies the same flag to items added later.
        /// </summary>
        public bool ShowObjKey
        {
            get
            {
                return d_showObjKey;
            }
            set
            {
                d_showObjKey = value;
                OnPropertyChanged("ShowObjKey");
                // Sichtbarkeit der einzelnen Items umschalten.
                if (d_itemsColl.Count >= 1)
                {
                    foreach (EnumListItemVM itemVM in d_itemsColl)
                    {
                        if (d_showObjKey)
                        {
                            itemVM.ObjKeyVis = Visibility.Visible;
                        }
                        else
                        {
                            itemVM.ObjKeyVis = Visibility.Collapsed; // 09-11-18 auf collapsed
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises its notification on every assignment, so the same item reporting twice notifies
        /// twice.
        /// </summary>
        public EnumListItemVM TheSrcObjChangedEntry
        {
            get { return d_theSrcObjChangedEntry; }
            set
            {
                d_theSrcObjChangedEntry = value;
                OnPropertyChanged("TheSrcObjChangedEntry");
            }
        }

        public bool IsComboClosed
        {
            get { return d_IsComboClosed; }
            set
            {
                d_IsComboClosed = value;
                OnPropertyChanged("IsComboClosed");
            }
        }

        public string SToolTip // sTooltip
        {
            get { return d_sToolTip; }
            set
            {
                d_sToolTip = value;
                OnPropertyChanged("SToolTip");
            }
        }

        public EnumListVM()
        {
            // 02.05.2018
        }

        /// <summary>
        /// The selected item is flagged even when it is not in the collection; only items in the
        /// collection are cleared.
        /// </summary>
        private void UpdateIsSelected(EnumListItemVM selEntry)
        {
            selEntry.IsSelected = true;
            foreach (EnumListItemVM itemVM in d_itemsColl)
            {
                if (itemVM != selEntry)
                {
                    itemVM.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Only integer-keyed items can match. When nothing matches, it returns false and leaves
        /// the selection unchanged.
        /// </summary>
        public bool SetSelectionByIntegerKeyIf(int iNum)
        {
            // Methode using wird extern benötigt (z.B. DayZeilenCTRLVM) // 10.3.18
            EnumListItemVM itemVM = FindItemVMByIntObjKey(iNum);
            if (itemVM != null)
            {
                TheSelEntry = itemVM; // 10-09-18
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only string-keyed items can match, compared with ordinal string equality. When nothing
        /// matches, it returns false and leaves the selection unchanged.
        /// </summary>
        public bool SetSelectionByStringKeyIf(string sKey)
        {
            // Methode using wird extern benötigt (z.B. DayZeilenCTRLVM) // 10.3.18
            EnumListItemVM itemVM = FindItemVMByStrObjKey(sKey);
            if (itemVM != null)
            {
                TheSelEntry = itemVM; // 10-09-18
                return true;
            }
            return false;
        }

        /// <summary>
        /// List keys are matched on items of both key kinds, and the first match in collection
        /// order is selected.
        /// </summary>
        public bool SetSelectionByListKeyIf(int iListKey)
        {
            // Methode using wird extern benötigt (z.B. DayZeilenCTRLVM) // 10.3.18
            EnumListItemVM itemVM = FindItemVMByListKey(iListKey);
            if (itemVM != null)
            {
                TheSelEntry = itemVM; // 10-09-18
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false without changes when an integer-keyed item with the same key already
        /// exists; a string-keyed item never blocks it.
        /// </summary>
        public bool AddItem(int iObjKey, int iListKey, string sEntryName, string sToolTip, string sImgPath, bool preSel, object srcObj)
        {
            return DoAddItem(iObjKey, iListKey, sEntryName, sToolTip, sImgPath, preSel, srcObj);
        }
        /// <summary>
        /// Returns false without changes when a string-keyed item with the same key already exists;
        /// integer-keyed items never block it.
        /// </summary>
        public bool AddItem(string sObjKey, int iListKey, string sEntryName, string sToolTip, string sImgPath, bool preSel, object srcObj)
        {
            return DoAddItem(sObjKey, iListKey, sEntryName, sToolTip, sImgPath, preSel, srcObj);
        }

        /// <summary>
        /// Rebuilds the list from the values of enum T. Each value not in eIgnores gets its numeric
        /// value as object key and a list key counted from 0 over the kept values only. Example:
        /// with A=0, B=1 and C=5, and B ignored, A gets object key 0 and list key 0, and C gets
        /// object key 5 and list key 1. Only the item equal to ePreSel is selected.
        /// </summary>
        public void AddItemsForEnum<T>(IList<T> eIgnores, Enum ePreSel, bool replaceUnderlinesWithSpace) // 25-08-18
        {
            string sImgPath = ""; // keine images für Enumdatenstrukturen.
            // The type check runs before Clear, so a mismatched ePreSel throws and leaves the
            // existing items untouched.
            if (ePreSel.GetType() == typeof(T))
            {
                d_itemsColl.Clear();
                // Starts at -1 because it is incremented before use, so the first kept value gets
                // list key 0.
                int iListKey = -1;
                // Values come in the order Enum.GetValues returns them, which sets the order of
                // the list keys.
                Array nTypes = Enum.GetValues(typeof(T));
                foreach (int nType in nTypes)
                {
                    T eType = (T)Enum.ToObject(typeof(T), nType);
                    // Ignored values do not advance iListKey, so the list keys stay gap-free.
                    if (!eIgnores.Contains(eType))
                    {
                        iListKey++;
                        // for each item not used to be ignored
                        string str = eType.ToString();
                        if (replaceUnderlinesWithSpace)
                        {
                            str = str.Replace("_", " ");
                        }
                        bool preSel = false;
                        if (eType.Equals(ePreSel)) { preSel = true; }
                        int iKey = nType; // entspricht der enum-int-Def z.B, TmgKatTaetigEisdiele = 3, ...
                        string sToolTip = ""; // ids // 2.5.18
                        // Enum names that share a numeric value map to the same object key, and
                        // DoAddItem drops each repeat. No source object is attached, so these
                        // items never report source changes.
                        DoAddItem(iKey, iListKey, str, sToolTip, sImgPath, preSel, null);
                    }
                }
            }
            else
            {
                // Fehler
                string sMsg = string.Format($"Aufruf EnumListVM:AddItemsForEnum hat ungueltige Parameter (Type mismatch)!");
                throw new ArgumentException(sMsg, nameof(ePreSel));
            }
        }

        /// <summary>
        /// Returns false when no integer-keyed item has this key. It changes name, tooltip and
        /// source object in place without changing the item's list key.
        /// </summary>
        public bool UpdateItem(int iObjKey, string sEntryName, string sToolTip, string sImgPath, object newSrcObj, bool preSel)
        {
            return DoUpdateItem(iObjKey, sEntryName, sToolTip, sImgPath, newSrcObj, preSel);
        }
        public bool UpdateItem(string sObjKey, string sEntryName, string sToolTip, string sImgPath, object newSrcObj, bool preSel)
        {
            return DoUpdateItem(sObjKey, sEntryName, sToolTip, sImgPath, newSrcObj, preSel);
        }

        /// <summary>
        /// Removes every item whose integer key is not in allCurObjKeys. It returns the removed
        /// keys and reports whether the selected item was among them.
        /// </summary>
        public List<int> RemoveEntriesOfDelObjs(List<int> allCurObjKeys, out bool curSelWasDeleted)
        {
            return DoRemoveEntriesOfDelObjs(allCurObjKeys, out curSelWasDeleted);
        }

        /// <summary>
        /// Same as the integer overload, with keys compared as strings.
        /// </summary>
        public List<string> RemoveEntriesOfDelObjs(List<string> allCurObjKeys, out bool curSelWasDeleted)
        {
            return DoRemoveEntriesOfDelObjs(allCurObjKeys, out curSelWasDeleted);
        }

        private bool DoAddItem(int iObjKey, int iListKey, string sEntryName, string sToolTip, string sImgPath, bool preSel, object srcObj)
        {
            // This duplicate check is what makes AddItem return false for a key that is already
            // present.
            EnumListItemVM itemVM = FindItemVMByIntObjKey(iObjKey);
            if (itemVM == null)
            {
                itemVM = new EnumListItemVM(iObjKey, iListKey, sEntryName, sToolTip, sImgPath, srcObj);
                return AddNewItem(itemVM, preSel);
            }
            return false;
        }

        private bool DoAddItem(string sObjKey, int iListKey, string sEntryName, string sToolTip, string sImgPath, bool preSel, object srcObj)
        {
            EnumListItemVM itemVM = FindItemVMByStrObjKey(sObjKey);
            if (itemVM == null)
            {
                itemVM = new EnumListItemVM(sObjKey, iListKey, sEntryName, sToolTip, sImgPath, srcObj);
                return AddNewItem(itemVM, preSel);
            }
            return false;
        }

        /// <summary>
        /// With preSel, selecting the item already copies its new tooltip; SToolTip is then set
        /// again, raising a second notification with the same text.
        /// </summary>
        private bool DoUpdateItem(int iObjKey, string sEntryName, string sToolTip, string sImgPath, object newSrcObj, bool preSel)
        {
            EnumListItemVM itemVM = FindItemVMByIntObjKey(iObjKey);
            if (itemVM != null)
            {
                itemVM.SEntryName = sEntryName;
                itemVM.SEntryTooltip = sToolTip;
                // The SrcObj setter subscribes the item to the new object's PropertyChanged when
                // it implements INotifyPropertyChanged.
                itemVM.SrcObj = newSrcObj;
                if (preSel)
                {
                    TheSelEntry = itemVM; // 10-09-18
                    SToolTip = sToolTip;
                }
                return true;
            };
            return false;
        }

        private bool DoUpdateItem(string sObjKey, string sEntryName, string sToolTip, string sImgPath, object newSrcObj, bool preSel)
        {
            EnumListItemVM itemVM = FindItemVMByStrObjKey(sObjKey);
            if (itemVM != null)
            {
                itemVM.SEntryName = sEntryName;
                itemVM.SEntryTooltip = sToolTip;
                itemVM.SrcObj = newSrcObj;
                if (preSel)
                {
                    TheSelEntry = itemVM; // 10-09-18
                    SToolTip = sToolTip;
                }
                return true;
            };
            return false;
        }

        /// <summary>
        /// Only T = int or T = string does anything; any other T returns an empty list and leaves
        /// the items unchanged. Items are gathered first and removed afterwards, because removing
        /// while enumerating an ObservableCollection throws.
        /// </summary>
        private List<T> DoRemoveEntriesOfDelObjs<T>(List<T> allCurObjKeys, out bool selEntryInvalidated)
        {
            // evtl. im DM gelöschte Einträge wieder aus der List enthfernen 
            selEntryInvalidated = false;
            List<T> l_gotRemoved = new List<T>();
            // For string this converter passes the key through as a string, so the comparison
            // below is plain string equality.
            TypeConverter convKeys = TypeDescriptor.GetConverter(typeof(T));
            bool typeIsInt = typeof(T) == typeof(int);
            bool typeIsString = typeof(T) == typeof(string);
            if (typeIsInt || typeIsString)
            {
                List<EnumListItemVM> deleted = new List<EnumListItemVM>();
                // Every item is checked, whatever its key kind; for T = int, a string-keyed item
                // is compared by its IntegerObjKey, which stays at its default of -1.
                foreach (EnumListItemVM itemVM in TheEnumListItemsColl)
                {
                    T socb = default(T);
                    if (typeIsInt)
                    {
                        socb = (T)(object)itemVM.IntegerObjKey;
                    }
                    if (typeIsString)
                    {
                        socb = (T)convKeys.ConvertFrom(itemVM.StringObjKey);
                    }
                    // An int key is never null, so for T = int this test always passes.
                    if (socb != null)
                    {
                        if (!allCurObjKeys.Contains(socb))
                        {
                            deleted.Add(itemVM);
                        }
                    }
                }
                if (deleted.Count >= 1)
                {

                    foreach (EnumListItemVM itemVM in deleted)
                    {
                        T socb = default (T);
                        if (typeIsInt)
                        {
                            socb = (T)(object)itemVM.IntegerObjKey;
                        }
                        if (typeIsString)
                        {
                            socb = (T)convKeys.ConvertFrom(itemVM.StringObjKey);
                        }
                        if (socb != null)
                        {
                            l_gotRemoved.Add(socb);
                            // 5.5.18
                            if (TheSelEntry == itemVM)
                            {
                                selEntryInvalidated = true;
                                TheSelEntry = TheEnumListItemsColl[0];
                            }
                            TheEnumListItemsColl.Remove(itemVM);
                        }
                    }
                    // Keys updaten
                    int iGetKey = -1;
                    foreach (EnumListItemVM itemVM in TheEnumListItemsColl)
                    {
                        iGetKey++;
                        itemVM.IListKey = iGetKey;
                    }

                }
            }
            return l_gotRemoved;
        }

        /// <summary>
        /// Returns false only for a null item. ListKeyVis is set after the constructor has stored
        /// IListKey, so a negative list key turns a Visible request into Hidden here.
        /// </summary>
        private bool AddNewItem(EnumListItemVM itemVM, bool preSel)
        {
            if (itemVM != null)
            {
                // Back reference from the item to the list that now holds it.
                itemVM.d_itsListVM = this;
                if (d_showListKey)
                {
                    itemVM.ListKeyVis = Visibility.Visible;
                }
                else
                {
                    itemVM.ListKeyVis = Visibility.Collapsed;
                }
                if (d_showObjKey)
                {
                    itemVM.ObjKeyVis = Visibility.Visible;
                }
                else
                {
                    itemVM.ObjKeyVis = Visibility.Collapsed;
                }
                // ggf. Property changed event auf neues Objekt legen => TheSrcObeChangedEntry setzen
                itemVM.EvSrcObjChg = SrcObjPropChangedHandler;
                d_itemsColl.Add(itemVM);
                if (preSel)
                {
                    TheSelEntry = itemVM; // 10-09-18
                    SToolTip = itemVM.SEntryTooltip;
                }
                return true;
            };
            return false;
        }

        /// <summary>
        /// Receives the item itself as sender, as raised by EnumListItemVM.SrcObj_PropertyChanged,
        /// and ignores any other sender.
        /// </summary>
        public void SrcObjPropChangedHandler(object sender, EventArgs e)
        {
            EnumListItemVM itemVM = sender as EnumListItemVM;
            if (itemVM != null)
            {
                TheSrcObjChangedEntry = itemVM;
            }
        }

        /// <summary>
        /// Returns null both when no integer-keyed item matches and when the matching item has no
        /// source object.
        /// </summary>
        public object GetObjectByIntKeyIf(int iKeyToFind)
        {
            // Methode using wird extern benötigt  // 10.3.18
            EnumListItemVM itemVM = FindItemVMByIntObjKey(iKeyToFind);
            if (itemVM != null)
            {
                return itemVM.SrcObj;
            }
            return null;
        }

        public object GetObjectByStrKeyIf(string sKeyToFind)
        {
            // Methode using wird extern benötigt  // 10.3.18
            EnumListItemVM itemVM = FindItemVMByStrObjKey(sKeyToFind);
            if (itemVM != null)
            {
                return itemVM.SrcObj;
            }
            return null;
        }

        /// <summary>
        /// Searches items of both key kinds by list key; null means no match or no source object.
        /// </summary>
        public object GetObjectByListKey(int iListKeyToFind)
        {
            // Methode using wird extern benötigt  // 10.3.18
            EnumListItemVM itemVM = FindItemVMByListKey(iListKeyToFind);
            if (itemVM != null)
            {
                return itemVM.SrcObj;
            }
            return null;
        }

        /// <summary>
        /// Linear search that returns the first integer-keyed item with this key, or null;
        /// string-keyed items are skipped even though they also carry IntegerObjKey -1.
        /// </summary>
        public EnumListItemVM FindItemVMByIntObjKey(int iKeyToFind)
        {
            EnumListItemVM foundEntry = null;
            foreach (EnumListItemVM itemVM in d_itemsColl)
            {
                if (itemVM.d_keyKind == EnumListItemVM.KeyKindE.eObjKeyIsInteger)
                {
                    if (itemVM.IntegerObjKey == iKeyToFind)
                    {
                        foundEntry = itemVM;
                        break;
                    }
                }
            }
            return foundEntry;
        }

        /// <summary>
        /// Linear search that returns the first string-keyed item with an equal key, or null.
        /// </summary>
        public EnumListItemVM FindItemVMByStrObjKey(string sKeyToFind)
        {
            EnumListItemVM foundEntry = null;
            foreach (EnumListItemVM itemVM in d_itemsColl)
            {
                if (itemVM.d_keyKind == EnumListItemVM.KeyKindE.eObjKeyIsString)
                {
                    if (itemVM.StringObjKey == sKeyToFind)
                    {
                        foundEntry = itemVM;
                        break;
                    }
                }
            }
            return foundEntry;
        }

        /// <summary>
        /// Ignores key kind; after RemoveEntriesOfDelObjs the list keys are consecutive from 0, so
        /// a key is found by its position.
        /// </summary>
        public EnumListItemVM FindItemVMByListKey(int iListKeyToFind)
        {
            EnumListItemVM foundEntry = null;
            foreach (EnumListItemVM itemVM in d_itemsColl)
            {
                if (itemVM.IListKey == iListKeyToFind)
                {
                    foundEntry = itemVM;
                    break;
                }
            }
            return foundEntry;
        }

        // innere Klasse
        public class EnumListItemVM : ViewModelBase
        {
            /// <summary>
            /// Fixed by the constructor used; it decides which of the Find methods can find the
            /// item and which Sel*Key property a selection updates.
            /// </summary>
            public enum KeyKindE
            {
                eObjKeyIsInteger = 0,
                eObjKeyIsString = 1
            }

            /// <summary>
            /// Single delegate rather than an event; AddNewItem overwrites it with the owning
            /// list's handler.
            /// </summary>
            public EventHandler EvSrcObjChg;
            public KeyKindE d_keyKind;

            #region properties cells in ItemVM

            public string SEntryName // sEintragsName // 09-11-18
            {
                get { return d_sEntryName; }
                set { d_sEntryName = value; OnPropertyChanged("SEntryName"); }
            }

            public string SEntryTooltip // sEintragsTooltip // 09-11-18
            {
                get { return d_sEntryTooltip; }
                set { d_sEntryTooltip = value; OnPropertyChanged("SEntryTooltip"); }
            }

            /// <summary>
            /// Also refreshes SObjKeyText; only the integer constructor sets this, so for
            /// string-keyed items it stays -1.
            /// </summary>
            public int IntegerObjKey // iObjSchluessel // 19.11.18
            {
                get { return d_iObjKey; }
                set { d_iObjKey = value; OnPropertyChanged("IntegerObjKey"); d_sObjKeyText = d_iObjKey.ToString(); OnPropertyChanged("SObjKeyText"); }
            }

            /// <summary>
            /// Also refreshes SObjKeyText with the string key; only the string constructor sets
            /// this.
            /// </summary>
            public string StringObjKey // sObjSchluessel // 29.12.18
            {
                get { return d_sObjKey; }
                set { d_sObjKey = value; OnPropertyChanged("StringObjKey"); d_sObjKeyText = d_sObjKey; OnPropertyChanged("SObjKeyText"); }
            }

            /// <summary>
            /// Text form of whichever object key was assigned last, shown when ObjKeyVis is
            /// Visible.
            /// </summary>
            public string SObjKeyText  // 09-11-18
            {
                get { return d_sObjKeyText; }
            }

            public Visibility ObjKeyVis // 09-11-18
            {
                get { return d_objKeyVis; }
                set { d_objKeyVis = value; OnPropertyChanged("ObjKeyVis"); }
            }

            public int IListKey // iListenSchluessel // 19.11.18
            {
                get { return d_iListKey; }
                set { d_iListKey = value; OnPropertyChanged("IListKey"); }
            }

            /// <summary>
            /// A Visible request becomes Hidden while IListKey is negative, so the slot keeps its
            /// layout space. This is decided only when the value is set; a later change to IListKey
            /// does not re-evaluate it. Example: ShowListKey true with list key -1 gives Hidden.
            /// </summary>
            public Visibility ListKeyVis // 25-03-19 // 09-11-18
            {
                get { return d_listKeyVis; }
                set
                {
                    if (value == Visibility.Visible)
                    {
                        if (IListKey < 0)
                        {
                            d_listKeyVis = Visibility.Hidden;
                        }
                        else
                        {
                            d_listKeyVis = value;
                        }
                    }
                    else
                    {
                        d_listKeyVis = value;
                    }
                    OnPropertyChanged("ListKeyVis");
                }
            }

            public string SImgSource  // sBildQuelle // 09-11-18
            {
                get { return d_sImgSource; }
                set
                {
                    d_sImgSource = value;
                    OnPropertyChanged("SImgSource");
                }
            }

            public Visibility ImgVis // stw. muss hier auch nicht sein (nur VM Abspecken ;) // 09-11-18
            {
                get { return d_imgVis; }
                set
                {
                    d_imgVis = value;
                    OnPropertyChanged("ImgVis");
                }
            }

            /// <summary>
            /// Each assignment subscribes SrcObj_PropertyChanged to the new object when it
            /// implements INotifyPropertyChanged, so its property changes reach EvSrcObjChg.
            /// </summary>
            public object SrcObj // quellreferenzobjekt // 3.5.18 // 09-11-18
            {
                get { return d_srcObj; }
                set
                {
                    d_srcObj = value;
                    OnPropertyChanged("SrcObj");
                    INotifyPropertyChanged iNotifyPropChanged = d_srcObj as INotifyPropertyChanged;
                    if (iNotifyPropChanged != null)
                    {
                        iNotifyPropChanged.PropertyChanged += new PropertyChangedEventHandler(SrcObj_PropertyChanged);
                    }

                }
            }

            public bool IsSelected // 09-11-18 //bIstAusgewaehlt
            {
                get { return d_isSelected; }
                set
                {
                    d_isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }

            // lokale Vars ...
            private string d_sEntryName = "";
            private string d_sEntryTooltip = "";
            private int d_iObjKey = -1;
            private string d_sObjKey = "";
            private string d_sObjKeyText = "";
            private Visibility d_objKeyVis = Visibility.Collapsed;
            private int d_iListKey = -1;
            private Visibility d_listKeyVis = Visibility.Collapsed;
            private string d_sImgSource = "";
            /// <summary>
            /// Starts Hidden and is changed only by the ImgVis setter; the constructors and list
            /// methods never touch it.
            /// </summary>
            private Visibility d_imgVis = Visibility.Hidden; // geht um sichtbarkeit des dataimage Teils der DataTemplate (AnzeigeTypDaten)
            private object d_srcObj;
            private bool d_isSelected;
            public EnumListVM d_itsListVM;
            #endregion properties cells in ItemVM

            /// <summary>
            /// Forwards the source object's change with this item as sender. Before AddNewItem
            /// wires EvSrcObjChg, the null check drops any change.
            /// </summary>
            private void SrcObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (EvSrcObjChg != null) // hier EvSrcObjChg auslösen, 
                {
                    EvSrcObjChg(this, e); // feuern und in TmgZeitenVzMeCtrlVM behandeln => EnumListVM.TheSrcObjChangedEntry = itemVM;
                }
            }

            /// <summary>
            /// Sets d_keyKind first, then the visible fields. ListKeyVis and ObjKeyVis keep their
            /// defaults until AddNewItem applies the list's flags.
            /// </summary>
            public EnumListItemVM(int iObjKey, int iListKey, string sEntryName, string sToolTip, string sImgSource, object srcObj)
            {
                d_keyKind = KeyKindE.eObjKeyIsInteger;
                SEntryName = sEntryName;
                SEntryTooltip = sToolTip;
                IntegerObjKey = iObjKey;
                IListKey = iListKey;
                SrcObj = srcObj;
                SImgSource = sImgSource;
            }

            /// <summary>
            /// Same as the integer constructor, but marks the item as string-keyed; IntegerObjKey
            /// keeps -1.
            /// </summary>
            public EnumListItemVM(string sObjKey, int iListKey, string sEntryName, string sToolTip, string sImgSource, object srcObj)
            {
                d_keyKind = KeyKindE.eObjKeyIsString;
                SEntryName = sEntryName;
                SEntryTooltip = sToolTip;
                StringObjKey = sObjKey;
                IListKey = iListKey;
                SrcObj = srcObj;
                SImgSource = sImgSource;
            }
        }

        // innere Klasse
        public class EnumListItemVMColl : ObservableCollection<EnumListItemVM>
        {
            /// <summary>
            /// Only passes the change on to ObservableCollection, so behavior matches the base
            /// collection.
            /// </summary>
            protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                base.OnCollectionChanged(e);
            }
        }
    }
}
