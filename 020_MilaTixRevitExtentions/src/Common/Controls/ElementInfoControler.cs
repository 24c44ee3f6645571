using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public abstract class ElementInfoControler : BidBrowserControler
    {
        /// <summary>
        /// Enables deleting rows only when whole rows are selected and each of their elements may be deleted: it is
        /// not read-only and belongs to the active document.
        /// </summary>
        public static void EnableElementDeleteMenu(ref ToolStripMenuItem menuItem, DataGridView dataGridView, UIApplication uiApp)
        {
            bool enabled = dataGridView.SelectedRows.Count > 0;
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                if (!enabled)
                {
                    break;
                }
                DataRowView view = row.DataBoundItem as DataRowView;
                if (view == null || !view.Row.Table.Columns.Contains(ElementsToDataTable.ElementColumnName))
                {
                    continue;
                }
                ElementInfoCS info = view.Row[ElementsToDataTable.ElementColumnName] as ElementInfoCS;
                if (info != null && (info.ReadOnly || uiApp == null || !info.Element.Document.Equals(uiApp.ActiveUIDocument.Document)))
                {
                    enabled = false;
                }
            }
            menuItem.Enabled = enabled;
        }
    }
}
