/*
 * Makes GridView columns size themselves to their content again. For each column not in the
 * optional exclude list, an auto width (NaN) is first pinned to the rendered ActualWidth and then
 * set back to NaN. A null gv does nothing, and a null or empty exclude list resets every column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace PRIDALOR.CTRLS
{
  public class CTRLExtensions
  {
    public static void ResetColumnWidths(GridView gv, List<GridViewColumn> gvColsExcludeList)
    {
      if (gv != null)
      {
        bool blHasExcludeCols = (   (gvColsExcludeList != null)
                                 && (gvColsExcludeList.Count > 0)
                                ); 

        if (!blHasExcludeCols)
        { // all columns  (typical case)
          foreach (GridViewColumn gvc in gv.Columns)
          {
            // Assigning NaN to a width that is already NaN is no change and triggers no new
            // measure; pinning to ActualWidth first makes the NaN assignment a real change that
            // re-runs auto-sizing.
            if (double.IsNaN(gvc.Width))
              gvc.Width = gvc.ActualWidth;
            gvc.Width = double.NaN;
          }
        }
        else
        { 
          foreach (GridViewColumn gvc in gv.Columns)
          {
            string sDebugInfo = Convert.ToString(gvc.Header);
            // Contains compares column references, so excluded columns must be the same objects
            // that sit in gv.Columns.
            bool blDoResetColWidth = !(gvColsExcludeList.Contains(gvc));

            if (blDoResetColWidth)
            {
              if (double.IsNaN(gvc.Width))
                gvc.Width = gvc.ActualWidth;
              gvc.Width = double.NaN;
            }
            else
            {
              sDebugInfo = Convert.ToString(gvc.Header);
            }

          } // foreach
        } // else hasExcludeCols
      } // if valid grid view
    } // ResetColumnWidths
  } // class
} // namespace
