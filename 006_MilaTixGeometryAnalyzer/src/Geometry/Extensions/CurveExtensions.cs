using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Geometry.Extensions
{
    public static class CurveExtensions
    {
        private const double Tolerance = 0.0001;

        /// <summary>
        /// A new unbound line through the line's origin along its direction; the line itself is
        /// not changed.
        /// </summary>
        public static Line MakeLineUnbound(this Line line) => Line.CreateUnbound(line.Origin, line.Direction);

        /// <summary>
        /// True when every point of the curve lies on the other curve (which may be unbound).
        /// </summary>
        public static bool IsCurvesSubsetOrEqual(this Curve curve, Curve other, double tolerance = Tolerance)
        {
            return curve.Tessellate().All(p => other.Project(p).Distance <= tolerance);
        }

        public static bool AreEqual(this Curve curve, Curve other, double tolerance = Tolerance)
        {
            return curve.GetEndPoint(0).IsAlmostEqualTo(other.GetEndPoint(0), tolerance)
                   && curve.GetEndPoint(1).IsAlmostEqualTo(other.GetEndPoint(1), tolerance)
                   && curve.Evaluate(0.5, true).IsAlmostEqualTo(other.Evaluate(0.5, true), tolerance);
        }

        public static bool AreEqualInAnyDirection(this Curve curve, Curve other, double tolerance = Tolerance)
        {
            return curve.AreEqual(other, tolerance) || curve.AreEqual(other.CreateReversed(), tolerance);
        }

        /// <summary>
        /// Orders the curves into a chain, each starting where the previous one ends, beginning
        /// with the first curve. Unless keepDirections is set, a curve met the wrong way round is
        /// reversed. Curves that do not join the chain are appended at the end.
        /// </summary>
        public static List<Curve> GetContiguosCurves(this List<Curve> curves, bool keepDirections)
        {
            var rest = curves.ToList();
            var chain = new List<Curve>();
            if (rest.Count == 0) return chain;
            chain.Add(rest[0]);
            rest.RemoveAt(0);
            while (rest.Count > 0)
            {
                var end = chain.Last().GetEndPoint(1);
                var next = rest.FirstOrDefault(c => c.GetEndPoint(0).IsAlmostEqualTo(end, Tolerance));
                var reversed = false;
                if (next == null && !keepDirections)
                {
                    next = rest.FirstOrDefault(c => c.GetEndPoint(1).IsAlmostEqualTo(end, Tolerance));
                    reversed = next != null;
                }
                if (next == null) break;
                rest.Remove(next);
                chain.Add(reversed ? next.CreateReversed() : next);
            }
            chain.AddRange(rest);
            return chain;
        }

        /// <summary>
        /// Of the curves not parallel to the primary direction, the one lying farthest against
        /// it; ties go to the one farthest along the secondary direction.
        /// </summary>
        public static Curve FindCurveByTwoDirectionsNotParallelToPrimaryDirection(this List<Curve> curves, XYZ primaryDirection, XYZ secondaryDirection)
        {
            return curves
                .Where(c => !IsParallel(c, primaryDirection))
                .OrderBy(c => System.Math.Round(c.Evaluate(0.5, true).DotProduct(primaryDirection) / Tolerance))
                .ThenByDescending(c => c.Evaluate(0.5, true).DotProduct(secondaryDirection))
                .FirstOrDefault();
        }

        private static bool IsParallel(Curve curve, XYZ direction)
        {
            var d = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            return d.CrossProduct(direction.Normalize()).GetLength() < Tolerance;
        }
    }
}
