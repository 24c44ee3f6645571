using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.ExtensionMethods
{
    public static class ElementCategoryExtensions
    {
        /// <summary>The element is still in its model and has a category: that category, unless null (any).</summary>
        public static bool IsValidCategory(this Element element, Category category) =>
            element != null && element.IsValidObject && element.Category != null && (category == null || element.Category.Id == category.Id);
    }
}
