// Stand-in for the host CAD program's API (Autodesk.Revit.DB): references to elements and their geometry. Not the real API.
namespace Autodesk.Revit.DB
{
    public enum ElementReferenceType { REFERENCE_TYPE_NONE = 0, REFERENCE_TYPE_LINEAR = 1, REFERENCE_TYPE_SURFACE = 2, REFERENCE_TYPE_FOREIGN = 3, REFERENCE_TYPE_INSTANCE = 4, REFERENCE_TYPE_CUT_EDGE = 5, REFERENCE_TYPE_MESH = 6 }

    public partial class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }
        public ElementId ElementId { get; }
        public ElementId LinkedElementId { get; internal set; } = ElementId.InvalidElementId;
        public XYZ GlobalPoint { get; internal set; }
        public ElementReferenceType ElementReferenceType { get; internal set; } = ElementReferenceType.REFERENCE_TYPE_NONE;
        public string ConvertToStableRepresentation(Document doc) => doc.GetElement(ElementId)?.UniqueId ?? "";
    }
}
