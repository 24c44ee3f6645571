using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Geometry.Extensions;

namespace MilaTix.Geometry
{
    /// <summary>
    /// End points, connections and closing of curve chains.
    /// </summary>
    public static class CurveUtils
    {
        public const double Tolerance = 0.0001;

        public static XYZ GetEndPoint(Curve curve, int index) => curve.GetEndPoint(index);

        public static Curve ReverseCurve(Curve curve) => curve.CreateReversed();

        public static XYZ GetMiddlePointOfCurve(Curve curve) => curve.Evaluate(0.5, true);

        /// <summary>
        /// Every end point of the curves, each point once.
        /// </summary>
        public static List<XYZ> GetPointsOfCurves(IEnumerable<Curve> curves)
        {
            var points = new List<XYZ>();
            foreach (var curve in curves)
            {
                for (int i = 0; i < 2; i++)
                {
                    var p = curve.GetEndPoint(i);
                    if (!points.Any(x => x.IsTwoPointsEqualByDoubleComparison(p)))
                        points.Add(p);
                }
            }
            return points;
        }

        public static Curve GetCurveByEndPointEqualToPoint(List<Curve> curves, XYZ point, double tolerance = Tolerance)
        {
            return curves.FirstOrDefault(c => c.GetEndPoint(0).IsAlmostEqualTo(point, tolerance) || c.GetEndPoint(1).IsAlmostEqualTo(point, tolerance));
        }

        public static bool AreConnected(Curve a, Curve b, double tolerance = Tolerance)
        {
            return GetConnectionPoint(a, b, tolerance) != null;
        }

        /// <summary>
        /// The end point the two curves share, or null.
        /// </summary>
        public static XYZ GetConnectionPoint(Curve a, Curve b, double tolerance = Tolerance)
        {
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    if (a.GetEndPoint(i).IsAlmostEqualTo(b.GetEndPoint(j), tolerance))
                        return a.GetEndPoint(i);
            return null;
        }

        /// <summary>
        /// The first curve of the side that shares an end point with a curve of the loop.
        /// </summary>
        public static Curve GetCurveConnectedToLoop(List<Curve> side, List<Curve> loop)
        {
            if (side == null || loop == null) return null;
            return side.FirstOrDefault(s => loop.Any(l => !l.AreEqualInAnyDirection(s, Tolerance) && AreConnected(s, l)));
        }

        /// <summary>
        /// Finds a curve of the side (primary) joined to a curve of the other set (secondary).
        /// Both are null when the sets do not touch.
        /// </summary>
        public static void FindConnectedCurves(List<Curve> side, List<Curve> from, out Curve primaryConnection, out Curve secondaryConnection)
        {
            primaryConnection = null;
            secondaryConnection = null;
            if (side == null || from == null) return;
            foreach (var s in side)
            {
                var f = from.FirstOrDefault(x => !x.AreEqualInAnyDirection(s, Tolerance) && AreConnected(s, x));
                if (f != null)
                {
                    primaryConnection = s;
                    secondaryConnection = f;
                    return;
                }
            }
        }

        /// <summary>
        /// Chains the curves and, when one curve is missing to close the chain, adds it as a
        /// line from the chain's end to its start.
        /// </summary>
        public static List<Curve> TryToCloseLoopByOneMissing(List<Curve> curves)
        {
            var chain = curves.GetContiguosCurves(false);
            if (chain.Count == 0) return chain;
            var end = chain.Last().GetEndPoint(1);
            var start = chain.First().GetEndPoint(0);
            if (!end.IsAlmostEqualTo(start, Tolerance))
                chain.Add(Line.CreateBound(end, start));
            return chain;
        }

        public static Arc NewArc(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            return Arc.Create(end0, end1, pointOnArc);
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
