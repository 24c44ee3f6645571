using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace MilaTix.Utilities
{
    public static class SelectionUtils
    {
        /// <summary>The selected elements that the filter allows.</summary>
        public static List<Element> GetElementsFromSelection(this UIDocument uiDoc, ISelectionFilter filter)
        {
            return uiDoc.Selection.GetElementIds().Select(uiDoc.Document.GetElement)
                .Where(e => e != null && (filter == null || filter.AllowElement(e))).ToList();
        }

        public static void ClearSelection(this UIDocument uiDoc)
        {
            uiDoc.Selection.SetElementIds(new List<ElementId>());
        }
    }
}
