/*
 * Code-behind for a two-list editor: the left ListView d_hdLv shows CSV columns, the right d_mapLv
 * shows target fields, and the buttons add or remove column-to-field links through the view model
 * in TheVM. Each button handler checks the two selections and changes TheVM.TheMapColl. It then
 * optionally steps the lists forward, schedules a column-width reset, recomputes which buttons are
 * enabled and puts keyboard focus back on the selected rows. Selection changes in either list also
 * recompute the buttons. TheVM must be set first, since each button handler does nothing while it
 * is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using PRIDALOR.LIB;

using PRIDALOR.CTRLS;

namespace PRIDALOR
{
    /// <summary>
    /// Interaktionslogik für CsvMapEditor.xaml
    /// </summary>
    public partial class CsvMapEditor : UserControl
    {
        #region Data
        private CsvMapEditorVM d_theVM = null;
        private const bool d_doAutoAdjustColW = true;
        private const DispatcherPriority cDispatchPriorADJUST_COL = DispatcherPriority.Background;
        #endregion Data

        #region Properties
        /// <summary>
        /// Setting the view model also makes it the DataContext, so the XAML bindings and the
        /// code-behind work on the same instance; assigning null clears both.
        /// </summary>
        public CsvMapEditorVM TheVM
        {
          get { return d_theVM; }
          set
          {
            d_theVM = value;
            this.DataContext = d_theVM;
          }
        }
        #endregion Properties

        #region ctor
        public CsvMapEditor()
        {
            InitializeComponent();
        }
        #endregion ctor

        /// <summary>
        /// Steps the current item one row forward and selects it. Past the end MoveCurrentToNext
        /// returns false and leaves the position after the last item, so it is pulled back to the
        /// last one: with three rows and the third current, the third stays selected. Changing
        /// SelectedItem raises SelectionChanged, which recomputes the buttons.
        /// </summary>
        private static void SetCurrentToNextIfAndSelected(ListView aLv)
        {
            bool didMoveToNext = aLv.Items.MoveCurrentToNext();
            if (!didMoveToNext)
            {
                aLv.Items.MoveCurrentToLast();
                aLv.Items.Refresh();
            }
            aLv.SelectedItem = aLv.Items.CurrentItem;
        }

        /// <summary>
        /// Used after whole-map operations so a list starts again at its first row; on an empty
        /// list CurrentItem is null and the selection is cleared.
        /// </summary>
        private static void SetCurrentItemToFirstAndSelected(ListView aLv)
        {
            aLv.Items.MoveCurrentToFirst();
            aLv.SelectedItem = aLv.Items.CurrentItem;
        }

        /// <summary>
        /// ContainerFromItem returns null when no row container exists for the item, for example
        /// when it is scrolled out of a virtualized list, and then focus stays where it was.
        /// </summary>
        private static void SetFocusOnSelListViewItem(ListView aLv)
        {
            if (aLv.SelectedItem != null)
            {
                ListViewItem anLvItm = (ListViewItem)aLv.ItemContainerGenerator.
                                        ContainerFromItem(aLv.SelectedItem);

                if (anLvItm != null)
                {
                    anLvItm.Focus();
                }
            }
        }

        #region HandleEvents
        /// <summary>
        /// Nothing happens without a selected field; without a selected column no link is added,
        /// but the stepping, width reset and button update still run.
        /// </summary>
        private void AddHeader_Click(object sender, RoutedEventArgs e)
        {
          if (d_theVM != null)
          {
            CsvMapEditorVM.MapEntryVM selTrgMapEntry = d_mapLv.SelectedItem as CsvMapEditorVM.MapEntryVM;
            if (selTrgMapEntry != null)
            {
              CsvMapEditorVM.HeaderEntryVM selSrcHdVM = d_hdLv.SelectedItem as CsvMapEditorVM.HeaderEntryVM;
              if (selSrcHdVM != null)
              {
                d_theVM.TheMapColl.AddHeader(selTrgMapEntry.SKeyFieldName, selSrcHdVM);
              }

              if (d_theVM.DoAutoStep)
              {
                // The view's current item can differ from the selection, so it is first moved to
                // the selected entry and stepping starts from the row the user sees. Linking
                // column 0 to a field leaves the next field and column 1 selected, ready for the
                // next click.
                d_mapLv.Items.MoveCurrentTo(selTrgMapEntry);
                SetCurrentToNextIfAndSelected(d_mapLv);
                d_hdLv.Items.MoveCurrentTo(selSrcHdVM);
                SetCurrentToNextIfAndSelected(d_hdLv);
              }

              AdjustColWs();
              UpdateBtnEnabling();

              // The field row is focused first and the column row last, so the column list ends up
              // with keyboard focus.
              CsvMapEditor.SetFocusOnSelListViewItem(d_mapLv);
              CsvMapEditor.SetFocusOnSelListViewItem(d_hdLv);
            }
          }
        }

        /// <summary>
        /// Same flow as AddHeader_Click but unlinks the column; removing a column that is not
        /// linked changes nothing, yet the lists still step when DoAutoStep is set.
        /// </summary>
        private void RemoveHeader_Click(object sender, RoutedEventArgs e)
        {
          if (d_theVM != null)
          {
            CsvMapEditorVM.MapEntryVM selTrgMapEntry = d_mapLv.SelectedItem as CsvMapEditorVM.MapEntryVM;
            if (selTrgMapEntry != null)
            {
              CsvMapEditorVM.HeaderEntryVM selSrcHdVM = d_hdLv.SelectedItem as CsvMapEditorVM.HeaderEntryVM;
              if (selSrcHdVM != null)
              {
                d_theVM.TheMapColl.RemoveHeader(selTrgMapEntry.SKeyFieldName, selSrcHdVM);
              }

              if (d_theVM.DoAutoStep)
              {
                d_mapLv.Items.MoveCurrentTo(selTrgMapEntry);
                CsvMapEditor.SetCurrentToNextIfAndSelected(d_mapLv);
                d_hdLv.Items.MoveCurrentTo(selSrcHdVM);
                CsvMapEditor.SetCurrentToNextIfAndSelected(d_hdLv);
              }

              AdjustColWs();
              UpdateBtnEnabling();

              CsvMapEditor.SetFocusOnSelListViewItem(d_mapLv);
              CsvMapEditor.SetFocusOnSelListViewItem(d_hdLv);
            }
          }
        }

        /// <summary>
        /// Unlinks every column from the selected field; only the field list steps, since no column
        /// selection is involved.
        /// </summary>
        private void RemoveAlldHeader_Click(object sender, RoutedEventArgs e)
        {
          if (d_theVM != null)
          {
            CsvMapEditorVM.MapEntryVM selTrgMapEntry = d_mapLv.SelectedItem as CsvMapEditorVM.MapEntryVM;
            if (selTrgMapEntry != null)
            {
              d_theVM.TheMapColl.RemoveAllHeaders(selTrgMapEntry.SKeyFieldName);

              if (d_theVM.DoAutoStep)
              {
                d_mapLv.Items.MoveCurrentTo(selTrgMapEntry);
                CsvMapEditor.SetCurrentToNextIfAndSelected(d_mapLv);
              }

              AdjustColWs();
              UpdateBtnEnabling();

              CsvMapEditor.SetFocusOnSelListViewItem(d_mapLv);
            }
          }
        }

        /// <summary>
        /// After the default mapping replaces all links, both lists restart at their first row; the
        /// field list is focused last and so keeps focus.
        /// </summary>
        private void ApplyDefaultMapping_Click(object sender, RoutedEventArgs e)
        {
          if (d_theVM != null)
          {
            d_theVM.ApplyDefaultMapping();

            CsvMapEditor.SetCurrentItemToFirstAndSelected(d_hdLv);
            CsvMapEditor.SetCurrentItemToFirstAndSelected(d_mapLv);

            AdjustColWs();
            UpdateBtnEnabling();

            CsvMapEditor.SetFocusOnSelListViewItem(d_hdLv);
            CsvMapEditor.SetFocusOnSelListViewItem(d_mapLv);
          }
        }

        /// <summary>
        /// Removes every link but keeps all fields and columns, then resets the lists as after
        /// applying the default.
        /// </summary>
        private void ClearMapping_Click(object sender, RoutedEventArgs e)
        {
          if (d_theVM != null)
          {
            d_theVM.ClearMapping();

            CsvMapEditor.SetCurrentItemToFirstAndSelected(d_hdLv);
            CsvMapEditor.SetCurrentItemToFirstAndSelected(d_mapLv);

            AdjustColWs();
            UpdateBtnEnabling();

            CsvMapEditor.SetFocusOnSelListViewItem(d_hdLv);
            CsvMapEditor.SetFocusOnSelListViewItem(d_mapLv);
          }
        }
        #endregion HandleEvents

        #region BtnEnabling
        /// <summary>
        /// Every button except the default-map button starts disabled and is enabled only when its
        /// action would change something. Example: a field linked to columns 0 and 2 with column 2
        /// selected enables Remove and Remove-all but not Add; selecting column 1 instead enables
        /// Add and disables Remove.
        /// </summary>
        public void UpdateBtnEnabling()
        {
          CsvMapEditorVM.HeaderEntryVM selSrcHdVM = d_hdLv.SelectedItem as CsvMapEditorVM.HeaderEntryVM;
          CsvMapEditorVM.MapEntryVM selTrgMapEntry = d_mapLv.SelectedItem as CsvMapEditorVM.MapEntryVM;

          d_btnAdd.IsEnabled = false;
          d_btnRemove.IsEnabled = false;
          d_btnRemoveAll.IsEnabled = false;
          d_btnClearMap.IsEnabled = false;
          d_btnSetDefaultMap.IsEnabled = true;

          // btnAdd
          if ((selSrcHdVM != null) && (selTrgMapEntry != null))
          {
            HashSet<int> exceptSet = GetSelExceptMappedIndexSet(selSrcHdVM, selTrgMapEntry);
            if (exceptSet.Count >= 1)
            {
              d_btnAdd.IsEnabled = true;
            }
          }

          // btnRemove
          if (((selSrcHdVM != null) && (selTrgMapEntry != null)) && (selTrgMapEntry.ItsHeaders.Count != 0))
          {
            HashSet<int> commonSet = GetSelAndMappedCommonIndexSet(selSrcHdVM, selTrgMapEntry);
            if (commonSet.Count >= 1)
            {
              d_btnRemove.IsEnabled = true;
            }
          }

          // btnRemoveAll
          if ((selTrgMapEntry != null) && (selTrgMapEntry.ItsHeaders.Count != 0))
          {
            d_btnRemoveAll.IsEnabled = true;
          }

          // btnClearMap
          if (!IsMappingCleared())
          {
            d_btnClearMap.IsEnabled = true;
          }
        }

        private void HeaderLv_SelectionChanged(object sender, SelectionChangedEventArgs e) { UpdateBtnEnabling(); }

        private void MapLv_SelectionChanged(object sender, SelectionChangedEventArgs e) { UpdateBtnEnabling(); }

        /// <summary>
        /// The left set holds one index, so the result is that index when the field lacks it and
        /// empty otherwise; non-empty means Add would change the field.
        /// </summary>
        private HashSet<int> GetSelExceptMappedIndexSet(CsvMapEditorVM.HeaderEntryVM hdVM,
                                                  CsvMapEditorVM.MapEntryVM trgMapEntry)
        {
          HashSet<int> selLeftSet = GetLeftSelectedCsvIndexSet(hdVM);
          HashSet<int> mappedRightSet = GetRightMappedCsvIndexSet(trgMapEntry);
          HashSet<int> selLefInRightNotYetMapped = new HashSet<int>(selLeftSet.Except(mappedRightSet).ToArray());
          return selLefInRightNotYetMapped;
        }

        /// <summary>
        /// The result is the selected index when the field already has it and empty otherwise;
        /// non-empty means Remove would change the field.
        /// </summary>
        private HashSet<int> GetSelAndMappedCommonIndexSet(CsvMapEditorVM.HeaderEntryVM hdVM,
                                                     CsvMapEditorVM.MapEntryVM trgMapEntry)
        {
          HashSet<int> selLeftSet = GetLeftSelectedCsvIndexSet(hdVM);
          HashSet<int> mappedRightSet = GetRightMappedCsvIndexSet(trgMapEntry);
          HashSet<int> selLefInRightNotYetMapped = new HashSet<int>(selLeftSet.Intersect(mappedRightSet).ToArray());
          return selLefInRightNotYetMapped;
        }

        private HashSet<int> GetLeftSelectedCsvIndexSet(CsvMapEditorVM.HeaderEntryVM hdVM)
        {
          return new HashSet<int>() { hdVM.Index };
        }

        private HashSet<int> GetRightMappedCsvIndexSet(CsvMapEditorVM.MapEntryVM trgMapEntry)
        {
          HashSet<int> rv = new HashSet<int>();
          foreach (CsvMapEditorVM.HeaderEntryVM curMapVM in trgMapEntry.ItsHeaders) { rv.Add(curMapVM.Index); }
          return rv;
        }

        /// <summary>
        /// Without a view model there is nothing to clear, so the clear button stays disabled.
        /// </summary>
        private bool IsMappingCleared()
        {
          return (TheVM == null ? true : TheVM.IsMappingCleared());
        }

        #region AdjustCols
        /// <summary>
        /// Queued at Background priority, which runs after layout and render work, so the widths
        /// are reset once the lists show their changed rows; the call itself returns at once.
        /// </summary>
        public void AdjustColWs()
        {
          this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { this.DoAdjustColsWs(); }));
        }

        private void DoAdjustColsWs()
        {
          if (d_hdLv != null && (d_hdGv != null)) { CTRLExtensions.ResetColumnWidths(d_hdGv, null); }
          if (d_mapLv != null && (d_mapGv != null)) { CTRLExtensions.ResetColumnWidths(d_mapGv, null); }
        }

        #endregion AdjustCols

        #endregion BtnEnabling

        /// <summary>
        /// Left and Right move focus between the column list and the field list. Handling them in
        /// the tunneling preview phase and setting Handled keeps the lists from also acting on
        /// these keys.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Left)
            {
                d_hdLv.Focus();
                e.Handled = true;
            }
            if (e.Key == Key.Right)
            {
                d_mapLv.Focus();
                e.Handled = true;
            }
        }
    } // eoc
} // eon
