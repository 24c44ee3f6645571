using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.ElementUtils
{
    public static class SelectionUtils
    {
        /// <summary>The elements selected in the document.</summary>
        public static List<Element> GetSelectionElements(UIDocument uiDocument) =>
            uiDocument.Selection.GetElementIds().Select(id => uiDocument.Document.GetElement(id)).Where(e => e != null).ToList();

        public static void ClearSelection(this UIDocument uiDocument)
        {
            uiDocument.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>Selects the elements of the UI document's own document (elements of linked documents are left out).</summary>
        public static void SelectElementsInDocument<T>(UIDocument uiDocument, List<T> elements) where T : Element
        {
            uiDocument.Selection.SetElementIds(elements.Where(e => e != null && e.Document == uiDocument.Document).Select(e => e.Id).ToList());
        }
        /// <summary>Selects the elements of the UI document's own document (with showElements, also shows them).</summary>
        public static void SelectElementsInDocument<T>(UIDocument uiDocument, List<T> elements, bool showElements) where T : Element
        {
            SelectElements(uiDocument, elements.Cast<Element>().ToList(), showElements);
        }
        /// <summary>The selected elements that the filter allows.</summary>
        public static List<Element> GetElementsFromSelection(this UIDocument uiDoc, ISelectionFilter filter)
        {
            return uiDoc.Selection.GetElementIds().Select(uiDoc.Document.GetElement)
                .Where(e => e != null && (filter == null || filter.AllowElement(e))).ToList();
        }

        /// <summary>Selects the elements in the model (with showElements, also shows them).</summary>
        public static void SelectElements(UIDocument uiDocument, List<Element> elements, bool showElements)
        {
            var ids = elements.Where(e => e != null && e.Document == uiDocument.Document).Select(e => e.Id).ToList();
            uiDocument.Selection.SetElementIds(ids);
            if (showElements && ids.Count > 0) uiDocument.ShowElements(ids);
        }

        /// <summary>Whether every one of the ids (of the active document) is a skylight: a window hosted by a roof. False for none.</summary>
        public static bool isAllSelectedSkylights(List<long> ids, UIApplication uiApp)
        {
            var windows = Windows(ids, uiApp);
            return ids.Count > 0 && windows.Count == ids.Count && windows.All(IsSkylight);
        }

        /// <summary>Whether the ids (of the active document) hold at least one skylight and one other window.</summary>
        public static bool isAtLeastOneSkylightAndOneWindow(List<long> ids, UIApplication uiApp)
        {
            var windows = Windows(ids, uiApp);
            return windows.Any(IsSkylight) && windows.Any(w => !IsSkylight(w));
        }

        private static List<FamilyInstance> Windows(List<long> ids, UIApplication uiApp) =>
            ids.Select(id => uiApp.ActiveUIDocument.Document.GetElement(new ElementId(id))).OfType<FamilyInstance>()
                .Where(e => e.Category != null && e.Category.Id.Value == (long)BuiltInCategory.OST_Windows).ToList();

        private static bool IsSkylight(FamilyInstance window) =>
            window.Host?.Category != null && window.Host.Category.Id.Value == (long)BuiltInCategory.OST_Roofs;

        /// <summary>The selected elements of the categories (by id).</summary>
        public static List<Element> GetElementsFromSelection(UIDocument uiDocument, List<long> categoryIds) =>
            uiDocument.Selection.GetElementIds().Select(uiDocument.Document.GetElement)
                .Where(e => e != null && e.Category != null && categoryIds.Contains(e.Category.Id.Value)).ToList();
    }
}
