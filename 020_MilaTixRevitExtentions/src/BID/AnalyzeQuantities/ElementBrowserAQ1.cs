using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Controls;

namespace MilaTix.Revit.Extentions.BID.AnalyzeQuantities
{
    /// <summary>
    /// The element browser of the quantity analysis: the elements of the chosen categories, and (while the
    /// schedulable fields check box is on) the columns a schedule of them can't show marked.
    /// </summary>
    public class ElementBrowserAQ1 : ElementBrowserModify2
    {
        /// <summary>Shows the elements; their categories become the browser's categories (the caption's).</summary>
        public bool Init(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            if (elements == null || elements.Count == 0)
                return false;
            SetSelectedCategories(allDocuments, new HashSet<ElementId>(elements.Where(e => e.Element.Category != null).Select(e => e.Element.Category.Id)));
            string selectedCategoriesName = null;
            return Init(uiApp, allDocuments, elements, selectedElements, null, true, ref selectedCategoriesName, false);
        }

        /// <summary>Marks the cells of the columns a schedule of the categories can't show.</summary>
        public void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView_CellFormattingSchedule(sender, e);
        }
    }
}
