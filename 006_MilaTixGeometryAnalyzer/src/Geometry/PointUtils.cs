using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class PointUtils
    {
        /// <summary>True when the point's projection on the line falls between the line's ends (within 0.001).</summary>
        public static bool IsPointInBoundLimits(XYZ point, Line line)
        {
            var start = line.GetEndPoint(0);
            double t = (point - start).DotProduct(line.Direction);
            return t >= -0.001 && t <= line.Length + 0.001;
        }
    }
}
