// Stand-in for the host CAD program's API (Autodesk.Revit.DB): element tags (also created by category, owned by their
// view), multi-reference annotations (a tag and a dimension over several elements, moved as one) and moving elements.
// A tag's box is its head position with a fixed paper size scaled by its view. Not the real API.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public enum TagOrientation { Horizontal = 0, Vertical = 1, AnyModelDirection = 2 }

    public enum LeaderEndCondition { Attached = 0, Free = 1 }

    public partial class DimensionType : ElementType { }

    public partial class IndependentTag : Element
    {
        internal IndependentTag() { }
        /// <summary>Stand-in only: a tag's size on paper (feet), along its text and across it.</summary>
        internal const double PaperWidth = 0.03, PaperHeight = 0.01;

        private XYZ _head = XYZ.Zero;

        public XYZ TagHeadPosition { get => _head; set { _head = value; UpdateBox(); } }
        public bool HasLeader { get; set; }
        public TagOrientation TagOrientation { get => _orientation; set { _orientation = value; UpdateBox(); } }
        private TagOrientation _orientation;
        public ElementId TaggedLocalElementId { get; private set; } = ElementId.InvalidElementId;

        public static IndependentTag Create(Document doc, ElementId symbolId, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader, TagOrientation tagOrientation, XYZ pnt)
        {
            var tag = doc.CreateElement(new IndependentTag { TypeId = symbolId, OwnerViewId = ownerDBViewId, HasLeader = addLeader, TagOrientation = tagOrientation });
            tag.TaggedLocalElementId = referenceToTag.ElementId;
            tag.TagHeadPosition = pnt;
            return tag;
        }

        /// <summary>
        /// Revit sizes a tag from its family and the text it shows. Here the box is a fixed 0.03 by
        /// 0.01 feet on paper times the view scale, centred on the head, with width and height
        /// swapped for a vertical tag. At scale 100 that is 3 by 1 feet, so 1.5 and 0.5 feet on
        /// each side of the head.
        /// </summary>
        internal void UpdateBox()
        {
            var view = Document?.GetElement(OwnerViewId) as View;
            if (view == null || _head == null) return;
            double w = PaperWidth * view.Scale / 2, h = PaperHeight * view.Scale / 2;
            if (TagOrientation == TagOrientation.Vertical) { var x = w; w = h; h = x; }
            var a = _head - view.RightDirection * w - view.UpDirection * h;
            var b = _head + view.RightDirection * w + view.UpDirection * h;
            BoundingBox = new BoundingBoxXYZ
            {
                Min = new XYZ(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Min(a.Z, b.Z)),
                Max = new XYZ(System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y), System.Math.Max(a.Z, b.Z))
            };
            if (Document.GetElement(HostedBy) is MultiReferenceAnnotation owner) owner.BoundingBox = BoundingBox;
        }

        protected internal override void WriteXml(XElement e)
        {
            e.Add(new XElement("Head", ModelFile.Xyz(_head)), new XAttribute("leader", HasLeader), new XAttribute("orientation", TagOrientation),
                new XAttribute("tagged", TaggedLocalElementId.Value));
        }

        protected internal override void ReadXml(XElement e)
        {
            _head = ModelFile.Xyz(e.Element("Head"), "");
            HasLeader = (bool)e.Attribute("leader");
            TagOrientation = (TagOrientation)System.Enum.Parse(typeof(TagOrientation), (string)e.Attribute("orientation"));
            TaggedLocalElementId = new ElementId((long)e.Attribute("tagged"));
        }
    }

    public partial class MultiReferenceAnnotationType : ElementType
    {
        internal MultiReferenceAnnotationType() { }
        public ElementId TagTypeId { get; set; } = ElementId.InvalidElementId;
        public ElementId DimensionStyleId { get; set; } = ElementId.InvalidElementId;

        protected internal override void WriteXml(XElement e) { e.Add(new XAttribute("tagType", TagTypeId.Value), new XAttribute("dimStyle", DimensionStyleId.Value)); }
        protected internal override void ReadXml(XElement e)
        {
            TagTypeId = new ElementId((long)e.Attribute("tagType"));
            DimensionStyleId = new ElementId((long)e.Attribute("dimStyle"));
        }
    }

    public partial class MultiReferenceAnnotationOptions
    {
        private List<ElementId> _elements = new List<ElementId>();
        public MultiReferenceAnnotationOptions(MultiReferenceAnnotationType type) { MultiReferenceAnnotationType = type; }
        public MultiReferenceAnnotationType MultiReferenceAnnotationType { get; }
        public bool TagHasLeader { get; set; }
        public XYZ TagHeadPosition { get; set; }
        public XYZ DimensionLineOrigin { get; set; }
        public XYZ DimensionPlaneNormal { get; set; }
        public XYZ DimensionLineDirection { get; set; }
        public void SetElementsToDimension(ICollection<ElementId> elementsToDimension) { _elements = elementsToDimension.ToList(); }
        public ICollection<ElementId> GetElementsToDimension() => _elements.ToList();
    }

    /// <summary>
    /// Its tag depends on it (deleted and moved with it); its box is its tag's box.
    /// </summary>
    public partial class MultiReferenceAnnotation : Element
    {
        internal MultiReferenceAnnotation() { }
        public ElementId TagId { get; private set; } = ElementId.InvalidElementId;

        public static MultiReferenceAnnotation Create(Document doc, ElementId ownerViewId, MultiReferenceAnnotationOptions options)
        {
            var ids = options.GetElementsToDimension();
            if (ids.Count == 0) throw new Exceptions.ArgumentException("No elements to dimension.");
            // Only a tag is made, and it points at the first listed element. Revit also creates a
            // dimension over all the elements; this stub does not, so of the dimension options
            // only DimensionLineOrigin is used.
            var mra = doc.CreateElement(new MultiReferenceAnnotation { TypeId = options.MultiReferenceAnnotationType.Id, OwnerViewId = ownerViewId, Location = new LocationPoint(options.DimensionLineOrigin) });
            var tag = IndependentTag.Create(doc, options.MultiReferenceAnnotationType.TagTypeId, ownerViewId, new Reference(doc.GetElement(ids.First())),
                options.TagHasLeader, TagOrientation.Horizontal, options.TagHeadPosition);
            tag.HostedBy = mra.Id;
            mra.TagId = tag.Id;
            tag.UpdateBox();
            return mra;
        }

        protected internal override void WriteXml(XElement e) { e.Add(new XAttribute("tag", TagId.Value)); }
        protected internal override void ReadXml(XElement e) { TagId = new ElementId((long)e.Attribute("tag")); }
    }

    public static partial class ElementTransformUtils
    {
        /// <summary>
        /// Moves the element and what depends on it (hosted elements, an annotation's tag).
        /// </summary>
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            document.EnsureModifiable();
            var e = document.GetElement(elementToMove) ?? throw new Exceptions.ArgumentException("The element does not exist in the document.");
            switch (e)
            {
                case IndependentTag tag: tag.TagHeadPosition = tag.TagHeadPosition + translation; break;
                case View view: view.Origin = view.Origin + translation; break;
                default:
                    switch (e.Location)
                    {
                        case LocationPoint lp: lp.Point = lp.Point + translation; break;
                        case LocationCurve lc: lc.Curve = lc.Curve.CreateTransformed(Transform.CreateTranslation(translation)); break;
                    }
                    if (e.BoundingBox != null) e.BoundingBox = new BoundingBoxXYZ { Min = e.BoundingBox.Min + translation, Max = e.BoundingBox.Max + translation };
                    break;
            }
            foreach (var d in document.Elements.Where(x => x.HostedBy == elementToMove).ToList())
                MoveElement(document, d.Id, translation);
        }
    }
}

namespace Autodesk.Revit.DB
{
    public enum TagMode { TM_ADDBY_CATEGORY = 0, TM_ADDBY_MULTICATEGORY = 1, TM_ADDBY_MATERIAL = 2 }

    public partial class IndependentTag
    {
        public static IndependentTag Create(Document doc, ElementId ownerViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ point)
        {
            if (!(doc.GetElement(ownerViewId) is View)) throw new Exceptions.ArgumentException("The owner view is not a view.");
            // The tag mode is ignored, no tag type is given and the category is always Generic
            // Annotation. Revit instead picks a loaded tag type for the tagged element's category
            // according to the mode.
            var tag = Create(doc, ElementId.InvalidElementId, ownerViewId, referenceToTag, addLeader, tagOrientation, point);
            tag.Category = Category.GetCategory(doc, BuiltInCategory.OST_GenericAnnotation);
            tag.HostedBy = referenceToTag.ElementId;
            return tag;
        }
    }
}
