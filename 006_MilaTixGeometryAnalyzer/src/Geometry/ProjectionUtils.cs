using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class ProjectionUtils
    {
        /// <summary>
        /// The foot of the perpendicular from the point onto the line.
        /// </summary>
        public static XYZ GetPointProjectedWith90Deg(Line line, XYZ point)
        {
            var origin = line.Origin;
            var dir = line.Direction;
            return origin + dir * (point - origin).DotProduct(dir);
        }

        /// <summary>The point of the curve nearest to the point (within a bound curve's ends).</summary>
        public static XYZ GetPointProjected(Curve curve, XYZ point) => curve.Project(point).XYZPoint;
    }
}
