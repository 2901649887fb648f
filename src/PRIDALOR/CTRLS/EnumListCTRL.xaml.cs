/*
 * Wraps a combo box whose items come from an EnumListVM, taken from the DataContext when the
 * control loads. Keyboard input reaches the control through HandleKeyDown, HandleTextInput or the
 * OnTextInput override. Space toggles the drop-down, and a digit from 0 to 9 is passed to the view
 * model's SetSelectionByListKeyIf, whose answer tells the caller whether the key was consumed.
 * Drop-down open and close events, wired up in the Loaded handler, copy the open state into the
 * view model's IsComboClosed and move keyboard focus onto the selected item when the list opens.
 */
using PRIDALOR.CTRLS;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for EnumListCTRL.xaml
    /// </summary>
    public partial class EnumListCTRL : UserControl
    {
        /// <summary>
        /// Stays null until UserControl_Loaded finds a DataContext, so digit input arriving before
        /// then is reported as unhandled.
        /// </summary>
        EnumListVM d_itsVM;
        bool d_isSettingFocus;

        public EnumListCTRL()
        {
            d_isSettingFocus = false;
            InitializeComponent();
        }

        /// <summary>
        /// Returns true when the key was consumed, so the caller can mark the event handled. Space
        /// always counts as consumed, a digit only when the view model accepts it, and any other
        /// key returns false.
        /// </summary>
        public bool HandleKeyDown(KeyEventArgs e)
        {
            bool isHandled = false;
            if (e.Key == Key.Space)
            {
                if (d_comboBox.IsDropDownOpen == false)
                {
                    d_comboBox.IsDropDownOpen = true;
                    isHandled = true;
                }
                else
                {
                    d_comboBox.IsDropDownOpen = false;
                    isHandled = true;
                }
            }

            // Top-row digits and numeric keypad digits are treated alike; the switch below maps
            // either one to its value, for example Key.NumPad7 and Key.D7 both give 7.
            if (e.Key == Key.D0 || e.Key == Key.D1 || e.Key == Key.D2 || e.Key == Key.D3 || e.Key == Key.D4
                || e.Key == Key.D5 || e.Key == Key.D6 || e.Key == Key.D7 || e.Key == Key.D8 || e.Key == Key.D9
                || e.Key == Key.NumPad0 || e.Key == Key.NumPad1 || e.Key == Key.NumPad2 || e.Key == Key.NumPad3 || e.Key == Key.NumPad4
                || e.Key == Key.NumPad5 || e.Key == Key.NumPad6|| e.Key == Key.NumPad7 || e.Key == Key.NumPad8 || e.Key == Key.NumPad9
                )
            {
                int iNum = 0;
                switch (e.Key)
                {
                    case (Key.D0):
                        iNum = 0;
                        break;
                    case (Key.D1):
                        iNum = 1;
                        break;
                    case (Key.D2):
                        iNum = 2;
                        break;
                    case (Key.D3):
                        iNum = 3;
                        break;
                    case (Key.D4):
                        iNum = 4;
                        break;
                    case (Key.D5):
                        iNum = 5;
                        break;
                    case (Key.D6):
                        iNum = 6;
                        break;
                    case (Key.D7):
                        iNum = 7;
                        break;
                    case (Key.D8):
                        iNum = 8;
                        break;
                    case (Key.D9):
                        iNum = 9;
                        break;

                    case (Key.NumPad0):
                        iNum = 0;
                        break;
                    case (Key.NumPad1):
                        iNum = 1;
                        break;
                    case (Key.NumPad2):
                        iNum = 2;
                        break;
                    case (Key.NumPad3):
                        iNum = 3;
                        break;
                    case (Key.NumPad4):
                        iNum = 4;
                        break;
                    case (Key.NumPad5):
                        iNum = 5;
                        break;
                    case (Key.NumPad6):
                        iNum = 6;
                        break;
                    case (Key.NumPad7):
                        iNum = 7;
                        break;
                    case (Key.NumPad8):
                        iNum = 8;
                        break;
                    case (Key.NumPad9):
                        iNum = 9;
                        break;
                }

                // Space and a digit cannot match the same key, so this result alone decides the
                // return value for digits.
                isHandled = this.SelectByListKeyIf(iNum);
            }

            return isHandled;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The drop-down handlers are attached only when a DataContext is present, so without
            // one, opening the list neither updates the view model nor moves focus.
            if (this.DataContext != null)
            {
                this.d_itsVM = this.DataContext as EnumListVM;
                int iCount = this.d_itsVM.TheEnumListItemsColl.Count;
                System.Diagnostics.Debug.WriteLine("NSListCTRL Loaded Count " + iCount);
                this.d_comboBox.DropDownOpened += new EventHandler(this.ComboBox_DropDownOpened);
                this.d_comboBox.DropDownClosed += new EventHandler(this.ComboBox_DropDownClosed);
            }
        }



        #region Focus

        public void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            if (this.d_itsVM != null)
            {
                this.d_itsVM.IsComboClosed = false;
                AutoFocusSelectedItem();
            }
        }

        public void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            if (this.d_itsVM != null)
            {
                this.d_itsVM.IsComboClosed = true;
            }
        }

        private void AutoFocusSelectedItem()
        {
            // The container for the selected item may not exist or be loaded yet when the
            // drop-down opens. A missing container leaves focus where it is, and an unloaded one
            // defers the work to CbItem_Loaded.
            EnumListVM.EnumListItemVM selectedItemVM = (EnumListVM.EnumListItemVM)this.d_comboBox.SelectedItem;
            if (selectedItemVM != null)
            {
                ComboBoxItem cbi = (ComboBoxItem)this.d_comboBox.ItemContainerGenerator.ContainerFromItem(this.d_comboBox.SelectedItem);
                if (cbi != null)
                {
                    if (cbi.IsLoaded == true)
                    {
                        cbi.BringIntoView();
                        cbi.Focus();
                    }
                    else
                    {
                        cbi.Loaded += CbItem_Loaded;
                    }
                }
            }
        }

        private void CbItem_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler unsubscribes itself after its first run, so focusing happens once per
            // deferral rather than on every later load of the same container.
            ComboBoxItem cbi = (ComboBoxItem)e.Source;
            if (cbi != null)
            {
                cbi.BringIntoView();
                cbi.Focus();
                cbi.Loaded -= CbItem_Loaded;
            }
        }
        #endregion


        public bool IsDropDownOpen()
        {
            return this.d_comboBox.IsDropDownOpen;
        }

        /// <summary>
        /// Calls the base first, then turns any text that parses as an integer, such as "3", into a
        /// selection attempt. Unlike HandleTextInput, the result is discarded and the event is not
        /// marked handled.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            int tryInt;
            bool bTryParse = int.TryParse(e.Text, out tryInt);
            if (bTryParse == true)
            {
                int iNum = tryInt;
                this.SelectByListKeyIf(iNum);
            }
        }
        /// <summary>
        /// Uses the same parsing as OnTextInput but returns whether the view model took the number;
        /// non-numeric text such as "a" returns false.
        /// </summary>
        public bool HandleTextInput(TextCompositionEventArgs e)
        {
            int tryInt;
            bool bTryParse = int.TryParse(e.Text, out tryInt);
            if (bTryParse == true)
            {
                int iNum = tryInt;
                return this.SelectByListKeyIf(iNum);
            }
            return false;
        }

        #region NSListParent

        /// <summary>
        /// Returns false when no view model has been picked up yet, and otherwise whatever
        /// SetSelectionByListKeyIf reports.
        /// </summary>
        private bool SelectByListKeyIf(int iNum)
        {
            bool isHandled = false;
            if (this.d_itsVM != null)
            {
                isHandled = this.d_itsVM.SetSelectionByListKeyIf(iNum);
            }
            return isHandled;
        }

        #endregion 
    }
}
