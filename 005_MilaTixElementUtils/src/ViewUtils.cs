using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class ViewUtils
    {
        /// <summary>A new drafting view of the document's drafting view type; null when the document has none.</summary>
        public static ViewDrafting NewViewDrafting(Document document)
        {
            ViewFamilyType type = new FilteredElementCollector(document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .FirstOrDefault(t => t.ViewFamily == ViewFamily.Drafting);
            return type == null ? null : ViewDrafting.Create(document, type.Id);
        }
    
        /// <summary>Hides the elements in the view (those it can hide); in an open transaction.</summary>
        public static void HideElements(View view, List<Element> elements)
        {
            var ids = elements.Where(e => e != null && e.CanBeHidden(view)).Select(e => e.Id).ToList();
            if (ids.Count > 0) view.HideElements(ids);
        }

        public static void UnHideElements(View view, List<Element> elements)
        {
            var ids = elements.Where(e => e != null && e.IsValidObject).Select(e => e.Id).ToList();
            if (ids.Count > 0) view.UnhideElements(ids);
        }

        /// <summary>Shows (zooms to) the elements in the active view.</summary>
        public static void ShowElements(UIDocument uiDocument, ElementSet elements)
        {
            var ids = elements.Cast<Element>().Select(e => e.Id).ToList();
            if (ids.Count > 0) uiDocument.ShowElements(ids);
        }
    }
}
