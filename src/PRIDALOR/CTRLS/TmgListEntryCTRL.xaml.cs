/*
 * Code-behind for a user control built around the ListView d_lvTmg and its grid view d_theGv.
 * SetFocusOnListItem runs on the control's dispatcher at Loaded priority: it scrolls the selected
 * entry into view and focuses its container. When that container is not loaded yet, focus is
 * deferred to its Loaded event by a handler that removes itself after one use. When the control
 * loads, two optional columns are removed from the grid view if the TmgListEntryVM DataContext
 * says ShowOptionalCols is false.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
// TmgListEntryCTRL (Benutzersteuerelement) 25.07.18

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for TmgListEntryCTRL.xaml
    /// </summary>
    public partial class TmgListEntryCTRL : UserControl
    {
        private TmgListEntryVM d_itsVM; // 25.07.18
        public TmgListEntryCTRL()
        {
            InitializeComponent();
        }

        public void SetFocusOnListItem()
        {
            // Runs on the dispatcher at Loaded priority, so the selection and layout settle before
            // the container is looked up.
            this.Dispatcher.Invoke(
                () => 
                {
                    DoSetFocusSelectedItem();      
                }, System.Windows.Threading.DispatcherPriority.Loaded);
        }

        private void DoSetFocusSelectedItem()
        {
            // Hard cast, so the ListView's items must be TmgListEntryVM.TmgEntryVM instances; with
            // no selection nothing happens.
            TmgListEntryVM.TmgEntryVM selectedEntry = (TmgListEntryVM.TmgEntryVM)d_lvTmg.SelectedItem;
            if (selectedEntry != null)
            {
                d_lvTmg.ScrollIntoView(selectedEntry);
                d_lvTmg.Focus();
                // Null when no container has been created for the item; then only the ListView
                // itself keeps focus.
                ListViewItem lvi = (ListViewItem)d_lvTmg.ItemContainerGenerator.ContainerFromItem(selectedEntry);
                if (lvi == null)
                {
                    return;
                }
                if (lvi.IsLoaded)
                {
                    lvi.Focus();
                }
                else
                {
                    lvi.Loaded += LvItem_Loaded;
                }
            }
        }

        // View-ViewModelverkoppelung ok, Problem = Aggregation mit dem EnumListVM & CTRLVM
        // d.h. hier wird mittels interner Daten zunächst das MVVM-Pattern nicht 100% durchgehalten...
        // Classic DataBinding -
        public void LvItem_Loaded(object sender, RoutedEventArgs e)
        {
            ListViewItem lvi = (ListViewItem)e.Source;
            lvi.Focus(); // s.o. 
            // Unsubscribing here keeps one deferred request from focusing the item again on a
            // later load.
            lvi.Loaded -= LvItem_Loaded; // event abmelden (nicht mehr benötigt ab 2.Item)
        }
 

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                // Assigned only when DataContext is set at load time.
                d_itsVM = this.DataContext as TmgListEntryVM;
                if (!d_itsVM.ShowOptionalCols)
                {
                    HideOptionalColumns();
                }
            }
        }

        /// <summary>
        /// Removes the columns that the two headers belong to from the grid view; they are not
        /// restored anywhere in this file.
        /// </summary>
        public void HideOptionalColumns()
        {
             d_theGv.Columns.Remove(d_hdColPreis.Column);
             d_theGv.Columns.Remove(d_hdColPreisArt.Column);
        }
    }
}
