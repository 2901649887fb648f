/*
 * A view model for a list of licensed catalog versions with a selected entry, two commands and the
 * state of a download display. Each VersInfo row carries a license status (green, yellow or red),
 * and the selected row's status decides which command is enabled. Showing the selected version
 * needs green and no running download; downloading needs yellow. The commands do no work
 * themselves but raise EvShowSelectedVersion or EvDownloadFile for the owner, who also sets the
 * download and title properties. The list's default collection view is sorted by version number,
 * descending. Reset clears title, list and selection and re-runs Init.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections;

namespace PRIDALOR.CTRLS
{
  public class LicVersSelectorVm : LIB.ViewModelBase 
  {
    /// <summary>
    /// EvSelVersChanged fires after every SelVers assignment, including assignments of null from
    /// ClearAll and assignments of the same value.
    /// </summary>
    public delegate void SelVersChanged();
    public event SelVersChanged EvSelVersChanged;

    /// <summary>
    /// These are plain delegate fields rather than events; handlers attach with +=, and the command
    /// methods invoke them only when non-null.
    /// </summary>
    public EventHandler EvDownloadFile;
    public EventHandler EvShowSelectedVersion;

    public enum UsageType { eUnknown, eForNPK, eForBKP_H, eForBKP_T, }
    UsageType d_itsUsage;
    public UsageType ItsUsage { get { return this.d_itsUsage; } }

    private Visibility d_actionButtonVis = Visibility.Collapsed;
    public Visibility ActionButtonVis
    {
      get { return this.d_actionButtonVis; }
      set
      {
        this.d_actionButtonVis = value;
        OnPropertyChanged("ActionButtonVis");
      }
    }

    #region Commands
    /// <summary>
    /// Created lazily on first access and then reused; the CanExecute lambda reads
    /// CmdShowSelVersCanExecute each time it is queried.
    /// </summary>
    LIB.RelayCommand d_selCmd;
    public LIB.RelayCommand CmdShowSelVers
    {
      get
      {
        if (d_selCmd == null)
          d_selCmd = new LIB.RelayCommand(param => this.CmdShowSelVersExecute(), param => this.CmdShowSelVersCanExecute);
        return d_selCmd;
      }
    }

    LIB.RelayCommand d_downloadFileCmd;
    public LIB.RelayCommand CmdDownloadFile
    {
      get
      {
        if (d_downloadFileCmd == null)
          d_downloadFileCmd = new LIB.RelayCommand(param => this.CmdDownloadFileExecute(), param => this.CmdDownloadFileCanExecute);
        return d_downloadFileCmd;
      }
    }
    #endregion

    #region Download
    /// <summary>
    /// Raises no PropertyChanged; it only affects the commands through their CanExecute properties,
    /// which read it on each query.
    /// </summary>
    public bool DownloadIsBusy { get; set; }

    private Visibility d_downloadStarted = Visibility.Collapsed;
    public Visibility DownloadStartetVis
    {
      get { return d_downloadStarted; }
      set
      {
        d_downloadStarted = value;
        OnPropertyChanged("DownloadStartetVis");
      }
    }

    private string d_sDownloadButtonText = "Katalogversion downloaden";
    public string SDownloadButtonText
    {
      get { return d_sDownloadButtonText; }
      set
      {
        d_sDownloadButtonText = value;
        OnPropertyChanged("SDownloadButtonText");
      }
    }

    private string d_sDownLoadProgressText = "";
    public string SDownLoadProgressText
    {
      get { return d_sDownLoadProgressText; }
      set
      {
        d_sDownLoadProgressText = value;
        OnPropertyChanged("SDownLoadProgressText");
      }
    }


    private Visibility d_downloadProgressBarVis = Visibility.Collapsed;
    public Visibility DownloadProgressBarVis
    {
      get { return d_downloadProgressBarVis; }
      set
      {
        d_downloadProgressBarVis = value;
        OnPropertyChanged("DownloadProgressBarVis");
      }
    }

    double d_dblDownLoadProgressValue = 0.0;
    public double DownLoadProgressValue
    {
      get { return d_dblDownLoadProgressValue; }
      set
      {
        d_dblDownLoadProgressValue = value;
        OnPropertyChanged("DownLoadProgressValue");
      }
    }

    bool d_downLoadProgressIndeterminate = true;
    public bool DownLoadProgressIndeterminate
    {
      get { return d_downLoadProgressIndeterminate; }
      set
      {
        d_downLoadProgressIndeterminate = value;
        OnPropertyChanged("DownLoadProgressIndeterminate");
      }
    }
    #endregion // Download
    
    #region Title
    private string d_sTitle = "";
    public string STitle
    {
      get { return d_sTitle; }
      set
      {
        d_sTitle = value;
        OnPropertyChanged("STitle");
        // STitleNoNL is recomputed on every STitle set: a hyphen followed by a newline is removed
        // together with the newline, and other newlines become spaces.
        d_sTitleNoNL = ToolBox.ReplaceNLRemoveHyphen(d_sTitle);
        OnPropertyChanged("STitleNoNL");
      }
    }

    private string d_sTitleNoNL = "";
    public string STitleNoNL { get { return d_sTitleNoNL; } }

    private Visibility d_titleVis = Visibility.Collapsed;
    public Visibility TitleVis
    {
      get { return d_titleVis; }
      set
      {
        d_titleVis = value;
        OnPropertyChanged("TitleVis");
      }
    }
    #endregion // Title

    #region VersList
    private ObservableCollection<VersInfo> d_versInfoList = new ObservableCollection<VersInfo>();
    public ObservableCollection<VersInfo> VersInfoList { get { return this.d_versInfoList; } }

    public class VersInfo : LIB.ViewModelBase 
    {
      public enum eLizE { eNotSet, eGreen, eYellow, eRed }

      /// <summary>
      /// Both are plain fields without change notification; d_iVers of -1 marks an unset version
      /// and is the key the list is sorted by.
      /// </summary>
      public eLizE e_LizStatus;
      public int d_iVers = -1;

      TrafficLightVm1 d_lizStateLight;
      public TrafficLightVm1 LizStateLight
      {
        get { return d_lizStateLight; }
        set
        {
          d_lizStateLight = value;
          OnPropertyChanged("LizStateLight");
        }
      }

      string d_sJustDownloadedMarker = "";
      public string SJustDownloadedMarker
      {
        get { return d_sJustDownloadedMarker; }
        set
        {
          d_sJustDownloadedMarker = value;
          OnPropertyChanged("SJustDownloadedMarker");
        }
      }

      string d_sVers = "";
      public string SVers
      {
        get { return d_sVers; }
        set
        {
          d_sVers = value;
          OnPropertyChanged("SVers");
        }
      }

      string d_sHintLizStatus = "";
      public string SHintLizStatus
      {
        get { return d_sHintLizStatus; }
        set
        {
          d_sHintLizStatus = value; 
          OnPropertyChanged("SHintLizStatus");
        }
      }

      string d_sValidLizFile = "";
      public string SValidLizFile
      {
        get { return d_sValidLizFile; }
        set
        {
          d_sValidLizFile = value;
          OnPropertyChanged("SValidLizFile");
        }
      }

      public string d_ValidLizenzFile;

      string d_sValidLizPath = "";
      public string SValidLizPath
      {
        get { return d_sValidLizPath; }
        set
        {
          d_sValidLizPath = value;
          OnPropertyChanged("SValidLizPath");
        }
      }

      string d_sLizFilesChecked = "";
      public string SLizFilesChecked
      {
        get { return d_sLizFilesChecked; }
        set
        {
          d_sLizFilesChecked = value;
          OnPropertyChanged("SLizFilesChecked");
        }
      }

      string d_sLizPathesChecked = "";
      public string SLizPathesChecked
      {
        get { return d_sLizPathesChecked; }
        set
        {
          d_sLizPathesChecked = value;
          OnPropertyChanged("SLizPathesChecked");
        }
      }

      /// <summary>
      /// The four date strings below raise no change notification, and Clear leaves them as they
      /// are.
      /// </summary>
      string d_sFromDays = "";
      public string SFromDays
      {
        get { return d_sFromDays; }
        set
        {
          d_sFromDays = value;
        }
      }

      string d_sFromDt = "";
      public string SFromDt
      {
        get { return d_sFromDt; }
        set
        {
          d_sFromDt = value;
        }
      }

      string d_sUntilDt = "";
      public string SUntilDt
      {
        get { return d_sUntilDt; }
        set
        {
          d_sUntilDt = value;
        }
      }

      string d_sUntilDays = "";
      public string SUntilDays
      {
        get { return d_sUntilDays; }
        set
        {
          d_sUntilDays = value;
        }
      }

      /// <summary>
      /// Resets the row to its unset state: version -1, status eNotSet and no traffic light.
      /// </summary>
      public void Clear()
      {
        d_iVers = -1;
        e_LizStatus = eLizE.eNotSet;
        SVers = "";
        SHintLizStatus = "";
        SValidLizFile = "";
        SValidLizPath = "";
        SLizFilesChecked = "";
        SLizPathesChecked = "";
        LizStateLight = null;
        SJustDownloadedMarker = "";
      }

    } // VersInfo

    #endregion VersList

    #region VersSelection

    private VersInfo d_selVers = null;
    

    public VersInfo SelVers
    {
      get { return d_selVers; }
      set
      {
        d_selVers = value;
        OnPropertyChanged("SelVers");
        if (EvSelVersChanged != null)
          EvSelVersChanged();
      }
    }  
    #endregion VersSelection

    public LicVersSelectorVm(UsageType eUsage)
    {
      this.d_itsUsage = eUsage;
      this.Init();
      // For an ObservableCollection, WPF's default view is a ListCollectionView, which the cast
      // relies on. The custom sort applies to that shared view, so versions 3, 7 and 5 appear as
      // 7, 5, 3 in every binding that uses it.
      ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(this.d_versInfoList);
      lcv.CustomSort = new VersInfoSorter01(ListSortDirection.Descending);
    }

    /// <summary>
    /// ClearAll empties the list and selection first; Init then sets title and visibility again and
    /// also clears DownloadIsBusy.
    /// </summary>
    public void Reset()
    {
      this.ClearAll();
      this.Init();
    }

    private void ClearAll()
    {
      this.STitle = "";
      this.TitleVis = Visibility.Collapsed;
      this.VersInfoList.Clear();
      this.SelVers = null;
    }

    private void Init()
    {
      this.STitle = "";
      this.TitleVis = Visibility.Collapsed;
      this.DownloadIsBusy = false;
    }

    /// <summary>
    /// Returns false with eNotSet when nothing is selected; otherwise returns true with the
    /// selection's status, which may itself still be eNotSet.
    /// </summary>
    private bool HasSelVersLicStatus( out VersInfo.eLizE eLizStatus)
    {
      bool blRet = false;
      eLizStatus = VersInfo.eLizE.eNotSet;

      if (this.SelVers != null)
      {
        blRet = true;
        eLizStatus = this.SelVers.e_LizStatus;
      }
      return blRet;
    }

    #region CmdShowSelVers
    
    public bool CmdShowSelVersCanExecute
    {
      get
      {
        bool blRet = false;
        VersInfo.eLizE eLizStatus;
        if (this.HasSelVersLicStatus(out eLizStatus))
        {
          // Example: a green selection with DownloadIsBusy false enables the command; the same
          // selection while busy disables it.
          blRet = ( (eLizStatus == VersInfo.eLizE.eGreen) && (!this.DownloadIsBusy) );
        }
        return blRet; 
      }
    }

    public void CmdShowSelVersExecute()
    {
      if (this.EvShowSelectedVersion != null)
      {
        EventArgs e = new EventArgs();
        this.EvShowSelectedVersion(this, e);
      }

    }
    #endregion

    #region CmdDownLoad
    public bool CmdDownloadFileCanExecute
    {
      get
      {
        // While a download is busy this command stays enabled whatever is selected; otherwise only
        // a yellow selection enables it.
        if (this.DownloadIsBusy)
          return true;

        VersInfo.eLizE eLizStatus;
        return   (   (this.HasSelVersLicStatus(out eLizStatus))
                  && (eLizStatus == VersInfo.eLizE.eYellow)
                 );
      }
    }

    public void CmdDownloadFileExecute()
    {
      if (EvDownloadFile != null)
      {
        EventArgs e = new EventArgs();
        this.EvDownloadFile(this, e);
      }
    }
    #endregion CmdDownLoad

    //==========================================================================
    public class VersInfoSorter01 : IComparer
    {
      ListSortDirection d_sortDir;

      public VersInfoSorter01(ListSortDirection sortDir)
      {
        d_sortDir = sortDir;
      }

      /// <summary>
      /// Both arguments are cast directly, so non-VersInfo items throw InvalidCastException.
      /// Descending order swaps the operands instead of negating the result.
      /// </summary>
      public int Compare(object a, object b) 
      {
        int iRet = 0;
        VersInfo vsA = (VersInfo)a;
        VersInfo vsB = (VersInfo)b;

        if (d_sortDir == ListSortDirection.Ascending)
          iRet = vsA.d_iVers.CompareTo(vsB.d_iVers);
        else
          iRet = vsB.d_iVers.CompareTo(vsA.d_iVers);

        return iRet;
      }
    }

    
  } //class LicVersSelectorVm
}
