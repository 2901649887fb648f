/*
 * Builds a sorted list of units of measure for a selector control. Each constructor loads a
 * translated string dictionary, for the given language or the library default, and FillList turns
 * pairs of long and short names into MehItemVm entries. The title also comes from that dictionary,
 * with ": " appended. After all entries are added the list is sorted, and MehItemVm.CompareTo
 * orders by short name. The displayed order therefore follows the abbreviations of the chosen
 * language, not the order of the AddEntry calls. SelItemVm holds the user's choice and raises a
 * change notification for binding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;


namespace PRIDALOR.CTRLS
{
  public class CRBMengeneinheitSelectorVm : LIB.ViewModelBase
  {
    #region CnstrAndInit
    public CRBMengeneinheitSelectorVm()
    {
      this.FillList(LIB.StringTranslator.sLgDefault);
    }

    public CRBMengeneinheitSelectorVm(string sLanguage)
    {
      this.FillList(sLanguage);
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a missing key, so every key used
    /// below must be present in the translation for the language, or construction fails.
    /// </summary>
    private void FillList( string sLanguage)
    {
      Dictionary<string, string> translatedDict = null;
      translatedDict = LIB.StringTranslator.GetTranslatedDictionaryFromXML(LIB.StringTranslator.sRgNmDartusEditor, sLanguage);

      this.STitel = translatedDict["MEH-Titel"];
      STitel += ": ";

      AddEntry(translatedDict["MEH-Hektoliter"], translatedDict["MEHShort-Hektoliter"]);
      AddEntry(translatedDict["MEH-Kilogramm"], translatedDict["MEHShort-Kilogramm"]);
      AddEntry(translatedDict["MEH-Leistungseinheit"], translatedDict["MEHShort-Leistungseinheit"]);
      AddEntry(translatedDict["MEH-Liter"], translatedDict["MEHShort-Liter"]);
      AddEntry(translatedDict["MEH-Meter"], translatedDict["MEHShort-Meter"]);
      AddEntry(translatedDict["MEH-Quadratmeter"], translatedDict["MEHShort-Quadratmeter"]);
      AddEntry(translatedDict["MEH-Kilojoule"], translatedDict["MEHShort-Kilojoule"]);
      AddEntry(translatedDict["MEH-Kubikmeter"], translatedDict["MEHShort-Kubikmeter"]);
      AddEntry(translatedDict["MEH-Monate"], translatedDict["MEHShort-Monate"]);
      AddEntry(translatedDict["MEH-Prozent"], translatedDict["MEHShort-Prozent"]);
      AddEntry(translatedDict["MEH-Promille"], translatedDict["MEHShort-Promille"]);
      AddEntry(translatedDict["MEH-Stueck"], translatedDict["MEHShort-Stueck"]);
      AddEntry(translatedDict["MEH-Global"], translatedDict["MEHShort-Global"]);
      AddEntry(translatedDict["MEH-Pauschal"], translatedDict["MEHShort-Pauschal"]);
      AddEntry(translatedDict["MEH-Stunden"], translatedDict["MEHShort-Stunden"]);
      AddEntry(translatedDict["MEH-Tag"], translatedDict["MEHShort-Tag"]);
      AddEntry(translatedDict["MEH-Tonne"], translatedDict["MEHShort-Tonne"]);
      AddEntry(translatedDict["MEH-Wochen"], translatedDict["MEHShort-Wochen"]);

      // Sorting runs once after all adds and uses MehItemVm.CompareTo, a culture-sensitive string
      // comparison of the short names.
      d_mehList.Sort();
    }
    #endregion // CnstrAndInit

    #region Public
    /// <summary>
    /// This default is only visible until FillList replaces it with the translated title.
    /// </summary>
    private string d_sTitel = "Mengeneinheit";
    public string STitel
    {  
      get { return this.d_sTitel; }
      set
      {
        this.d_sTitel = value;
        OnPropertyChanged("STitel");
      }
    }

    /// <summary>
    /// FillList does not set this text, so it keeps this default unless a caller assigns it.
    /// </summary>
    private string d_msgHasNotMEH = "(Keine Mengeneinheit)";
    public string SMsgHasNotMEH
    {
      get { return this.d_msgHasNotMEH; }
      set
      {
        this.d_msgHasNotMEH = value;
        OnPropertyChanged("SMsgHasNotMEH");
      }
    }

    private MehItemVm d_selItemVm = null;
    public MehItemVm SelItemVm
    {
      get { return d_selItemVm; }
      set
      {
        d_selItemVm = value;
        OnPropertyChanged("SelItemVm");
      }
    }

    /// <summary>
    /// The list is filled once in the constructor and never replaced; the property exposes the same
    /// instance.
    /// </summary>
    private LIB.SortableObservableCollection<MehItemVm> d_mehList = new LIB.SortableObservableCollection<MehItemVm>();
    public LIB.SortableObservableCollection<MehItemVm> MehList
    {
      get { return this.d_mehList; }
    }
    #endregion // Public

    #region Helper
    private void AddEntry( string sNm, string sNmShort)
    {
      MehItemVm mehItemVm= new MehItemVm();
      mehItemVm.SMeh = sNm;
      mehItemVm.SMehShort = sNmShort;
      d_mehList.Add(mehItemVm);
    }
    #endregion //Helper

    #region SubClass
    public class MehItemVm : LIB.ViewModelBase, IComparable
    {
      private string sMeh     = "";
      public string SMeh
      {
        get { return this.sMeh; }
        set
        {
          sMeh = value;
          OnPropertyChanged("SMeh");
        }
      }

      private string sMehShort     = "";
      public string SMehShort
      {
        get { return this.sMehShort; }
        set
        {
          sMehShort = value;
          OnPropertyChanged("SMehShort");
        }
      }

      #region IComparable Members
      /// <summary>
      /// If obj is not a MehItemVm, the as-cast yields null and the next line throws
      /// NullReferenceException.
      /// </summary>
      public int CompareTo(object obj)
      {
        MehItemVm mehItemVm = obj as MehItemVm;
        return this.sMehShort.CompareTo(mehItemVm.sMehShort);
      }
      #endregion IComparable Mehmbers

    }
    #endregion //internal classes
  } //class
} //namespace
