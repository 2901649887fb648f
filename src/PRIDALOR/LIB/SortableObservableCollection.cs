namespace PRIDALOR.LIB
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

  /// <summary>
  /// ObservableCollection, die sich nach der Ordnung ihrer Elemente (IComparable) sortiert
  /// </summary>
  public class SortableObservableCollection<T> : ObservableCollection<T>
  {
    public void Sort()
    {
      // Comparer<T>.Default throws when the elements are not comparable. OrderBy is stable, so
      // equal items keep their order.
      List<T> sorted = this.OrderBy(x => x, Comparer<T>.Default).ToList();
      for (int i = 0; i < sorted.Count; i++)
      {
        // Items before i are already in place, so the search starts at i. Move raises single move
        // notifications instead of a reset.
        int iOld = ((List<T>)Items).IndexOf(sorted[i], i);
        if (iOld != i)
          Move(iOld, i);
      }
    }
  }
}
