/*
 * Code-behind for a header-style picker control. Assigning TheVM also makes it the DataContext, so
 * the XAML bindings read that view model. The three button properties give outside code read-only
 * access to buttons declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using PRIDALOR.ObroniaPrinting.DocGen;

namespace PRIDALOR.LIB7CTRLS
{
    /// <summary>
    /// Interaction logic for DocHeaderSelector.xaml
    /// </summary>
    public partial class DocHeaderSelector : UserControl
    {
        private DocHeaderSelectorVM d_theVM;
        public DocHeaderSelectorVM TheVM
        {
            get { return d_theVM; }
            set
            {
                d_theVM = value;
                // If the view model is swapped without this setter, the bindings keep reading the
                // previous DataContext.
                this.DataContext = d_theVM;
            }
        }

        public Button BtnSelectHeaderBkgColor { get { return d_btnSelHeaderBkgColor; } }
        public Button BtnSelectHeaderTxtColor { get { return d_btnSelHeaderTxtColor; } }
        public Button BtnSelectHeaderFrmColor { get { return d_btnSelHeaderFrmColor; } }

        public DocHeaderSelector()
        {
            InitializeComponent();
        }
    }
}
