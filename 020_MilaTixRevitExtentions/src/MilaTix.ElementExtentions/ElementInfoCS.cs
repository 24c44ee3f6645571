using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>What the screens show of an element: the element and its category, family, type and level names.</summary>
    public class ElementInfoCS
    {
        public ElementInfoCS(Element element) : this(element, true) { }

        /// <param name="initializeNames">Whether the family, type and level names are read now.</param>
        public ElementInfoCS(Element element, bool initializeNames) : this(element, null, false, null, initializeNames) { }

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
        /// <summary>The element's id together with its document's path and title: one element among several documents.</summary>
        public string FullId => Element.Document?.PathName + "|" + Element.Document?.Title + "|" + Id;
        public bool ReadOnly { get; set; }
        public string Category { get; }
        public string Family { get; } = "";
        public string Type { get; } = "";
        public string Level { get; } = "";

        /// <summary>The id of the element's host (as text), or null when it has none.</summary>
        /// <summary>
        /// Reads the element's fields of the given groups. The element's parameters are read when it is laid out in a
        /// table (all at once), so nothing more is read here; an element of a document not among allDocuments is read-only.
        /// </summary>
        public void InitalizeFieldsByGroups(Element element, System.Collections.Generic.List<Document> allDocuments, bool onlyNames, MilaTix.Global.ElementFieldGroups groups)
        {
            if (allDocuments != null && element?.Document != null && !allDocuments.Contains(element.Document))
                ReadOnly = true;
        }

        public string HostID => (Element as FamilyInstance)?.Host?.Id.ToString();

        /// <summary>The element's host (the wall of a door...), or null when it has none.</summary>
        public Element HostElement => (Element as FamilyInstance)?.Host;

        /// <summary>The room the element stands in (an insert's: the room it opens into), or null.</summary>
        public Autodesk.Revit.DB.Architecture.Room Room => GetSpatialElement(Element, false) as Autodesk.Revit.DB.Architecture.Room;

        /// <summary>The space at the element's location point (a curve's middle), or null.</summary>
        public Autodesk.Revit.DB.Mechanical.Space Space
        {
            get
            {
                XYZ point = null;
                if (Element?.Location is LocationPoint lp) point = lp.Point;
                else if (Element?.Location is LocationCurve lc) point = lc.Curve.Evaluate(0.5, true);
                return point == null ? null : Element.Document.GetSpaceAtPoint(point);
            }
        }

        /// <summary>
        /// The room or space an element stands in: an insert's is the room it opens into; another element's is the
        /// one at its location point (a curve's middle); null when there is none.
        /// </summary>
        public static SpatialElement GetSpatialElement(Element element, bool linked)
        {
            if (element is FamilyInstance familyInstance && familyInstance.Host != null)
                return GetSpatialElement(familyInstance, linked);
            XYZ point = null;
            if (element?.Location is LocationPoint lp) point = lp.Point;
            else if (element?.Location is LocationCurve lc) point = lc.Curve.Evaluate(0.5, true);
            return point == null ? null : MilaTix.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(element.Document, null, point, false);
        }

        /// <summary>
        /// The room an insert (door, window) opens into: looked for just beyond the wall on its facing side, then on
        /// the other side; null when there is none.
        /// </summary>
        public static SpatialElement GetSpatialElement(FamilyInstance familyInstance, bool linked)
        {
            var point = (familyInstance?.Location as LocationPoint)?.Point;
            if (point == null) return null;
            double width = (familyInstance.Host as Wall)?.Width ?? 0;
            var facing = familyInstance.FacingOrientation.Normalize();
            foreach (var side in new[] { 1.0, -1.0 })
            {
                var probe = point + facing * (side * (width / 2 + 0.5)) + new XYZ(0, 0, 0.5);
                var room = MilaTix.ElementUtils.SpatialElementUtils.GetSpatialElementAtPoint(familyInstance.Document, null, probe, false);
                if (room != null) return room;
            }
            return null;
        }

        /// <summary>The room the element's insert opens into.</summary>
        public static SpatialElement GetSpatialElement(ElementInfoCS elementInfo, bool linked) =>
            GetSpatialElement(elementInfo?.Element as FamilyInstance, linked);
    }
}
