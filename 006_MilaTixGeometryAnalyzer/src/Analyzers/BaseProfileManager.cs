using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Geometry;
using MilaTix.Geometry.DataClasses;
using MilaTix.GeometryAnalyzer.ValueObjects;

namespace MilaTix.GeometryAnalyzer.Analyzers
{
    /// <summary>
    /// Reads a face's outer profile and splits a profile into its sides.
    /// </summary>
    public static class BaseProfileManager
    {
        /// <summary>
        /// The face's outer loop: the longest of its edge loops.
        /// </summary>
        public static CurveArray CalculateProfileFromFace(PlanarFace face)
        {
            var result = new CurveArray();
            var outer = face.GetEdgesAsCurveLoops().OrderByDescending(l => l.GetExactLength()).FirstOrDefault();
            if (outer != null)
            {
                foreach (var c in outer) result.Append(c);
            }
            return result;
        }

        public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, XYZ leftDir, XYZ topDir, bool fixTopBottomDirections)
        {
            return GetProfileCurveModel(profile.Cast<Curve>().ToList(), leftDir, topDir, fixTopBottomDirections);
        }

        /// <summary>
        /// Bounds the loop by planes at its extremes along leftDir and topDir and splits it by
        /// them. With fixTopBottomDirections the top and bottom curves run left to right.
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModel(List<Curve> loop, XYZ leftDir, XYZ topDir, bool fixTopBottomDirections)
        {
            if (loop == null || loop.Count == 0) return null;
            var left = leftDir.Normalize();
            var top = topDir.Normalize();
            var points = loop.SelectMany(c => c.Tessellate()).ToList();
            var boundary = new BoundingPlanes
            {
                Left = Plane.CreateByNormalAndOrigin(left, points.OrderByDescending(p => p.DotProduct(left)).First()),
                Right = Plane.CreateByNormalAndOrigin(-left, points.OrderBy(p => p.DotProduct(left)).First()),
                Top = Plane.CreateByNormalAndOrigin(top, points.OrderByDescending(p => p.DotProduct(top)).First()),
                Bottom = Plane.CreateByNormalAndOrigin(-top, points.OrderBy(p => p.DotProduct(top)).First())
            };

            var pcm = ProfileCurveUtils.GetProfileCurveModelByBoundingPlanes(loop, boundary);
            if (pcm != null && fixTopBottomDirections)
            {
                pcm.TopCurves = RunAgainst(pcm.TopCurves, left);
                pcm.BottomCurves = RunAgainst(pcm.BottomCurves, left);
            }
            return pcm;
        }

        private static List<Curve> RunAgainst(List<Curve> curves, XYZ direction)
        {
            if (curves == null) return null;
            return curves
                .Select(c => (c.GetEndPoint(1) - c.GetEndPoint(0)).DotProduct(direction) > 0 ? c.CreateReversed() : c)
                .OrderByDescending(c => c.GetEndPoint(0).DotProduct(direction))
                .ToList();
        }
    }
}
