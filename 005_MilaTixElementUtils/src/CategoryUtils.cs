using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementUtils
{
    public static class CategoryUtils
    {
        /// <summary>
        /// The categories to choose from, by name: those of the selected elements (which go into elements), or with
        /// nothing selected, every model category that has instances in the document or its links.
        /// </summary>
        public static Dictionary<string, Category> ChooseCategory(UIApplication uiApp, ref List<Element> elements)
        {
            var uiDoc = uiApp.ActiveUIDocument;
            var doc = uiDoc.Document;
            var result = new Dictionary<string, Category>();
            var selected = uiDoc.Selection.GetElementIds().Select(doc.GetElement).Where(e => e?.Category != null).ToList();
            if (selected.Count > 0)
            {
                elements = selected;
                foreach (var e in selected.Where(e => e.Category.CategoryType == CategoryType.Model))
                    result[e.Category.Name] = e.Category;
                return result;
            }
            foreach (var d in DocumentUtils.GetAllDocuments(doc))
                foreach (var e in new FilteredElementCollector(d).WhereElementIsNotElementType())
                    if (e.Category != null && e.Category.CategoryType == CategoryType.Model && !e.ViewSpecific && !result.ContainsKey(e.Category.Name))
                        result[e.Category.Name] = doc.Settings.Categories.Cast<Category>().FirstOrDefault(c => c.Id == e.Category.Id) ?? e.Category;
            return result;
        }

        /// <summary>
        /// The model categories with these ids (by name) that have instances in the document or its links; with no ids,
        /// every such category.
        /// </summary>
        public static Dictionary<string, Category> ChooseCategory(UIApplication uiApp, HashSet<long> categoryIds)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var result = new Dictionary<string, Category>();
            foreach (var d in DocumentUtils.GetAllDocuments(doc))
                foreach (var e in new FilteredElementCollector(d).WhereElementIsNotElementType())
                    if (e.Category != null && e.Category.CategoryType == CategoryType.Model && !e.ViewSpecific && !result.ContainsKey(e.Category.Name)
                        && (categoryIds == null || categoryIds.Count == 0 || categoryIds.Contains(e.Category.Id.Value)))
                        result[e.Category.Name] = doc.Settings.Categories.Cast<Category>().FirstOrDefault(c => c.Id == e.Category.Id) ?? e.Category;
            return result;
        }

        /// <summary>The categories of the elements, each once, in the elements' order.</summary>
        public static List<Category> ExtractAvailableCategoriesFromElements(List<Element> elements) =>
            elements.Where(e => e?.Category != null).Select(e => e.Category).GroupBy(c => c.Id).Select(g => g.First()).ToList();

        /// <summary>The categories parameters can be bound to (model categories).</summary>
        public static List<Category> FilterOutCategoriesWHichDoNotAllowBounding(List<Category> categories) =>
            categories?.Where(c => c != null && c.AllowsBoundParameters).ToList();
    }
}
