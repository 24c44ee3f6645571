using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class ViewUtils
    {
        /// <summary>A new drafting view of the document's first drafting view type (in the caller's transaction).</summary>
        public static ViewDrafting NewViewDrafting(Document document)
        {
            var type = new FilteredElementCollector(document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .FirstOrDefault(t => t.ViewFamily == ViewFamily.Drafting);
            return type == null ? null : ViewDrafting.Create(document, type.Id);
        }
    }
}
