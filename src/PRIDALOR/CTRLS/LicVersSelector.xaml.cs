/*
 * Hosts a list view whose grid columns are resized whenever its items change. The constructor
 * subscribes to change notifications from the item collection, and each notification passes the
 * view's GridView to CTRLExtensions.ResetColumnWidths.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace PRIDALOR.CTRLS
{
    /// <summary>
    /// Interaction logic for LicVersSelector.xaml
    /// </summary>
    public partial class LicVersSelector : UserControl
    {
        public LicVersSelector()
        {
            InitializeComponent();

            // LVW-Anpassung an Änderungen der Daten-Collection
            ((INotifyCollectionChanged)d_listView.Items).CollectionChanged += LicVersSelector_CollectionChanged;
            Loaded += NPKLicVersSelector_Loaded;
        }

        private void NPKLicVersSelector_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void MyDataContextChanged(object sender,
                   DependencyPropertyChangedEventArgs e)
        {
        }
        void LicVersSelector_CollectionChanged(object sender,
                                             NotifyCollectionChangedEventArgs e)
        {
            // The as-cast gives null if the view is not a GridView, and that null is passed on as
            // it is.
            GridView view = d_listView.View as GridView;
            CTRLExtensions.ResetColumnWidths(view, null);
        }
        private void SetSortOrder()
        {
        }
    } // endclass LicVersSelector
}
