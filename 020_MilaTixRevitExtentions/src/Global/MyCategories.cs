/*
 * Static helpers over a document's categories. They test whether an element belongs to a listed
 * model category, build a name-sorted DataTable of model categories that can be limited to
 * bindable or populated ones, and map a category to a localized discipline label.
 */
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.ElementsFilter;

namespace MilaTix.Revit.Extentions.Global
{
    /// <summary>The model's categories: which count as model categories, their table, and the discipline of each.</summary>
    public static class MyCategories
    {
        /// <summary>Which categories the element filter offers.</summary>
        public enum CategorySetType { AllCategories, ModelCategories }

        /// <summary>Whether an element belongs to a model category (all such with AllCategories; no view-specific ones with ModelCategories).</summary>
        public static bool IsElementOfModelCategory(Element element, ref Categories categories, CategorySetType categoryType)
        {
            var category = element.Category;
            // Elements with no category, or with an annotation or other non-model category, are
            // rejected first.
            if (category == null || category.CategoryType != CategoryType.Model) return false;
            // Compared by Id against the caller's collection, with a linear scan on each call. The
            // collection itself is not changed.
            var known = categories.Cast<Category>().Any(c => c.Id == category.Id);
            // With ModelCategories, view-specific elements are rejected. With AllCategories, any
            // element in a listed model category passes.
            return known && (categoryType == CategorySetType.AllCategories || !element.ViewSpecific);
        }

        /// <summary>The document's model categories as rows of Id and Name, by name.</summary>
        public static DataTable GetModelCategoryTable(Document document, bool onlyWithElements, bool onlyBindable)
        {
            var table = new DataTable("Categories");
            // The Id column is int, so the 64-bit category id is cast when each row is added.
            table.Columns.Add(GlobalConstants.Global_Id, typeof(int));
            table.Columns.Add(GlobalConstants.Global_Name, typeof(string));
            // Sorted by name here, so the rows come out in alphabetical order.
            foreach (var c in document.Settings.Categories.Cast<Category>().Where(c => c.CategoryType == CategoryType.Model).OrderBy(c => c.Name))
            {
                // The bindable check comes first, which skips the element count for categories
                // that would be dropped anyway.
                if (onlyBindable && !c.AllowsBoundParameters) continue;
                // Counts only instances, not element types. A category holding only types is left
                // out when onlyWithElements is set.
                if (onlyWithElements && new FilteredElementCollector(document).OfCategoryId(c.Id).WhereElementIsNotElementType().GetElementCount() == 0) continue;
                table.Rows.Add((int)c.Id.Value, c.Name);
            }
            return table;
        }

        /// <summary>The discipline of a category: structure, MEP or architecture.</summary>
        public static string GetFunctionality(Category category)
        {
            // A null category gives an empty string rather than a discipline.
            if (category == null) return "";
            switch (category.BuiltInCategory)
            {
                case BuiltInCategory.OST_StructuralColumns:
                case BuiltInCategory.OST_StructuralFraming:
                case BuiltInCategory.OST_StructuralFoundation:
                case BuiltInCategory.OST_Rebar:
                    return Ac.Mui.Localization.GetString("globalCaptionStructure");
                case BuiltInCategory.OST_DuctCurves:
                case BuiltInCategory.OST_DuctFitting:
                case BuiltInCategory.OST_PipeCurves:
                case BuiltInCategory.OST_PipeFitting:
                case BuiltInCategory.OST_CableTray:
                case BuiltInCategory.OST_CableTrayFitting:
                case BuiltInCategory.OST_Conduit:
                case BuiltInCategory.OST_ConduitFitting:
                case BuiltInCategory.OST_MechanicalEquipment:
                case BuiltInCategory.OST_ElectricalEquipment:
                case BuiltInCategory.OST_ElectricalFixtures:
                case BuiltInCategory.OST_LightingFixtures:
                case BuiltInCategory.OST_PlumbingFixtures:
                case BuiltInCategory.OST_MEPSpaces:
                    return Ac.Mui.Localization.GetString("globalCaptionMEP");
                // Every category not listed above, such as walls or doors, falls under
                // Architecture.
                default:
                    return Ac.Mui.Localization.GetString("globalCaptionArchitecture");
            }
        }
    }
}
