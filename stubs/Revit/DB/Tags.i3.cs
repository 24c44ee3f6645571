// Stand-in for the host CAD program's API (Autodesk.Revit.DB): tags created by category, owned by their view.
// Not the real API.
namespace Autodesk.Revit.DB
{
    public enum TagMode { TM_ADDBY_CATEGORY = 0, TM_ADDBY_MULTICATEGORY = 1, TM_ADDBY_MATERIAL = 2 }

    public partial class IndependentTag
    {
        public static IndependentTag Create(Document doc, ElementId ownerViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ point)
        {
            if (!(doc.GetElement(ownerViewId) is View)) throw new Exceptions.ArgumentException("The owner view is not a view.");
            var tag = Create(doc, ElementId.InvalidElementId, ownerViewId, referenceToTag, addLeader, tagOrientation, point);
            tag.Category = Category.GetCategory(doc, BuiltInCategory.OST_GenericAnnotation);
            tag.HostedBy = referenceToTag.ElementId;
            return tag;
        }
    }
}
