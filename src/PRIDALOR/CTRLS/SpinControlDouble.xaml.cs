/*
 * A spinner for double values held between a minimum and a maximum, shown in a value label next to
 * a usage text. Two buttons step the value up or down by the increment. Each click records in
 * CurrentSpinValueChangeType whether the value moved and in which direction, so a caller can read
 * the outcome after a click. Setting the value directly clamps it into range, and changing a bound
 * pulls the current value inside it.
 */
using System.Windows;
using System.Windows.Controls;


namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for SpinControlDouble.xaml
    /// </summary>
    public partial class SpinControlDouble : UserControl
    {
        private double d_curValue = 1.0;
        private double d_valueInc = 1.0;
        private string d_sUsageText = "[..]";
        private double d_minVal = 1.0;
        private double d_maxVal = 100.0;
        private SpinValChangeType d_curValChgT;
        public enum SpinValChangeType { eNoChange = 0, eBigger, eSmaller };

        /// <summary>
        /// Reports only the outcome of the last button click; assigning CurrentSpinValue directly
        /// leaves it unchanged.
        /// </summary>
        public SpinValChangeType CurrentSpinValueChangeType
        {
            get { return d_curValChgT; }
        }
        public double CurrentSpinValue
        {
            get { return d_curValue; }
            // Clamps in two steps: with a range of 1 to 100, setting 150 shows 100 and setting 0
            // shows 1.
            set {
                d_curValue = value;
                if( d_curValue < d_minVal )
                    d_curValue = d_minVal;
                if( d_curValue > d_maxVal )
                    d_curValue = d_maxVal;
                d_currentValueLabel.Content = d_curValue;
            }
        }
        public double ValueIncrement
        {
            get { return d_valueInc; }
            set { d_valueInc = value; }
        }
        public string UsageText
        {
            get { return d_sUsageText; }
            set {
                d_sUsageText = value;
                d_usageLabel.Content = d_sUsageText;
            }
        }
        public double MinValue
        {
            get { return d_minVal; }
            // Raising the minimum above the current value moves the value up to it and refreshes
            // the label; lowering the minimum leaves the value alone.
            set {
                d_minVal = value;
                if( d_curValue < d_minVal )
                {
                    d_curValue = d_minVal;
                    d_currentValueLabel.Content = d_curValue;
                }
            }
        }
        public double MaxValue
        {
            get { return d_maxVal; }
            set {
                d_maxVal = value;
                if( d_curValue > d_maxVal )
                {
                    d_curValue = d_maxVal;
                    d_currentValueLabel.Content = d_curValue;
                }
            }
        }

        public SpinControlDouble()
        {
            InitializeComponent();
            d_curValChgT = SpinValChangeType.eNoChange;

            d_usageLabel.Content = d_sUsageText;
            d_currentValueLabel.Content = d_curValue;
        }

        private void MakeBiggerButton_Click(object sender, RoutedEventArgs e)
        {
            // A step that would pass the maximum is refused rather than clamped. At 99.5 with an
            // increment of 1 and a maximum of 100, the value stays at 99.5 and the change type
            // becomes eNoChange.
            if(d_curValue + d_valueInc <= d_maxVal)
            {
                d_curValue += d_valueInc;
                d_currentValueLabel.Content = d_curValue;
                d_curValChgT = SpinValChangeType.eBigger;
            }
            else
                d_curValChgT = SpinValChangeType.eNoChange;
        }

        /// <summary>
        /// Mirrors the increase step: the value moves only if the result stays at or above the
        /// minimum, otherwise the change type is reset to eNoChange.
        /// </summary>
        private void MakeSmallerButton_Click(object sender, RoutedEventArgs e)
        {
            if(d_curValue - d_valueInc >= d_minVal)
            {
                d_curValue -= d_valueInc;
                d_currentValueLabel.Content = d_curValue;
                d_curValChgT = SpinValChangeType.eSmaller;
            }
            else
                d_curValChgT = SpinValChangeType.eNoChange;
        }

    } // endclass 
}
