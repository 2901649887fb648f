/*
 * Code-behind for a WPF user control: setting TheVM stores the CheckResultListVM and also makes it
 * the DataContext, so the control's XAML bindings resolve against that view model.
 */
using System.Windows.Controls;
using PRIDALOR.LIB7CTRLS;

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for CheckResultLister.xaml
    /// </summary>
    public partial class CheckResultLister : UserControl
    {
        private CheckResultListVM d_theVM;
        public CheckResultListVM TheVM
        {
            get { return d_theVM; }
            set
            {
                d_theVM = value;
                this.DataContext = d_theVM;
            }
        }

        public CheckResultLister()
        {
            InitializeComponent();
        }
    }
}
