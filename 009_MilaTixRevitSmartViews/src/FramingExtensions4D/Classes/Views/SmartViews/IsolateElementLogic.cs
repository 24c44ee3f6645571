using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Views.SmartViews
{
    public static class IsolateElementLogic
    {
        /// <summary>
        /// Makes the view show only what the configuration asks: with IsolateSelected, the elements (others are
        /// hidden); with categories, only the model elements of those categories. Categories themselves stay on.
        /// </summary>
        public static void DoIsolationLogic(View view, SmartViewConfig config, List<Element> elements, List<BuiltInCategory> categories)
        {
            var doc = view.Document;
            var modelElements = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType()
                .Where(e => e.Category?.CategoryType == CategoryType.Model).ToList();
            var keep = new HashSet<ElementId>(modelElements.Select(e => e.Id));
            if (config.IsolateSelected)
            {
                keep.IntersectWith(elements.Select(e => e.Id));
            }
            if (categories != null)
            {
                keep.IntersectWith(modelElements.Where(e => categories.Contains(e.Category.BuiltInCategory)).Select(e => e.Id));
            }
            var hide = modelElements.Where(e => !keep.Contains(e.Id) && !e.IsHidden(view)).Select(e => e.Id).ToList();
            if (hide.Count > 0) view.HideElements(hide);
        }
    }
}
