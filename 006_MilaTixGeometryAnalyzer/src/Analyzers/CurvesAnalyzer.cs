using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Geometry;
using MilaTix.Geometry.Extensions;

namespace MilaTix.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Chains, orients and picks curves of a profile loop.
    /// </summary>
    public static class CurvesAnalyzer
    {
        /// <summary>
        /// Orders the loop clockwise (seen with rightDir to the right and topDir up), starting at
        /// its lowest point, the leftmost of those.
        /// </summary>
        public static List<Curve> MakeCurvesGoClockwiseByLowestLeftPoint(List<Curve> loop, XYZ rightDir, XYZ topDir)
        {
            var chain = loop.GetContiguosCurves(false);
            // Shoelace area in (right, top) coordinates: positive means counter-clockwise.
            double area = 0;
            foreach (var c in chain)
            {
                var pts = c.Tessellate();
                for (int i = 0; i + 1 < pts.Count; i++)
                {
                    double x0 = pts[i].DotProduct(rightDir), y0 = pts[i].DotProduct(topDir);
                    double x1 = pts[i + 1].DotProduct(rightDir), y1 = pts[i + 1].DotProduct(topDir);
                    area += x0 * y1 - x1 * y0;
                }
            }
            if (area > 0)
            {
                chain = chain.Select(c => c.CreateReversed()).Reverse().ToList();
            }

            var startIndex = chain
                .Select((c, i) => new { i, p = c.GetEndPoint(0) })
                .OrderBy(x => System.Math.Round(x.p.DotProduct(topDir) / CurveUtils.Tolerance))
                .ThenBy(x => x.p.DotProduct(rightDir))
                .First().i;
            return chain.Skip(startIndex).Concat(chain.Take(startIndex)).ToList();
        }

        /// <summary>
        /// The chain of curves joined to the start curve, followed both ways through the given
        /// curves, in loop order. A null start gives the curves unchanged.
        /// </summary>
        public static List<Curve> FindContourLoop(Curve start, List<Curve> curves, double tolerance = CurveUtils.Tolerance, Document doc = null)
        {
            if (start == null) return curves?.ToList() ?? new List<Curve>();
            var rest = curves.Where(c => !c.AreEqualInAnyDirection(start, tolerance)).ToList();
            var chain = new LinkedList<Curve>();
            chain.AddFirst(start);
            var grown = true;
            while (grown && rest.Count > 0)
            {
                grown = false;
                var end = chain.Last.Value.GetEndPoint(1);
                var next = rest.FirstOrDefault(c => c.GetEndPoint(0).IsAlmostEqualTo(end, tolerance) || c.GetEndPoint(1).IsAlmostEqualTo(end, tolerance));
                if (next != null)
                {
                    rest.Remove(next);
                    chain.AddLast(next.GetEndPoint(0).IsAlmostEqualTo(end, tolerance) ? next : next.CreateReversed());
                    grown = true;
                    continue;
                }
                var begin = chain.First.Value.GetEndPoint(0);
                var prev = rest.FirstOrDefault(c => c.GetEndPoint(0).IsAlmostEqualTo(begin, tolerance) || c.GetEndPoint(1).IsAlmostEqualTo(begin, tolerance));
                if (prev != null)
                {
                    rest.Remove(prev);
                    chain.AddFirst(prev.GetEndPoint(1).IsAlmostEqualTo(begin, tolerance) ? prev : prev.CreateReversed());
                    grown = true;
                }
            }
            return chain.ToList();
        }

        /// <summary>
        /// The curves that join two curves of the side, end to end.
        /// </summary>
        public static List<Curve> FindCurvesBetween(List<Curve> sideCurves, List<Curve> curves, double tolerance = CurveUtils.Tolerance)
        {
            var sidePoints = CurveUtils.GetPointsOfCurves(sideCurves);
            return curves.Where(c => sidePoints.Any(p => p.IsAlmostEqualTo(c.GetEndPoint(0), tolerance))
                                     && sidePoints.Any(p => p.IsAlmostEqualTo(c.GetEndPoint(1), tolerance))).ToList();
        }
    }
}
