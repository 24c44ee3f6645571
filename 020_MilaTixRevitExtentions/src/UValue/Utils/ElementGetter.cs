using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.UValue.Utils
{
    public static class ElementGetter
    {
        /// <summary>
        /// The distinct category, family and type names of the elements placed in the active document (element
        /// types themselves and elements without a category or type are not counted).
        /// </summary>
        public static List<ElementCategoryFamilyType> GetAllModelCategoriesFamiliesAndTypes(UIApplication uiApp)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            return new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(e => e.Category != null)
                .Select(e => new { e.Category.Name, Type = document.GetElement(e.GetTypeId()) as ElementType })
                .Where(t => t.Type != null)
                .Select(t => new { t.Name, t.Type.FamilyName, TypeName = t.Type.Name })
                .Distinct()
                .Select(t => new ElementCategoryFamilyType { elementCategory = t.Name, familyName = t.FamilyName, familyType = t.TypeName })
                .ToList();
        }
    }
}
