/*
 * Empty user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace PRIDALOR.CTRLS
{
    public partial class UserControl3 : UserControl
    {
        public UserControl3()
        {
            InitializeComponent();
        }
    }
}
