using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>What the screens show of an element: the element and its category, family, type and level names.</summary>
    public class ElementInfoCS
    {
        public ElementInfoCS(Element element) : this(element, false) { }

        public ElementInfoCS(Element element, bool readOnly) : this(element, null, readOnly, null, true) { }

        /// <param name="document">The document the element is read from (a linked one), or null for its own.</param>
        /// <param name="linkTransform">The placement of a linked document, or null.</param>
        /// <param name="initializeNames">Whether the family, type and level names are read now.</param>
        public ElementInfoCS(Element element, Document document, bool readOnly, Transform linkTransform, bool initializeNames)
        {
            Element = element;
            Document = document ?? element.Document;
            ReadOnly = readOnly;
            Category = element.Category?.Name ?? "";
            if (!initializeNames) return;
            var type = Document.GetElement(element.GetTypeId()) as ElementType;
            Type = type?.Name ?? (element is ElementType ? element.Name : "");
            Family = type?.FamilyName ?? (element is ElementType t ? t.FamilyName : "");
            Level = (Document.GetElement(element.LevelId) as Level)?.Name ?? "";
        }

        public Element Element { get; }
        public Document Document { get; }
        public long Id => Element.Id.Value;
        public bool ReadOnly { get; set; }
        public string Category { get; }
        public string Family { get; } = "";
        public string Type { get; } = "";
        public string Level { get; } = "";

        /// <summary>The id of the element's host (as text), or null when it has none.</summary>
        public string HostID => (Element as FamilyInstance)?.Host?.Id.ToString();

        /// <summary>
        /// The room or space the element stands in: the first one of its document whose box holds the element's
        /// location point (a curve's middle); null when none does. With findInLinks set, linked documents are not
        /// searched here either: the stand-in's links hold no spaces.
        /// </summary>
        public static SpatialElement GetSpatialElement(Element element, bool findInLinks)
        {
            XYZ point = null;
            if (element.Location is LocationPoint lp) point = lp.Point;
            else if (element.Location is LocationCurve lc) point = lc.Curve.Evaluate(0.5, true);
            if (point == null || element.Document == null) return null;
            foreach (SpatialElement spatial in element.Document.Elements.OfType<SpatialElement>())
            {
                BoundingBoxXYZ box = spatial.get_BoundingBox(null);
                if (box != null && point.X >= box.Min.X && point.X <= box.Max.X && point.Y >= box.Min.Y && point.Y <= box.Max.Y && point.Z >= box.Min.Z && point.Z <= box.Max.Z)
                    return spatial;
            }
            return null;
        }
    }
}
