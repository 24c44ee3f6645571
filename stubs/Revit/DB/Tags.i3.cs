// Stand-in for the host CAD program's API (Autodesk.Revit.DB): tags of elements in a view, plain in-memory elements
// owned by their view. Not the real API.
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum TagMode { TM_ADDBY_CATEGORY = 0, TM_ADDBY_MULTICATEGORY = 1, TM_ADDBY_MATERIAL = 2 }
    public enum TagOrientation { Horizontal = 0, Vertical = 1, AnyModelDirection = 2 }

    public partial class IndependentTag : Element
    {
        public ElementId TaggedLocalElementId { get; private set; } = ElementId.InvalidElementId;
        public bool HasLeader { get; set; }
        public TagOrientation TagOrientation { get; set; }
        public XYZ TagHeadPosition { get => (Location as LocationPoint)?.Point; set => Location = new LocationPoint(value); }

        public static IndependentTag Create(Document doc, ElementId ownerViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ point)
        {
            if (!(doc.GetElement(ownerViewId) is View)) throw new Exceptions.ArgumentException("The owner view is not a view.");
            return doc.Create(new IndependentTag
            {
                Category = Category.GetCategory(doc, BuiltInCategory.OST_GenericAnnotation),
                OwnerViewId = ownerViewId,
                TaggedLocalElementId = referenceToTag.ElementId,
                HostedBy = referenceToTag.ElementId,
                HasLeader = addLeader,
                TagOrientation = tagOrientation,
                Location = new LocationPoint(point)
            });
        }

        protected internal override void WriteXml(XElement e) => e.Add(new XAttribute("tagged", TaggedLocalElementId.Value), new XAttribute("leader", HasLeader), new XAttribute("orientation", TagOrientation));
        protected internal override void ReadXml(XElement e)
        {
            TaggedLocalElementId = new ElementId((long?)e.Attribute("tagged") ?? -1);
            HasLeader = (bool?)e.Attribute("leader") ?? false;
            TagOrientation = e.Attribute("orientation") is XAttribute o ? (TagOrientation)System.Enum.Parse(typeof(TagOrientation), o.Value) : TagOrientation.Horizontal;
        }
    }
}
