/*
 * Point and curve tests against a plane, all resting on the absolute distance along the plane's
 * normal, checked against a default tolerance of 0.0001.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Geometry.Extensions
{
    public static class PlaneExtensions
    {
        private const double Tolerance = 0.0001;

        /// <summary>
        /// Projects the offset from the plane's origin onto its normal, e.g. origin (0,0,0), normal
        /// (0,0,1) and point (3,4,-2) give 2.
        /// </summary>
        public static double DistanceTo(this Plane plane, XYZ point) => Math.Abs((point - plane.Origin).DotProduct(plane.Normal));

        public static bool IsPointOnPlane(this Plane plane, XYZ point, double tolerance = Tolerance) => plane.DistanceTo(point) <= tolerance;

        /// <summary>
        /// True when the whole curve lies in the plane.
        /// </summary>
        public static bool IsCurveOnPlane(this Plane plane, Curve curve) => curve.Tessellate().All(p => plane.IsPointOnPlane(p));

        public static bool IsOnPlane(this Plane plane, Curve curve) => plane.IsCurveOnPlane(curve);

        /// <summary>
        /// True when either end touches the plane, even if the rest of the curve leaves it.
        /// </summary>
        public static bool IsCurveOnPlaneByAtleasOneEndPoint(this Plane plane, Curve curve) =>
            plane.IsPointOnPlane(curve.GetEndPoint(0)) || plane.IsPointOnPlane(curve.GetEndPoint(1));
    }
}
