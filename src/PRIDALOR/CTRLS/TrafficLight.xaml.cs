using System.Windows.Controls;

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for TrafficLight.xaml
    /// </summary>
    public partial class TrafficLight : UserControl
    {
        /// <summary>
        /// Loads the XAML layout; this code-behind adds no behaviour.
        /// </summary>
        public TrafficLight()
        {
            InitializeComponent();
        }
    }
}
