using System.Collections.Generic;
using System.Linq;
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

        /// <summary>True for a callout: a view cropped out of a parent view, which it names.</summary>
        public static bool IsViewCallout(this View view)
        {
            return !string.IsNullOrEmpty(view.LookupParameter("Parent View")?.AsString());
        }

        /// <summary>The document's viewport types.</summary>
        public static IEnumerable<ElementType> GetViewPortTypes(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ElementType)).Cast<ElementType>()
                .Where(t => t.FamilyName == "Viewport").ToList();
        }

        /// <summary>The element types whose family has one of the names (the viewport family's name in other languages).</summary>
        public static IEnumerable<ElementType> GetAllViewportsByElementTypeCategoryName(Document doc, IEnumerable<string> names)
        {
            var set = new HashSet<string>(names);
            return new FilteredElementCollector(doc).OfClass(typeof(ElementType)).Cast<ElementType>()
                .Where(t => set.Contains(t.FamilyName)).ToList();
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
        public static void ShowElements(Autodesk.Revit.UI.UIDocument uiDocument, ElementSet elements)
        {
            var ids = elements.Cast<Element>().Select(e => e.Id).ToList();
            if (ids.Count > 0) uiDocument.ShowElements(ids);
        }
    }
}
