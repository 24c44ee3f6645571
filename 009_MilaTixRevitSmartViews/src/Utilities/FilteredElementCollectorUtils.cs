using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    public static class FilteredElementCollectorUtils
    {
        /// <summary>A filter passing the elements of the document's model categories.</summary>
        public static ElementFilter ModelCategoriesMultiFilter(Document doc)
        {
            var categories = doc.Settings.Categories.Cast<Category>()
                .Where(c => c.CategoryType == CategoryType.Model)
                .Select(c => c.BuiltInCategory)
                .ToList();
            return new ElementMulticategoryFilter(categories);
        }
    }
}
