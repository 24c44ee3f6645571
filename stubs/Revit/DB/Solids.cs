// Stand-in for the host CAD program's API (Autodesk.Revit.DB): an element's geometry, one box-shaped solid (a straight
// wall's is its location line swept by its width and up its height, any other element's is its bounding box) whose
// planar faces carry references to the element when they are asked for. Not the real API.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Options
    {
        public bool ComputeReferences { get; set; }
    }

    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _items;
        internal GeometryElement(IEnumerable<GeometryObject> items) { _items = items.ToList(); }
        public IEnumerator<GeometryObject> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class FaceArray : IEnumerable
    {
        private readonly List<Face> _items;
        internal FaceArray(IEnumerable<Face> faces) { _items = faces.ToList(); }
        public int Size => _items.Count;
        public Face get_Item(int index) => _items[index];
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public partial class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces) { Faces = new FaceArray(faces); }
        public FaceArray Faces { get; }

        /// <summary>The box at the corner o spanned by three right-handed edges, each face turned outwards (flat faces left out).</summary>
        internal static Solid Box(XYZ o, XYZ ex, XYZ ey, XYZ ez) =>
            new Solid(new[] { Quad(o, ey, ex), Quad(o + ez, ex, ey), Quad(o, ex, ez), Quad(o + ey, ez, ex), Quad(o, ez, ey), Quad(o + ex, ey, ez) }.Where(f => f != null));

        private static Face Quad(XYZ p, XYZ u, XYZ v) => u.CrossProduct(v).IsZeroLength() ? null :
            new PlanarFace(new List<CurveLoop> { CurveLoop.Create(new List<Curve> { Line.CreateBound(p, p + u), Line.CreateBound(p + u, p + u + v), Line.CreateBound(p + u + v, p + v), Line.CreateBound(p + v, p) }) });
    }

    public abstract partial class Face
    {
        public Reference Reference { get; internal set; }
    }

    public partial class Element
    {
        public GeometryElement get_Geometry(Options options)
        {
            var solid = GeometrySolid();
            if (solid == null) return null;
            if (options?.ComputeReferences == true)
                foreach (PlanarFace f in solid.Faces)
                    f.Reference = new Reference(this) { GlobalPoint = f.Origin, ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_SURFACE };
            return new GeometryElement(new[] { solid });
        }

        internal virtual Solid GeometrySolid()
        {
            var b = get_BoundingBox(null);
            if (b == null) return null;
            var d = b.Max - b.Min;
            return Solid.Box(b.Min, new XYZ(d.X, 0, 0), new XYZ(0, d.Y, 0), new XYZ(0, 0, d.Z));
        }
    }

    public partial class Wall
    {
        internal override Solid GeometrySolid()
        {
            if (BoundingBox != null || !((Location as LocationCurve)?.Curve is Line line)) return base.GeometrySolid();
            var start = line.GetEndPoint(0);
            var along = new XYZ(line.GetEndPoint(1).X - start.X, line.GetEndPoint(1).Y - start.Y, 0);
            var across = XYZ.BasisZ.CrossProduct(along).Normalize() * Width;
            var height = get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 10;
            return Solid.Box(start - across / 2, along, across, XYZ.BasisZ * height);
        }
    }
}
