// Stand-in for the host CAD program's API (Autodesk.Revit.Creation, Autodesk.Revit.DB): the document's creation
// methods (area boundary lines, hosted family instances) and sketch planes. Plain in-memory objects; not the real API.
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public partial class SketchPlane : Element
    {
        internal SketchPlane() { }
        public Plane GetPlane() => _plane;
        internal Plane _plane;

        public static SketchPlane Create(Document doc, Plane plane)
        {
            var sp = doc.CreateElement(new SketchPlane { Name = "Sketch plane" });
            sp._plane = plane;
            return sp;
        }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4, UnknownFraming = 5 }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A boundary line of the area plan's area scheme, drawn in that plan.</summary>
        public ModelCurve NewAreaBoundaryLine(SketchPlane sketchPlane, Curve geometryCurve, ViewPlan areaView)
        {
            if (areaView == null || areaView.ViewType != ViewType.AreaPlan || areaView.AreaScheme == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The view is not an area plan.");
            var line = _doc.CreateElement(new ModelCurve
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_AreaSchemeLines),
                Location = new LocationCurve(geometryCurve),
                LevelId = areaView.LevelId,
                OwnerViewId = areaView.Id,
                Name = "Area Boundary",
            });
            line.AddParameter("Area Scheme", StorageType.ElementId, areaView.AreaScheme.Id, BuiltInParameter.AREA_SCHEME_ID).IsReadOnly = true;
            return line;
        }

        /// <summary>An instance of the symbol hosted by host (a wall for doors and windows), at the point.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            var fi = _doc.CreateElement(new FamilyInstance
            {
                Category = symbol.Category,
                TypeId = symbol.Id,
                Location = new LocationPoint(location),
                LevelId = level?.Id ?? host?.LevelId ?? ElementId.InvalidElementId,
                HostedBy = host?.Id ?? ElementId.InvalidElementId,
                Name = symbol.Name,
            });
            // the family's instance parameters (as the other instances of the symbol carry them), without values
            var sibling = _doc.Elements.OfType<FamilyInstance>().FirstOrDefault(e => e != fi && e.GetTypeId() == symbol.Id);
            if (sibling != null)
                foreach (var p in sibling._parameters)
                    fi.AddParameter(p.Definition.Name, p.StorageType, null, ((InternalDefinition)p.Definition).BuiltInParameter).IsReadOnly = p.IsReadOnly;
            fi.AddParameter("Host Id", StorageType.ElementId, host?.Id ?? ElementId.InvalidElementId, BuiltInParameter.HOST_ID_PARAM).IsReadOnly = true;
            return fi;
        }
    }
}
