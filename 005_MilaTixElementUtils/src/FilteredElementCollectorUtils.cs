using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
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

        /// <summary>The document's elements (not types, when onlyInstances) whose boxes meet the box from min to max.</summary>
        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ(Document document, XYZ min, XYZ max, bool onlyInstances)
        {
            var collector = new FilteredElementCollector(document).WherePasses(new BoundingBoxIntersectsFilter(new Outline(min, max)));
            return onlyInstances ? collector.WhereElementIsNotElementType() : collector;
        }
    }
}
