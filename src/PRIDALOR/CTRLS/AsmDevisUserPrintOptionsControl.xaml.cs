/*
 * Exposes the control's date-selection button and connects the control to its view model: setting
 * TheVM makes it the data context and hands its header-selector model to the nested header
 * control.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using PRIDALOR.ObroniaPrinting.AsmDevis.DocGen;

namespace PRIDALOR.CTRLS
{
    public partial class AsmDevisUserPrintOptionsControl : UserControl
    {
        public AsmDevisUserPrintOptionsControl()
        {
            this.InitializeComponent();
        }

        public Button BtnSelectDate { get { return d_btnSelDatum; } }

        public AsmDevisUserPrintOptionsVM TheVM
        {
            get { return d_theVM; }
            set
            {
                // The value must not be null, because its DocHeaderSelVM is read right after.
                d_theVM          = value;
                this.DataContext = d_theVM;
                d_headerSelectorCTRL.TheVM = d_theVM.DocHeaderSelVM;
            }
        }

        private AsmDevisUserPrintOptionsVM d_theVM = null;
    } // class AsmDevisUserPrintOptionsControl
} // ns
