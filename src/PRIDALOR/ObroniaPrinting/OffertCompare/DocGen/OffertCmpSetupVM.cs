/*
 * Holds the user's print setup for an offer-comparison document as bindable view-model state and
 * checks each layout-relevant edit against a layout checker. ReadFrom copies a UserPrintOptions
 * into the fields, builds the choice lists and keeps a snapshot of the source. It runs in the
 * eReading state, so OptionChanged does nothing until ReadFrom ends with a single check. After
 * that, every layout-affecting setter rebuilds a temporary options object (snapshot plus WriteTo),
 * runs the matching CheckLayout, and publishes the results, effective paper size and printable
 * area. WriteTo is the reverse mapping, used both for those checks and to hand the final options
 * back.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;

using Microsoft.Win32;

using System.Windows.Controls;

using PRIDALOR.LIB;
using PRIDALOR.LIB7CTRLS;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.ObroniaPrinting.OffertCompare.DocGen
{
/// <summary>
/// View model behind the print-setup dialog. Only the constructor that takes a UserPrintOptions
/// creates the margins object that ReadFrom, WriteTo and ThePaperMargins rely on.
/// </summary>
public class OffertCmpUserPrintOptionsVM : ViewModelBase
{
	/// <summary>
	/// The order here gives the indices 0, 1 and 2 used by the page-count combo box entries and
	/// compared against MyEnumTypeEntry.IEnumIdx.
	/// </summary>
	public enum DocPagesCountTypeE
	{
		eAuto,
		eManuell,
		eKeine
	}
	/// <summary>
	/// Controls whether OptionChanged may run. eReading suppresses checks while ReadFrom fills
	/// fields one by one, and eUserInput enables them.
	/// </summary>
	private enum ProcessState {
		eNotSet,
		eReading,
		eUserInput
	}


#region Selections

	/// <summary>
	/// Selected combo box entries. Each must point into the matching entry list so the bound combo
	/// box shows it as selected, and their IEnumIdx values are converted back to enums in WriteTo.
	/// </summary>
	private MyEnumTypeEntry d_selMainLayoutOpt = null;	
	private MyEnumTypeEntry d_selPapSize = null;
	private MyEnumTypeEntry d_selBodyTextFontSizeKind = null;
	private MyEnumTypeEntry d_selBodyNumberFontSizeKind = null;
	private MyEnumTypeEntry d_selFontWidthKind = null;
	private MyEnumTypeEntry d_selPagesCountType = null;

#endregion
#region Sichtbarkeit
	private System.Windows.Visibility d_lay01Vis = System.Windows.Visibility.Visible;
	private System.Windows.Visibility d_lay02Vis = System.Windows.Visibility.Collapsed;

	/// <summary>
	/// Custom width and height inputs start hidden. ReadFrom makes them visible for e_Custom paper,
	/// and the SelPapSize setter toggles them after that.
	/// </summary>
	private System.Windows.Visibility d_customHmmVis = System.Windows.Visibility.Hidden;
	private System.Windows.Visibility d_customWmmVis = System.Windows.Visibility.Hidden;
	private System.Windows.Visibility d_effectiveWmmVis = System.Windows.Visibility.Hidden;
	private System.Windows.Visibility d_effectiveHmmVis = System.Windows.Visibility.Hidden;

	private System.Windows.Visibility d_edDocPagesVis = System.Windows.Visibility.Hidden;
#endregion

#region UI Data

	private ArrayList d_mainLayoutOptEntryList = new ArrayList();

	private ArrayList d_papSizeEntryList = new ArrayList();
	/// <summary>
	/// Custom dimensions start at the validation rules' minimum. The SelPapSize setter restores
	/// these minimums whenever a non-custom paper size is chosen.
	/// </summary>
	private double d_customPaperHmm = CustomPaperHmmValidationRule.d_min;
	private double d_customPaperWmm = CustomPaperWmmValidationRule.d_min;
	/// <summary>
	/// Filled by ShowEffectivPaperSize. They stay 0 until the first layout check runs.
	/// </summary>
	private double d_effectivePaperWmm = 0.0;
	private double d_effectivePaperHmm = 0.0;

	private ArrayList d_bodyTextFontSizeKindEntryList = new ArrayList();
	private ArrayList d_bodyNumberFontSizeKindEntryList = new ArrayList();
	private ArrayList d_fontWidthKindEntryList = new ArrayList();

	private int d_iDocPageStartNumber = 1;	
	private ArrayList d_pagesCountTypeEntryList = new ArrayList();	
	/// <summary>
	/// Stays -1 until ReadPageNumbering or the SelPagesCountType setter assigns a count.
	/// </summary>
	private int d_iDocPagesCount = -1;

	private System.DateTime d_printDate = DateTime.Today;

	private bool d_useSuchtitel = true;	
	private bool d_printDoubleWidth;	
	private bool d_kondsOnNewPage = true;
	private bool d_commentAsKondsLine;
	private bool d_maximizeSpacePerOffertIf;
	private bool d_hideAusschreibung;
	private bool d_applyLowKeyHighKeyMarkers;	
	private bool d_printLowHighKeyMarkerLegend = true;
	private bool d_lowHighKeyMarkerLegendOnNewPage = true;
	private bool d_printTextDiffLegend = true;
	private bool d_textDiffLegendOnNewPage = true;
	private bool d_printTextDiffStats = true;
	private bool d_textDiffStatsdOnNewPage;
	/// <summary>
	/// Percentage thresholds and highlight brushes for low/high markers. ReadFrom overwrites them
	/// from the source options.
	/// </summary>
	private decimal d_diffProzLowKey = new decimal(-30.0);
	private decimal d_diffProzHighKey = new decimal(60.0);
	private System.Windows.Media.SolidColorBrush d_diffProzLowKeyBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xd3, 0xff, 0xd3));
	private System.Windows.Media.SolidColorBrush d_diffProzHighKeyBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xfa, 0xa0, 0xa0));

	/// <summary>
	/// Raised by the command handlers below, so the view can open a date or colour picker and write
	/// the choice back into the matching property.
	/// </summary>
	public event WantSelectPrintDate EvWantSelectPrintDate;	
	public event WantSelectDiffProzLowKeyColor EvWantSelectDiffProzLowKeyColor;	
	public event WantSelectDiffProzHighKeyColor EvWantSelectDiffProzHighKeyColor;

	public event WantLowHighKeyOptsCopyFromUI EvWantLowHighKeyOptsCopyFromUI;	
	public event WantLowHighKeyOptsDefaults EvWantLowHighKeyOptsDefaults;

	/// <summary>
	/// Assigned only in the parameterized constructor, where this view model subscribes to its
	/// PropertyChanged. Any margin edit therefore reaches OptionChanged.
	/// </summary>
	private readonly PaperMargins d_papMargins;
	private DocHeaderSelectorVM d_docHeaderSelVM = new DocHeaderSelectorVM();

	/// <summary>
	/// Result of the last layout check as shown to the user. The LayCheckRes setter resets it to
	/// true and then sets it false when any check reports an error.
	/// </summary>
	private bool d_isOkToPrint = true;
	private string d_sCheckMsg = "";
    private CheckResultListVM d_checkResultListerVM = new CheckResultListVM("Prüfresultate:");
	private string d_maxNumOffertsPerPgW = "";
	private string d_sPrintAreaLRmm = "";
	private string d_sPrintAreaTBmm = "";
	
	/// <summary>
	/// Most recent checker result. ShowPrintableArea reads its print-area sizes, so it must be set
	/// by CheckValidToPrint before that method runs.
	/// </summary>
	private OffertCmpDocGeneratorBase.CheckSetupLayoutResult d_layCheckRes = new OffertCmpDocGeneratorBase.CheckSetupLayoutResult();
	
	/// <summary>
	/// Snapshot of the options passed to ReadFrom. OptionChanged copies it into a temporary object
	/// before WriteTo, so fields this view model never writes keep their source values during
	/// checks.
	/// </summary>
	private UserPrintOptions d_inputOptsCopy = null; // Setup laden Vorlage
	private ProcessState d_procState = ProcessState.eNotSet;
#endregion

#region Commands
	/// <summary>
	/// Created on first access and then reused, so the binding always gets the same command
	/// instance.
	/// </summary>
	private ICommand _WantSelPrintDateCommand = null;
	

	/// <summary>
	/// Executes OnWantSelPrintDate. CanExecute delegates to CanSelPrintDate, which always returns
	/// true.
	/// </summary>
	public ICommand WantSelPrintDateCommand
	{
		get
		{
			if (_WantSelPrintDateCommand == null)
				_WantSelPrintDateCommand =
					new RelayCommand(
					(param) => { this.OnWantSelPrintDate(); },
					(param) => { return this.CanSelPrintDate; }
					);

			return _WantSelPrintDateCommand;
		}
	}

	/// <summary>
	/// Constant true, so the print-date command is never disabled.
	/// </summary>
	public Boolean CanSelPrintDate
	{
		get
		{
			// returns false if SelectPrintDate shout not be enambled
			return true;
		}
	}

	private ICommand _WantSelDiffProzLowKeyColorCommand = null;
	

	/// <summary>
	/// Lazily created like the print-date command. It raises EvWantSelectDiffProzLowKeyColor when
	/// executed.
	/// </summary>
	public ICommand WantSelDiffProzLowKeyColorCommand
	{
		get
		{
			if (_WantSelDiffProzLowKeyColorCommand == null)
				_WantSelDiffProzLowKeyColorCommand =
					new RelayCommand(
					(param) => { this.OnWantSelDiffProzLowKeyColor(); },
					(param) => { return this.CanSelDiffProzLowKeyColor; }
					);

			return _WantSelDiffProzLowKeyColorCommand;
		}
	}

	public Boolean CanSelDiffProzLowKeyColor
	{
		get
		{
			// returns false if SelectDiffProzLowKeyColor shout not be enambled
			return true;
		}
	}

	private ICommand _WantSelDiffProzHighKeyColorCommand = null;
	

	/// <summary>
	/// Lazily created. It raises EvWantSelectDiffProzHighKeyColor when executed.
	/// </summary>
	public ICommand WantSelDiffProzHighKeyColorCommand
	{
		get
		{
			if (_WantSelDiffProzHighKeyColorCommand == null)
				_WantSelDiffProzHighKeyColorCommand =
					new RelayCommand(
					(param) => { this.OnWantSelDiffProzHighKeyColor(); },
					(param) => { return this.CanSelDiffProzHighKeyColor; }
					);

			return _WantSelDiffProzHighKeyColorCommand;
		}
	}

	public Boolean CanSelDiffProzHighKeyColor
	{
		get
		{
			// returns false if SelectDiffProzHighKeyColor shout not be enambled
			return true;
		}
	}

	private ICommand _WantCopyLowHighKeyOptsFromUICommand = null;
	

	/// <summary>
	/// Lazily created. It raises EvWantLowHighKeyOptsCopyFromUI when executed.
	/// </summary>
	public ICommand WantCopyLowHighKeyOptsFromUICommand
	{
		get
		{
			if (_WantCopyLowHighKeyOptsFromUICommand == null)
				_WantCopyLowHighKeyOptsFromUICommand =
					new RelayCommand(
					(param) => { this.OnWantCopyLowHighKeyOptsFromUI(); },
					(param) => { return this.CanCopyLowHighKeyOptsFromUI; }
					);

			return _WantCopyLowHighKeyOptsFromUICommand;
		}
	}

	public Boolean CanCopyLowHighKeyOptsFromUI
	{
		get
		{
			// returns false if CopyLowHighKeyOptsFromUI shout not be enambled
			return true;
		}
	}

	private ICommand _WantLowHighKeyOptsDefaultCommand = null;
	

	/// <summary>
	/// Lazily created. It raises EvWantLowHighKeyOptsDefaults when executed.
	/// </summary>
	public ICommand WantLowHighKeyOptsDefaultCommand
	{
		get
		{
			if (_WantLowHighKeyOptsDefaultCommand == null)
				_WantLowHighKeyOptsDefaultCommand =
					new RelayCommand(
					(param) => { this.OnWantLowHighKeyOptsDefault(); },
					(param) => { return this.CanLowHighKeyOptsDefault; }
					);

			return _WantLowHighKeyOptsDefaultCommand;
		}
	}

	public Boolean CanLowHighKeyOptsDefault
	{
		get
		{
			// returns false if LowHighKeyOptsDefaults shout not be enambled
			return true;
		}
	}


#endregion

#region Properties
	public System.Collections.ArrayList MainLayoutOptEntryList
	{
		get { return d_mainLayoutOptEntryList; }
		set
		{
			d_mainLayoutOptEntryList = value;
			this.OnPropertyChanged("MainLayoutOptEntryList");
		}
	}

	/// <summary>
	/// Setting a null entry throws at the IEnumIdx access. Index 0 shows the first layout panel and
	/// any other index shows the second, then a layout check runs.
	/// </summary>
	public MyEnumTypeEntry SelMainLayoutOpt
	{
		get { return (d_selMainLayoutOpt); }
		set
		{
			d_selMainLayoutOpt = value;
			this.OnPropertyChanged("SelMainLayoutOpt");
			// Only index 0 is tested, so any future third layout option would also show the second
			// panel.
			if (d_selMainLayoutOpt.IEnumIdx == 0)
			{
				this.Lay01Vis = System.Windows.Visibility.Visible;
				this.Lay02Vis = System.Windows.Visibility.Collapsed;
			}
			else
			{
				this.Lay01Vis = System.Windows.Visibility.Collapsed;
				this.Lay02Vis = System.Windows.Visibility.Visible;
			}
			// Does nothing while ReadFrom is still in the eReading state.
			this.OptionChanged(true); // LayOut changed
		}
	}
	
	public System.Windows.Visibility Lay01Vis
	{
		get { return d_lay01Vis; }
		set
		{
			d_lay01Vis = value;
			base.OnPropertyChanged("Lay01Vis");
		}
	}
	public System.Windows.Visibility Lay02Vis
	{
		get { return d_lay02Vis; }
		set
		{
			d_lay02Vis = value;
			base.OnPropertyChanged("Lay02Vis");
		}
	}

	public System.Collections.ArrayList PapSizeEntryList
	{
		get { return d_papSizeEntryList; }
		set
		{
			d_papSizeEntryList = value;
			this.OnPropertyChanged("PapSizeEntryList");
		}
	}

	/// <summary>
	/// The entry's IEnumIdx is converted straight to PaperSizeAndOrient. This matches only while
	/// the enum values run 0, 1, 2… in the same order as the list built by InitAndPreSelectEnum.
	/// </summary>
	public MyEnumTypeEntry SelPapSize
	{
		get { return (d_selPapSize); }
		set
		{
			d_selPapSize = value;
			this.OnPropertyChanged("SelPapSize");
			UserPrintOptions.PaperSizeAndOrient papSizeOri = (UserPrintOptions.PaperSizeAndOrient)System.Enum.ToObject(typeof(UserPrintOptions.PaperSizeAndOrient), SelPapSize.IEnumIdx);
			if (papSizeOri == UserPrintOptions.PaperSizeAndOrient.e_Custom)
			{
				this.CustomHmmVis = System.Windows.Visibility.Visible;
				this.CustomWmmVis = System.Windows.Visibility.Visible;
			}
			else
			{
				// For a standard size, the custom inputs are collapsed and reset to their
				// minimums. Each reset goes through a setter that calls OptionChanged(true), so
				// after ReadFrom one paper change runs the layout check three times.
				this.CustomHmmVis = System.Windows.Visibility.Collapsed;
				this.CustomWmmVis = System.Windows.Visibility.Collapsed;
				this.CustomPaperHmm = CustomPaperHmmValidationRule.d_min;
				this.CustomPaperWmm = CustomPaperWmmValidationRule.d_min;
			}
			this.OptionChanged(true); // LayOut changed
		}
	}

	/// <summary>
	/// Any change runs a full layout check, including when the value is only being reset by
	/// SelPapSize.
	/// </summary>
	public double CustomPaperHmm
	{
		get { return d_customPaperHmm; }
		set
		{
			d_customPaperHmm = value;
			this.OnPropertyChanged("CustomPaperHmm");
			this.OptionChanged(true); // LayOut changed
			}
	}
	public System.Windows.Visibility CustomHmmVis
	{
		get { return d_customHmmVis; }
		set
		{
			d_customHmmVis = value;
			base.OnPropertyChanged("CustomHmmVis");
		}
	}

	public double CustomPaperWmm
	{
		get { return d_customPaperWmm; }
		set
		{
			d_customPaperWmm = value;
			this.OnPropertyChanged("CustomPaperWmm");
			this.OptionChanged(true); // LayOut changed
		}
	}
	public System.Windows.Visibility CustomWmmVis
	{
		get { return d_customWmmVis; }
		set
		{
			d_customWmmVis = value;
			base.OnPropertyChanged("CustomWmmVis");
		}
	}

	/// <summary>
	/// Set by ShowEffectivPaperSize from the resolved paper size, already swapped for landscape.
	/// </summary>
	public double EffectivePaperWmm
	{
		get { return d_effectivePaperWmm; }
		set
		{
			d_effectivePaperWmm = value;
			this.OnPropertyChanged("EffectivePaperWmm");
		}
	}
	public System.Windows.Visibility EffectiveWmmVis
	{
		get { return d_effectiveWmmVis; }
		set
		{
			d_effectiveWmmVis = value;
			base.OnPropertyChanged("EffectiveWmmVis");
		}
	}
	public double EffectivePaperHmm
	{
		get { return d_effectivePaperHmm; }
		set
		{
			d_effectivePaperHmm = value;
			this.OnPropertyChanged("EffectivePaperHmm");
		}
	}
	public System.Windows.Visibility EffectiveHmmVis
	{
		get { return d_effectiveHmmVis; }
		set
		{
			d_effectiveHmmVis = value;
			base.OnPropertyChanged("EffectiveHmmVis");
		}
	}

	public System.Collections.ArrayList BodyTextFontSizeKindEntryList
	{
		get { return d_bodyTextFontSizeKindEntryList; }
		set
		{
			d_bodyTextFontSizeKindEntryList = value;
			this.OnPropertyChanged("BodyTextFontSizeKindEntryList");
		}
	}

	/// <summary>
	/// A change re-runs the layout check, since font size affects how much fits on a page.
	/// </summary>
	public MyEnumTypeEntry SelBodyTextFontSizeKind
	{
		get { return (d_selBodyTextFontSizeKind); }
		set
		{
			d_selBodyTextFontSizeKind = value;
			this.OnPropertyChanged("SelBodyTextFontSizeKind");
			this.OptionChanged(true); // LayOut changed

		}
	}

	public System.Collections.ArrayList BodyNumberFontSizeKindEntryList
	{
		get { return d_bodyNumberFontSizeKindEntryList; }
		set
		{
			d_bodyNumberFontSizeKindEntryList = value;
			this.OnPropertyChanged("BodyNumberFontSizeKindEntryList");
		}
	}

	public MyEnumTypeEntry SelBodyNumberFontSizeKind
	{
		get { return (d_selBodyNumberFontSizeKind); }
		set
		{
			d_selBodyNumberFontSizeKind = value;
			this.OnPropertyChanged("SelBodyNumberFontSizeKind");
			this.OptionChanged(true); // LayOut changed
		}
	}

	public System.Collections.ArrayList FontWidthKindEntryList
	{
		get { return d_fontWidthKindEntryList; }
		set
		{
			d_fontWidthKindEntryList = value;
			this.OnPropertyChanged("FontWidthKindEntryList");
		}
	}

	public MyEnumTypeEntry SelFontWidthKind
	{
		get { return (d_selFontWidthKind); }
		set
		{
			d_selFontWidthKind = value;
			this.OnPropertyChanged("SelFontWidthKind");
			this.OptionChanged(true); // LayOut changed
		}
	}

	/// <summary>
	/// Calls OptionChanged(false), which returns without doing anything, so the start number is not
	/// checked here.
	/// </summary>
	public int IDocPageStartNumber
	{
		get { return d_iDocPageStartNumber; }
		set
		{
			d_iDocPageStartNumber = value;
			base.OnPropertyChanged("IDocPageStartNumber");
			this.OptionChanged(false); // LayOut not changed
			}
	}
	
	public System.Collections.ArrayList PagesCountTypeEntryList
	{
		get { return d_pagesCountTypeEntryList; }
		set
		{
			d_pagesCountTypeEntryList = value;
			this.OnPropertyChanged("PagesCountTypeEntryList");
		}
	}

	/// <summary>
	/// Setting a null entry throws. Auto and none both hide the count editor and reset the count to
	/// the validation minimum, while manual only shows the editor and keeps the current count.
	/// </summary>
	public MyEnumTypeEntry SelPagesCountType
	{
		get
		{
			return (d_selPagesCountType);
		}
		set
		{
			d_selPagesCountType = value;
			this.OnPropertyChanged("SelPagesCountType");
			if (d_selPagesCountType.IEnumIdx == (int)(DocPagesCountTypeE.eAuto))
			{
				this.EdDocPagesVis = System.Windows.Visibility.Hidden;
				// Assigned through the property, so IDocPagesCount raises its own change
				// notification.
				this.IDocPagesCount = DocPagesCountValidationRule.d_min;
			}
			if (d_selPagesCountType.IEnumIdx == (int)(DocPagesCountTypeE.eManuell))
			{
				this.EdDocPagesVis = System.Windows.Visibility.Visible;
				
			}
			if (d_selPagesCountType.IEnumIdx == (int)(DocPagesCountTypeE.eKeine))
			{
				this.EdDocPagesVis = System.Windows.Visibility.Hidden;
				this.IDocPagesCount = DocPagesCountValidationRule.d_min;
			}
			this.OptionChanged(false); // LayOut not changed
		}
	}
	public System.Windows.Visibility EdDocPagesVis
	{
		get { return d_edDocPagesVis; }
		set
		{
			d_edDocPagesVis = value;
			base.OnPropertyChanged("EdDocPagesVis");
		}
	}
	/// <summary>
	/// In manual mode this value is written by WritePageNumbering. In auto and none modes the
	/// SelPagesCountType setter resets it.
	/// </summary>
	public int IDocPagesCount
	{
		get { return d_iDocPagesCount; }
		set
		{
			d_iDocPagesCount = value;
			base.OnPropertyChanged("IDocPagesCount");
			this.OptionChanged(false); // LayOut not changed
		}
	}

	public System.DateTime ThePrintDate
	{
		get { return (d_printDate); }
		set
		{
			d_printDate = value;
			this.OnPropertyChanged("ThePrintDate");
			this.OptionChanged(false); // LayOut not changed
		}
	}
	
	/// <summary>
	/// Like the other setters that pass false, this triggers no layout check.
	/// </summary>
	public bool UseSuchtitel
	{
		get { return (d_useSuchtitel); }
		set
		{
			d_useSuchtitel = value;
			this.OnPropertyChanged("UseSuchtitel");
			this.OptionChanged(false); // LayOut not changed
		}
	}

	/// <summary>
	/// Double width changes the page geometry, so this setter passes true and re-runs the check.
	/// </summary>
	public bool PrintDoubleWidth
	{
		get { return (d_printDoubleWidth); }
		set
		{
			d_printDoubleWidth = value;
			this.OnPropertyChanged("PrintDoubleWidth");
			this.OptionChanged(true); // LayOut changed
		}
	}

	public bool KondsOnNewPage
	{
		get { return (d_kondsOnNewPage); }
		set
		{
			d_kondsOnNewPage = value;
			this.OnPropertyChanged("KondsOnNewPage");
			this.OptionChanged(false); // LayOut not changed
		}
	}

	public bool CommentAsKondsLine
	{
		get { return (d_commentAsKondsLine); }
		set
		{
			d_commentAsKondsLine = value;
			this.OnPropertyChanged("CommentAsKondsLine");
			this.OptionChanged(false); // LayOut not changed
		}
	}

	public bool MaximizeSpacePerOffertIf
	{
		get { return (d_maximizeSpacePerOffertIf); }
		set
		{
			d_maximizeSpacePerOffertIf = value;
			this.OnPropertyChanged("MaximizeSpacePerOffertIf");
			this.OptionChanged(false); // LayOut not changed
		}
	}

	/// <summary>
	/// These setters raise PropertyChanged only and never call OptionChanged, so toggling them
	/// triggers no layout check.
	/// </summary>
	public bool HideAusschreibung
	{
		get { return (d_hideAusschreibung); }
		set
		{
			d_hideAusschreibung = value;
			this.OnPropertyChanged("HideAusschreibung");
		}
	}

	public bool ApplyLowKeyHighKeyMarkers
	{
		get { return (d_applyLowKeyHighKeyMarkers); }
		set
		{
			d_applyLowKeyHighKeyMarkers = value;
			this.OnPropertyChanged("ApplyLowKeyHighKeyMarkers");
		}
	}

	public bool PrintLowHighKeyMarkerLegend
	{
		get { return (d_printLowHighKeyMarkerLegend); }
		set
		{
			d_printLowHighKeyMarkerLegend = value;
			this.OnPropertyChanged("PrintLowHighKeyMarkerLegend");
		}
	}

	public bool LowHighKeyMarkerLegendOnNewPage
	{
		get { return (d_lowHighKeyMarkerLegendOnNewPage); }
		set
		{
			d_lowHighKeyMarkerLegendOnNewPage = value;
			this.OnPropertyChanged("LowHighKeyMarkerLegendOnNewPage");
		}
	}

	public bool PrintTextDiffLegend
	{
		get { return (d_printTextDiffLegend); }
		set
		{
			d_printTextDiffLegend = value;
			this.OnPropertyChanged("PrintTextDiffLegend");
		}
	}

	public bool TextDiffLegendOnNewPage
	{
		get { return (d_textDiffLegendOnNewPage); }
		set
		{
			d_textDiffLegendOnNewPage = value;
			this.OnPropertyChanged("TextDiffLegendOnNewPage");
		}
	}

	public bool PrintTextDiffStats
	{
		get { return (d_printTextDiffStats); }
		set
		{
			d_printTextDiffStats = value;
			this.OnPropertyChanged("PrintTextDiffStats");
		}
	}

	public bool TextDiffStatsdOnNewPage
	{
		get { return (d_textDiffStatsdOnNewPage); }
		set
		{
			d_textDiffStatsdOnNewPage = value;
			this.OnPropertyChanged("TextDiffStatsdOnNewPage");
		}
	}

	/// <summary>
	/// Bound to an editor whose limits are DiffProzKeyMin and DiffProzKeyMax below. The setter
	/// itself does not clamp.
	/// </summary>
	public decimal DiffProzLowKey
	{
		get { return (d_diffProzLowKey); }
		set
		{
			d_diffProzLowKey = value;
			this.OnPropertyChanged("DiffProzLowKey");
		}
	}

	public decimal DiffProzHighKey
	{
		get { return (d_diffProzHighKey); }
		set
		{
			d_diffProzHighKey = value;
			this.OnPropertyChanged("DiffProzHighKey");
		}
	}

	public System.Windows.Media.SolidColorBrush DiffProzLowKeyBrush
	{
		get { return (d_diffProzLowKeyBrush); }
		set
		{
			d_diffProzLowKeyBrush = value;
			this.OnPropertyChanged("DiffProzLowKeyBrush");
		}
	}

	public System.Windows.Media.SolidColorBrush DiffProzHighKeyBrush
	{
		get { return (d_diffProzHighKeyBrush); }
		set
		{
			d_diffProzHighKeyBrush = value;
			this.OnPropertyChanged("DiffProzHighKeyBrush");
		}
	}

	/// <summary>
	/// Fixed bounds for the two threshold editors. The defaults of -30 and 60 fall inside them.
	/// </summary>
	public decimal DiffProzKeyMin
	{
		get { return new decimal(-300.0); }
	}
	public decimal DiffProzKeyMax
	{
		get { return new decimal(3000.0); }
	}
	
	/// <summary>
	/// Read-only, so the view binds to the margins object's own properties. Null when the
	/// parameterless constructor was used.
	/// </summary>
	public PaperMargins ThePaperMargins
	{
		get { return (d_papMargins); }
	}

	public DocHeaderSelectorVM DocHeaderSelVM
	{
		get { return (d_docHeaderSelVM); }
		set
		{
			d_docHeaderSelVM = value;
			this.OnPropertyChanged("DocHeaderSelVM");
		}
	}

	public bool IsOkToPrint 
	{
		get { return (d_isOkToPrint); }
		set
		{
			d_isOkToPrint = value;
			this.OnPropertyChanged("IsOkToPrint");
		}
	}
	
	public string SCheckMsg
	{
		get { return (d_sCheckMsg); }
		set
		{
			d_sCheckMsg = value;
			this.OnPropertyChanged("SCheckMsg");
		}
	}

	public CheckResultListVM CheckResultListerVM
	{
		get { return (d_checkResultListerVM); }
		set
		{
			d_checkResultListerVM = value;
			this.OnPropertyChanged("CheckResultListerVM");
		}
	}
	
	public string SMaxNumOffertsPerPgW
	{
		get { return (d_maxNumOffertsPerPgW); }
		set
		{
			d_maxNumOffertsPerPgW = value;
			this.OnPropertyChanged("SMaxNumOffertsPerPgW");
		}
	}

	public string SPrintAreaLRmm
	{
	  get { return (d_sPrintAreaLRmm); }
	  set
	  {
	    d_sPrintAreaLRmm = value;
	    this.OnPropertyChanged("SPrintAreaLRmm");
	  }
	}

	public string SPrintAreaTBmm
	{
	  get { return (d_sPrintAreaTBmm); }
	  set
	  {
	    d_sPrintAreaTBmm = value;
	    this.OnPropertyChanged("SPrintAreaTBmm");
	  }
	}

	/// <summary>
	/// Rebuilds the whole check display from a new checker result. For each of MinPrintArea and
	/// then MaxOffertsPerPageWidth, only the most severe category present is shown: error, else
	/// warning, else okInfo. Example: a MinPrintArea warning "A" and a MaxOffertsPerPageWidth
	/// okInfo "B" give SCheckMsg "A\r\nB" and IsOkToPrint true.
	/// </summary>
	public OffertCmpDocGeneratorBase.CheckSetupLayoutResult LayCheckRes
	{
		get { return (d_layCheckRes); }
		set
		{
			d_layCheckRes = value;
			this.OnPropertyChanged("LayCheckRes");
			// The message and list are cleared before appending, so messages from an earlier check
			// never pile up.
			IsOkToPrint = true;
			SCheckMsg = "";
			CheckResultListerVM.ClearAll();

			if (d_layCheckRes.HasResults(OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT.MinPrintArea, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.error))
			{
				IsOkToPrint = false;
				System.Collections.Generic.List<string> errorMsgs = d_layCheckRes.GetMessages(OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT.MinPrintArea, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.error);
				foreach (string eMsg in errorMsgs)
				{
					// Adds a line break only between messages, so SCheckMsg neither starts nor
					// ends with one.
					if (!String.IsNullOrEmpty(SCheckMsg)) { SCheckMsg += "\r\n"; }
					SCheckMsg += eMsg;
					CheckResultListerVM.AddEntryError(eMsg);
				}
			}
			else if (d_layCheckRes.HasResults(OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT.MinPrintArea, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.warning))
			{
				System.Collections.Generic.List<string> warningMsgs = d_layCheckRes.GetMessages(OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT.MinPrintArea, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.warning);
				foreach (string wMsg in warningMsgs)
				{
					if (!String.IsNullOrEmpty(SCheckMsg)) { SCheckMsg += "\r\n"; }
					SCheckMsg += wMsg;
					CheckResultListerVM.AddEntryWarning(wMsg);
				}
			}
			else
			{
				System.Collections.Generic.List<string> okMsgs = d_layCheckRes.GetMessages(OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT.MinPrintArea, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.okInfo);
				foreach (string okMsg in okMsgs)
				{
					if (!String.IsNullOrEmpty(SCheckMsg)) { SCheckMsg += "\r\n"; }
					SCheckMsg += okMsg;
					CheckResultListerVM.AddEntryOkInfo(okMsg);
				}
			}

			{
				OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT checkType = OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckT.MaxOffertsPerPageWidth;
			
				if (d_layCheckRes.HasResults(checkType, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.error))
				{
					IsOkToPrint = false;
					System.Collections.Generic.List<string> errorMsgs = d_layCheckRes.GetMessages(checkType, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.error);
					foreach (string eMsg in errorMsgs)
					{
						if (!String.IsNullOrEmpty(SCheckMsg)) { SCheckMsg += "\r\n"; }
						SCheckMsg += eMsg;
						CheckResultListerVM.AddEntryError(eMsg);
					}
					// When the width check fails, the field shows a "none" text instead of a
					// number.
					this.SMaxNumOffertsPerPgW = "(keine)";
				}
				else if (d_layCheckRes.HasResults(checkType, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.warning))
				{
					System.Collections.Generic.List<string> warningMsgs = d_layCheckRes.GetMessages(checkType, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.warning);
					foreach (string wMsg in warningMsgs)
					{
						if (!String.IsNullOrEmpty(SCheckMsg)) { SCheckMsg += "\r\n"; }
						SCheckMsg += wMsg;
						CheckResultListerVM.AddEntryWarning(wMsg);
					}
					// Warnings still show the checker's maximum count, as does the okInfo branch.
					this.SMaxNumOffertsPerPgW = d_layCheckRes.IMaxOffertsPerPageWidth.ToString();
				}
				else
				{
					System.Collections.Generic.List<string> okMsgs = d_layCheckRes.GetMessages(checkType, OffertCmpDocGeneratorBase.CheckSetupLayoutResult.CheckResObj.CheckResEntry.ResT.okInfo);
					foreach (string okMsg in okMsgs)
					{
						if (!String.IsNullOrEmpty(SCheckMsg)) { SCheckMsg += "\r\n"; }
						SCheckMsg += okMsg;
						CheckResultListerVM.AddEntryOkInfo(okMsg);
					}
					this.SMaxNumOffertsPerPgW = d_layCheckRes.IMaxOffertsPerPageWidth.ToString();
				}
			}
		}
	}
#endregion

#region Constructor

	/// <summary>
	/// Leaves d_papMargins null and reads no options, so ReadFrom and WriteTo would fail on the
	/// margins when this constructor is used.
	/// </summary>
	public OffertCmpUserPrintOptionsVM ()
	{ return; }

	public OffertCmpUserPrintOptionsVM (UserPrintOptions optsDataSrc)
	{
		// Margins are created and subscribed before ReadFrom, because ReadMargins writes into
		// them. That write raises events, which stay silent in the eReading state.
		d_papMargins = new PaperMargins();
		d_papMargins.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PapMargins_PropertyChanged);
		this.ReadFrom(optsDataSrc);
	}

	/// <summary>
	/// Both branches request a layout check, so a change to any of the four margins re-runs it.
	/// </summary>
	private void PapMargins_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if ((e.PropertyName == "MarginLmm") || (e.PropertyName == "MarginRmm")) { this.OptionChanged(true); } // LayOut affected
		else { this.OptionChanged(true); }
	}
	
	/// <summary>
	/// Reports a non-layout change. OptionChanged(false) returns without doing anything.
	/// </summary>
	private void PrintDateVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		this.OptionChanged(false); // LayOut not changed
	}
	
#endregion
	
	/// <summary>
	/// The null check avoids invoking an event with no subscribers. If nobody subscribes, the
	/// command does nothing.
	/// </summary>
	private void OnWantSelPrintDate() 
	{
		if (EvWantSelectPrintDate != null)
			EvWantSelectPrintDate();
	}

	private void OnWantSelDiffProzLowKeyColor() 
	{
		if (EvWantSelectDiffProzLowKeyColor != null)
			EvWantSelectDiffProzLowKeyColor();
	}

	private void OnWantSelDiffProzHighKeyColor() 
	{
		if (EvWantSelectDiffProzHighKeyColor != null)
			EvWantSelectDiffProzHighKeyColor();
	}

	private void OnWantCopyLowHighKeyOptsFromUI() 
	{
		if (EvWantLowHighKeyOptsCopyFromUI != null)
			EvWantLowHighKeyOptsCopyFromUI();
	}

	private void OnWantLowHighKeyOptsDefault() 
	{
		if (EvWantLowHighKeyOptsDefaults != null)
			EvWantLowHighKeyOptsDefaults();
	}


	/// <summary>
	/// Loads options into the view model. The eReading state set first keeps every setter call
	/// below from starting a check on half-filled data.
	/// </summary>
	public void ReadFrom(UserPrintOptions optsDataSrc)
	{
		this.d_procState = ProcessState.eReading;
		// Kept as an independent copy so later edits to optsDataSrc do not affect the checks that
		// OptionChanged runs.
		this.d_inputOptsCopy = new UserPrintOptions(); // beim Setup laden, die Vorlage zum Setup Laden
		this.d_inputOptsCopy.CopyFrom(optsDataSrc);
		{
			GetNameDLG<UserPrintOptions.MainLayoutOption> guineMainLayOpt = new GetNameDLG<UserPrintOptions.MainLayoutOption>(UserPrintOptions.GetUINameForEnumValue);
			// Fills the layout list and points d_selMainLayoutOpt at the entry matching the source
			// value. The field is set by ref, so no setter or notification runs yet.
			this.InitAndPreSelectEnum<UserPrintOptions.MainLayoutOption>(optsDataSrc.d_layOutOpt, this.d_mainLayoutOptEntryList, guineMainLayOpt, ref this.d_selMainLayoutOpt);
		}
		{
			GetNameDLG<UserPrintOptions.PaperSizeAndOrient> guinePapSizeOri = new GetNameDLG<UserPrintOptions.PaperSizeAndOrient>(UserPrintOptions.GetUINameForEnumValue);
			this.InitAndPreSelectEnum<UserPrintOptions.PaperSizeAndOrient>(optsDataSrc.d_papSizeOri, this.d_papSizeEntryList, guinePapSizeOri, ref this.d_selPapSize);
		}
		// Custom dimensions are loaded even for standard paper. The SelPapSize call further down
		// then resets them to the minimums when the size is not e_Custom.
		this.d_customPaperHmm = optsDataSrc.d_customPaperHmm;
		this.d_customPaperWmm = optsDataSrc.d_customPaperWmm;
		if (optsDataSrc.d_papSizeOri == UserPrintOptions.PaperSizeAndOrient.e_Custom)
		{
			this.d_customHmmVis = System.Windows.Visibility.Visible;
			this.d_customWmmVis = System.Windows.Visibility.Visible;
		}
		{
			GetNameDLG<UserPrintOptions.FontSizeGrp> guineFontSiz = new GetNameDLG<UserPrintOptions.FontSizeGrp>(UserPrintOptions.GetUINameForEnumValue);
			this.InitAndPreSelectEnum<UserPrintOptions.FontSizeGrp>(optsDataSrc.d_bodyTextFontSizeGrp, this.d_bodyTextFontSizeKindEntryList, guineFontSiz, ref this.d_selBodyTextFontSizeKind);
			this.InitAndPreSelectEnum<UserPrintOptions.FontSizeGrp>(optsDataSrc.d_bodyNumberFontSizeGrp, this.d_bodyNumberFontSizeKindEntryList, guineFontSiz, ref this.d_selBodyNumberFontSizeKind);
		}
		{
			GetNameDLG<UserPrintOptions.FontWidthKind> guineFontWiKind = new GetNameDLG<UserPrintOptions.FontWidthKind>(UserPrintOptions.GetUINameForEnumValue);
			this.InitAndPreSelectEnum<UserPrintOptions.FontWidthKind>(optsDataSrc.d_FontWidthKind, this.d_fontWidthKindEntryList, guineFontWiKind, ref this.d_selFontWidthKind);
		}
		// From here on, public setters are used so the bound controls get change notifications.
		// Checks stay suppressed because the state is still eReading.
		this.ThePrintDate = optsDataSrc.d_printDateTime;
		this.DocHeaderSelVM = new DocHeaderSelectorVM("OFFERTVERGLEICH", // Titel
																new System.Windows.Media.SolidColorBrush(optsDataSrc.d_headerBkgColor),
																new System.Windows.Media.SolidColorBrush(optsDataSrc.d_headerTxtColor),
																new System.Windows.Media.SolidColorBrush(optsDataSrc.d_headerTxt2Color),
																new System.Windows.Media.SolidColorBrush(optsDataSrc.d_headerFrmColor),
																optsDataSrc.d_headerFrameKind);
		this.UseSuchtitel = optsDataSrc.d_useSuchtitel;
		this.PrintDoubleWidth = optsDataSrc.d_printDoubleWidth;
		this.KondsOnNewPage = optsDataSrc.d_beginKonditionenOnNewPage;
		this.CommentAsKondsLine = optsDataSrc.d_printUserCommentAsKonditionLine;
		this.MaximizeSpacePerOffertIf = optsDataSrc.d_maximizeSpacePerOffertIf;
		this.HideAusschreibung = optsDataSrc.d_hideAusschreibung;
		this.PrintTextDiffLegend = optsDataSrc.d_printTextDiffLegend;
		this.TextDiffLegendOnNewPage = optsDataSrc.d_textDiffLegendOnNewPage;
		this.PrintTextDiffStats = optsDataSrc.d_printTextDiffStats;
		this.TextDiffStatsdOnNewPage = optsDataSrc.d_textDiffStatsdOnNewPage;
		this.d_applyLowKeyHighKeyMarkers = optsDataSrc.d_applyLowKeyHighKeyMarkers;
		this.DiffProzLowKey = optsDataSrc.d_diffProzLowKey;
		this.DiffProzHighKey = optsDataSrc.d_diffProzHighKey;
		this.DiffProzLowKeyBrush = new System.Windows.Media.SolidColorBrush(optsDataSrc.d_diffProzLowKeyColor);
		this.DiffProzHighKeyBrush = new System.Windows.Media.SolidColorBrush(optsDataSrc.d_diffProzHighKeyColor);
		this.PrintLowHighKeyMarkerLegend = optsDataSrc.d_printLowHighKeyMarkerLegende;
		this.LowHighKeyMarkerLegendOnNewPage = optsDataSrc.d_lowHighKeyMarkerLegendeOnNewPage;
		// Margins and page numbering come after the simple flags. ReadPageNumbering also builds
		// the page-count choices and selects one.
		this.ReadMargins(optsDataSrc);
		this.ReadPageNumbering(optsDataSrc);
		// Re-assigns the pre-selected entries through their setters to raise notifications and
		// update layout and custom-size visibility. A null selection here, from a source value
		// with no matching enum entry, would throw.
		this.SelMainLayoutOpt = this.d_selMainLayoutOpt;
		this.SelPapSize = this.d_selPapSize;
		this.SelBodyTextFontSizeKind = this.d_selBodyTextFontSizeKind;
		this.SelBodyNumberFontSizeKind = this.d_selBodyNumberFontSizeKind;
		this.SelFontWidthKind = this.d_selFontWidthKind;
		// Only after switching to eUserInput does OptionChanged do anything. The call below runs
		// one layout check on the fully loaded state.
		this.d_procState = ProcessState.eUserInput;
		this.OptionChanged(true);
	}

	/// <summary>
	/// SetMM raises one change per margin. During ReadFrom these reach OptionChanged while the
	/// state is still eReading, so they are ignored.
	/// </summary>
	private void ReadMargins(UserPrintOptions optsDataSrc)
	{
		d_papMargins.SetMM(optsDataSrc.d_margLmm, optsDataSrc.d_margTmm, optsDataSrc.d_margRmm, optsDataSrc.d_margBmm);
	}

	/// <summary>
	/// Maps the stored page count to a mode: -1 selects auto, -2 selects none, and 0 or more
	/// selects manual. Example: 12 gives manual with count 12, and 0 gives manual with count 0. Any
	/// other negative value leaves the selection unchanged.
	/// </summary>
	private void ReadPageNumbering(UserPrintOptions optsDataSrc)
	{
		MyEnumTypeEntry autoEntry = new MyEnumTypeEntry();
		autoEntry.IEnumIdx = (int)(DocPagesCountTypeE.eAuto);
		autoEntry.SUITypeName = "Automatisch";
		MyEnumTypeEntry manuellEntry = new MyEnumTypeEntry();
		manuellEntry.IEnumIdx = (int)(DocPagesCountTypeE.eManuell);
		manuellEntry.SUITypeName = "Manuell";
		MyEnumTypeEntry keineEntry = new MyEnumTypeEntry();
		keineEntry.IEnumIdx = (int)(DocPagesCountTypeE.eKeine);
		keineEntry.SUITypeName = "Keine";
		// Entries are appended in enum order, so their position matches their IEnumIdx.
		d_pagesCountTypeEntryList.Add(autoEntry);
		d_pagesCountTypeEntryList.Add(manuellEntry);
		d_pagesCountTypeEntryList.Add(keineEntry);

		if (optsDataSrc.d_pageNumberingOpts.IDocPagesCount == -1) // es ist noch kein Dokument gedruckt oder es wurde keine optToTest erzeugt
		{
			this.SelPagesCountType = autoEntry;
		}

		if (optsDataSrc.d_pageNumberingOpts.IDocPagesCount == -2) // es wurde ein Dokument mit Auslassung der #Pages erzeugt)
		{
			this.SelPagesCountType = keineEntry;
		}

		if (optsDataSrc.d_pageNumberingOpts.IDocPagesCount >= 0) // es wurde ein Dokument mit bekannter Anzahl Pages erzeugt)
		{
			this.SelPagesCountType = manuellEntry;
			int tmpDocPagesCount = 0; // auto
			if (optsDataSrc.d_pageNumberingOpts.IDocPagesCount >= 1) { tmpDocPagesCount = optsDataSrc.d_pageNumberingOpts.IDocPagesCount; }
			// Assigned to the field after the setter, with no notification. The manual branch of
			// the setter leaves the count alone, so this value is kept.
			this.d_iDocPagesCount = tmpDocPagesCount;
		}

		// A first page number below 1 falls back to 1. Example: 0 or -5 gives 1, and 3 stays 3.
		if (optsDataSrc.d_pageNumberingOpts.IDocFirstPageNumber >= 1)
		{
			this.d_iDocPageStartNumber = optsDataSrc.d_pageNumberingOpts.IDocFirstPageNumber;
		}
		else
			{ this.d_iDocPageStartNumber = 1; }
			
	}

	/// <summary>
	/// Writes the view-model state into optsDataTrg. Every selection and DocHeaderSelVM must be
	/// non-null, or the IEnumIdx and Color accesses throw.
	/// </summary>
	public void WriteTo(UserPrintOptions optsDataTrg)
	{
		optsDataTrg.d_layOutOpt = (UserPrintOptions.MainLayoutOption)System.Enum.ToObject(typeof(UserPrintOptions.MainLayoutOption), this.SelMainLayoutOpt.IEnumIdx);
		optsDataTrg.d_papSizeOri = (UserPrintOptions.PaperSizeAndOrient)System.Enum.ToObject(typeof(UserPrintOptions.PaperSizeAndOrient), this.SelPapSize.IEnumIdx);
		// Custom dimensions are written only for e_Custom paper. Otherwise the target keeps
		// whatever it already held, which during checks is the value from the ReadFrom snapshot.
		if (optsDataTrg.d_papSizeOri == UserPrintOptions.PaperSizeAndOrient.e_Custom)
		{
			optsDataTrg.d_customPaperHmm = this.CustomPaperHmm;
			optsDataTrg.d_customPaperWmm = this.CustomPaperWmm;
		}
		this.WriteMargins(optsDataTrg);
		optsDataTrg.d_bodyTextFontSizeGrp = (UserPrintOptions.FontSizeGrp)System.Enum.ToObject(typeof(UserPrintOptions.FontSizeGrp), SelBodyTextFontSizeKind.IEnumIdx);
		optsDataTrg.d_bodyNumberFontSizeGrp = (UserPrintOptions.FontSizeGrp)System.Enum.ToObject(typeof(UserPrintOptions.FontSizeGrp), SelBodyNumberFontSizeKind.IEnumIdx);
		optsDataTrg.d_FontWidthKind = (UserPrintOptions.FontWidthKind)System.Enum.ToObject(typeof(UserPrintOptions.FontWidthKind), SelFontWidthKind.IEnumIdx);
		optsDataTrg.d_printDateTime = this.ThePrintDate;
		// The header colours are taken back from the brushes that ReadFrom created from the same
		// fields, which completes the round trip.
		optsDataTrg.d_headerBkgColor = this.DocHeaderSelVM.HeaderBkgBrush.Color;
		optsDataTrg.d_headerTxtColor = this.DocHeaderSelVM.HeaderTxtBrush.Color;
		optsDataTrg.d_headerTxt2Color = this.DocHeaderSelVM.HeaderTxt2Brush.Color;
		optsDataTrg.d_headerFrmColor = this.DocHeaderSelVM.HeaderFrmBrush.Color;
		optsDataTrg.d_headerFrameKind = this.DocHeaderSelVM.FrameKind;
		optsDataTrg.d_useSuchtitel = this.UseSuchtitel;
		optsDataTrg.d_printDoubleWidth = this.PrintDoubleWidth;
		optsDataTrg.d_beginKonditionenOnNewPage = this.KondsOnNewPage;
		optsDataTrg.d_printUserCommentAsKonditionLine = this.CommentAsKondsLine;
		optsDataTrg.d_maximizeSpacePerOffertIf = this.MaximizeSpacePerOffertIf;
		optsDataTrg.d_hideAusschreibung = this.HideAusschreibung;
		optsDataTrg.d_printTextDiffLegend = this.PrintTextDiffLegend;
		optsDataTrg.d_textDiffLegendOnNewPage = this.TextDiffLegendOnNewPage;
		optsDataTrg.d_printTextDiffStats = this.PrintTextDiffStats;
		optsDataTrg.d_textDiffStatsdOnNewPage = this.TextDiffStatsdOnNewPage;
		optsDataTrg.d_applyLowKeyHighKeyMarkers = this.ApplyLowKeyHighKeyMarkers;
		optsDataTrg.d_diffProzLowKey = this.DiffProzLowKey;
		optsDataTrg.d_diffProzHighKey = this.DiffProzHighKey;
		optsDataTrg.d_diffProzLowKeyColor = this.DiffProzLowKeyBrush.Color;
		optsDataTrg.d_diffProzHighKeyColor = this.DiffProzHighKeyBrush.Color;
		optsDataTrg.d_printLowHighKeyMarkerLegende = this.PrintLowHighKeyMarkerLegend;
		optsDataTrg.d_lowHighKeyMarkerLegendeOnNewPage = this.LowHighKeyMarkerLegendOnNewPage;
		this.WritePageNumbering(optsDataTrg);
	}

	private void WriteMargins(UserPrintOptions optsDataTrg)
	{
		optsDataTrg.d_margLmm = this.ThePaperMargins.MarginLmm;
		optsDataTrg.d_margTmm = this.ThePaperMargins.MarginTmm;
		optsDataTrg.d_margRmm = this.ThePaperMargins.MarginRmm;
		optsDataTrg.d_margBmm = this.ThePaperMargins.MarginBmm;
	}

	/// <summary>
	/// The start number is applied first and the count mode afterwards, so the count setting is
	/// always written last. A start of 1 or less uses ResetDefaults, and anything above 1 uses
	/// SetFirstPageNumber.
	/// </summary>
	private void WritePageNumbering(UserPrintOptions optsDataTrg)
	{
		if (IDocPageStartNumber >= 1)
		{
			if (IDocPageStartNumber == 1)
				{ optsDataTrg.d_pageNumberingOpts.ResetDefaults(); }
			else
				{ optsDataTrg.d_pageNumberingOpts.SetFirstPageNumber(IDocPageStartNumber); }
		}
		else
			{ optsDataTrg.d_pageNumberingOpts.ResetDefaults(); }
	
		// With no count mode selected, only the start-number part is written.
		if (SelPagesCountType == null) { return; }

		if (SelPagesCountType.IEnumIdx == (int)(DocPagesCountTypeE.eAuto)) // auto
		{
			optsDataTrg.d_pageNumberingOpts.SetAutoPagesCount();
		}
		if (SelPagesCountType.IEnumIdx == (int)(DocPagesCountTypeE.eKeine)) // keine
		{
			optsDataTrg.d_pageNumberingOpts.OmitPagesCount();
		}
		if (SelPagesCountType.IEnumIdx == (int)(DocPagesCountTypeE.eManuell)) // manuell
		{
			optsDataTrg.d_pageNumberingOpts.SetPagesCount(IDocPagesCount);
		}
	}

	/// <summary>
	/// Returns the display name for an enum value. InitAndPreSelectEnum always passes false for the
	/// padding flag.
	/// </summary>
	public delegate string GetNameDLG<T>(T eT, bool paddSpaces);

	/// <summary>
	/// Appends one entry per value of enum T to trgList and, through the ref parameter, points
	/// preSelEntry at the entry equal to preSelectVal. If no value matches, preSelEntry keeps its
	/// previous value.
	/// </summary>
	private void InitAndPreSelectEnum<T>(T preSelectVal, System.Collections.ArrayList trgList, GetNameDLG<T> getNameDLG, ref MyEnumTypeEntry preSelEntry)
	  where T : struct, System.IConvertible
	{
		// The generic constraint allows any struct implementing IConvertible, such as int, so this
		// check at run time rejects types that are not enums.
		if (!typeof(T).IsEnum)
		{ throw new System.ArgumentException("InitAndPreSelectEnum(): T must be an enumerated type"); }
		Array arrayALL = System.Enum.GetValues(typeof(T));
		// IEnumIdx stores the position in Enum.GetValues, not the enum's numeric value. Because
		// WriteTo converts IEnumIdx back with Enum.ToObject, the round trip holds only for enums
		// numbered 0, 1, 2… with no gaps.
		for (int i = 0; i < arrayALL.Length; i++)
		{
			T eVal = (T)(arrayALL.GetValue(i));
			bool idxOK = false;
			bool isPreselected = preSelectVal.Equals(eVal);
			string name = getNameDLG(eVal, false);
			if (!idxOK)
			{
				MyEnumTypeEntry typeEntry = new MyEnumTypeEntry();
				typeEntry.IEnumIdx = i; typeEntry.SUITypeName = name;
				trgList.Add(typeEntry);
				if (isPreselected) { preSelEntry = typeEntry; }
			}
		}
	}

	/// <summary>
	/// Does nothing while ReadFrom is running or when layoutAffected is false. Otherwise it builds
	/// the options the user would print with and refreshes the check result, effective paper size
	/// and printable area, in that order.
	/// </summary>
	private void OptionChanged(bool layoutAffected)
	{
		if (this.d_procState == ProcessState.eReading) { return; }
		if (layoutAffected)
		{
			// A fresh object is used so that checking never changes d_inputOptsCopy or any options
			// held outside this view model.
			UserPrintOptions tempOpts = new UserPrintOptions();
			tempOpts.CopyFrom(this.d_inputOptsCopy);
			this.WriteTo(tempOpts);
			this.CheckValidToPrint(tempOpts);
			this.ShowEffectivPaperSize(tempOpts);
			// Must come after CheckValidToPrint, because it reads the print-area sizes from the
			// LayCheckRes just set.
			this.ShowPrintableArea(tempOpts);
		}
	}

	/// <summary>
	/// Each layout has its own checker. For any other layout value LayCheckRes is left unchanged,
	/// and so are the messages built from it.
	/// </summary>
	private void CheckValidToPrint(UserPrintOptions tempOpts)
	{
		if (tempOpts.d_layOutOpt == UserPrintOptions.MainLayoutOption.eLay01OffertenHoriz)
		{
			this.LayCheckRes = OffertCmpDocGeneratorLay01.CheckLayout(tempOpts);
		}
		if (tempOpts.d_layOutOpt == UserPrintOptions.MainLayoutOption.eLay02OffertenVertic)
		{
			this.LayCheckRes = OffertCmpDocGeneratorLay02.CheckLayout(tempOpts);
		}
	}

	/// <summary>
	/// InternalConfig resolves the portrait width and height of the chosen paper. For custom paper
	/// the effective fields are hidden, because the custom inputs already show the size.
	/// </summary>
	private void ShowEffectivPaperSize(UserPrintOptions tempOpts)
	{
		InternalConfig intConfig = new InternalConfig();
		intConfig.Init(tempOpts);
		double portraitWmm, portraitHmm;
		intConfig.GetEffectivePaperSize(out portraitWmm, out portraitHmm);
		if (tempOpts.d_papSizeOri == UserPrintOptions.PaperSizeAndOrient.e_Custom)
		{
			this.EffectiveWmmVis = System.Windows.Visibility.Collapsed;
			this.EffectiveHmmVis = System.Windows.Visibility.Collapsed;
			return;
		}
		this.EffectiveWmmVis = System.Windows.Visibility.Visible;
		this.EffectiveHmmVis = System.Windows.Visibility.Visible;
		if (UserPrintOptions.IsPortrait(tempOpts.d_papSizeOri))
		{
			this.EffectivePaperWmm = portraitWmm;
			this.EffectivePaperHmm = portraitHmm;
		}
		else
		{
			// Landscape swaps the portrait values. Example: a portrait size of 210 x 297 mm is
			// shown as width 297 and height 210.
			this.EffectivePaperWmm = portraitHmm;
			this.EffectivePaperHmm = portraitWmm;
		}
	}

	/// <summary>
	/// Formats the checker's print area for display. In landscape the width and height are swapped,
	/// the same way as in ShowEffectivPaperSize.
	/// </summary>
	private void ShowPrintableArea(UserPrintOptions tempOpts)
	{
		if ((tempOpts.d_layOutOpt == UserPrintOptions.MainLayoutOption.eLay01OffertenHoriz) || (tempOpts.d_layOutOpt == UserPrintOptions.MainLayoutOption.eLay02OffertenVertic))
		{
			if (UserPrintOptions.IsPortrait(tempOpts.d_papSizeOri))
			{
				this.SPrintAreaLRmm = d_layCheckRes.PrintAreaWmm.ToString();
				this.SPrintAreaTBmm = d_layCheckRes.PrintAreaHmm.ToString();
			}
			else
			{
				this.SPrintAreaLRmm = d_layCheckRes.PrintAreaHmm.ToString();
				this.SPrintAreaTBmm = d_layCheckRes.PrintAreaWmm.ToString();
			}
		}
	}

	/// <summary>
	/// One combo box item: the position of an enum value plus its display name. IEnumIdx is -1
	/// until set.
	/// </summary>
	public class MyEnumTypeEntry : ViewModelBase
	{

		public int IEnumIdx
		{
			get { return d_iEnumIdx; }
			set
			{
				d_iEnumIdx = value;
				base.OnPropertyChanged("IEnumIdx");
			}
		}

		public string SUITypeName
		{
			get { return d_sUITypeName; }
			set
			{
				d_sUITypeName = value;
				this.OnPropertyChanged("SUITypeName");
			}
		}

		private int d_iEnumIdx = -1;
		private string d_sUITypeName = "";

	}

	/// <summary>
	/// Four page margins in millimetres, each 10 mm by default. Every setter raises
	/// PropertyChanged, which the owning view model treats as a layout change.
	/// </summary>
	public class PaperMargins : ViewModelBase
	{
		public double MarginLmm
		{
			get { return (d_marginLmm); }
			set
			{
				d_marginLmm = value;
				base.OnPropertyChanged("MarginLmm");
			}
		}

		public double MarginTmm
		{
			get { return (d_marginTmm); }
			set
			{
				d_marginTmm = value;
				base.OnPropertyChanged("MarginTmm");
			}
		}

		public double MarginRmm
		{
			get { return (d_marginRmm); }
			set
			{
				d_marginRmm = value;
				base.OnPropertyChanged("MarginRmm");
			}
		}

		public double MarginBmm
		{
			get { return (d_marginBmm); }
			set
			{
				d_marginBmm = value;
				base.OnPropertyChanged("MarginBmm");
			}
		}

		/// <summary>
		/// Sets the margins in the order left, top, right, bottom, raising one notification each.
		/// Outside ReadFrom, one SetMM call would therefore run four layout checks.
		/// </summary>
		public void SetMM(double margLmm, double margTmm, double margRmm, double margBmm)
		{
			this.MarginLmm = margLmm;
			this.MarginTmm = margTmm;
			this.MarginRmm = margRmm;
			this.MarginBmm = margBmm;
		}

		private double d_marginLmm = 10.0;
		private double d_marginTmm = 10.0;
		private double d_marginRmm = 10.0;
		private double d_marginBmm = 10.0;
	}

	/// <summary>
	/// Parameterless callbacks behind the five events. The view handles them and writes any result
	/// back through this view model's properties.
	/// </summary>
	public delegate void WantSelectPrintDate();
	public delegate void WantSelectDiffProzLowKeyColor();
	public delegate void WantSelectDiffProzHighKeyColor();
	public delegate void WantLowHighKeyOptsCopyFromUI();
	public delegate void WantLowHighKeyOptsDefaults();
}
}
