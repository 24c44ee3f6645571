using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Views.SmartViews
{
    /// <summary>The categories of a selection, found once per selection and kept for the command's run.</summary>
    public class ViewSelectedElementsBuiltInCategories
    {
        private List<ElementId> _selection;
        private List<BuiltInCategory> _categories;

        public List<BuiltInCategory> GetSelectionCategoriesCached(List<Element> selected)
        {
            var ids = selected.Select(e => e.Id).ToList();
            if (_categories == null || _selection == null || !_selection.SequenceEqual(ids))
            {
                _selection = ids;
                _categories = selected.Where(e => e.Category != null).Select(e => e.Category.BuiltInCategory).Distinct().ToList();
            }
            return _categories;
        }
    }
}
