using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementUtils
{
    public static class SelectionUtils
    {
        public static void ClearSelection(UIDocument uiDocument)
        {
            uiDocument.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>Selects the elements of the UI document's own document (elements of linked documents are left out).</summary>
        public static void SelectElementsInDocument<T>(UIDocument uiDocument, List<T> elements) where T : Element
        {
            uiDocument.Selection.SetElementIds(elements.Where(e => e != null && e.Document == uiDocument.Document).Select(e => e.Id).ToList());
        }
    }
}
