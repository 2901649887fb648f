/*
 * Shows a unit selection as one of three things: a not-available message, an editable combo box or
 * a read-only panel. Each of the three flag setters stores its value and then calls AdjustLayout,
 * which works out the visibility of every part from the current mix of flags. While UserCanEdit is
 * true, text typed into the combo box is intercepted and used to pick an item by its short name
 * rather than being entered as text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for CRBMengeneinheitSelector.xaml
    /// </summary>
    public partial class CRBMengeneinheitSelector : UserControl
    {
        private bool d_hasMEH;
        /// <summary>
        /// Setting this re-runs the layout, so the flags may be set in any order.
        /// </summary>
        public bool HasMEH
        {
            get { return d_hasMEH; }
            set
            {
                d_hasMEH = value;
                AdjustLayout();
            }
        }
        private bool d_collapseIfHasNotMEH;
        public bool CollapseIfHasNotMEH
        {
            get { return d_collapseIfHasNotMEH; }
            set
            {
                d_collapseIfHasNotMEH = value;
                AdjustLayout();
            }
        }
        private bool d_userCanEdit;
        public bool UserCanEdit
        {
            get { return d_userCanEdit; }
            set
            {
                d_userCanEdit = value;
                // The text-input handler is attached only while editing is allowed, so picking an
                // item by typed letters happens only in edit mode.
                if(d_userCanEdit)
                    d_myCbBox.PreviewTextInput += CbBox_PreviewTextInput;
                else
                    d_myCbBox.PreviewTextInput -= CbBox_PreviewTextInput;

                AdjustLayout();
            }
        }

        public CRBMengeneinheitSelector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only input of one or two characters is looked up, and longer input passes through
        /// unchanged. A match marks the event handled, so the typed text is not inserted and only
        /// the selection changes. For two characters the composition is also completed before the
        /// handled flag is set.
        /// </summary>
        private void CbBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var sToFind = e.Text;
            if( sToFind.Length == 1)
            {
                var bHandled = AutoSelectItemByShortIf(sToFind);
                e.Handled = bHandled;
            }
            if( sToFind.Length == 2)
            {
                var bHandled = AutoSelectItemByShortIf(sToFind);
                e.TextComposition.Complete();
                e.Handled = bHandled;
            }
        }

        public void ParWinLoaded()
        {
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        private void AdjustLayout()
        {
            // Without a unit, the control either collapses as a whole, leaving its children as
            // they were, or stays in place and shows only the message.
            if(!d_hasMEH)
            {
                if(d_collapseIfHasNotMEH)
                    Visibility = Visibility.Collapsed;
                else
                {
                    d_myTbMsgHasNotMEH.Visibility = Visibility.Visible;
                    d_myLabel.Visibility = Visibility.Collapsed;
                    d_myCbBox.Visibility = Visibility.Collapsed;
                    d_myCbBox.IsEnabled = false;
                    d_readOnlyPanel.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Visibility = Visibility.Visible;
                d_myTbMsgHasNotMEH.Visibility = Visibility.Collapsed;
                d_myLabel.Visibility = Visibility.Visible;
                if(d_userCanEdit)
                {
                    d_myCbBox.IsEnabled = true;
                    d_myCbBox.Visibility = Visibility.Visible;
                    d_readOnlyPanel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    d_myCbBox.IsEnabled = false;
                    d_myCbBox.Visibility = Visibility.Collapsed;
                    d_readOnlyPanel.Visibility = Visibility.Visible;
                }
            }
            // Forces a layout pass right away so the new visibilities take effect at once.
            UpdateLayout();
        } // end AdjustLayout
        /// <summary>
        /// Looks for an exact match on the short name first, then falls back to the first item
        /// whose short name begins with the same first character. For example, with shorts kg, km
        /// and m, typing k selects kg and typing m selects m. Returns whether anything was
        /// selected; if nothing matches, the selection is left as it was.
        /// </summary>
        private bool AutoSelectItemByShortIf(string sToFind)
        {
            CRBMengeneinheitSelectorVm.MehItemVm foundMehI = null;
            foreach(CRBMengeneinheitSelectorVm.MehItemVm mI in d_myCbBox.ItemsSource)
            {
                if(mI.SMehShort == sToFind)
                {
                    foundMehI = mI;
                    break;
                }
            }
            if(foundMehI == null)
            { // nochmal suchen -- ersten Buchstaben
                foreach(CRBMengeneinheitSelectorVm.MehItemVm mI in d_myCbBox.ItemsSource)
                {
                    if(mI.SMehShort.Substring(0, 1) == sToFind.Substring(0, 1))
                    {
                        foundMehI = mI;
                        break;
                    }
                }
            }
            if(foundMehI != null)
                d_myCbBox.SelectedItem = foundMehI;
            var bFound = foundMehI != null;
            return bFound;
        }

    } // endclass CRBMengeneinheitSelector
}
