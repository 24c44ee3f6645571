using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class CategoryUtils
    {
        /// <summary>The categories of the elements, each once, in the elements' order.</summary>
        public static List<Category> ExtractAvailableCategoriesFromElements(List<Element> elements) =>
            elements.Where(e => e?.Category != null).Select(e => e.Category).GroupBy(c => c.Id).Select(g => g.First()).ToList();
    }
}
