/*
 * View model for a print-options dialog holding paper size and orientation, print date, sorted
 * printing, and the document header colours and frame. ReadFrom fills it from a UserPrintOptions
 * object, building one list entry per PaperSizeAndOrient value and preselecting the current one.
 * WriteTo writes the edited values back. Property setters raise change notifications for binding.
 * The date command only raises EvWantSelectPrintDate, so a subscriber decides what happens.
 */
using System;
using System.Collections;
using System.Windows.Input;
using System.Windows.Media;

using PRIDALOR.LIB;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.ObroniaPrinting.AsmDevis.DocGen
{
    public class AsmDevisUserPrintOptionsVM : ViewModelBase
    {
        public event WantSelectPrintDate EvWantSelectPrintDate;

        /// <summary>
        /// Created on first read and cached; CanSelPrintDate is always true, so the command is
        /// always enabled.
        /// </summary>
        public ICommand WantSelPrintDateCommand
        {
            get
            {
                if ( null == _WantSelPrintDateCommand )
                    _WantSelPrintDateCommand = new RelayCommand( param => OnWantSelPrintDate(), param => CanSelPrintDate );
                return _WantSelPrintDateCommand;
            }
        }
        public bool CanSelPrintDate { get { return true; } }

        public ArrayList PapSizeEntryList
        {
            set
            {
                d_papSizeEntryList = value;
                OnPropertyChanged( "PapSizeEntryList" );
            }
            get { return d_papSizeEntryList; }
        }
        public MyEnumTypeEntry SelPapSize
        {
            set
            {
                d_selPapSize = value;
                OnPropertyChanged( "SelPapSize" );
            }
            get { return d_selPapSize; }
        }

        public DateTime ThePrintDate
        {
            set
            {
                d_printDate = value;
                OnPropertyChanged( "ThePrintDate" );
            }
            get { return d_printDate; }
        }

        public bool PrintSorted
        {
            set
            {
                d_printSorted = value;
                OnPropertyChanged( "PrintSorted" );
            }
            get { return d_printSorted; }
        }

        public DocHeaderSelectorVM DocHeaderSelVM
        {
            set
            {
                d_docHeaderSelVM = value;
                OnPropertyChanged( "DocHeaderSelVM" );
            }
            get { return d_docHeaderSelVM; }
        }

        public AsmDevisUserPrintOptionsVM() : base()
        {
        }
        public AsmDevisUserPrintOptionsVM( UserPrintOptions optsDataSrc ) : base()
        {
            ReadFrom( optsDataSrc );
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        private void OnWantSelPrintDate()
        {
            if ( null != EvWantSelectPrintDate )
                EvWantSelectPrintDate();
        }

        /// <summary>
        /// Stores a copy of the source in d_inputOptsCopy. The header view model is replaced by a
        /// new one holding brushes built from the source colours.
        /// </summary>
        public void ReadFrom( UserPrintOptions optsDataSrc )
        {
            d_inputOptsCopy = new UserPrintOptions();
            d_inputOptsCopy.CopyFrom( optsDataSrc );

            GetNameDLG<UserPrintOptions.PaperSizeAndOrient> getUINameDLG = UserPrintOptions.GetUINameForEnumValue;

            // d_selPapSize is passed by ref, so the matching entry is selected without a change
            // notification for SelPapSize.
            InitAndPreSelectEnum<UserPrintOptions.PaperSizeAndOrient>( optsDataSrc.d_papSizeOri,
                                                                       d_papSizeEntryList,
                                                                       getUINameDLG,
                                                                       ref d_selPapSize );

            ThePrintDate = optsDataSrc.d_thePrintDate;

            PrintSorted           = optsDataSrc.d_printSorted;

            DocHeaderSelVM = new DocHeaderSelectorVM( "MASSURKUNDE",
                                                      new SolidColorBrush( optsDataSrc.d_headerBkgColor ),
                                                      new SolidColorBrush( optsDataSrc.d_headerTxtColor ),
                                                      new SolidColorBrush( optsDataSrc.d_headerFrmColor ),
                                                      optsDataSrc.d_frameKind );
        }

        /// <summary>
        /// Needs SelPapSize to be set, as ReadFrom does when the source value is among the enum's
        /// values. IEnumIdx is a position in Enum.GetValues, which Enum.ToObject takes as the
        /// numeric value; the two agree when the members are numbered consecutively from 0. Colours
        /// are read back from the header view model's brushes.
        /// </summary>
        public void WriteTo( UserPrintOptions optsDataTrg )
        {
            optsDataTrg.d_papSizeOri      = ( UserPrintOptions.PaperSizeAndOrient )Enum.ToObject( typeof( UserPrintOptions.PaperSizeAndOrient ),
                                                                                                  SelPapSize.IEnumIdx );
            optsDataTrg.d_thePrintDate    = ThePrintDate;

            optsDataTrg.d_printSorted     = PrintSorted;

            optsDataTrg.d_headerBkgColor  = DocHeaderSelVM.HeaderBkgBrush.Color;
            optsDataTrg.d_headerTxtColor  = DocHeaderSelVM.HeaderTxtBrush.Color;
            optsDataTrg.d_headerFrmColor  = DocHeaderSelVM.HeaderFrmBrush.Color;
            optsDataTrg.d_frameKind       = DocHeaderSelVM.FrameKind;
        }

        /// <summary>
        /// Adds one MyEnumTypeEntry per enum value in Enum.GetValues order, with IEnumIdx set to
        /// that position and the UI name taken from getNameDLG; the entry equal to preSelectVal is
        /// returned through preSelEntry. Throws ArgumentException when T is not an enum, which the
        /// struct and IConvertible constraints alone do not rule out.
        /// </summary>
        private void InitAndPreSelectEnum<T>( T     preSelectVal,
                                              ArrayList trgList,
                                              GetNameDLG<T> getNameDLG,
                                              ref MyEnumTypeEntry preSelEntry )
            where T : struct,IConvertible
        {
            if( ! typeof( T ).IsEnum )
                throw new ArgumentException( "InitAndPreSelectEnum(): T must be an enumerated type" );

            Array vals = Enum.GetValues( typeof( T ) );
            for( int i = 0; i < vals.Length ; ++i )
            {
                T     eT      =  ( T )vals.GetValue( i );
                bool  skip    = false;
                bool  preSel  =  preSelectVal.Equals( eT );
                string sUI    =  getNameDLG( eT, false );
                if( ! skip )
                {
                    MyEnumTypeEntry eE = new MyEnumTypeEntry();
                    eE.IEnumIdx       = i;
                    eE.SUITypeName    = sUI;
                    trgList.Add( eE );
                    if ( preSel )
                        preSelEntry     = eE;
                }
            }
        }

        /// <summary>
        /// InitAndPreSelectEnum passes false as the second argument.
        /// </summary>
        public delegate string GetNameDLG<T>( T eT, bool paddSpaces );
        public delegate void WantSelectPrintDate();

        /// <summary>
        /// List entry that binds an enum value's position to its UI name; IEnumIdx stays -1 until
        /// it is set.
        /// </summary>
        public class MyEnumTypeEntry : ViewModelBase
        {
            public MyEnumTypeEntry() : base() { }

            public int IEnumIdx
            {
                set
                {
                    d_iEnumIdx = value;
                    OnPropertyChanged( "IEnumIdx" );
                }
                get { return d_iEnumIdx; }
            }
            public string SUITypeName
            {
                set
                {
                    d_sUITypeName = value;
                    OnPropertyChanged( "SUITypeName" );
                }
                get { return d_sUITypeName; }
            }

            private int    d_iEnumIdx   = -1;
            private string d_sUITypeName = "";
        } // public class MyEnumTypeEntry

        private ICommand              _WantSelPrintDateCommand;

        private ArrayList             d_papSizeEntryList = new ArrayList();
        private MyEnumTypeEntry       d_selPapSize;

        /// <summary>
        /// These defaults remain only when the parameterless constructor is used and ReadFrom is
        /// never called.
        /// </summary>
        private DateTime              d_printDate        = DateTime.Today;
        private bool                  d_printSorted      = true;

        private DocHeaderSelectorVM   d_docHeaderSelVM   = new DocHeaderSelectorVM();

        private UserPrintOptions      d_inputOptsCopy;
    } // public class AsmDevisUserPrintOptionsVM
}
