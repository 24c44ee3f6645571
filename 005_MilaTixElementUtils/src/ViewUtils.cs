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
    }
}
