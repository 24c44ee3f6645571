/*
 * Checks how ProfileCurveUtils splits a planar profile into left, right, top and bottom curve
 * lists, given which direction counts as left and which as up. Every shape lies in the XZ plane
 * built by P, with -X passed as left and +Z as up. Loop closes its points into a chain of lines,
 * the last one running back to the first. Is accepts a side only if it holds exactly one curve
 * joining the two points in either direction, so direction is asserted separately where it
 * matters.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.GeometryAnalyzer.Analyzers;
using MilaTix.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using Xunit;

namespace MilaTix.Tests
{
    public class GeometryTests
    {
        private static XYZ P(double x, double z) => new XYZ(x, 0, z);

        /// <summary>
        /// The modulo wraps the last index to zero, so n points give n lines and the loop closes;
        /// three points give three lines.
        /// </summary>
        private static List<Curve> Loop(params XYZ[] pts) =>
            pts.Select((p, i) => (Curve)Line.CreateBound(p, pts[(i + 1) % pts.Length])).ToList();

        private static bool Is(List<Curve> side, XYZ a, XYZ b) =>
            side.Count == 1 && (side[0].GetEndPoint(0).IsAlmostEqualTo(a) && side[0].GetEndPoint(1).IsAlmostEqualTo(b)
                                || side[0].GetEndPoint(0).IsAlmostEqualTo(b) && side[0].GetEndPoint(1).IsAlmostEqualTo(a));

        [Fact]
        public void ProfileOfRectangularFace_IsSplitIntoFourSides()
        {
            // A wall face 4 wide, 3 high, in the XZ plane; left is -X, top is +Z.
            var face = new PlanarFace(new List<CurveLoop> { CurveLoop.Create(Loop(P(0, 0), P(4, 0), P(4, 3), P(0, 3))) });

            var pcm = ProfileCurveUtils.GetFaceProfileModel(face, -XYZ.BasisX, XYZ.BasisZ);

            Assert.True(Is(pcm.LeftSideCurves, P(0, 0), P(0, 3)));
            Assert.True(Is(pcm.RightSideCurves, P(4, 0), P(4, 3)));
            Assert.True(Is(pcm.TopCurves, P(0, 3), P(4, 3)));
            Assert.True(Is(pcm.BottomCurves, P(0, 0), P(4, 0)));
            // Top and bottom run left to right.
            Assert.True(pcm.TopCurves[0].GetEndPoint(0).IsAlmostEqualTo(P(0, 3)));
            Assert.True(pcm.BottomCurves[0].GetEndPoint(0).IsAlmostEqualTo(P(0, 0)));
        }

        /// <summary>
        /// The points run (0,0), (4,0), (4,2), (2,2), (2,3), (0,3). The three top curves are the
        /// run at z = 2, the run at z = 3 and the step at x = 2 between them, and the right side
        /// stops at z = 2.
        /// </summary>
        [Fact]
        public void LoopWithStepOnTop_KeepsBothTopCurvesAndTheStep()
        {
            // An L-shaped profile: the top falls from 3 to 2 at x = 2.
            var loop = Loop(P(0, 0), P(4, 0), P(4, 2), P(2, 2), P(2, 3), P(0, 3));

            var pcm = loop.GetProfileCurveModel(-XYZ.BasisX, XYZ.BasisZ);

            Assert.Equal(3, pcm.TopCurves.Count);
            Assert.True(Is(pcm.LeftSideCurves, P(0, 0), P(0, 3)));
            Assert.True(Is(pcm.RightSideCurves, P(4, 0), P(4, 2)));
            // Each side keeps the direction its curve has in the given loop.
            Assert.All(pcm.TopCurves.Concat(pcm.BottomCurves), c => Assert.Contains(loop, l => l.GetEndPoint(0).IsAlmostEqualTo(c.GetEndPoint(0)) && l.GetEndPoint(1).IsAlmostEqualTo(c.GetEndPoint(1))));
        }

        /// <summary>
        /// Loop makes the lines (0,0)-(4,0), (4,0)-(0,3) and (0,3)-(0,0), so the slanted edge is
        /// expected as the right side.
        /// </summary>
        [Fact]
        public void TriangularFace_IsSplitByTheTriangleRoutine_WithSidesInLoopDirection()
        {
            var face = new PlanarFace(new List<CurveLoop> { CurveLoop.Create(Loop(P(0, 0), P(4, 0), P(0, 3))) });
            var rectangle = new PlanarFace(new List<CurveLoop> { CurveLoop.Create(Loop(P(0, 0), P(4, 0), P(4, 3), P(0, 3))) });

            var pcm = ProfileCurveUtils.GetFaceProfileModel(face, -XYZ.BasisX, XYZ.BasisZ);

            Assert.True(Is(pcm.LeftSideCurves, P(0, 0), P(0, 3)));
            Assert.True(Is(pcm.BottomCurves, P(0, 0), P(4, 0)));
            Assert.True(Is(pcm.RightSideCurves, P(4, 0), P(0, 3)));
            // The left side runs as in a rectangle's profile: up, with the clockwise loop.
            Assert.True(pcm.LeftSideCurves[0].GetEndPoint(1).IsAlmostEqualTo(P(0, 3)));
            Assert.True(ProfileCurveUtils.GetFaceProfileModel(rectangle, -XYZ.BasisX, XYZ.BasisZ).LeftSideCurves[0].GetEndPoint(1).IsAlmostEqualTo(P(0, 3)));
        }

        /// <summary>
        /// The empty precollector must give an empty collection, not null, even when both arguments
        /// are null.
        /// </summary>
        [Fact]
        public void EmptyCutsPrecollector_ReturnsNoCuts()
        {
            Assert.Empty(new CutsPrecollectorEmpty().CollectPossibleCuts(null, null));
        }
    }
}
