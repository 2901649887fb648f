/*
 * Hosts the document options view; assigning TheVM sets the DataContext and hands its
 * document-type and header sub-view-models to the child selector controls.
 */
using System.Windows;
using System.Windows.Controls;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.CTRLS
{
    public partial class GenDocOptionsControl : UserControl
    {
        private GenDocOptionsVM d_theVM;

        public GenDocOptionsVM TheVM
        {
            get { return d_theVM; }
            // Value must not be null, since its sub-view-models are read at once.
            set
            {
                d_theVM = value;
                this.DataContext = d_theVM;
                d_docTypeSelector.TheVM = d_theVM.TheDocTypeSelectorVM;
                d_headerSelectorCTRL.TheVM = d_theVM.DocHeaderSelVM;
            }
        }

        public Button BtnSelectDate
        {
            get { return d_btnSelDatum; }
        }

        public Button BtnCheckDeckblatt
        {
            get { return d_btnCheckDeckblatt; }
        }

        public GenDocOptionsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Mirrors the button's enabled state into IsOkToPrint, so TheVM must be set first.
        /// </summary>
        private void BnOkTest_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            TheVM.IsOkToPrint = (bool)e.NewValue;
        }
    }
}
