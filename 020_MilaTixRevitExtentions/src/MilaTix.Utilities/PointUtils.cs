using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    public static class PointUtils
    {
        /// <summary>True when one of the points lies within the tolerance of the point.</summary>
        public static bool IsPointInJsonPointsCollection(XYZ point, List<XYZ> points, double tolerance) =>
            points != null && points.Any(p => p.DistanceTo(point) <= tolerance);
    }
}
