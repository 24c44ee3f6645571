using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.BIDGUI.Utils;
using MilaTix.Revit.Extentions.Common.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>Gives the nested family instances selected in the grid (all of one family) another type of their family.</summary>
    public static class ReplaceNestedTypeCommand
    {
        /// <summary>
        /// The selected rows' nested instances (those inside another family instance) must all be of one family; the
        /// user picks one of its types and each instance gets it. True when one was changed.
        /// </summary>
        public static bool ReplaceNestedType(UIApplication uiApp, DataGridView dataGridView)
        {
            var nested = BidDataUtils.GetSelectedElements(dataGridView).OfType<FamilyInstance>().Where(fi => fi.SuperComponent != null).ToList();
            Family family = null;
            if (nested.Count == 0 || !ElementInfoUtils.CheckIfChangeTypeIsAvailable(nested.Cast<Element>().ToList(), ref family))
            {
                Utilities.MessageBoxUtilities.ShowMessage1(Ac.Mui.Localization.GetString("messageSelectNestedElementsOfOneFamily", "Select nested elements of one family."), MessageBoxIcon.Information, true);
                return false;
            }

            var types = new DataTable();
            types.Columns.Add("FamilySymbolName", typeof(string));
            types.Columns.Add("FamilySymbolId", typeof(ElementId));
            foreach (var symbol in ElementInfoUtils.Symbols(family)) types.Rows.Add(symbol.Name, symbol.Id);
            types.DefaultView.Sort = "FamilySymbolName";
            using (var form = new FormShowData(types.DefaultView, Ac.Mui.Localization.GetString("menuItemReplaceNestedType", "Replace nested type"),
                DataGridViewSelectionMode.FullRowSelect, new[] { true, false }, new[] { 300 }, new[] { "Family Type", "" }))
            {
                form.dataGrid.MultiSelect = false;
                form.EnableDoubleClick();
                if (form.ShowDialog() != DialogResult.OK || form.dataGrid.SelectedRows.Count == 0) return false;
                var symbolId = (ElementId)form.dataGrid.SelectedRows[0].Cells["FamilySymbolId"].Value;
                var changed = false;
                foreach (var fi in nested.Where(fi => fi.GetTypeId() != symbolId))
                {
                    fi.ChangeTypeId(symbolId);
                    changed = true;
                }
                return changed;
            }
        }
    }
}
