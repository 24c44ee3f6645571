using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions.BIDGUI.Utils
{
    /// <summary>
    /// The parameter a grid command works on: the column of the selected cells (one column, one category), the
    /// selected rows' elements and the first one's parameter of that name.
    /// </summary>
    public static class ParameterSelectionUtils
    {
        private static string SelectedColumn(DataGridView dataGridView)
        {
            var columns = dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn.Name).Distinct().ToList();
            return columns.Count == 1 ? columns[0] : null;
        }

        public static bool GetParameterNameFrom(DataGridView dataGridView, Document document, ref string parameterName, ref Parameter parameter, ref List<Element> elements, ref Category category)
        {
            var infos = new List<ElementInfoCS>();
            if (!GetParameterNameFrom(dataGridView, document, ref parameterName, ref parameter, ref infos, ref category)) return false;
            elements = infos.Select(i => i.Element).ToList();
            return true;
        }

        /// <summary>False when the cells are of several columns or categories, or the first element hasn't the parameter.</summary>
        public static bool GetParameterNameFrom(DataGridView dataGridView, Document document, ref string parameterName, ref Parameter parameter, ref List<ElementInfoCS> elements, ref Category category)
        {
            var column = SelectedColumn(dataGridView);
            if (column == null) return false;
            var infos = BidDataUtils.GetSelectedElementInfos(dataGridView);
            if (infos.Count == 0) return false;
            var categories = infos.Select(i => i.Element.Category?.Id.Value).Distinct().ToList();
            if (categories.Count != 1) return false;
            var first = ParameterUtilsAc.GetParameter_InstanceOrType(infos[0].Element, column);
            if (first == null) return false;
            parameterName = column;
            parameter = first;
            elements = infos;
            category = infos[0].Element.Category;
            return true;
        }

        /// <summary>The first element's parameter of that name; isInstance tells whether it is the element's own (not its type's).</summary>
        public static Parameter GetParameter(DataGridView dataGridView, string parameterName, ref List<Element> elements, ref bool isInstance)
        {
            if (elements == null || elements.Count == 0) elements = BidDataUtils.GetSelectedElements(dataGridView);
            if (elements.Count == 0) return null;
            var own = elements[0].LookupParameter(parameterName);
            isInstance = own != null;
            return own ?? ParameterUtilsAc.GetParameter_InstanceOrType(elements[0], parameterName);
        }

        /// <summary>The text parameter a mark is sorted into: the selected column's when it is text, else the elements' Mark.</summary>
        public static bool GetParameterForSortMark(DataGridView dataGridView, Document document, ref string parameterName, ref Parameter parameter, List<Element> elements)
        {
            if (elements == null || elements.Count == 0) return false;
            var column = SelectedColumn(dataGridView);
            var p = column == null ? null : elements[0].LookupParameter(column);
            if (p == null || p.StorageType != StorageType.String || p.IsReadOnly)
            {
                column = "Mark";
                p = elements[0].LookupParameter(column) ?? elements[0].get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
            }
            if (p == null) return false;
            parameterName = p.Definition.Name;
            parameter = p;
            return true;
        }
    }
}
