/*
 * Holds the editable state of a document print options dialog as a WPF view model. ReadFrom copies
 * a GenDocUserPrintOptions data object into bindable properties and nested view models, the view
 * edits them through bindings and commands, and WriteTo copies the result back into a
 * GenDocUserPrintOptions. Nested view models cover Kontext image options, totals per level
 * (Position, Abschnitt, Kapitel, Dokument), Ausmass options, TOC options and Deckblatt options.
 * The Deckblatt options are kept per document-type code in a dictionary and swapped in and out of
 * one shared SelDeckblattOptsVM whenever CurDokTypeInfo changes. Change handlers on the totals and
 * on the doc-type selector update the Ausmass enable states, but only while d_eActState is
 * eWaiting; ReadFrom sets it to eReading so those handlers do nothing until all sub-objects exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using PRIDALOR.CTRLS;
using PRIDALOR.LIB;
using PRIDALOR.ObroniaPrinting.Devis.DocGen;
using PRIDALOR.LIB7CTRLS;

namespace PRIDALOR.ObroniaPrinting.DocGen
{
	public class GenDocOptionsVM : ViewModelBase
	{
		/// <summary>
		/// Gate for the change handlers. UpdateAusmassOptionsOnPrintMEGLsChanged and
		/// DocTypeSelectorVM_PropertyChanged act only in eWaiting. ReadFrom switches to eReading
		/// for its whole run and back to eWaiting at its end.
		/// </summary>
		private enum ActionState
		{
			eReading,
			eWaiting,
			eWrite,
		}
		/// <summary>
		/// Starts as eWaiting, so handlers attached in the constructor would react at once;
		/// ReadFrom sets eReading before it touches any watched property.
		/// </summary>
		private ActionState d_eActState = ActionState.eWaiting;

		/// <summary>
		/// The view subscribes to these events to open the matching dialogs. The commands below
		/// only raise them, and nothing is raised when no handler is attached.
		/// </summary>
		public event WantSelectPrintDate EvWantSelectPrintDate;
		public event WantSelDeckblattFileName EvWantSelDeckblattFileName;
		public event WantCheckDeckblatt EvWantCheckDeckblatt;

		public delegate void WantSelectPrintDate();
		public delegate void WantSelDeckblattFileName();
		public delegate void WantCheckDeckblatt();

		#region Commands

		/// <summary>
		/// Created lazily on first get and cached, so every binding receives the same command
		/// instance.
		/// </summary>
		private System.Windows.Input.ICommand _WantSelPrintDateCommand;
		public System.Windows.Input.ICommand WantSelPrintDateCommand
		{
			get
			{
				if (_WantSelPrintDateCommand == null)
				{
					_WantSelPrintDateCommand = new RelayCommand(
					(param) => this.OnWantSelPrintDate(),
					(param) => this.CanSelPrintDate);
				}

				return _WantSelPrintDateCommand;
			}
		}
		/// <summary>
		/// Raises EvWantSelectPrintDate if anyone subscribed. The handler is expected to write the
		/// chosen date back through ThePrintDate.
		/// </summary>
		private void OnWantSelPrintDate()
		{
			if (EvWantSelectPrintDate != null)
			{
				EvWantSelectPrintDate();
			}
		}
		/// <summary>
		/// Constant true, so the print-date command can always execute.
		/// </summary>
		public bool CanSelPrintDate
		{
			get { return (true); }
		}


		private System.Windows.Input.ICommand _WantSelDeckblattFileNameCommand;
		public System.Windows.Input.ICommand WantSelDeckblattFileNameCommand
		{
			get
			{
				if (_WantSelDeckblattFileNameCommand == null)
				{
					_WantSelDeckblattFileNameCommand = new RelayCommand(
					(param) => this.OnWantSelDeckblattFileName(),
					(param) => this.CanSelDeckblattFileName);
				}

				return _WantSelDeckblattFileNameCommand;
			}
		}
		/// <summary>
		/// Only raises the event. The file name chosen by the handler reaches this view model
		/// through SetCurDokTypDeckblattFileName, which ignores it while no document type is
		/// current.
		/// </summary>
		private void OnWantSelDeckblattFileName()
		{
			if (EvWantSelDeckblattFileName != null)
			{
				EvWantSelDeckblattFileName();
			}
		}

		/// <summary>
		/// The file-name command is disabled until CurDokTypeInfo is set. In this class that
		/// happens only in DocTypeSelectorVM_PropertyChanged, after the user changes the selected
		/// document type.
		/// </summary>
		public bool CanSelDeckblattFileName
		{
			get { return (CurDokTypeInfo != null); }
		}


		private System.Windows.Input.ICommand _WantDeleteDeckblattFileNameCommand;
		public System.Windows.Input.ICommand WantDeleteDeckblattFileNameCommand
		{
			get
			{
				if (_WantDeleteDeckblattFileNameCommand == null)
				{
					_WantDeleteDeckblattFileNameCommand = new RelayCommand(
					(param) => this.OnWantDeleteDeckblattFileName(),
					(param) => this.CanDeleteDeckblattFileName);
				}

				return _WantDeleteDeckblattFileNameCommand;
			}
		}
		/// <summary>
		/// Clears the file name of the current type's Deckblatt. The setter of SUIDocTplNameDevis
		/// then also resets SUIDocTplNameOnly to "".
		/// </summary>
		private void OnWantDeleteDeckblattFileName()
		{
			SetCurDokTypDeckblattFileName("");
		}
		/// <summary>
		/// True only when a document type is current and its Deckblatt file name is non-empty.
		/// GetCurDokTypDeckblattFileName returns "" while CurDokTypeInfo is null, so this is false
		/// in that case too.
		/// </summary>
		public bool CanDeleteDeckblattFileName
		{
			get
			{
				string fn = GetCurDokTypDeckblattFileName();
				return (!String.IsNullOrEmpty(fn));
			}
		}


		private System.Windows.Input.ICommand _WantCheckDeckblattCommand;
		public System.Windows.Input.ICommand WantCheckDeckblattCommand
		{
			get
			{
				if (_WantCheckDeckblattCommand == null)
				{
					_WantCheckDeckblattCommand = new RelayCommand(
					(param) => this.OnWantCheckDeckblatt(),
					(param) => this.CanCheckDeckblatt);
				}

				return _WantCheckDeckblattCommand;
			}
		}
		private void OnWantCheckDeckblatt()
		{
			if (EvWantCheckDeckblatt != null)
			{
				EvWantCheckDeckblatt();
			}
		}
		/// <summary>
		/// Checking a Deckblatt is allowed under exactly the same condition as deleting it: a file
		/// name must be set for the current type.
		/// </summary>
		public bool CanCheckDeckblatt
		{
			get { return (CanDeleteDeckblattFileName); }
		}

		#endregion // Commands

		private bool d_okToPrint = true;
		public bool IsOkToPrint
		{
			get { return (d_okToPrint); }
			set
			{
				d_okToPrint = value;
				base.OnPropertyChanged("IsOkToPrint");

			} // !set
		}

		/// <summary>
		/// Tab indices that EnableAusmassOptions treats as belonging to the Ausmass options. When
		/// those options are disabled and one of these tabs is selected, ISelTabIdx is reset to 0.
		/// </summary>
		public static readonly int ASMTABIDX1 = 2;
		public static readonly int ASMTABIDX2 = 3;

		/// <summary>
		/// Items for the content-type combo box. ReadFrom appends to this list without clearing it
		/// first.
		/// </summary>
		private ArrayList d_contentTypeEntryList = new ArrayList();
		public ArrayList ContentTypeEntryList
		{
			get { return (d_contentTypeEntryList); }
			set
			{
				d_contentTypeEntryList = value;
				OnPropertyChanged("ContentTypeEntryList");
			} // !set
		}

		/// <summary>
		/// The combo's selection. Its IEnumIdx is compared with PrintContentType values here, and
		/// WriteTo converts it back into a PrintContentType.
		/// </summary>
		private MyEnumTypeEntry d_selContentType;
		public MyEnumTypeEntry SelContentType
		{
			get { return (d_selContentType); }
			set
			{
				d_selContentType = value;
				OnPropertyChanged("SelContentType");
				// The visibility rules run only once a document type is current. The selection
				// made inside ReadFrom happens while CurDokTypeInfo is still null, so it changes
				// none of the flags below.
				if (CurDokTypeInfo != null)
				{
					// For Katalog documents both Suchtitel-related rows are hidden, whatever
					// content type is selected.
					if (IsKatalog == true)
					{
						AutoReplacePrintInvalidSuchtitelVis = Visibility.Collapsed;
						SuchtitelCountInfoVis = Visibility.Collapsed;
					}
					// IsDevis is simply !IsKatalog, so every non-Katalog type takes this branch.
					if (IsDevis == true)
					{
						// Choosing Suchtitel forces PrintVarNums off and locks its checkbox.
						// Choosing another type unlocks the checkbox but leaves PrintVarNums at
						// its current value, which is false after a previous Suchtitel choice.
						if (d_selContentType.IEnumIdx == (int)PrintContentType.eSuchtitel)
						{
							PrintVarNums = false;
							PrintVarNumsEnabled = false;

							// The auto-replace row is shown only when ReadFrom found invalid
							// Suchtitel. The count info row is shown for Suchtitel regardless of
							// that.
							if (d_hasInvalidSuchtitel == true)
							{
								AutoReplacePrintInvalidSuchtitelVis = Visibility.Visible;
							}
							SuchtitelCountInfoVis = Visibility.Visible;
						}
						else
						{
							PrintVarNumsEnabled = true;
							AutoReplacePrintInvalidSuchtitelVis = Visibility.Collapsed;
							SuchtitelCountInfoVis = Visibility.Collapsed;
						}
					}

				}
			} // !set
		}

		/// <summary>
		/// Selected tab index of the options view. EnableAusmassOptions can reset it.
		/// </summary>
		private int d_iSelTabIdx;
		public int ISelTabIdx
		{
			get { return d_iSelTabIdx; }
			set
			{
				d_iSelTabIdx = value;
				base.OnPropertyChanged("ISelTabIdx");
			}
		}

		private bool d_autoReplacePrintInvalidSuchtitel = true;
		public bool AutoReplacePrintInvalidSuchtitel
		{
			get { return (d_autoReplacePrintInvalidSuchtitel); }
			set
			{
				d_autoReplacePrintInvalidSuchtitel = value;
				base.OnPropertyChanged("AutoReplacePrintInvalidSuchtitel");
			}
		}

		private Visibility d_autoReplacePrintInvalidSuchtitelVis = Visibility.Collapsed;
		public Visibility AutoReplacePrintInvalidSuchtitelVis
		{
			get { return (d_autoReplacePrintInvalidSuchtitelVis); }
			set
			{
				d_autoReplacePrintInvalidSuchtitelVis = value;
				base.OnPropertyChanged("AutoReplacePrintInvalidSuchtitelVis");
			} // !set
		}

		/// <summary>
		/// Set once in ReadFrom from d_optRelatedDevisInfo and never changed afterwards. It decides
		/// whether the auto-replace row may appear in the SelContentType setter.
		/// </summary>
		private bool d_hasInvalidSuchtitel;
		private string	d_sSuchtitelCountInfo = "";
		public string SSuchtitelCountInfo
		{
			get { return (d_sSuchtitelCountInfo); }
			set
			{
				d_sSuchtitelCountInfo = value;
				base.OnPropertyChanged("SSuchtitelCountInfo");
			}
		}
		private Visibility d_suchtitelCountInfoVis = Visibility.Collapsed;
		public Visibility SuchtitelCountInfoVis
		{
			get { return (d_suchtitelCountInfoVis); }
			set
			{
				d_suchtitelCountInfoVis = value;
				base.OnPropertyChanged("SuchtitelCountInfoVis");
			} // !set
		}

		public bool HasInvalidSuchtitel
		{
			get { return (d_hasInvalidSuchtitel); }
		}

		private bool d_printVarNums;
		public bool PrintVarNums
		{
			get { return (d_printVarNums); }
			set
			{
				d_printVarNums = value;
				base.OnPropertyChanged("PrintVarNums");
			} // !set;
		}
		private bool d_printVarNumsEnabled = true;
		public bool PrintVarNumsEnabled
		{
			get { return (d_printVarNumsEnabled); }
			set
			{
				d_printVarNumsEnabled = value;
				base.OnPropertyChanged("PrintVarNumsEnabled");
			} // !set;
		}

		private bool d_printDoubleWidth;
		public bool PrintDoubleWidth
		{
			get { return (d_printDoubleWidth); }
			set
			{
				d_printDoubleWidth = value;
				base.OnPropertyChanged("PrintDoubleWidth");
			} // !set;
		}
		private bool d_printDoubleWidthEnabled = true;
		public bool PrintDoubleWidthEnabled
		{
			get { return (d_printDoubleWidthEnabled); }
			set
			{
				d_printDoubleWidthEnabled = value;
				base.OnPropertyChanged("PrintDoubleWidthEnabled");
			} // !set;
		}

		/// <summary>
		/// Mirrors the value into AsmOptsVM when one exists. Because ReadFrom sets this property
		/// after ReadFromAusmassOptions has created AsmOptsVM, the freshly created Ausmass view
		/// model receives the stored value.
		/// </summary>
		private bool d_printMgArtenLegende;
		public bool PrintMgArtenLegende
		{
			get { return (d_printMgArtenLegende); }
			set
			{
				d_printMgArtenLegende = value;
				base.OnPropertyChanged("PrintMgArtenLegende");
				if (d_asmOptsVM != null)
				{
					d_asmOptsVM.PrintMgArtenLegende = d_printMgArtenLegende;
				}
			} // !set
		}

		private bool d_printMgArtenLegendeEnabled = true;
		public bool PrintMgArtenLegendeEnabled
		{
			get { return (d_printMgArtenLegendeEnabled); }
			set
			{
				d_printMgArtenLegendeEnabled = value;
				base.OnPropertyChanged("PrintMgArtenLegendeEnabled");
			} // !set;
		}

		private bool d_printMgEinheitenLegende;
		public bool PrintMgEinheitenLegende
		{
			get { return (d_printMgEinheitenLegende); }
			set
			{
				d_printMgEinheitenLegende = value;
				base.OnPropertyChanged("PrintMgEinheitenLegende");
			} // !set;
		}

		private Visibility d_printMgEinheitenLegendeVis = Visibility.Collapsed;
		public Visibility PrintMgEinheitenLegendeVis
		{
			get { return (d_printMgEinheitenLegendeVis); }
			set
			{
				d_printMgEinheitenLegendeVis = value;
				base.OnPropertyChanged("PrintMgEinheitenLegendeVis");
			} // !set
		}

		/// <summary>
		/// Index into the font-size choices. cFontSizeIdxRegular is 0 and cFontSizeIdxSmall is 1.
		/// The static readonly fields at the end of the class are initialised before any instance
		/// exists, so using them here is valid.
		/// </summary>
		private int d_selFontSizeIdx = cFontSizeIdxRegular;
		public int SelFontSizeIdx
		{
			get { return (d_selFontSizeIdx); }
			set
			{
				d_selFontSizeIdx = value;
				base.OnPropertyChanged("SelFontSizeIdx");
			} // !set;
		}

		/// <summary>
		/// First page number to print. ReadFrom and WriteTo copy it through without checking it.
		/// </summary>
		private int d_iDocPageStartNumber = 1;
		public int IDocPageStartNumber
		{
			get { return (d_iDocPageStartNumber); }
			set
			{
				d_iDocPageStartNumber = value;
				base.OnPropertyChanged("IDocPageStartNumber");
			} // !set
		}

		/// <summary>
		/// Holds the three page-count modes Automatisch, Manuell and Keine. ReadFrom appends them
		/// in that order.
		/// </summary>
		private ArrayList d_pagesCountTypeEntryList = new ArrayList();
		public ArrayList PagesCountTypeEntryList
		{
			get { return (d_pagesCountTypeEntryList); }
			set
			{
				d_pagesCountTypeEntryList = value;
				OnPropertyChanged("PagesCountTypeEntryList");
			} // !set
		}

		private MyEnumTypeEntry d_selPagesCountType;
		/// <summary>
		/// Switching modes updates the page-count editor. Auto and Keine hide it and reset
		/// IDocPagesCount to DocPagesCountValidationRule.d_min. Manuell shows it and keeps the
		/// current count.
		/// </summary>
		public MyEnumTypeEntry SelPagesCountType
		{
			get { return (d_selPagesCountType); }
			set
			{
				d_selPagesCountType = value;
				OnPropertyChanged("SelPagesCountType");

				// The three ifs are independent, but IEnumIdx equals only one mode value, so at
				// most one of them applies.
				if (d_selPagesCountType.IEnumIdx == (int)DocPagesCountTypeE.eAuto)
				{
					EdDocPagesVis = Visibility.Hidden;
					IDocPagesCount = DocPagesCountValidationRule.d_min;
				}
				if (d_selPagesCountType.IEnumIdx == (int)DocPagesCountTypeE.eManuell)
				{
					EdDocPagesVis = Visibility.Visible;
				}
				if (d_selPagesCountType.IEnumIdx == (int)DocPagesCountTypeE.eKeine)
				{
					EdDocPagesVis = Visibility.Hidden;
					IDocPagesCount = DocPagesCountValidationRule.d_min;
				}

			} // !set
		}

		/// <summary>
		/// Visible only while the Manuell mode is selected.
		/// </summary>
		private Visibility d_edDocPagesVis = Visibility.Hidden;
		public Visibility EdDocPagesVis
		{
			get { return (d_edDocPagesVis); }
			set
			{
				d_edDocPagesVis = value;
				base.OnPropertyChanged("EdDocPagesVis");
			} // !set
		}

		/// <summary>
		/// Page count entered for the Manuell mode. WriteTo exports it only in that mode; in the
		/// other modes WriteTo writes a code constant instead.
		/// </summary>
		private int d_iDocPagesCount = -1;
		public int IDocPagesCount
		{
			get { return (d_iDocPagesCount); }
			set
			{
				d_iDocPagesCount = value;
				base.OnPropertyChanged("IDocPagesCount");
			} // !set
		}

		/// <summary>
		/// ReadFrom replaces this instance with one built from the stored header colours and frame
		/// kind. WriteTo reads the colours back from the brushes' Color.
		/// </summary>
		DocHeaderSelectorVM d_docHeaderSelVM = new DocHeaderSelectorVM();
		public DocHeaderSelectorVM DocHeaderSelVM
		{
			get { return (d_docHeaderSelVM); }
			set
			{
				d_docHeaderSelVM = value;
				base.OnPropertyChanged("DocHeaderSelVM");
			} // !set
		}


		/// <summary>
		/// True only for a current document type of kind eKATALOG. It is false while CurDokTypeInfo
		/// is null.
		/// </summary>
		public bool IsKatalog
		{
			get 
			{
				if ((CurDokTypeInfo != null) && (CurDokTypeInfo.ItsDokType == DokumentType.eKATALOG))
				{
					return true;
				}
				return (false);
			}
		}
		/// <summary>
		/// Because it is the negation of IsKatalog, IsDevis is true when no document type is
		/// current. The same holds for CanPrintTotale and CanPrintDeckblatt.
		/// </summary>
		public bool IsDevis
		{
			get { return (!IsKatalog); }
		}

		public bool CanPrintTotale
		{
			get { return (IsDevis); }
		}

		public bool CanPrintDeckblatt
		{
			get { return (IsDevis); }
		}


		/// <summary>
		/// The parameterless instance is replaced only by binding writes. ReadFrom fills this
		/// instance in place through ReadFromData.
		/// </summary>
		KontextOptionVM d_kontextDatenOptsVM = new KontextOptionVM();
		public KontextOptionVM KontextDatenOptsVM
		{
			get { return (d_kontextDatenOptsVM); }
			set
			{
				d_kontextDatenOptsVM = value;
				base.OnPropertyChanged("KontextDatenOptsVM");
			} // !set
		}

		/// <summary>
		/// The constructor arguments are (allowSubLevel, allowPrintNone). Position allows neither,
		/// so at least one of its two flags always stays true. Abschnitt allows print-none but no
		/// sub-levels. Kapitel and Dokument allow both.
		/// </summary>
		private TotalOptionItemVM d_totalOptsLevelPositionVM = new TotalOptionItemVM(false, false);
		public TotalOptionItemVM TotalOptsLevelPositionVM
		{
			get { return (d_totalOptsLevelPositionVM); }
			set
			{
				d_totalOptsLevelPositionVM = value;
				base.OnPropertyChanged("TotalOptsLevelPositionVM");
			} // !set
		}

		private TotalOptionItemVM d_totalOptsLevelAbschnittVM = new TotalOptionItemVM(false, true);
		public TotalOptionItemVM TotalOptsLevelAbschnittVM
		{
			get { return (d_totalOptsLevelAbschnittVM); }
			set
			{
				d_totalOptsLevelAbschnittVM = value;
				base.OnPropertyChanged("TotalOptsLevelAbschnittVM");
			} // !set
		}

		private TotalOptionItemVM d_totalOptsLevelKapitelVM = new TotalOptionItemVM(true, true);
		public TotalOptionItemVM TotalOptsLevelKapitelVM
		{
			get { return (d_totalOptsLevelKapitelVM); }
			set
			{
				d_totalOptsLevelKapitelVM = value;
				base.OnPropertyChanged("TotalOptsLevelKapitelVM");
			} // !set
		}

		private TotalOptionItemVM d_totalOptsLevelDokumentVM = new TotalOptionItemVM(true, true);
		public TotalOptionItemVM TotalOptsLevelDokumentVM
		{
			get { return (d_totalOptsLevelDokumentVM); }
			set
			{
				d_totalOptsLevelDokumentVM = value;
				base.OnPropertyChanged("TotalOptsLevelDokumentVM");
			} // !set
		}


		/// <summary>
		/// Null until ReadFromAusmassOptions creates it. UpdateEnableAusmassOptions,
		/// EnableAusmassOptions and WriteTo use it without a null check.
		/// </summary>
		private AusmassOptionVM d_asmOptsVM = null;
		public AusmassOptionVM AsmOptsVM
		{
			get { return (d_asmOptsVM); }
			set
			{
				d_asmOptsVM = value;
				base.OnPropertyChanged("AsmOptsVM");
			} // !set
		}

		private TOCOptionsVM d_tocOptsVM = new TOCOptionsVM();
		public TOCOptionsVM TocOptsVM
		{
			get { return (d_tocOptsVM); }
			set
			{
				d_tocOptsVM = value;
				base.OnPropertyChanged("TocOptsVM");
			}
		}

		/// <summary>
		/// Deckblatt option copies keyed by document-type code. Only the entry for the current type
		/// is edited, and only through SelDeckblattOptsVM. CurDokTypeInfo's setter and
		/// WriteToDokTypeOptions copy values between the two.
		/// </summary>
		private readonly OptsPerDokTypeVMDict d_optsPerDokTypeDict = new OptsPerDokTypeVMDict();

		/// <summary>
		/// The single Deckblatt view model bound to the UI. Its values are swapped per document
		/// type by WriteCurDokTypeInfo and ReadCurDokTypeInfo, so the instance itself is never
		/// replaced by this class.
		/// </summary>
		private DeckblattOptionsVM d_selDeckblattOptsVM = new DeckblattOptionsVM();
		public DeckblattOptionsVM SelDeckblattOptsVM
		{
			get { return (d_selDeckblattOptsVM); }
			set
			{
				d_selDeckblattOptsVM = value;
				base.OnPropertyChanged("SelDeckblattOptsVM");
			} // !set
		}


		/// <summary>
		/// Defaults to today's date without a time part. ReadFrom overwrites it with the stored
		/// print date.
		/// </summary>
		System.DateTime d_printDate = System.DateTime.Today;
		public System.DateTime ThePrintDate
		{
			get { return (d_printDate); }
			set
			{
				d_printDate = value;
				base.OnPropertyChanged("ThePrintDate");
			} // !set
		}

		private CRBDocTypeSelectorVM d_docTypeSelectorVM = new CRBDocTypeSelectorVM();
		public CRBDocTypeSelectorVM TheDocTypeSelectorVM
		{
			get { return (d_docTypeSelectorVM); }
			set
			{
				d_docTypeSelectorVM = value;
				base.OnPropertyChanged("TheDocTypeSelectorVM");
			}
		}

		private PrintDokTypeInfo d_curDokTypeInfo = null;
		/// <summary>
		/// The order of these steps is needed. First the edited Deckblatt options are saved under
		/// the old type's code, then the new type is set, then that type's saved options are loaded
		/// into SelDeckblattOptsVM. With the save done after the assignment, the old type's edits
		/// would be stored under the new code.
		/// </summary>
		public PrintDokTypeInfo CurDokTypeInfo
		{
			get { return (d_curDokTypeInfo); }
			set
			{
				WriteCurDokTypeInfo();
				d_curDokTypeInfo = value;
				base.OnPropertyChanged("CurDokTypeInfo");
				ReadCurDokTypeInfo();
				// The header sample text comes from the selector's current item, not from the
				// assigned value, so the selector must already point at the matching item.
				DocHeaderSelVM.SDokHeaderColorSampleText = d_docTypeSelectorVM.SelItemVM.SDocTLong;
			} // !set
		}

		/// <summary>
		/// Copies the shared SelDeckblattOptsVM into the dictionary entry of the current type,
		/// creating that entry if needed. It does nothing while no type is current.
		/// </summary>
		private void WriteCurDokTypeInfo()
		{
			if (d_curDokTypeInfo != null)
			{
				OptsPerDokTypeVM tgtVM = d_optsPerDokTypeDict.GetOrCreateDokTypeVM(d_curDokTypeInfo.SDocTypeCode);
				SelDeckblattOptsVM.CopyTo(tgtVM.d_deckblattVM);
			}
		}
		/// <summary>
		/// The reverse of WriteCurDokTypeInfo. A type code seen for the first time gets a new entry
		/// with DeckblattOptionsVM defaults, and those defaults overwrite what the UI showed.
		/// </summary>
		private void ReadCurDokTypeInfo()
		{
			if (d_curDokTypeInfo != null)
			{
				OptsPerDokTypeVM srcVM = d_optsPerDokTypeDict.GetOrCreateDokTypeVM(d_curDokTypeInfo.SDocTypeCode);
				srcVM.d_deckblattVM.CopyTo(SelDeckblattOptsVM);
			}
		}

		/// <summary>
		/// Ermittelt den fuer den aktuellen Dokumententyp gewaehlten Deckblatt-Dateinamen.
		/// </summary>
		/// <returns>
		/// Zurueckgegeben wird der Deckblatt-Dateiname, der fuer den aktuell gewaehlten 
		/// Dokumenten-Typ gilt. Wenn derzeit kein gueltiger Dokumenten-Typ gewaehlt ist,
		/// wird ein Leer-String zurueck gegeben.
		/// </returns>
		public string GetCurDokTypDeckblattFileName()
		{
			// Reads the shared view model, which after a CurDokTypeInfo change holds the current
			// type's copy.
			string sFNm = "";
			if ((d_curDokTypeInfo != null) && (SelDeckblattOptsVM != null))
			{
				sFNm = SelDeckblattOptsVM.SUIDocTplNameDevis;
			}
			return (sFNm);
		}

		/// <summary>
		/// Setzt den fuer den aktuellen Dokumententyp gewaehlten Deckblatt-Dateinamen.
		/// </summary>
		/// <param name="sFNm">
		/// Es wird der Deckblatt-Dateiname uebergeben, der fuer den aktuell gewaehlten 
		/// Dokumenten-Typ gesetzt werden soll. Wenn derzeit kein gueltiger Dokumenten-Typ gewaehlt ist,
		/// wird der uebergebene Dateiname ignoriert.
		/// </param>
		public void SetCurDokTypDeckblattFileName(string sFNm)
		{
			// Writes only the shared view model. The value reaches the per-type dictionary on the
			// next type switch or on WriteTo.
			if ((d_curDokTypeInfo != null) && (SelDeckblattOptsVM != null))
			{
				SelDeckblattOptsVM.SUIDocTplNameDevis = sFNm;
			}
		}

		/// <summary>
		/// Leaves every option at its field default. AsmOptsVM and the combo selections stay null,
		/// so WriteTo needs the other constructor or a later ReadFrom.
		/// </summary>
		public GenDocOptionsVM()
		{
		}

		/// <summary>
		/// The total-level handlers are attached before ReadFrom. ReadFrom's eReading state keeps
		/// them from reacting while the totals are loaded.
		/// </summary>
		public GenDocOptionsVM(GenDocUserPrintOptions optsDataSrc)
		{
			// Eventhandler an einige Unterobjekt-VMs hinzufuegen:
			this.TotalOptsLevelPositionVM.PropertyChanged += new PropertyChangedEventHandler(TotalOptsLevelPositionVM_PropertyChanged);
			this.TotalOptsLevelAbschnittVM.PropertyChanged += new PropertyChangedEventHandler(TotalOptsLevelAbschnittVM_PropertyChanged);
			this.TotalOptsLevelKapitelVM.PropertyChanged += new PropertyChangedEventHandler(TotalOptsLevelKapitelVM_PropertyChanged);
			this.TotalOptsLevelDokumentVM.PropertyChanged += new PropertyChangedEventHandler(TotalOptsLevelDokumentVM_PropertyChanged);

			ReadFrom(optsDataSrc);
		}

		#region Handlers_PropertyChanged

		// Eigenschaften der TotalOptions-VMs:
		void TotalOptsLevelDokumentVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// All four total levels share one handler, because any level's DoPrintMEGLs flag
			// affects the Ausmass enable states.
			UpdateAusmassOptionsOnPrintMEGLsChanged(e);
		}
		void TotalOptsLevelKapitelVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateAusmassOptionsOnPrintMEGLsChanged(e);
		}
		void TotalOptsLevelAbschnittVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateAusmassOptionsOnPrintMEGLsChanged(e);
		}
		void TotalOptsLevelPositionVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateAusmassOptionsOnPrintMEGLsChanged(e);
		}

		#endregion // Handlers_PropertyChanged

		#region Update

		/// <summary>
		/// Recomputes the Ausmass enable states only in eWaiting and only for DoPrintMEGLs changes.
		/// A DoPrintThisLevel change that forces DoPrintMEGLs on raises its own DoPrintMEGLs
		/// notification and so also lands here.
		/// </summary>
		private void UpdateAusmassOptionsOnPrintMEGLsChanged(PropertyChangedEventArgs e)
		{
			if (this.d_eActState == ActionState.eWaiting)
			{
				if (e.PropertyName == "DoPrintMEGLs")
				{
					UpdateEnableAusmassOptions();
				}
			}
		}

		/// <summary>
		/// Liest die anwendungsfall-spezifischen Optionen aus einem Datenobjekt.
		/// </summary>
		/// <param name="optsDataSrc">
		/// Das DataModel-Objekt, das die Anwendungsfall-spezifischen Datenelemente enthaelt.
		/// </param>
		public void ReadFrom(GenDocUserPrintOptions optsDataSrc)
		{
			// From here until the end of this method the change handlers are muted. The totals are
			// loaded before AsmOptsVM and CurDokTypeInfo exist, and UpdateEnableAusmassOptions
			// would dereference both.
			this.d_eActState = ActionState.eReading;

			if (optsDataSrc.ignoreMLV != null)	// Herausfilterung der MLV-Dokumente erzwingen
			{
				d_docTypeSelectorVM.ShowEntryMLV((optsDataSrc.ignoreMLV == false));
			}

			// Each restriction is nullable. Null leaves the selector's own setting untouched, and
			// a value is passed on as is.
			if (optsDataSrc.restrictToCRBCodes != null)
			{
				d_docTypeSelectorVM.RestrictToCRBCodes((bool)optsDataSrc.restrictToCRBCodes);
			}
			if (optsDataSrc.restrictToKatalogCodes != null)
			{
				d_docTypeSelectorVM.RestrictToKatalogCodes((bool)optsDataSrc.restrictToKatalogCodes);
			}

			// The selector is preselected before this object subscribes to it, so the preselection
			// never calls DocTypeSelectorVM_PropertyChanged. CurDokTypeInfo therefore stays null
			// after ReadFrom. Each call of ReadFrom adds one more subscription.
			d_docTypeSelectorVM.PreSelect(optsDataSrc.ItsDokTypeInfo.SDocTypeCode);
			d_docTypeSelectorVM.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DocTypeSelectorVM_PropertyChanged);

			// IEnumIdx stores the position i in Enum.GetValues. WriteTo and the SelContentType
			// setter treat it as the enum's numeric value, so the two agree as long as
			// PrintContentType's values run 0, 1, 2… without gaps.
			Array TheContentTypeArray = Enum.GetValues(typeof(PrintContentType));

			for (int i = 0; i < TheContentTypeArray.Length; i++)
			{
				// pruefen, ob gueltig zur Option paßt
				bool doAdd = true;
				bool doSelect = false;
				string suiTyName = "";
				// Enum members not named in the switch keep doAdd true and an empty display name.
				PrintContentType theItemType = (PrintContentType)TheContentTypeArray.GetValue(i);
				switch (theItemType)
				{
					case PrintContentType.eVolltext:
						{
							suiTyName = PrintDokTypeInfo.GetNameForType(theItemType, true);
							doSelect = true;
							break;
						}
					case PrintContentType.eKurzfassung:
						{
							suiTyName = PrintDokTypeInfo.GetNameForType(theItemType, true); 
							// With restrictToKatalogCodes set to true, Kurzfassung and Suchtitel
							// are left out. For example, only Volltext and any members outside the
							// switch remain in the combo.
							if ((optsDataSrc.restrictToKatalogCodes != null) && ((bool)optsDataSrc.restrictToKatalogCodes == true))
							{
								doAdd = false;
							}
							break;
						}
					case PrintContentType.eSuchtitel:
						{
							suiTyName = PrintDokTypeInfo.GetNameForType(theItemType, true); 
							if ((optsDataSrc.restrictToKatalogCodes != null) && ((bool)optsDataSrc.restrictToKatalogCodes == true))
							{
								doAdd = false;
							}
							break;
						}
				} // !switch

				// Volltext is the only case that sets doSelect, so it becomes the initial
				// SelContentType whenever it is in the list.
				if (doAdd == true)
				{
					MyEnumTypeEntry newE = new MyEnumTypeEntry();
					newE.IEnumIdx = i;
					newE.SUITypeName = suiTyName;
					d_contentTypeEntryList.Add(newE);
					if (doSelect == true)
					{
						SelContentType = newE;
					}
				}
			} // !for


			// The page-count combo entries use DocPagesCountTypeE values as IEnumIdx and fixed
			// German display names.
			MyEnumTypeEntry theAutoE = new MyEnumTypeEntry();
			theAutoE.IEnumIdx = (int)DocPagesCountTypeE.eAuto;
			theAutoE.SUITypeName = "Automatisch";
			MyEnumTypeEntry theManuellE = new MyEnumTypeEntry();
			theManuellE.IEnumIdx = (int)DocPagesCountTypeE.eManuell;
			theManuellE.SUITypeName = "Manuell";
			MyEnumTypeEntry theKeineE = new MyEnumTypeEntry();
			theKeineE.IEnumIdx = (int)DocPagesCountTypeE.eKeine;
			theKeineE.SUITypeName = "Keine";
			d_pagesCountTypeEntryList.Add(theAutoE);
			d_pagesCountTypeEntryList.Add(theManuellE);
			d_pagesCountTypeEntryList.Add(theKeineE);

			// Seitenanzahl Steuer-Dropdown mit evtl. gegebener Opt belegen:
			if (optsDataSrc.d_iDocPagesCount == -1)
			{
				SelPagesCountType = theAutoE;
			}
			// The stored count encodes the mode: -1 means Auto, -2 means Keine, and 0 or more
			// means Manuell. For example, 7 selects Manuell with count 7, and 0 selects Manuell
			// with count 0. Any other negative value selects no entry.
			if (optsDataSrc.d_iDocPagesCount == -2)
			{
				SelPagesCountType = theKeineE;
			}
			// The Manuell setter leaves the count alone, so the value below is written to the
			// field directly. This raises no change notification for IDocPagesCount.
			if (optsDataSrc.d_iDocPagesCount >= 0)
			{
				SelPagesCountType = theManuellE;
				int defVal = 0;
				if (optsDataSrc.d_iDocPagesCount >= 1)
				{
					defVal = optsDataSrc.d_iDocPagesCount;
				}
				d_iDocPagesCount = defVal;
			}

			ThePrintDate = optsDataSrc.d_printDateTime;

			// These fields are assigned directly instead of through their properties, so no change
			// notifications are raised for them during reading.
			d_autoReplacePrintInvalidSuchtitel = optsDataSrc.d_autoReplacePrintInvalidSuchtitel;
			d_hasInvalidSuchtitel = optsDataSrc.d_optRelatedDevisInfo.HasInvalidSuchtitel();
			d_sSuchtitelCountInfo = optsDataSrc.d_optRelatedDevisInfo.GetSuchtitelInfoString();

			d_printVarNums = optsDataSrc.d_printCRBVariableNummer;
			d_printDoubleWidth = optsDataSrc.d_printDoubledWidth;

			d_selFontSizeIdx = optsDataSrc.d_selFontSizeIdx;
			d_iDocPageStartNumber = optsDataSrc.d_docPageStartingNumber;
			// The header selector is built anew with the sample text "DEVIS". The CurDokTypeInfo
			// setter later replaces that text with the selected type's long name.
			DocHeaderSelVM = new DocHeaderSelectorVM(
				"DEVIS", 
				new SolidColorBrush(optsDataSrc.d_headerBkgColor),
				new SolidColorBrush(optsDataSrc.d_headerTxtColor),
				new SolidColorBrush(optsDataSrc.d_headerFrmColor),
				optsDataSrc.d_headerFrameKind);

			// Order matters here. The totals are read before AsmOptsVM exists, which is safe only
			// because of eReading. AsmOptsVM must exist before PrintMgArtenLegende is set below,
			// so that the value is mirrored into it.
			ReadFromKontextDatenOptions(optsDataSrc);
			ReadFromTotalOptions(optsDataSrc);
			ReadFromAusmassOptions(optsDataSrc);

			this.PrintMgArtenLegende	= optsDataSrc.d_printMgArtenLegende;
			this.PrintMgEinheitenLegende = optsDataSrc.d_printMgEinheitenLegende;

			// The Deckblatt dictionary is rebuilt last. SelDeckblattOptsVM is not loaded from it
			// here; that happens on the first document-type change.
			ReadFromTOCOptions(optsDataSrc);
			ReadFromDokTypeOptions(optsDataSrc);

			// From now on, changes to the totals and to the doc-type selection update the Ausmass
			// enable states.
			this.d_eActState = ActionState.eWaiting;

		}

		/// <summary>
		/// Reacts only to a changed selector item. It builds a new PrintDokTypeInfo from the
		/// selected code, which swaps the Deckblatt options, and then recomputes the Ausmass
		/// options from that type's capabilities.
		/// </summary>
		public void DocTypeSelectorVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (this.d_eActState == ActionState.eWaiting)
			{
				if (e.PropertyName == "SelItemVM")
				{
					// CurDokTypeInfo has to be set first, because UpdateEnableAusmassOptions reads
					// its ItsDokCaps.
					CurDokTypeInfo = new PrintDokTypeInfo(d_docTypeSelectorVM.SelItemVM.d_docCode);
					UpdateEnableAusmassOptions();
				}
			}
		}

		private void ReadFromKontextDatenOptions(GenDocUserPrintOptions optsDataSrc)
		{
			this.KontextDatenOptsVM.ReadFromData(optsDataSrc.d_kontextDaten);
		}
		/// <summary>
		/// Copies each level's stored flags into its view model. Each setter runs its own coupling
		/// rules while the values arrive.
		/// </summary>
		private void ReadFromTotalOptions(GenDocUserPrintOptions optsDataSrc)
		{
			GenDocUserPrintOptions.TotalPrintOptions totOptsDataSrc = optsDataSrc.d_totals;

			// For Position, stored values of false/false become DoPrintThisLevel true and
			// DoPrintMEGLs false. Setting the level false first forces MEGLs on, and then setting
			// MEGLs false forces the level back on.
			this.d_totalOptsLevelPositionVM.DoPrintThisLevel	= totOptsDataSrc.d_position.d_doPrintTotals;
			this.d_totalOptsLevelPositionVM.DoPrintMEGLs		= totOptsDataSrc.d_position.d_doPrintMEGLSubTotals;

			// For a level that is not printed, its MEGL flag is cleared, whatever the source says.
			this.d_totalOptsLevelAbschnittVM.DoPrintThisLevel	= totOptsDataSrc.d_abschnitt.d_doPrintTotals;
			if (this.d_totalOptsLevelAbschnittVM.DoPrintThisLevel == true)
			{
				this.d_totalOptsLevelAbschnittVM.DoPrintMEGLs	= totOptsDataSrc.d_abschnitt.d_doPrintMEGLSubTotals;
			}
			else
			{
				this.d_totalOptsLevelAbschnittVM.DoPrintMEGLs	= false;
			}

			this.d_totalOptsLevelKapitelVM.DoPrintThisLevel	= totOptsDataSrc.d_kapitel.d_doPrintTotals;
			if (this.d_totalOptsLevelKapitelVM.DoPrintThisLevel == true)
			{
				// Nullable sub-level flags from the source default to false when they are null.
				if (totOptsDataSrc.d_kapitel.d_doPrintSubTotals != null)
				{
					this.d_totalOptsLevelKapitelVM.DoPrintSubLevel	= (bool)totOptsDataSrc.d_kapitel.d_doPrintSubTotals;
				}
				else
				{
					this.d_totalOptsLevelKapitelVM.DoPrintSubLevel	= false;
				}

				this.d_totalOptsLevelKapitelVM.DoPrintMEGLs	= totOptsDataSrc.d_kapitel.d_doPrintMEGLSubTotals;
			}
			else
			{
				this.d_totalOptsLevelKapitelVM.DoPrintSubLevel	= false;
				this.d_totalOptsLevelKapitelVM.DoPrintMEGLs	= false;
			}

			// The Dokument level follows the same pattern with one more sub-sub-level flag. All
			// three dependent flags are cleared when the level itself is not printed.
			this.d_totalOptsLevelDokumentVM.DoPrintThisLevel	= totOptsDataSrc.d_dokument.d_doPrintTotals;
			if (this.d_totalOptsLevelDokumentVM.DoPrintThisLevel == true)
			{
				if (totOptsDataSrc.d_dokument.d_doPrintSubTotals != null)
				{
					this.d_totalOptsLevelDokumentVM.DoPrintSubLevel = (bool)totOptsDataSrc.d_dokument.d_doPrintSubTotals;
				}
				else
				{
					this.d_totalOptsLevelDokumentVM.DoPrintSubLevel = false;
				}

				if (totOptsDataSrc.d_dokument.d_doPrintSubSubTotals != null)
				{
					this.d_totalOptsLevelDokumentVM.DoPrintSubSubLevel = (bool)totOptsDataSrc.d_dokument.d_doPrintSubSubTotals;
				}
				else
				{
					this.d_totalOptsLevelDokumentVM.DoPrintSubSubLevel = false;
				}

				this.d_totalOptsLevelDokumentVM.DoPrintMEGLs			= totOptsDataSrc.d_dokument.d_doPrintMEGLSubTotals;
			}
			else
			{
				// indepent from src setting
				this.d_totalOptsLevelDokumentVM.DoPrintSubLevel = false;
				this.d_totalOptsLevelDokumentVM.DoPrintSubSubLevel = false;
				this.d_totalOptsLevelDokumentVM.DoPrintMEGLs = false;
			}

		}

		/// <summary>
		/// Replaces AsmOptsVM with a new instance on every read, so bindings see a property change
		/// instead of in-place edits.
		/// </summary>
		private void ReadFromAusmassOptions(GenDocUserPrintOptions optsDataSrc)
		{
			AsmOptsVM = new AusmassOptionVM();
			AsmOptsVM.ReadFromData(optsDataSrc.d_ausmasse);
		}

		/// <summary>
		/// DoGenerate and the TocPosList entries are filled on the existing TocOptsVM. Entries are
		/// appended, and SelTocPos is chosen among them.
		/// </summary>
		private void ReadFromTOCOptions(GenDocUserPrintOptions optsDataSrc)
		{
			d_tocOptsVM.DoGenerate = optsDataSrc.d_tocOpts.GenerateToc;

			TocPosition theSrcTocPos = optsDataSrc.d_tocOpts.TocPos;

			// Auflistung der möglichen Enum-Einträge:
			Array TheTocPosArray = Enum.GetValues(typeof(TocPosition));

			// Each TocPosition value gets an entry. The one equal to the stored TocPos becomes
			// SelTocPos. As with the content types, IEnumIdx is the position in Enum.GetValues.
			for (int i = 0; i < TheTocPosArray.Length; i++)
			{
				// pruefen, ob gueltig zur Option paßt
				bool doAdd = false;
				TocPosition theTgtTocPosItem = (TocPosition)TheTocPosArray.GetValue(i);
				bool doSelect = (theSrcTocPos == theTgtTocPosItem);
				string suiTyName = GenDocUserPrintOptions.TocOptions.GetNameForType(theTgtTocPosItem);
				if (doAdd == false)
				{
					MyEnumTypeEntry newE = new MyEnumTypeEntry();
					newE.IEnumIdx = i;
					newE.SUITypeName = suiTyName;
					d_tocOptsVM.TocPosList.Add(newE);
					if (doSelect == true)
					{
						d_tocOptsVM.SelTocPos = newE;
					}
				} // !if
			} // !for

		}

		/// <summary>
		/// Liest die Unteroptionen aus, die speziell dem aktuellen Dokument-Dateityp zuugeordnet sind.
		/// </summary>
		/// <param name="optsDataSrc"></param>
		private void ReadFromDokTypeOptions(GenDocUserPrintOptions optsDataSrc)
		{
			ReadFromDeckblattOptions(optsDataSrc);
		}

		/// <summary>
		/// Discards all per-type entries and rebuilds them from the source. Dictionary.Add throws
		/// if two source entries share the same SKey.
		/// </summary>
		private void ReadFromDeckblattOptions(GenDocUserPrintOptions optsDataSrc)
		{
			this.d_optsPerDokTypeDict.Clear();
			foreach (GenDocUserPrintOptions.OptsPerDokType CurDokTypOpts in optsDataSrc.d_optsPerDokTypeDict.Values)
			{
				OptsPerDokTypeVM NewDokTypeOpts = new OptsPerDokTypeVM(CurDokTypOpts.SKey);
				NewDokTypeOpts.d_deckblattVM.ReadFromData(CurDokTypOpts.TheDeckblattOptions);
				d_optsPerDokTypeDict.Add(NewDokTypeOpts.SKey, NewDokTypeOpts);
			}
		}

		/// <summary>
		/// Schreibt die anwendungsfall-spezifischen Optionen in ein Datenobjekt.
		/// </summary>
		/// <param name="optsDataTrg">
		/// Das DataModel-Objekt, das die Anwendungsfall-spezifischen Datenelemente enthaelt.
		/// </param>
		public void WriteTo(GenDocUserPrintOptions optsDataTrg)
		{
			// The type code comes from the selector's current item. It is taken from there even
			// when CurDokTypeInfo is still null.
			optsDataTrg.SetDocTypeCode(TheDocTypeSelectorVM.SelItemVM.d_docCode);

			// Dereferences SelContentType, SelPagesCountType, DocHeaderSelVM, AsmOptsVM and
			// TocOptsVM.SelTocPos without checks, so a successful ReadFrom must come first.
			optsDataTrg.d_contentType = (PrintContentType)System.Enum.ToObject(typeof(PrintContentType), SelContentType.IEnumIdx);
			optsDataTrg.d_printDateTime = ThePrintDate;
			optsDataTrg.d_autoReplacePrintInvalidSuchtitel = d_autoReplacePrintInvalidSuchtitel;
			optsDataTrg.d_printCRBVariableNummer = d_printVarNums;
			optsDataTrg.d_selFontSizeIdx = d_selFontSizeIdx;
			optsDataTrg.d_printDoubledWidth = d_printDoubleWidth;

			optsDataTrg.d_printMgArtenLegende = this.d_printMgArtenLegende;
			optsDataTrg.d_printMgEinheitenLegende = this.d_printMgEinheitenLegende;

			optsDataTrg.d_headerBkgColor = this.DocHeaderSelVM.HeaderBkgBrush.Color;
			optsDataTrg.d_headerTxtColor = this.DocHeaderSelVM.HeaderTxtBrush.Color;
			optsDataTrg.d_headerFrmColor = this.DocHeaderSelVM.HeaderFrmBrush.Color;
			optsDataTrg.d_headerFrameKind= this.DocHeaderSelVM.FrameKind;

			optsDataTrg.d_docPageStartingNumber = d_iDocPageStartNumber;

			// Seitenanzahl Typ in den Wert der Optionen übertragen:
			if (SelPagesCountType.IEnumIdx == (int)DocPagesCountTypeE.eAuto)
			{
				// Auto and Keine are exported as the code constants
				// GenDocUserPrintOptions.DocPagesCountCodeAuto and DocPagesCountCodeKeine, not as
				// the count held here. Only Manuell exports d_iDocPagesCount.
				optsDataTrg.d_iDocPagesCount = GenDocUserPrintOptions.DocPagesCountCodeAuto;
			}
			if (SelPagesCountType.IEnumIdx == (int)DocPagesCountTypeE.eKeine)
			{
				optsDataTrg.d_iDocPagesCount = GenDocUserPrintOptions.DocPagesCountCodeKeine;
			}
			if (SelPagesCountType.IEnumIdx == (int)DocPagesCountTypeE.eManuell)
			{
				optsDataTrg.d_iDocPagesCount = d_iDocPagesCount;
			}

			// Each sub-writer fills its matching section of optsDataTrg. The Deckblatt section is
			// written last, after the current type's edits have been saved into the dictionary.
			WriteToKontextdatenOptions(optsDataTrg);
			WriteToTotalOptions(optsDataTrg);
			WriteToAusmassOptions(optsDataTrg);
			WriteToTocOptions(optsDataTrg);
			WriteToDokTypeOptions(optsDataTrg);
		}

		private void WriteToKontextdatenOptions(GenDocUserPrintOptions optsDataTrg)
		{
			this.d_kontextDatenOptsVM.WriteToData(optsDataTrg.d_kontextDaten);
		}
		private void WriteToTotalOptions(GenDocUserPrintOptions optsDataTrg)
		{
			GenDocUserPrintOptions.TotalPrintOptions totOptsDataTrg = optsDataTrg.d_totals;

			totOptsDataTrg.d_position.d_doPrintTotals = this.d_totalOptsLevelPositionVM.DoPrintThisLevel;
			totOptsDataTrg.d_position.d_doPrintMEGLSubTotals = this.d_totalOptsLevelPositionVM.DoPrintMEGLs;

			totOptsDataTrg.d_abschnitt.d_doPrintTotals = this.d_totalOptsLevelAbschnittVM.DoPrintThisLevel;
			totOptsDataTrg.d_abschnitt.d_doPrintMEGLSubTotals = this.d_totalOptsLevelAbschnittVM.DoPrintMEGLs;

			totOptsDataTrg.d_kapitel.d_doPrintTotals = d_totalOptsLevelKapitelVM.DoPrintThisLevel;
			// The nullable target sub-level flags always receive a definite true or false here.
			totOptsDataTrg.d_kapitel.d_doPrintSubTotals = d_totalOptsLevelKapitelVM.DoPrintSubLevel;
			totOptsDataTrg.d_kapitel.d_doPrintMEGLSubTotals = d_totalOptsLevelKapitelVM.DoPrintMEGLs;

			totOptsDataTrg.d_dokument.d_doPrintTotals = d_totalOptsLevelDokumentVM.DoPrintThisLevel;
			totOptsDataTrg.d_dokument.d_doPrintSubTotals = d_totalOptsLevelDokumentVM.DoPrintSubLevel;
			// The sub-sub-level total is exported only when sub-level totals are on, otherwise as
			// false. For example, DoPrintSubLevel false with DoPrintSubSubLevel true is written as
			// false/false.
			if ((bool)totOptsDataTrg.d_dokument.d_doPrintSubTotals == true)
			{
				totOptsDataTrg.d_dokument.d_doPrintSubSubTotals = d_totalOptsLevelDokumentVM.DoPrintSubSubLevel;
			}
			else
			{
				totOptsDataTrg.d_dokument.d_doPrintSubSubTotals = false;
			}
			totOptsDataTrg.d_dokument.d_doPrintMEGLSubTotals = d_totalOptsLevelDokumentVM.DoPrintMEGLs;

		}

		private void WriteToAusmassOptions(GenDocUserPrintOptions optsDataTrg)
		{
			d_asmOptsVM.WriteToData(optsDataTrg.d_ausmasse);
		}

		private void WriteToTocOptions(GenDocUserPrintOptions optsDataTrg)
		{
			optsDataTrg.d_tocOpts.GenerateToc = d_tocOptsVM.DoGenerate;

			// Only atDocStart and atDocEnd are mapped. Any other selected value leaves the
			// target's TocPos as it was.
			if (d_tocOptsVM.SelTocPos.IEnumIdx == (int)TocPosition.atDocStart)
			{
				optsDataTrg.d_tocOpts.TocPos = TocPosition.atDocStart;
			}
			if (d_tocOptsVM.SelTocPos.IEnumIdx == (int)TocPosition.atDocEnd)
			{
				optsDataTrg.d_tocOpts.TocPos = TocPosition.atDocEnd;
			}

		}

		/// <summary>
		/// Schreibt die Unteroptionen, die speziell dem aktuellen Dokument-Dateityp zuugeordnet sind.
		/// </summary>
		/// <param name="optsDataTrg"></param>
		private void WriteToDokTypeOptions(GenDocUserPrintOptions optsDataTrg)
		{
			// Saves the UI's Deckblatt values into the dictionary first. Without this step the
			// latest edits for the current type would not be exported.
			WriteCurDokTypeInfo();
			WriteToDeckblattOptions(optsDataTrg);
		}

		/// <summary>
		/// Writes every per-type entry into the target dictionary, creating missing entries there.
		/// Target entries whose key is not in this dictionary are left unchanged.
		/// </summary>
		private void WriteToDeckblattOptions(GenDocUserPrintOptions optsDataTrg)
		{
			foreach (OptsPerDokTypeVM CurDokTypVM in d_optsPerDokTypeDict.Values)
			{
				bool IsNewlyCreated;
				GenDocUserPrintOptions.OptsPerDokType TheTgtOpts = optsDataTrg.d_optsPerDokTypeDict.GetOrCreateOptsPerDokType(CurDokTypVM.SKey, out IsNewlyCreated);
				CurDokTypVM.d_deckblattVM.WriteToData(TheTgtOpts.TheDeckblattOptions);
			}
		}
		#endregion // Update

		#region Controller

		/// <summary>
		/// Needs d_curDokTypeInfo and d_asmOptsVM to be non-null. Each Etappen group ends up
		/// enabled only when the type can print it and Position's DoPrintMEGLs is on. For example,
		/// CanPrintEtpBisher true with Position MEGLs off gives WantPrintEtpGroupBisherIsEnabled
		/// false.
		/// </summary>
		private void UpdateEnableAusmassOptions()
		{
			bool doAsmEnable = this.d_curDokTypeInfo.ItsDokCaps.CanPrintAusmasse;
			bool doAsmCollapseIfDisabled = !(this.d_curDokTypeInfo.ItsDokCaps.CanPrintAusmasse);

			// doAsmCollapseIfDisabled is computed and passed, but EnableAusmassOptions overrides
			// it.
			EnableAusmassOptions(doAsmEnable, doAsmCollapseIfDisabled);
			d_asmOptsVM.CanPrintEtpGeplant = this.d_curDokTypeInfo.ItsDokCaps.CanPrintEtpGeplant;
			d_asmOptsVM.CanPrintEtpBisher = this.d_curDokTypeInfo.ItsDokCaps.CanPrintEtpBisher;
			d_asmOptsVM.CanPrintEtpNeu = this.d_curDokTypeInfo.ItsDokCaps.CanPrintEtpNeu;

			// First pass: each group's enable flag is set from the capability alone.
			if (d_asmOptsVM.CanPrintEtpGeplant == false)
			{
				d_asmOptsVM.WantPrintEtpGroupGeplantIsEnabled = false;
			}
			else
			{
				d_asmOptsVM.WantPrintEtpGroupGeplantIsEnabled = true;
			}
			if (d_asmOptsVM.CanPrintEtpBisher == false)
			{
				d_asmOptsVM.WantPrintEtpGroupBisherIsEnabled = false;
			}
			else
			{
				d_asmOptsVM.WantPrintEtpGroupBisherIsEnabled = true;
			}
			if (d_asmOptsVM.CanPrintEtpNeu == false)
			{
				d_asmOptsVM.WantPrintEtpGroupNeuIsEnabled = false;
			}
			else
			{
				d_asmOptsVM.WantPrintEtpGroupNeuIsEnabled = true;
			}

			// Second pass: for the groups the type supports, the Position MEGL flag decides.
			// Unsupported groups are untouched here and keep the false set above.
			if (TotalOptsLevelPositionVM.DoPrintMEGLs == true)
			{
				if (d_asmOptsVM.CanPrintEtpGeplant == true)
				{
					d_asmOptsVM.WantPrintEtpGroupGeplantIsEnabled = true;
				}
				if (d_asmOptsVM.CanPrintEtpBisher == true)
				{
					d_asmOptsVM.WantPrintEtpGroupBisherIsEnabled = true;
				}
				if (d_asmOptsVM.CanPrintEtpNeu == true)
				{
					d_asmOptsVM.WantPrintEtpGroupNeuIsEnabled = true;
				}
			}
			else
			{
				if (d_asmOptsVM.CanPrintEtpGeplant == true)
				{
					d_asmOptsVM.WantPrintEtpGroupGeplantIsEnabled = false;
				}
				if (d_asmOptsVM.CanPrintEtpBisher == true)
				{
					d_asmOptsVM.WantPrintEtpGroupBisherIsEnabled = false;
				}
				if (d_asmOptsVM.CanPrintEtpNeu == true)
				{
					d_asmOptsVM.WantPrintEtpGroupNeuIsEnabled = false;
				}
			}

			// Each level's Etappen MEGL total option is enabled exactly when that total level
			// prints MEGLs.
			if (TotalOptsLevelAbschnittVM.DoPrintMEGLs == true)
			{
				d_asmOptsVM.WantPrintEtappenMEGLTotalOnLevelAbschnittIsEnabled = true;
			}
			else
			{
				d_asmOptsVM.WantPrintEtappenMEGLTotalOnLevelAbschnittIsEnabled = false;
			}
			if (TotalOptsLevelKapitelVM.DoPrintMEGLs == true)
			{
				d_asmOptsVM.WantPrintEtappenMEGLTotalOnLevelKapitelIsEnabled = true;
			}
			else
			{
				d_asmOptsVM.WantPrintEtappenMEGLTotalOnLevelKapitelIsEnabled = false;
			}
			if (TotalOptsLevelDokumentVM.DoPrintMEGLs == true)
			{
				d_asmOptsVM.WantPrintEtappenMEGLTotalOnLevelDokumentIsEnabled = true;
			}
			else
			{
				d_asmOptsVM.WantPrintEtappenMEGLTotalOnLevelDokumentIsEnabled = false;
			}

		}

		/// <summary>
		/// Enables or disables the whole Ausmass panel. When it disables the panel, it also moves
		/// the view off the Ausmass tabs.
		/// </summary>
		private void EnableAusmassOptions(bool enable, bool doAsmCollapseIfDisabled)
		{
			// note: Im moment ignorieren wir den Parameter "doAsmCollapseIfDisabled" und
			// und setzen IMMER auf "Sichtbar":
			doAsmCollapseIfDisabled = false;

			// Enabling always makes the panel visible. Disabling keeps it visible too, because
			// doAsmCollapseIfDisabled has been forced to false above.
			if (enable == true)
			{
				AsmOptsVM.IsEnabled = true;
				AsmOptsVM.ItsVis = System.Windows.Visibility.Visible;
			}
			else
			{
				AsmOptsVM.IsEnabled = false;
				if (doAsmCollapseIfDisabled == true)
				{
					AsmOptsVM.ItsVis = System.Windows.Visibility.Collapsed;
				}
				else
				{
					AsmOptsVM.ItsVis = System.Windows.Visibility.Visible;
				}

				// Reset von "ungueltigem" Auswahl-Index:
				if ((ISelTabIdx == GenDocOptionsVM.ASMTABIDX1) || (ISelTabIdx == GenDocOptionsVM.ASMTABIDX2))
				{
					// The index 0 tab is used as the fallback when an Ausmass tab (ASMTABIDX1 or
					// ASMTABIDX2) was selected while the options were being disabled.
					ISelTabIdx = 0;
				}
			}
		}

		#endregion Controller

		#region Nested_Types

		/// <summary>
		/// The numeric values are used as IEnumIdx in PagesCountTypeEntryList and compared in
		/// SelPagesCountType and WriteTo.
		/// </summary>
		public enum DocPagesCountTypeE
		{
			eAuto = 0,
			eManuell = 1,
			eKeine = 2
		}

		/// <summary>
		/// One combo-box item: an index that is mapped back to an enum value, plus the text shown
		/// for it. IEnumIdx starts at -1 until it is assigned.
		/// </summary>
		public class MyEnumTypeEntry : ViewModelBase
		{
			private int d_iEnumIdx = -1;
			public int IEnumIdx
			{
				get { return (d_iEnumIdx); }
				set
				{
					d_iEnumIdx = value;
					base.OnPropertyChanged("IEnumIdx");
				} // !set
			}

			private string d_sUITypeName = "";
			public string SUITypeName
			{
				get { return (d_sUITypeName); }
				set
				{
					d_sUITypeName = value;
					OnPropertyChanged("SUITypeName");
				} // !set
			}
		}

		#region KontextOptionVM

		/// <summary>
		/// Edits the print options of the Kontext data: position files and product details, each
		/// with an on/off flag, a choice between small-range and full-range images, and a maximum
		/// number of images per row. Every flag change reruns UpdateEnable.
		/// </summary>
		public class KontextOptionVM : ViewModelBase
		{
			public KontextOptionVM()
			{
			}

			/// <summary>
			/// Sets the defaults first, then overwrites them with the source values, so nullable
			/// source fields that are null keep the defaults.
			/// </summary>
			public void ReadFromData(GenDocUserPrintOptions.KontextdatenPrintOptions srcOpts)
			{
				this.WantPrintPosDat = true;
				this.WantPrintPosDatImageSmallRange = true;
				this.WantPrintPosDatImageFullRange= false;
				this.SMaxCountPrdDetailImagesPerRow = "2";

				this.WantPrintPrdDetail= true;
				this.WantPrintPrdDetailImageSmallRange = true;
				this.WantPrintPrdDetailImageFullRange= false;
				this.SMaxCountPrdDetailImagesPerRow = "2";

				// For position files, both nullable range flags are applied in turn. When both are
				// given, the full-range value is applied last and decides. For example, SmallRange
				// true with FullRange true leaves FullRange true and SmallRange false.
				this.WantPrintPosDat = srcOpts.d_posDateienOpts.WantPrint;
				if (srcOpts.d_posDateienOpts.d_imgOpts.PrintSmallRange != null)
				{
					bool isPrnSR = ((bool)srcOpts.d_posDateienOpts.d_imgOpts.PrintSmallRange);
					this.WantPrintPosDatImageSmallRange = isPrnSR;
					this.WantPrintPosDatImageFullRange = !isPrnSR;
				}
				if (srcOpts.d_posDateienOpts.d_imgOpts.PrintFullRange != null)
				{
					bool isPrnFR = ((bool)srcOpts.d_posDateienOpts.d_imgOpts.PrintFullRange);
					this.WantPrintPosDatImageFullRange = isPrnFR;
					this.WantPrintPosDatImageSmallRange = !isPrnFR;
				}
				this.d_iMaxCountPosDatImagesPerRow = srcOpts.d_posDateienOpts.d_imgOpts.MaxImgPerLine;
				this.SMaxCountPosDatImagesPerRow = this.d_iMaxCountPosDatImagesPerRow.ToString();

				this.WantPrintPrdDetail = srcOpts.d_prdDetailOpts.WantPrint;
				// For product details, a non-null small-range value decides, and the full-range
				// value is consulted only when the small-range value is null.
				if (srcOpts.d_prdDetailOpts.d_imgOpts.PrintSmallRange != null)
				{
					bool isPrnSR = ((bool)srcOpts.d_prdDetailOpts.d_imgOpts.PrintSmallRange);
					this.WantPrintPrdDetailImageSmallRange = isPrnSR;
					this.WantPrintPrdDetailImageFullRange = !isPrnSR;
				}
				else if (srcOpts.d_prdDetailOpts.d_imgOpts.PrintFullRange != null)
				{
					bool isPrnFR = ((bool)srcOpts.d_prdDetailOpts.d_imgOpts.PrintFullRange);
					this.WantPrintPrdDetailImageFullRange = isPrnFR;
					this.WantPrintPrdDetailImageSmallRange = !isPrnFR;
				}
				// The int field is set directly, and the string property is then set from it. The
				// string setter parses the text back into the same field.
				this.d_iMaxCountPrdDetailImagesPerRow = srcOpts.d_prdDetailOpts.d_imgOpts.MaxImgPerLine;
				this.SMaxCountPrdDetailImagesPerRow = this.d_iMaxCountPrdDetailImagesPerRow.ToString();

				UpdateEnable();
			}

			/// <summary>
			/// Writes both range flags as definite values. The image counts are exported from the
			/// int fields that the string setters last parsed.
			/// </summary>
			public void WriteToData(GenDocUserPrintOptions.KontextdatenPrintOptions trgOpts)
			{
				trgOpts.d_posDateienOpts.WantPrint = this.WantPrintPosDat;
				trgOpts.d_posDateienOpts.d_imgOpts.PrintSmallRange = this.WantPrintPosDatImageSmallRange;
				trgOpts.d_posDateienOpts.d_imgOpts.PrintFullRange = this.WantPrintPosDatImageFullRange;
				trgOpts.d_posDateienOpts.d_imgOpts.MaxImgPerLine = this.d_iMaxCountPosDatImagesPerRow;

				trgOpts.d_prdDetailOpts.WantPrint = this.WantPrintPrdDetail;
				trgOpts.d_prdDetailOpts.d_imgOpts.PrintSmallRange = this.WantPrintPrdDetailImageSmallRange;
				trgOpts.d_prdDetailOpts.d_imgOpts.PrintFullRange = this.WantPrintPrdDetailImageFullRange;
				trgOpts.d_prdDetailOpts.d_imgOpts.MaxImgPerLine = this.d_iMaxCountPrdDetailImagesPerRow;
			}

			private bool d_wantPrintPosDat;
			public bool WantPrintPosDat
			{
				get { return (d_wantPrintPosDat); }
				set
				{
					d_wantPrintPosDat = value;
					base.OnPropertyChanged("WantPrintPosDat");
					UpdateEnable();
				} // !set
			}

			private bool d_wantPrintPosDatImageSmallRange;
			public bool WantPrintPosDatImageSmallRange
			{
				get { return (d_wantPrintPosDatImageSmallRange); }
				set
				{
					d_wantPrintPosDatImageSmallRange = value;
					base.OnPropertyChanged("WantPrintPosDatImageSmallRange");
					UpdateEnable();
				} // !set
			}

			private bool d_wantPrintPosDatImageSmallRangeEnable;
			public bool WantPrintPosDatImageSmallRangeEnable
			{
				get { return (d_wantPrintPosDatImageSmallRangeEnable); }
				set
				{
					d_wantPrintPosDatImageSmallRangeEnable = value;
					base.OnPropertyChanged("WantPrintPosDatImageSmallRangeEnable");
				} // !set
			}

			private bool d_wantPrintPosDatImageFullRange;
			public bool WantPrintPosDatImageFullRange
			{
				get { return (d_wantPrintPosDatImageFullRange); }
				set
				{
					d_wantPrintPosDatImageFullRange = value;
					base.OnPropertyChanged("WantPrintPosDatImageFullRange");
					UpdateEnable();
				} // !set
			}

			private bool d_wantPrintPosDatImageFullRangeEnable;
			public bool WantPrintPosDatImageFullRangeEnable
			{
				get { return (d_wantPrintPosDatImageFullRangeEnable); }
				set
				{
					d_wantPrintPosDatImageFullRangeEnable = value;
					base.OnPropertyChanged("WantPrintPosDatImageFullRangeEnable");
				} // !set
			}

			/// <summary>
			/// Backing int for the text box. It changes whenever SMaxCountPosDatImagesPerRow is
			/// set.
			/// </summary>
			private int d_iMaxCountPosDatImagesPerRow = 2;
			private string d_sMaxCountPosDatImagesPerRow = "";
			public string SMaxCountPosDatImagesPerRow
			{
				get { return (d_sMaxCountPosDatImagesPerRow); }
				set
				{
					d_sMaxCountPosDatImagesPerRow = value;
					base.OnPropertyChanged("SMaxCountPosDatImagesPerRow");
					// int.TryParse sets the int to 0 when the text is not a number. For example,
					// "3" gives 3, while "" or "x" gives 0.
					int.TryParse(d_sMaxCountPosDatImagesPerRow, out d_iMaxCountPosDatImagesPerRow);
				} // !set
			}

			private bool d_maxCountPosDatImagesPerRowEnable;
			public bool MaxCountPosDatImagesPerRowEnable
			{
				get { return (d_maxCountPosDatImagesPerRowEnable); }
				set
				{
					d_maxCountPosDatImagesPerRowEnable = value;
					base.OnPropertyChanged("MaxCountPosDatImagesPerRowEnable");
				} // !set
			}

			private bool d_wantPrintPrdDetail;
			public bool WantPrintPrdDetail
			{
				get { return (d_wantPrintPrdDetail); }
				set
				{
					d_wantPrintPrdDetail = value;
					base.OnPropertyChanged("WantPrintPrdDetail");
					UpdateEnable();
				} // !set
			}

			private bool d_wantPrintPrdDetailImageSmallRange;
			public bool WantPrintPrdDetailImageSmallRange
			{
				get { return (d_wantPrintPrdDetailImageSmallRange); }
				set
				{
					d_wantPrintPrdDetailImageSmallRange = value;
					base.OnPropertyChanged("WantPrintPrdDetailImageSmallRange");
					UpdateEnable();
				} // !set
			}

			private bool d_wantPrintPrdDetailImageSmallRangeEnable;
			public bool WantPrintPrdDetailImageSmallRangeEnable
			{
				get { return (d_wantPrintPrdDetailImageSmallRangeEnable); }
				set
				{
					d_wantPrintPrdDetailImageSmallRangeEnable = value;
					base.OnPropertyChanged("WantPrintPrdDetailImageSmallRangeEnable");
				} // !set
			}

			private bool d_wantPrintPrdDetailImageFullRange;
			public bool WantPrintPrdDetailImageFullRange
			{
				get { return (d_wantPrintPrdDetailImageFullRange); }
				set
				{
					d_wantPrintPrdDetailImageFullRange = value;
					base.OnPropertyChanged("WantPrintPrdDetailImageFullRange");
					UpdateEnable();
				} // !set
			}

			private bool d_wantPrintPrdDetailImageFullRangeEnable;
			public bool WantPrintPrdDetailImageFullRangeEnable
			{
				get { return (d_wantPrintPrdDetailImageFullRangeEnable); }
				set
				{
					d_wantPrintPrdDetailImageFullRangeEnable = value;
					base.OnPropertyChanged("WantPrintPrdDetailImageFullRangeEnable");
				} // !set
			}

			private int d_iMaxCountPrdDetailImagesPerRow = 2;
			private string d_sMaxCountPrdDetailImagesPerRow = "";
			public string SMaxCountPrdDetailImagesPerRow
			{
				get { return (d_sMaxCountPrdDetailImagesPerRow); }
				set
				{
					d_sMaxCountPrdDetailImagesPerRow = value;
					base.OnPropertyChanged("SMaxCountPrdDetailImagesPerRow");
					int.TryParse(d_sMaxCountPrdDetailImagesPerRow, out d_iMaxCountPrdDetailImagesPerRow);
				} // !set
			}

			private bool d_maxCountPrdDetailImagesPerRowEnable;
			public bool MaxCountPrdDetailImagesPerRowEnable
			{
				get { return (d_maxCountPrdDetailImagesPerRowEnable); }
				set
				{
					d_maxCountPrdDetailImagesPerRowEnable = value;
					base.OnPropertyChanged("MaxCountPrdDetailImagesPerRowEnable");
				} // !set
			}

			/// <summary>
			/// Derives the enable flags from the current choices. The range checkboxes are enabled
			/// only while their section is printed, and the per-row count only while the section is
			/// printed with full-range images.
			/// </summary>
			private void UpdateEnable()
			{
				if (this.WantPrintPosDat == true)
				{
					this.WantPrintPosDatImageSmallRangeEnable = true;
					this.WantPrintPosDatImageFullRangeEnable = true;
					// Example: WantPrintPosDat true with WantPrintPosDatImageFullRange false
					// enables both range checkboxes but disables the per-row count.
					if (this.WantPrintPosDatImageFullRange == true)
					{
						this.MaxCountPosDatImagesPerRowEnable = true;
					}
					else
					{
						this.MaxCountPosDatImagesPerRowEnable = false;
					}
				}
				else
				{
					this.WantPrintPosDatImageSmallRangeEnable = false;
					this.WantPrintPosDatImageFullRangeEnable = false;
					this.MaxCountPosDatImagesPerRowEnable = false;
				}

				if (this.WantPrintPrdDetail == true)
				{
					this.WantPrintPrdDetailImageSmallRangeEnable = true;
					this.WantPrintPrdDetailImageFullRangeEnable = true;
					if (this.WantPrintPrdDetailImageFullRange == true)
					{
						this.MaxCountPrdDetailImagesPerRowEnable = true;
					}
					else
					{
						this.MaxCountPrdDetailImagesPerRowEnable = false;
					}
				}
				else
				{
					this.WantPrintPrdDetailImageSmallRangeEnable = false;
					this.WantPrintPrdDetailImageFullRangeEnable = false;
					this.MaxCountPrdDetailImagesPerRowEnable = false;
				}
			}
		}

		#endregion // KontextOptionVM

		#region TotalOptionItemVM

		/// <summary>
		/// Totals flags for one level: whether the level is printed, optional sub and sub-sub
		/// levels, and MEGL subtotals. It also holds the enable flags the view binds to. The
		/// setters keep the rules given by the two constructor flags.
		/// </summary>
		public class TotalOptionItemVM : ViewModelBase
		{
			/// <summary>
			/// Set once in the constructor. When false, DoPrintThisLevel's setter leaves the
			/// sub-level enable flags unchanged.
			/// </summary>
			private readonly bool d_allowSubLevel;
			public bool AllowSubLevel
			{
				get { return (d_allowSubLevel); }
			}

			/// <summary>
			/// When false, DoPrintThisLevel and DoPrintMEGLs cannot both be false, because each
			/// setter turns the other one on. When true, switching the level off disables its
			/// dependent checkboxes instead.
			/// </summary>
			private readonly bool d_allowPrintNone = false;
			public bool AllowPrintNone
			{
				get { return (d_allowPrintNone); }
			}


			private bool d_doPrintThisLevel;
			public bool DoPrintThisLevel
			{
				get { return (d_doPrintThisLevel); }
				set
				{
					d_doPrintThisLevel = value;
					base.OnPropertyChanged("DoPrintThisLevel");
					// With print-none disallowed, clearing this flag while MEGLs are off turns
					// MEGLs on. DoPrintMEGLs' setter receives true and changes nothing more, so
					// the two setters do not call each other in a loop.
					bool chg = false;
					if (d_doPrintThisLevel == false)
					{
						if (d_allowPrintNone == false)
						{
							if (this.DoPrintMEGLs == false)
							{
								chg = true;
							}
						}
					}
					if (chg == true)
					{
						this.DoPrintMEGLs = true;
					}

					// With print-none allowed, the level flag controls the dependent checkboxes.
					// The sub-sub checkbox is re-enabled only if the sub-level is printed.
					if (d_allowPrintNone == true)
					{
						if (this.d_doPrintThisLevel == false)
						{
							if (d_allowSubLevel == true)
							{
								DoPrintSubLevelEnabled = false;
								DoPrintSubSubLevelEnabled = false;
							}
							DoPrintMEGLsEnabled = false;
						}
						else
						{
							if (d_allowSubLevel == true)
							{
								DoPrintSubLevelEnabled = true;
								DoPrintSubSubLevelEnabled = d_doPrintSubLevel;
							}
							DoPrintMEGLsEnabled = true;
						}
					}
				} // !set
			}

			private bool d_doPrintSubLevelEnabled = true;
			public bool DoPrintSubLevelEnabled
			{
				get { return (d_doPrintSubLevelEnabled); }
				set
				{
					d_doPrintSubLevelEnabled = value;
					base.OnPropertyChanged("DoPrintSubLevelEnabled");
				} // !set
			}

			/// <summary>
			/// Setting the sub-level also enables or disables the sub-sub-level checkbox. The
			/// sub-sub value itself is kept.
			/// </summary>
			private bool d_doPrintSubLevel;
			public bool DoPrintSubLevel
			{
				get { return (d_doPrintSubLevel); }
				set
				{
					d_doPrintSubLevel = value;
					base.OnPropertyChanged("DoPrintSubLevel");
					this.DoPrintSubSubLevelEnabled = d_doPrintSubLevel;
				} // !set
			}

			private bool d_doPrintSubSubLevelEnabled = true;
			public bool DoPrintSubSubLevelEnabled
			{
				get { return (d_doPrintSubSubLevelEnabled); }
				set
				{
					d_doPrintSubSubLevelEnabled = value;
					base.OnPropertyChanged("DoPrintSubSubLevelEnabled");
				} // !set
			}

			private bool d_doPrintSubSubLevel;
			public bool DoPrintSubSubLevel
			{
				get { return (d_doPrintSubSubLevel); }
				set
				{
					d_doPrintSubSubLevel = value;
					base.OnPropertyChanged("DoPrintSubSubLevel");
				} // !set
			}

			private bool d_doPrintMEGLsEnabled = true;
			public bool DoPrintMEGLsEnabled
			{
				get { return (d_doPrintMEGLsEnabled); }
				set
				{
					d_doPrintMEGLsEnabled = value;
					base.OnPropertyChanged("DoPrintMEGLsEnabled");
				} // !set
			}

			/// <summary>
			/// Counterpart of DoPrintThisLevel's rule. Clearing MEGLs while the level is off and
			/// print-none is disallowed turns the level back on. The outer view model's handlers
			/// listen to this property's notification.
			/// </summary>
			private bool d_doPrintMEGLs;
			public bool DoPrintMEGLs
			{
				get { return (d_doPrintMEGLs); }
				set
				{
					d_doPrintMEGLs = value;
					base.OnPropertyChanged("DoPrintMEGLs");
					bool chg = false;
					if (d_doPrintMEGLs == false)
					{
						if (d_allowPrintNone == false)
						{
							if (this.DoPrintThisLevel == false)
							{
								chg = true;
							}
						}
					}
					if (chg == true)
					{
						this.DoPrintThisLevel = true;
					}
				} // !set
			}

			public TotalOptionItemVM(bool allowSubLevel, bool allowPrintNone)
			{
				d_allowSubLevel = allowSubLevel;
				d_allowPrintNone = allowPrintNone;
				// d_doPrintSubLevel is still false at this point, so the sub-sub checkbox starts
				// disabled.
				this.DoPrintSubSubLevelEnabled = d_doPrintSubLevel;
			}
		}

		#endregion // TotalOptionItemVM


		#region AusmassOptionVM

		/// <summary>
		/// Ausmass print options: which Etappen groups and totals to print, per-level Etappen
		/// totals, marking of over- and underflows, and legends. It also holds the enable and
		/// visibility state that the outer view model sets from the document type's capabilities.
		/// </summary>
		public class AusmassOptionVM : ViewModelBase
		{
			private bool d_isEnabled = true;
			public bool IsEnabled
			{
				get { return (d_isEnabled); }
				set 
				{
					d_isEnabled = value; 
					base.OnPropertyChanged("IsEnabled");
				}
			}

			/// <summary>
			/// Starts collapsed. EnableAusmassOptions currently always sets it to Visible.
			/// </summary>
			private Visibility d_vis = Visibility.Collapsed;
			public Visibility ItsVis
			{
				get
				{
					return (d_vis);
				}
				set
				{
					d_vis = value;
					base.OnPropertyChanged("ItsVis");
				}
			}

			/// <summary>
			/// Capability flags copied from the current document type by
			/// UpdateEnableAusmassOptions. They are neither read from nor written to the options
			/// data.
			/// </summary>
			private bool d_canPrintEtpGeplant = true;
			public bool CanPrintEtpGeplant
			{
				get { return (d_canPrintEtpGeplant); }
				set
				{
					d_canPrintEtpGeplant = value;
					base.OnPropertyChanged("CanPrintEtpGeplant");
				} // !set
			}

			private bool d_canPrintEtpBisher = true;
			public bool CanPrintEtpBisher
			{
				get { return (d_canPrintEtpBisher); }
				set
				{
					d_canPrintEtpBisher = value;
					base.OnPropertyChanged("CanPrintEtpBisher");
				} // !set
			}

			private bool d_canPrintEtpNeu = true;
			public bool CanPrintEtpNeu
			{
				get { return (d_canPrintEtpNeu); }
				set
				{
					d_canPrintEtpNeu = value;
					base.OnPropertyChanged("CanPrintEtpNeu");
				} // !set
			}

			private bool d_wantPrintSollAussmass;
			public bool WantPrintSollAussmass
			{
				get { return (d_wantPrintSollAussmass); }
				set
				{
					d_wantPrintSollAussmass = value;
					base.OnPropertyChanged("WantPrintSollAussmass");
				}
			}

			private bool d_wantPrintEtpGroupGeplant = true;
			public bool WantPrintEtpGroupGeplant
			{
				get { return (d_wantPrintEtpGroupGeplant); }
				set
				{
					d_wantPrintEtpGroupGeplant = value;
					base.OnPropertyChanged("WantPrintEtpGroupGeplant");
				} // !set
			}

			private bool d_wantPrintEtpGroupGeplantIsEnabled = true;
			public bool WantPrintEtpGroupGeplantIsEnabled
			{
				get { return (d_wantPrintEtpGroupGeplantIsEnabled); }
				set
				{
					d_wantPrintEtpGroupGeplantIsEnabled = value;
					base.OnPropertyChanged("WantPrintEtpGroupGeplantIsEnabled");
				} // !set
			}

			private bool d_wantPrintEtpGroupBisher = true;
			public bool WantPrintEtpGroupBisher
			{
				get { return (d_wantPrintEtpGroupBisher); }
				set
				{
					d_wantPrintEtpGroupBisher = value;
					base.OnPropertyChanged("WantPrintEtpGroupBisher");
				} // !set
			}

			private bool d_wantPrintEtpGroupBisherIsEnabled = true;
			public bool WantPrintEtpGroupBisherIsEnabled
			{
				get { return (d_wantPrintEtpGroupBisherIsEnabled); }
				set
				{
					d_wantPrintEtpGroupBisherIsEnabled = value;
					base.OnPropertyChanged("WantPrintEtpGroupBisherIsEnabled");
				} // !set
			}

			private bool d_wantPrintEtpGroupNeu = true;
			public bool WantPrintEtpGroupNeu
			{
				get { return (d_wantPrintEtpGroupNeu); }
				set
				{
					d_wantPrintEtpGroupNeu = value;
					base.OnPropertyChanged("WantPrintEtpGroupNeu");
				} // !set
			}

			private bool d_wantPrintEtpGroupNeuIsEnabled = true;
			public bool WantPrintEtpGroupNeuIsEnabled
			{
				get { return (d_wantPrintEtpGroupNeuIsEnabled); }
				set
				{
					d_wantPrintEtpGroupNeuIsEnabled = value;
					base.OnPropertyChanged("WantPrintEtpGroupNeuIsEnabled");
				} // !set
			}


			private bool d_wantPrintEtpGroupGeplantTotal = true;
			public bool WantPrintEtpGroupGeplantTotal
			{
				get { return (d_wantPrintEtpGroupGeplantTotal); }
				set
				{
					d_wantPrintEtpGroupGeplantTotal = value;
					base.OnPropertyChanged("WantPrintEtpGroupGeplantTotal");
				} // !set
			}


			private bool d_wantPrintEtpGroupBisherTotal = true;
			public bool WantPrintEtpGroupBisherTotal
			{
				get { return (d_wantPrintEtpGroupBisherTotal); }
				set
				{
					d_wantPrintEtpGroupBisherTotal = value;
					base.OnPropertyChanged("WantPrintEtpGroupBisherTotal");
				} // !set
			}

			private bool d_wantPrintEtpGroupNeuTotal = true;
			public bool WantPrintEtpGroupNeuTotal
			{
				get { return (d_wantPrintEtpGroupNeuTotal); }
				set
				{
					d_wantPrintEtpGroupNeuTotal = value;
					base.OnPropertyChanged("WantPrintEtpGroupNeuTotal");
				} // !set
			}


			private bool d_wantPrintEtappenTotalOnLevelPosition = true;
			public bool WantPrintEtappenTotalOnLevelPosition
			{
				get { return (d_wantPrintEtappenTotalOnLevelPosition); }
				set
				{
					d_wantPrintEtappenTotalOnLevelPosition = value;
					base.OnPropertyChanged("WantPrintEtappenTotalOnLevelPosition");
				} // !set
			}

			private bool d_wantPrintEtappenMEGLTotalOnLevelAbschnitt;
			public bool WantPrintEtappenMEGLTotalOnLevelAbschnitt
			{
				get { return (d_wantPrintEtappenMEGLTotalOnLevelAbschnitt); }
				set
				{
					d_wantPrintEtappenMEGLTotalOnLevelAbschnitt = value;
					base.OnPropertyChanged("WantPrintEtappenMEGLTotalOnLevelAbschnitt");
				} // !set
			}

			private bool d_wantPrintEtappenMEGLTotalOnLevelAbschnittIsEnabled;
			public bool WantPrintEtappenMEGLTotalOnLevelAbschnittIsEnabled
			{
				get { return (d_wantPrintEtappenMEGLTotalOnLevelAbschnittIsEnabled); }
				set
				{
					d_wantPrintEtappenMEGLTotalOnLevelAbschnittIsEnabled = value;
					base.OnPropertyChanged("WantPrintEtappenMEGLTotalOnLevelAbschnittIsEnabled");
				} // !set
			}


			private bool d_wantPrintEtappenMEGLTotalOnLevelKapitel = true;
			public bool WantPrintEtappenMEGLTotalOnLevelKapitel
			{
				get { return (d_wantPrintEtappenMEGLTotalOnLevelKapitel); }
				set
				{
					d_wantPrintEtappenMEGLTotalOnLevelKapitel = value;
					base.OnPropertyChanged("WantPrintEtappenMEGLTotalOnLevelKapitel");
				} // !set
			}

			private bool d_wantPrintEtappenMEGLTotalOnLevelKapitelIsEnabled = true;
			public bool WantPrintEtappenMEGLTotalOnLevelKapitelIsEnabled
			{
				get { return (d_wantPrintEtappenMEGLTotalOnLevelKapitelIsEnabled); }
				set
				{
					d_wantPrintEtappenMEGLTotalOnLevelKapitelIsEnabled = value;
					base.OnPropertyChanged("WantPrintEtappenMEGLTotalOnLevelKapitelIsEnabled");
				} // !set
			}


			private bool d_wantPrintEtappenMEGLTotalOnLevelDokument = true;
			public bool WantPrintEtappenMEGLTotalOnLevelDokument
			{
				get { return (d_wantPrintEtappenMEGLTotalOnLevelDokument); }
				set
				{
					d_wantPrintEtappenMEGLTotalOnLevelDokument = value;
					base.OnPropertyChanged("WantPrintEtappenMEGLTotalOnLevelDokument");
				} // !set
			}

			private bool d_wantPrintEtappenMEGLTotalOnLevelDokumentIsEnabled = true;
			public bool WantPrintEtappenMEGLTotalOnLevelDokumentIsEnabled
			{
				get { return (d_wantPrintEtappenMEGLTotalOnLevelDokumentIsEnabled); }
				set
				{
					d_wantPrintEtappenMEGLTotalOnLevelDokumentIsEnabled = value;
					base.OnPropertyChanged("WantPrintEtappenMEGLTotalOnLevelDokumentIsEnabled");
				} // !set
			}


			private bool d_wantPrintEtappenTotalOnLevelAbschnitt;
			public bool WantPrintEtappenTotalOnLevelAbschnitt
			{
				get { return (d_wantPrintEtappenTotalOnLevelAbschnitt); }
				set
				{
					d_wantPrintEtappenTotalOnLevelAbschnitt = value;
					base.OnPropertyChanged("WantPrintEtappenTotalOnLevelAbschnitt");
				} // !set
			}


			private bool d_wantPrintEtappenTotalOnLevelKapitel = true;
			public bool WantPrintEtappenTotalOnLevelKapitel
			{
				get { return (d_wantPrintEtappenTotalOnLevelKapitel); }
				set
				{
					d_wantPrintEtappenTotalOnLevelKapitel = value;
					base.OnPropertyChanged("WantPrintEtappenTotalOnLevelKapitel");
				} // !set
			}


			private bool d_wantPrintEtappenTotalOnLevelDokument = true;
			public bool WantPrintEtappenTotalOnLevelDokument
			{
				get { return (d_wantPrintEtappenTotalOnLevelDokument); }
				set
				{
					d_wantPrintEtappenTotalOnLevelDokument = value;
					base.OnPropertyChanged("WantPrintEtappenTotalOnLevelDokument");
				} // !set
			}



			private bool d_markOverUnderFlowMengen = true;
			public bool MarkOverUnderFlowMengen
			{
				get { return (d_markOverUnderFlowMengen); }
				set
				{
					d_markOverUnderFlowMengen = value;
					base.OnPropertyChanged("MarkOverUnderFlowMengen");
				} // !set
			}


			private bool d_markOverUnderFlowBetraege = true;
			public bool MarkOverUnderFlowBetraege
			{
				get { return (d_markOverUnderFlowBetraege); }
				set
				{
					d_markOverUnderFlowBetraege = value;
					base.OnPropertyChanged("MarkOverUnderFlowBetraege");
				} // !set
			}


			private bool d_printEtpLegende = true;
			public bool PrintEtappenLegende
			{
				get { return (d_printEtpLegende); }
				set
				{
					d_printEtpLegende = value;
					base.OnPropertyChanged("PrintEtappenLegende");
				} // !set
			}

			private bool d_printMgArtenLegende;
			public bool PrintMgArtenLegende
			{
				get { return (d_printMgArtenLegende); }
				set
				{
					d_printMgArtenLegende = value;
					base.OnPropertyChanged("PrintMgArtenLegende");
				} // !set
			}


			public AusmassOptionVM()
			{
			}

			/// <summary>
			/// Copies the user choices one to one. IsEnabled, ItsVis, the Can* flags, the
			/// *IsEnabled flags and PrintMgArtenLegende are not part of the data and keep their
			/// current values.
			/// </summary>
			public void ReadFromData(GenDocUserPrintOptions.AusmassPrintOptions srcOpts)
			{
				this.WantPrintSollAussmass = srcOpts.WantPrintSollAussmass;

				this.WantPrintEtpGroupGeplant = srcOpts.WantPrintEtpGroupGeplant;
				this.WantPrintEtpGroupGeplantTotal = srcOpts.WantPrintEtpGroupGeplantTotal;

				this.WantPrintEtpGroupBisher = srcOpts.WantPrintEtpGroupBisher;
				this.WantPrintEtpGroupBisherTotal = srcOpts.WantPrintEtpGroupBisherTotal;

				this.WantPrintEtpGroupNeu = srcOpts.WantPrintEtpGroupNeu;
				this.WantPrintEtpGroupNeuTotal = srcOpts.WantPrintEtpGroupNeuTotal;

				this.WantPrintEtappenMEGLTotalOnLevelAbschnitt = srcOpts.WantPrintEtappenMEGLTotalOnLevelAbschnitt;
				this.WantPrintEtappenMEGLTotalOnLevelKapitel = srcOpts.WantPrintEtappenMEGLTotalOnLevelKapitel;
				this.WantPrintEtappenMEGLTotalOnLevelDokument = srcOpts.WantPrintEtappenMEGLTotalOnLevelDokument;

				this.WantPrintEtappenTotalOnLevelPosition = srcOpts.WantPrintEtappenTotalOnLevelPosition;
				this.WantPrintEtappenTotalOnLevelAbschnitt = srcOpts.WantPrintEtappenTotalOnLevelAbschnitt;
				this.WantPrintEtappenTotalOnLevelKapitel = srcOpts.WantPrintEtappenTotalOnLevelKapitel;
				this.WantPrintEtappenTotalOnLevelDokument = srcOpts.WantPrintEtappenTotalOnLevelDokument;


				this.MarkOverUnderFlowMengen = srcOpts.d_markOverUnderFlowMengen;
				this.MarkOverUnderFlowBetraege = srcOpts.d_markOverUnderFlowBetraege;
				
				this.PrintEtappenLegende	 = srcOpts.d_printEtpLegende;
			}

			/// <summary>
			/// The mirror of ReadFromData. It exports the user choices only, even for options whose
			/// checkbox is currently disabled.
			/// </summary>
			public void WriteToData(GenDocUserPrintOptions.AusmassPrintOptions trgOpts)
			{
				trgOpts.WantPrintSollAussmass = this.WantPrintSollAussmass;

				trgOpts.WantPrintEtpGroupGeplant = this.WantPrintEtpGroupGeplant;
				trgOpts.WantPrintEtpGroupGeplantTotal = this.WantPrintEtpGroupGeplantTotal;

				trgOpts.WantPrintEtpGroupBisher = this.WantPrintEtpGroupBisher;
				trgOpts.WantPrintEtpGroupBisherTotal = this.WantPrintEtpGroupBisherTotal;
				
				trgOpts.WantPrintEtpGroupNeu = this.WantPrintEtpGroupNeu;
				trgOpts.WantPrintEtpGroupNeuTotal = this.WantPrintEtpGroupNeuTotal;

				trgOpts.WantPrintEtappenMEGLTotalOnLevelAbschnitt = this.WantPrintEtappenMEGLTotalOnLevelAbschnitt;
				trgOpts.WantPrintEtappenMEGLTotalOnLevelKapitel = this.WantPrintEtappenMEGLTotalOnLevelKapitel;
				trgOpts.WantPrintEtappenMEGLTotalOnLevelDokument = this.WantPrintEtappenMEGLTotalOnLevelDokument;

				trgOpts.WantPrintEtappenTotalOnLevelPosition = this.WantPrintEtappenTotalOnLevelPosition;
				trgOpts.WantPrintEtappenTotalOnLevelAbschnitt = this.WantPrintEtappenTotalOnLevelAbschnitt;
				trgOpts.WantPrintEtappenTotalOnLevelKapitel = this.WantPrintEtappenTotalOnLevelKapitel;
				trgOpts.WantPrintEtappenTotalOnLevelDokument = this.WantPrintEtappenTotalOnLevelDokument;


				trgOpts.d_markOverUnderFlowMengen = this.MarkOverUnderFlowMengen;
				trgOpts.d_markOverUnderFlowBetraege = this.MarkOverUnderFlowBetraege;
				trgOpts.d_printEtpLegende = this.PrintEtappenLegende;
			}


		}

		#endregion // AusmassOptionVM

		#region TOCOptionsVM

		/// <summary>
		/// TOC options: whether to generate a TOC and where to place it. ReadFromTOCOptions fills
		/// TocPosList, and WriteToTocOptions maps SelTocPos back to a TocPosition.
		/// </summary>
		public class TOCOptionsVM : ViewModelBase
		{
			private bool d_doGenerate;
			public bool DoGenerate
			{
				get { return (d_doGenerate); }
				set
				{
					d_doGenerate = value;
					base.OnPropertyChanged("DoGenerate");
				} // !set
			}

			private ArrayList d_tocPosList = new ArrayList();
			public ArrayList TocPosList
			{
				get { return (d_tocPosList); }
				set
				{
					d_tocPosList = value;
					OnPropertyChanged("TocPosList");
				} // !set
			}

			/// <summary>
			/// Assigning null throws in the switch below, because IEnumIdx is read without a check.
			/// </summary>
			private MyEnumTypeEntry d_selTocPos;
			public MyEnumTypeEntry SelTocPos
			{
				get { return (d_selTocPos); }
				set
				{
					d_selTocPos = value;
					OnPropertyChanged("SelTocPos");
					switch (d_selTocPos.IEnumIdx)
					{
						case (int) TocPosition.atDocStart:
						{
							break;
						} // !case
						case (int) TocPosition.atDocEnd:
						{
							break;
						} // !case
					} // !switch
				} // !set
			}

			public TOCOptionsVM()
			{
			}
		}

		#endregion // TOCOptionsVM

		#region OptsPerDokTypeVM

		/// <summary>
		/// Holds the per-document-type sub-options, currently only the Deckblatt options, under a
		/// key that cannot change after construction.
		/// </summary>
		public class OptsPerDokTypeVM
		{
			private readonly string d_sKey = "";

			/// <summary>
			/// Liefert den Dokumenttyp-Bezeichner (als Schlüssel in der Dokumenttyp-VM-Dictionary verwendet).
			/// </summary>
			/// <remarks>
			/// So, wie die Dokumenttypmerkmale in der Dokumenttypen- Attribut- Datenbank definiert sind enthält der des 
			/// Schlüsselwert genau drei Merkmale, die mit Semikolon getrennt sind:
			/// * Den Dokumenttypbezeichner "DEVIS", "CRB_BASIC", "KATALOG", etc.
			/// * Eine Laufkennung für den BKP-3-Level, auf den sich der Katalog/das Dokument bezieht; Dieses Kennzeichen ist
			/// gevorallem bei  Katalogdokumenten wichtig, bei denen der Anwender den "Kapitel-Level" für den Katalog
			/// frei wählen kann.
			/// Wenn es sich NICHT um ein KATALOG-Dokument handelt, dann ist dieses Merkmal ein dash ("-").
			/// * Ein Merkmal (nämlich "TRUE" oder "FALSE") zur Differentiation ob das Dokument die MLV-Daten enthalten muss
			/// oder nicht. Bei den MLV-Dokumenten hängt die Herausfilterung der tatsächlich zu druckenden Daten neben den
			/// anderen Dokument-Drucksteuerungskriterien (d.h. Dokumententyp (Devis/Katalog, BKP-Level bei Katalogen),
			/// Sichtbarkeit von Bauteilkategorien und Sichtbarkeit von Mengengruppen sowie Etappen-Optionen) auch 
			/// von den Anzeigeoptionen für Mengenlisten ab.
			/// Dementsprechend wird ein erweiterter Dokumenttypbezeichner gebildet, der im wesentlichen drei komponenten
			/// enthält, deren einzelne Bedeutung jeweils konkret im vorliegenden Kontext anzugeben ist:
			/// "<TypKennung>;<BKP-3-Kennung>;<MLV-Kennung>"
			/// 
			/// </remarks>
			public string SKey
			{
				get { return (d_sKey); }
			}

			/// <summary>
			/// Public field used directly by the outer view model for copying in and out.
			/// </summary>
			public DeckblattOptionsVM d_deckblattVM = new DeckblattOptionsVM();

			public OptsPerDokTypeVM(string sKey)
			{
				d_sKey = sKey;
			}
		}

		#endregion

		#region OptsPerDokTypeVMDict

		/// <summary>
		/// Dictionary keyed by document-type code.
		/// </summary>
		public class OptsPerDokTypeVMDict : Dictionary<string, OptsPerDokTypeVM>
		{
			/// <summary>
			/// Returns the entry for sKey and adds a new default entry first when none exists, so
			/// callers never get a missing-key exception. A null sKey makes ContainsKey throw.
			/// </summary>
			public OptsPerDokTypeVM GetOrCreateDokTypeVM(string sKey)
			{
				if (this.ContainsKey(sKey) == false)
				{
					OptsPerDokTypeVM newVM = new OptsPerDokTypeVM(sKey);
					this.Add(sKey, newVM);
				}
				return(this[sKey]);
			}
		}

		#endregion // OptsPerDokTypeVMDict

		#region DeckblattOptionsVM
		/// <summary>
		/// "ViewModelBase" für die Optionen zur Deckblatt-Verarbeitung
		/// </summary>
		public class DeckblattOptionsVM : ViewModelBase
		{
			/// <summary>
			/// Backing fields. ApplyDocTpl starts false, which leaves the PrependDoc and
			/// ShowDeckblattStandalone setters without effect on each other.
			/// </summary>
			private string d_sUIDocTplNameDevis = "";
			private string d_sUIDocTplNameOnly = "";
			private bool d_applyDocTpl = false;
			private bool d_prependDoc = true;
			private bool d_showDeckblattStandalone = false;
			private bool d_adjustMarginRL = false;

			public bool ApplyDocTpl
			{
				get { return (d_applyDocTpl); }
				set { d_applyDocTpl = value; base.OnPropertyChanged("ApplyDocTpl"); }
			}

			/// <summary>
			/// Also derives the display name from the path with Path.GetFileName. For example,
			/// "tpl\cover.docx" gives "cover.docx", and null or "" gives "".
			/// </summary>
			public string SUIDocTplNameDevis
			{
				get { return (d_sUIDocTplNameDevis); }
				set
				{
					d_sUIDocTplNameDevis = value;
					base.OnPropertyChanged("SUIDocTplNameDevis");
					if ( !string.IsNullOrEmpty( d_sUIDocTplNameDevis ) )
					{
						SUIDocTplNameOnly = System.IO.Path.GetFileName( d_sUIDocTplNameDevis );
					}
					else
					{
						SUIDocTplNameOnly = "";
					}
				}
			}

			public string SUIDocTplNameOnly
			{
				get { return (d_sUIDocTplNameOnly); }
				set { d_sUIDocTplNameOnly = value; base.OnPropertyChanged("SUIDocTplNameOnly"); }
			}

			public bool PrependDoc
			{
				get { return (d_prependDoc); }
				set
				{
					d_prependDoc = value; base.OnPropertyChanged("PrependDoc");
					// While a template is applied, turning off prepending forces the standalone
					// display on, so at least one of the two stays true.
					if (d_applyDocTpl && !d_prependDoc)
					{
						ShowDeckblattStandalone = true;
					}
				}
			}

			public bool ShowDeckblattStandalone
			{
				get { return (d_showDeckblattStandalone); }
				set
				{
					d_showDeckblattStandalone = value; base.OnPropertyChanged("ShowDeckblattStandalone");
					// The counterpart rule. Turning standalone off while a template is applied
					// forces prepending back on. Each forced assignment sets its flag to true,
					// which does not trigger the other rule again.
					if (ApplyDocTpl && !d_showDeckblattStandalone)
					{
						PrependDoc = true;
					}
				}
			}

			public bool AdjustMarginRL
			{
				get { return (d_adjustMarginRL); }
				set { d_adjustMarginRL = value; base.OnPropertyChanged("AdjustMarginRL"); }
			}

			public DeckblattOptionsVM()
			{
			}

			/// <summary>
			/// ApplyDocTpl is copied before the two coupled flags, so their rules act on the target
			/// during the copy. For example, a source with ApplyDocTpl true and both flags false
			/// gives a target with PrependDoc true and ShowDeckblattStandalone false. A null target
			/// is ignored.
			/// </summary>
			public void CopyTo(DeckblattOptionsVM trgVM)
			{
				if (trgVM != null)
				{
					trgVM.SUIDocTplNameDevis = SUIDocTplNameDevis;
					trgVM.ApplyDocTpl = ApplyDocTpl;
					trgVM.PrependDoc = PrependDoc;
					trgVM.AdjustMarginRL = AdjustMarginRL;
					trgVM.ShowDeckblattStandalone = ShowDeckblattStandalone;
				}
			}

			/// <summary>
			/// Uses the same order as CopyTo, so the coupling rules also apply while loading from
			/// data.
			/// </summary>
			public void ReadFromData(GenDocUserPrintOptions.DeckblattOptions srcOpts)
			{
				SUIDocTplNameDevis = srcOpts.SDocTplFileName;
				ApplyDocTpl = srcOpts.ApplyDocTpl;
				PrependDoc = srcOpts.prependToTrgDoc;
				AdjustMarginRL = srcOpts.adjustPgMargRL;
				ShowDeckblattStandalone = srcOpts.showDeckblattStandalone;
			}

			/// <summary>
			/// Assigns a target field only when its value differs, so unchanged fields are never
			/// written.
			/// </summary>
			public void WriteToData(GenDocUserPrintOptions.DeckblattOptions trgOpts)
			{
				// String.Compare treats two nulls as equal and null as less than any string, so
				// null and "" count as different here.
				if (String.Compare(SUIDocTplNameDevis, trgOpts.SDocTplFileName) != 0)
				{
					trgOpts.SDocTplFileName = SUIDocTplNameDevis;
				}
				if (this.ApplyDocTpl != trgOpts.ApplyDocTpl)
				{
					trgOpts.ApplyDocTpl = ApplyDocTpl;
				}
				if (this.PrependDoc != trgOpts.prependToTrgDoc)
				{
					trgOpts.prependToTrgDoc = PrependDoc;
				}
				if (this.AdjustMarginRL != trgOpts.adjustPgMargRL)
				{
					trgOpts.adjustPgMargRL = AdjustMarginRL;
				}
				if (this.ShowDeckblattStandalone != trgOpts.showDeckblattStandalone)
				{
					trgOpts.showDeckblattStandalone = this.ShowDeckblattStandalone;
				}
			}
		}
		#endregion // DeckblattOptionsVM

		#endregion Nested_Types

		/// <summary>
		/// Font-size index constants used for SelFontSizeIdx. The regular size, 0, is its initial
		/// value.
		/// </summary>
		public static readonly int cFontSizeIdxRegular = 0;
		public static readonly int cFontSizeIdxSmall = 1;
	}
}
