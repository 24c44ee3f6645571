using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    public static class CurveUtils
    {
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>The points where the curves meet one another's ends (within the tolerance), each once.</summary>
        public static List<XYZ> GetConnectionPoints(List<Curve> curves, double tolerance)
        {
            var ends = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            var points = new List<XYZ>();
            for (int i = 0; i < ends.Count; i++)
            {
                // the other end of the same curve does not count as a meeting
                bool meets = ends.Where((p, j) => j != i && j / 2 != i / 2).Any(p => p.IsAlmostEqualTo(ends[i], tolerance));
                if (meets && !points.Any(p => p.IsAlmostEqualTo(ends[i], tolerance))) points.Add(ends[i]);
            }
            return points;
        }
    }
}
