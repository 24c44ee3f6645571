// Stand-in for the host CAD program's API (Autodesk.Revit.DB): an element's geometry, one box-shaped solid (its own box
// where it has one; else a straight wall's location line swept by its width and up its height, an element on a line a
// box along the line with faces at its ends, one on a point a box about the point, turned with it) whose planar faces
// carry references to the element when they are asked for. A family instance's geometry is, as on the host, an instance
// of its symbol's geometry: the solid in the symbol's space and the instance's transform. Not the real API.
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

        /// <summary>The corners of its faces.</summary>
        internal IEnumerable<XYZ> Vertices => Faces.Cast<Face>().SelectMany(f => f.GetEdgesAsCurveLoops()).SelectMany(l => l).Select(c => c.GetEndPoint(0));

        internal Solid Transformed(Transform transform) =>
            new Solid(Faces.Cast<Face>().Select(f => new PlanarFace(f.GetEdgesAsCurveLoops().Select(l => CurveLoop.Create(l.Select(c => c.CreateTransformed(transform)).ToList())).ToList())));

        private static Face Quad(XYZ p, XYZ u, XYZ v) => u.CrossProduct(v).IsZeroLength() ? null :
            new PlanarFace(new List<CurveLoop> { CurveLoop.Create(new List<Curve> { Line.CreateBound(p, p + u), Line.CreateBound(p + u, p + u + v), Line.CreateBound(p + u + v, p + v), Line.CreateBound(p + v, p) }) });
    }

    public abstract partial class Face
    {
        public Reference Reference { get; internal set; }
    }

    /// <summary>A family instance's geometry: its symbol's geometry, in the symbol's space, and the transform that places it.</summary>
    public partial class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _symbolGeometry;
        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform) { _symbolGeometry = symbolGeometry; Transform = transform; }
        public Transform Transform { get; }
        public GeometryElement GetSymbolGeometry() => _symbolGeometry;
    }

    public partial class Element
    {
        public GeometryElement get_Geometry(Options options)
        {
            var solid = GeometrySolid();
            if (solid == null) return null;
            var instance = this as FamilyInstance;
            var placement = instance?.GetTransform() ?? Transform.Identity;
            if (instance != null) solid = solid.Transformed(placement.Inverse);
            if (options?.ComputeReferences == true)
                foreach (PlanarFace f in solid.Faces)
                    f.Reference = new Reference(this) { GlobalPoint = placement.OfPoint(f.Origin), ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_SURFACE };
            var geometry = new GeometryElement(new[] { solid });
            return instance == null ? geometry : new GeometryElement(new[] { new GeometryInstance(geometry, placement) });
        }

        /// <summary>The element's solid in model coordinates.</summary>
        internal virtual Solid GeometrySolid()
        {
            if (BoundingBox != null)
            {
                var d = BoundingBox.Max - BoundingBox.Min;
                return Solid.Box(BoundingBox.Min, new XYZ(d.X, 0, 0), new XYZ(0, d.Y, 0), new XYZ(0, 0, d.Z));
            }
            switch (Location)
            {
                case LocationPoint lp:
                    var turn = Transform.CreateRotationAtPoint(XYZ.BasisZ, lp.Rotation, lp.Point);
                    return Solid.Box(turn.OfPoint(lp.Point - new XYZ(0.5, 0.5, 0)), turn.OfVector(XYZ.BasisX), turn.OfVector(XYZ.BasisY), XYZ.BasisZ);
                case LocationCurve lc when lc.Curve is Line line:
                    var along = line.GetEndPoint(1) - line.GetEndPoint(0);
                    var across = XYZ.BasisZ.CrossProduct(along).IsZeroLength() ? XYZ.BasisY : XYZ.BasisZ.CrossProduct(along).Normalize();
                    return Solid.Box(line.GetEndPoint(0) - across / 2, along, across, along.Normalize().CrossProduct(across));
                case LocationCurve lc:
                    var pts = lc.Curve.Tessellate();
                    var min = new XYZ(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z));
                    var size = new XYZ(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z) + 1) - min;
                    return Solid.Box(min, new XYZ(size.X, 0, 0), new XYZ(0, size.Y, 0), new XYZ(0, 0, size.Z));
            }
            return null;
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
