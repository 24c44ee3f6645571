using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class IntersectionUtils
    {
        /// <summary>
        /// The points where the line passes through the side faces of the straight wall (its two faces half the
        /// wall's width either side of its location line, from its base up its height), with those faces in the
        /// same order; a face whose normal points along the wall's orientation comes first.
        /// </summary>
        public static List<XYZ> GetIntersections(Line line, Wall wall, ref List<Face> faces)
        {
            faces = new List<Face>();
            var points = new List<XYZ>();
            if (!((wall.Location as LocationCurve)?.Curve is Line axis)) return points;
            var level = wall.Document.GetElement(wall.LevelId) as Level;
            double bottom = (level?.Elevation ?? axis.GetEndPoint(0).Z) + (wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET)?.AsDouble() ?? 0);
            double height = wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 10;
            var normal = wall.Orientation.Normalize();
            var a = new XYZ(axis.GetEndPoint(0).X, axis.GetEndPoint(0).Y, bottom);
            var wallFaces = GetPlanarFaces(wall);
            foreach (var side in new[] { 1.0, -1.0 })
            {
                var shift = normal * (side * wall.Width / 2);
                var faceNormal = normal * side;
                double denominator = line.Direction.DotProduct(faceNormal);
                if (System.Math.Abs(denominator) < 1e-9) continue;
                double t = (a + shift - line.Origin).DotProduct(faceNormal) / denominator;
                var point = line.Origin + line.Direction * t;
                double along = (point - a).DotProduct(axis.Direction);
                if (along < -1e-6 || along > axis.Length + 1e-6 || point.Z < bottom - 1e-6 || point.Z > bottom + height + 1e-6) continue;
                var face = wallFaces.FirstOrDefault(f => f.Transform.OfVector(f.Face.FaceNormal).IsAlmostEqualTo(faceNormal, 1e-6)).Face;
                if (face == null) continue;
                faces.Add(face);
                points.Add(point);
            }
            return points;
        }

        /// <summary>
        /// The planar faces of the element's geometry, with their references (to place instances and dimensions on),
        /// each with the transform that places it in the model: a family instance's faces are its symbol's (the ones
        /// whose references a dimension can use), placed by the instance's transform.
        /// </summary>
        public static List<(PlanarFace Face, Transform Transform)> GetPlanarFaces(Element element) =>
            (element.get_Geometry(new Options { ComputeReferences = true }) ?? Enumerable.Empty<GeometryObject>())
                .SelectMany(g => g is GeometryInstance instance
                    ? instance.GetSymbolGeometry().OfType<Solid>().Select(s => (Solid: s, instance.Transform))
                    : new[] { (Solid: g as Solid, Transform: Transform.Identity) })
                .Where(s => s.Solid != null)
                .SelectMany(s => s.Solid.Faces.OfType<PlanarFace>().Select(f => (f, s.Transform)))
                .ToList();
    }
}
