/*
 * Compares ListViewFieldsOrderListClass records by ascending defaultIndex so that a sort restores
 * default row order.
 */
using System.Collections.Generic;

#nullable disable
namespace MilaTix.Revit.Extentions.Common.Controls
{
  public class ListViewItemSorterForDefaultIndexes : 
    IComparer<ListViewFieldsOrderListClass>
  {
    public int Compare(ListViewFieldsOrderListClass index1, ListViewFieldsOrderListClass index2)
    {
      // Both records must be non-null, since their fields are read directly.
      return index1.defaultIndex.CompareTo(index2.defaultIndex);
    }
  }
}
