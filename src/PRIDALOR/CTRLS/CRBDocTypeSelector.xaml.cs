/*
 * Code-behind for a WPF user control: setting TheVM stores the CRBDocTypeSelectorVM and also makes
 * it the DataContext, so the control's XAML bindings resolve against that view model.
 */
using System.Windows.Controls;

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for CRBDocTypeSelector.xaml
    /// </summary>
    public partial class CRBDocTypeSelector : UserControl
    {
        private CRBDocTypeSelectorVM d_theVM;
        public CRBDocTypeSelectorVM TheVM
        {
            get { return d_theVM; }
            set
            {
                d_theVM = value;
                this.DataContext = d_theVM;
            }
        }

        public CRBDocTypeSelector()
        {
            InitializeComponent();
        }
    }
}
