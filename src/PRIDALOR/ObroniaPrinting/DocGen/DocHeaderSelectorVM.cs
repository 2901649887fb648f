/*
 * View model for a document-header preview. It holds the background, text, second-text and frame
 * brushes, the frame kind with the border thicknesses that draw it, and the sample text, and it
 * raises PropertyChanged on every set so bound controls refresh. It picks no colours itself: each
 * of the four commands only raises its matching event, and a subscriber can assign the chosen
 * brush back through the brush properties. FrameKind and the two toggle properties set each other,
 * so the toggles act as a choice between the two frame kinds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using PRIDALOR.LIB;

namespace PRIDALOR.ObroniaPrinting.DocGen
{
    public class DocHeaderSelectorVM : ViewModelBase
    {
        public delegate void WantSelectHeaderBkgColor();
        /// <summary>
        /// The event carries no arguments, so a handler that needs the current colour reads
        /// HeaderBkgBrush itself.
        /// </summary>
        public event WantSelectHeaderBkgColor EvWantSelectHeaderBkgColor;

        public delegate void WantSelectHeaderTxtColor();
        public event WantSelectHeaderTxtColor EvWantSelectHeaderTxtColor;

        public delegate void WantSelectHeaderTxt2Color();
        public event WantSelectHeaderTxt2Color EvWantSelectHeaderTxt2Color;

        public delegate void WantSelectHeaderFrmColor();
        public event WantSelectHeaderFrmColor EvWantSelectHeaderFrmColor;

        private SolidColorBrush d_headerBkgBrush = new SolidColorBrush(Color.FromArgb(255, 211, 211, 211));
        private SolidColorBrush d_headerTxtBrush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        /// <summary>
        /// With the parameterless constructor the second text line is Hidden, which still reserves
        /// its layout space. The five-brush constructor shows it, and the four-brush constructor
        /// collapses it.
        /// </summary>
        private Visibility d_headerTxt2Vis = Visibility.Hidden;
        private SolidColorBrush d_headerTxt2Brush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        private SolidColorBrush d_headerFrmBrush = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

        /// <summary>
        /// Both toggles start checked. A constructor that sets FrameKind to one of the two handled
        /// kinds clears the other toggle.
        /// </summary>
        private bool d_toggleBtnFrameKind01Checked = true;
        private bool d_toggleBtnFrameKind02Checked = true;

        /// <summary>
        /// Outer and inner preview border thicknesses, given as left, top, right and bottom.
        /// Setting FrameKind to a handled kind replaces both values.
        /// </summary>
        private Thickness d_dokHeaderBordThickSampleText = new Thickness(1, 1, 1, 1);
        private Thickness d_dokHeaderBord2ThickSampleText = new Thickness(0, 2, 0, 2);

        private string d_sDokHeaderColorSampleText = "(.X-SAMPLE-HEADER.)";

        public DocHeaderSelectorVM()
        {
        }

        /// <summary>
        /// FrameKind is assigned last, so the toggle and thickness changes made by its setter form
        /// the final state.
        /// </summary>
        public DocHeaderSelectorVM(string sampleText,
            SolidColorBrush bkgBrush, SolidColorBrush txtBrush, SolidColorBrush frmBrush, 
            DocHeaderFrameKindE eFrmKind)
        {
            SDokHeaderColorSampleText = sampleText;
            HeaderBkgBrush = bkgBrush;
            HeaderTxtBrush = txtBrush;
            HeaderTxt2Vis = Visibility.Collapsed;
            HeaderFrmBrush = frmBrush;
            FrameKind = eFrmKind;
        }

        public DocHeaderSelectorVM(string sampleText,
            SolidColorBrush bkgBrush, SolidColorBrush txtBrush, SolidColorBrush txt2Brush, SolidColorBrush frmBrush, 
            DocHeaderFrameKindE eFrmKind)
        {
            SDokHeaderColorSampleText = sampleText;
            HeaderBkgBrush = bkgBrush;
            HeaderTxtBrush = txtBrush;
            HeaderTxt2Vis = Visibility.Visible;
            HeaderTxt2Brush = txt2Brush;
            HeaderFrmBrush = frmBrush;
            FrameKind = eFrmKind;
        }

        /// <summary>
        /// Each command is created on first read and cached, so every binding gets the same
        /// instance. CanSelHeaderColors returns true, so these commands are always enabled.
        /// </summary>
        private ICommand _WantSelHeaderBgkColorCommand;
        public ICommand WantSelHeaderBgkColorCommand
        {
            get
            {
                if (_WantSelHeaderBgkColorCommand == null)
                {
                    _WantSelHeaderBgkColorCommand = new RelayCommand(param => OnWantSelHeaderBgkColor(), param => this.CanSelHeaderColors);
                }
                return _WantSelHeaderBgkColorCommand;
            }
        }

        private ICommand _WantSelHeaderTxtColorCommand;
        public ICommand WantSelHeaderTxtColorCommand
        {
            get
            {
                if (_WantSelHeaderTxtColorCommand == null)
                {
                    _WantSelHeaderTxtColorCommand = new RelayCommand(param => OnWantSelHeaderTxtColor(), param => this.CanSelHeaderColors);
                }
                return _WantSelHeaderTxtColorCommand;
            }
        }


        private ICommand _WantSelHeaderTxt2ColorCommand;
        public ICommand WantSelHeaderTxt2ColorCommand
        {
            get
            {
                if (_WantSelHeaderTxt2ColorCommand == null)
                {
                    _WantSelHeaderTxt2ColorCommand = new RelayCommand(param => OnWantSelHeaderTxt2Color(), param => this.CanSelHeaderColors);
                }
                return _WantSelHeaderTxt2ColorCommand;
            }
        }

        private ICommand _WantSelHeaderFrmColorCommand;
        public ICommand WantSelHeaderFrmColorCommand
        {
            get
            {
                if (_WantSelHeaderFrmColorCommand == null)
                {
                    _WantSelHeaderFrmColorCommand = new RelayCommand(param => OnWantSelHeaderFrmColor(), param => this.CanSelHeaderColors);
                }
                return _WantSelHeaderFrmColorCommand;
            }
        }

        public bool CanSelHeaderColors
        {
            get { return true; }
        }

        public SolidColorBrush HeaderBkgBrush
        {
            get => d_headerBkgBrush;
            set
            {
                d_headerBkgBrush = value;
                // PropertyChanged is raised on every assignment, even when the value does not
                // change.
                OnPropertyChanged(nameof(HeaderBkgBrush));
            }
        }

        public SolidColorBrush HeaderTxtBrush
        {
            get => d_headerTxtBrush;
            set
            {
                d_headerTxtBrush = value;
                OnPropertyChanged(nameof(HeaderTxtBrush));
            }
        }

        public Visibility HeaderTxt2Vis
        {
            get => d_headerTxt2Vis;
            set
            {
                d_headerTxt2Vis = value;
                OnPropertyChanged(nameof(HeaderTxt2Vis));
            }
        }

        public SolidColorBrush HeaderTxt2Brush
        {
            get => d_headerTxt2Brush;
            set
            {
                d_headerTxt2Brush = value;
                OnPropertyChanged(nameof(HeaderTxt2Brush));
            }
        }

        public SolidColorBrush HeaderFrmBrush
        {
            get => d_headerFrmBrush;
            set
            {
                d_headerFrmBrush = value;
                OnPropertyChanged(nameof(HeaderFrmBrush));
            }
        }
        
        /// <summary>
        /// Setting true selects eSingleLTRB through FrameKind, whose setter clears the other
        /// toggle. Setting false only clears this flag and leaves FrameKind as it is, so both
        /// toggles can end up unchecked.
        /// </summary>
        public bool ToggleBtnFrameKind01Checked
        {
            get => d_toggleBtnFrameKind01Checked;
            set
            {
                d_toggleBtnFrameKind01Checked = value;
                OnPropertyChanged(nameof(ToggleBtnFrameKind01Checked));
                if (d_toggleBtnFrameKind01Checked)
                {
                    FrameKind = DocHeaderFrameKindE.eSingleLTRB;
                }
            }
        }

        public bool ToggleBtnFrameKind02Checked
        {
            get => d_toggleBtnFrameKind02Checked;
            set
            {
                d_toggleBtnFrameKind02Checked = value;
                OnPropertyChanged(nameof(ToggleBtnFrameKind02Checked));
                if (d_toggleBtnFrameKind02Checked)
                {
                    FrameKind = DocHeaderFrameKindE.eDoubleLinesTB;
                }
            }
        }

        private DocHeaderFrameKindE d_frmKind = DocHeaderFrameKindE.eSingleLTRB;
        public DocHeaderFrameKindE FrameKind
        {
            get => d_frmKind;
            set
            {
                d_frmKind = value;
                OnPropertyChanged(nameof(FrameKind));

                // For eSingleLTRB this clears toggle 2 and draws a 1-unit outer border on all
                // sides with no inner border. For eDoubleLinesTB it clears toggle 1 and draws top
                // and bottom borders only, 1 unit outer and 2 units inner. The setter never sets
                // the matching toggle to true. The calls do not recurse, because setting a toggle
                // to false never touches FrameKind. Any other kind changes nothing beyond the
                // notice.
                switch (d_frmKind)
                {
                    case DocHeaderFrameKindE.eSingleLTRB:
                        {
                            ToggleBtnFrameKind02Checked = false;

                            DokHeaderBordThickSampleText = new Thickness(1, 1, 1, 1);
                            DokHeaderBord2ThickSampleText = new Thickness(0, 0, 0, 0);
                        }
                        break;
                    case DocHeaderFrameKindE.eDoubleLinesTB:
                        {
                            ToggleBtnFrameKind01Checked = false;

                            DokHeaderBordThickSampleText = new Thickness(0, 1, 0, 1);
                            DokHeaderBord2ThickSampleText = new Thickness(0, 2, 0, 2);
                        }
                        break;
                }
            }
        }

        public Thickness DokHeaderBordThickSampleText
        {
            get => d_dokHeaderBordThickSampleText;
            set
            {
                d_dokHeaderBordThickSampleText = value;
                OnPropertyChanged(nameof(DokHeaderBordThickSampleText));
            }
        }

        public Thickness DokHeaderBord2ThickSampleText
        {
            get => d_dokHeaderBord2ThickSampleText;
            set
            {
                d_dokHeaderBord2ThickSampleText = value;
                OnPropertyChanged(nameof(DokHeaderBord2ThickSampleText));
            }
        }

        public string SDokHeaderColorSampleText
        {
            get => d_sDokHeaderColorSampleText;
            set
            {
                d_sDokHeaderColorSampleText = value;
                OnPropertyChanged(nameof(SDokHeaderColorSampleText));
            }
        }

        //******************************
        // Private methods here
        private void OnWantSelHeaderBgkColor()
        {
            // The null check means a command with no subscriber does nothing.
            if (EvWantSelectHeaderBkgColor != null)
                EvWantSelectHeaderBkgColor();
        }

        private void OnWantSelHeaderTxtColor()
        {
            if (EvWantSelectHeaderTxtColor != null)
                EvWantSelectHeaderTxtColor();
        }

        private void OnWantSelHeaderTxt2Color()
        {
            if (EvWantSelectHeaderTxt2Color != null)
                EvWantSelectHeaderTxt2Color();
        }

        private void OnWantSelHeaderFrmColor()
        {
            if (EvWantSelectHeaderFrmColor != null)
                EvWantSelectHeaderFrmColor();
        }
    }
}
