/*
 * Pairs a ListViewItem with its current and default positions and a check flag, one record per
 * list row.
 */
using System.Windows.Forms;

#nullable disable
namespace MilaTix.Revit.Extentions.Common.Controls
{
  public class ListViewFieldsOrderListClass
  {
    public ListViewItem clone;
    public int currentIndex;
    /// <summary>
    /// Sorting records by this field in ascending order puts rows back in their default order.
    /// </summary>
    public int defaultIndex;
    public bool check;

    public ListViewFieldsOrderListClass(
      ListViewItem clone,
      int currentIndex,
      int defaultIndex,
      bool check)
    {
      this.clone = clone;
      this.currentIndex = currentIndex;
      this.defaultIndex = defaultIndex;
      this.check = check;
    }
  }
}
