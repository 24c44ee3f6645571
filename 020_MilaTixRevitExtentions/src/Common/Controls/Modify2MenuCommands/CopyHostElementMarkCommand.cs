using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.BIDGUI.Utils;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Copies each hosted element's host mark into one of its text parameters; and, for this and the other grid
    /// commands that write a computed value, reads the target parameter, its category and the elements from the grid.
    /// </summary>
    public static class CopyHostElementMarkCommand
    {
        /// <summary>
        /// The selected cells' rows must hold elements of one category. When the cells are all of one column that is a
        /// writable parameter of that storage type on those elements, that column is the target; otherwise
        /// parameterNotSelected is set and the caller lets the user pick (or create) one. The elements are those of the
        /// selected rows. False without selected elements or with elements of several categories.
        /// </summary>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool parameterNotSelected, ref Category category, ref string parameterName,
            ref List<Element> elements, ref DataGridView dataGridView, Document document, StorageType storageType) =>
            GetDataFromDataGrid(out parameterNotSelected, ref category, ref parameterName, ref elements, dataGridView,
                p => p.StorageType == storageType && !p.IsReadOnly, false);

        /// <summary>The same for a parameter of that kind of value (a length...).</summary>
        /// <param name="orTypeParameter">The column may also be a parameter of the elements' type.</param>
        /// <param name="readOnlyToo">The column may be a read-only parameter.</param>
        public static bool CopyHostElementMarkGetDataFromDataGridREFACTORED(out bool parameterNotSelected, ref Category category, ref string parameterName,
            ref List<Element> elements, ref DataGridView dataGridView, Document document, ForgeTypeId specTypeId, bool orTypeParameter = false, bool readOnlyToo = false) =>
            GetDataFromDataGrid(out parameterNotSelected, ref category, ref parameterName, ref elements, dataGridView,
                p => p.Definition.GetDataType() == specTypeId && (readOnlyToo || !p.IsReadOnly), orTypeParameter);

        private static bool GetDataFromDataGrid(out bool parameterNotSelected, ref Category category, ref string parameterName,
            ref List<Element> elements, DataGridView dataGridView, System.Func<Parameter, bool> fits, bool orTypeParameter)
        {
            parameterNotSelected = true;
            var selected = BidDataUtils.GetSelectedElements(dataGridView);
            var categories = selected.Select(e => e.Category).Where(c => c != null).GroupBy(c => c.Id.Value).ToList();
            if (selected.Count == 0 || categories.Count != 1) return false;
            category = categories[0].First();
            elements = selected;
            var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn.Name).Distinct().ToList();
            if (columns.Count != 1) return true;
            var column = columns[0];
            bool fitsOn(Element e)
            {
                var p = orTypeParameter ? ParameterUtilsAc.GetParameter_InstanceOrType(e, column) : e.LookupParameter(column);
                return p != null && fits(p);
            }
            if (selected.All(fitsOn))
            {
                parameterName = column;
                parameterNotSelected = false;
            }
            return true;
        }

        /// <summary>Writes each hosted element's host mark into its text parameter of that name; true when one was written.</summary>
        public static bool CopyHostElementMark(string parameterName, List<Element> elements)
        {
            var written = false;
            foreach (var element in elements.OfType<FamilyInstance>())
            {
                var host = element.Host;
                var p = element.LookupParameter(parameterName);
                if (host == null || p == null || p.IsReadOnly || p.StorageType != StorageType.String) continue;
                if (p.Set(host.GetMark())) written = true;
            }
            return written;
        }

        /// <summary>The command is offered for hosted family instances (doors, windows...) of the active model only.</summary>
        public static bool SetCopyHostElementMarkMenu(List<Element> elements, Autodesk.Revit.UI.UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.All(e => e is FamilyInstance fi && fi.Host != null && DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
    }
}
