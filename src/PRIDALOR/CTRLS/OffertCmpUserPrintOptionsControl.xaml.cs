/*
 * Hosts the print-option editor. Assigning a view model makes it the DataContext and hands its two
 * sub-models to the embedded result-list and header-selector controls. Three buttons from the XAML
 * are exposed as read-only properties so outside code can reach them.
 */
using PRIDALOR.ObroniaPrinting.OffertCompare.DocGen;


using System.Windows.Controls;


namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for OffertCmpUserPrintOptionsControl.xaml
    /// </summary>
    public partial class OffertCmpUserPrintOptionsControl : UserControl
    {
        OffertCmpUserPrintOptionsVM d_theVM;

        public System.Windows.Controls.Button BtnSelectDate
        {
            get
            {
                return (d_btnSelDatum);
            }
        }

        public System.Windows.Controls.Button BtnSelDiffProzLowKeyColor
        {
            get
            {
                return (d_btnSelDiffProzLowKeyColor);
            }
        }

        public System.Windows.Controls.Button BtnSelDiffProzHighKeyColor
        {
            get
            {
                return (d_btnSelDiffProzHighKeyColor);
            }
        }

        public OffertCmpUserPrintOptionsVM TheVM
        {
            get { return d_theVM; }
            // The value must not be null, because its two sub-models are read right after it
            // becomes the DataContext. The child controls receive their models only through this
            // setter.
            set
            {
                d_theVM = value;
                DataContext = d_theVM;
                d_checkResultListerCTRL.TheVM = d_theVM.CheckResultListerVM;
                d_headerSelectorCTRL.TheVM = d_theVM.DocHeaderSelVM;
            }
        }

        public OffertCmpUserPrintOptionsControl()
        {
            InitializeComponent();
        }

    }
}
