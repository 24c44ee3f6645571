/*
 * Splits a planar profile loop into left, right, top and bottom curve groups held in a
 * ProfileCurveModel, and finds cut-out loops along a chosen cut curve. The face, CurveArray and
 * loop entry points hand the split to BaseProfileManager. GetProfileCurveModelByBoundingPlanes
 * does its own split against four bounding planes and sends three-curve loops down a separate
 * path. In the bounding-plane paths, curves are claimed side by side from a working copy, and
 * CorrectCurvesDirectionsByInput then flips each claimed curve back to the direction it had in the
 * input loop. The door and corner cut-out methods walk an ordered curve list with a start/stop
 * flag and close each collected run into a loop; they and the bounding-plane entry catch every
 * exception and return an empty list or null.
 */
using Autodesk.Revit.DB;
using MilaTix.Geometry.DataClasses;
using MilaTix.Geometry.Extensions;
using MilaTix.Geometry.Comparers;
using MilaTix.GeometryAnalyzer.ValueObjects;
using MilaTix.Geometry;
using MilaTix.Utilities;
using MilaTix.ElementUtils;
using MilaTix.CollectionExtensions;
using System.Collections.Generic;
using System;
using System.Linq;

namespace MilaTix.GeometryAnalyzer.Analyzers
{
    public static class ProfileCurveUtils
    {
        /// <summary>
        /// Convenience overload that drops the computed profile; a null face gives null.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(PlanarFace face, XYZ leftDir, XYZ topDir, bool fixTopBottomDirections = true)
        {
            CurveArray faceProfile;
            return GetFaceProfileModel(face, leftDir, topDir, out faceProfile, fixTopBottomDirections);
        }
        /// <summary>
        /// Builds the profile from the face through BaseProfileManager, then splits it into sides;
        /// on a null face both the returned model and faceProfile stay null.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(PlanarFace face, XYZ leftDir, XYZ topDir, out CurveArray faceProfile, bool fixTopBottomDirections = true)
        {
            faceProfile = null;
            ProfileCurveModel result = null;

            if (face != null)
            {
                faceProfile = BaseProfileManager.CalculateProfileFromFace(face);

                result = BaseProfileManager.GetProfileCurveModel(faceProfile, leftDir, topDir, fixTopBottomDirections);

            }

            return result;
        }

        /// <summary>
        /// Splits an existing profile; a null or zero-size profile returns null without calling
        /// BaseProfileManager, and top/bottom direction fixing is always requested.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(CurveArray profile, XYZ leftDir, XYZ topDir)
        {
            ProfileCurveModel result = null;

            if (profile != null && profile.Size > 0)
            {
                result = BaseProfileManager.GetProfileCurveModel(profile, leftDir, topDir, true);
            }

            return result;
        }
        public static ProfileCurveModel GetProfileCurveModel(this List<Curve> loop, XYZ leftDir, XYZ topDir, bool directionOfCurvesIsDefinedByLoop = true)
        {
            var pcm = BaseProfileManager.GetProfileCurveModel(loop, leftDir, topDir, true);

            // Each side list is rebuilt so that any curve not found in loop in its current
            // direction is replaced by its reversed copy, making every side follow the loop's
            // orientation; skipped when directionOfCurvesIsDefinedByLoop is false.
            if (pcm != null && directionOfCurvesIsDefinedByLoop)
            {
                pcm.LeftSideCurves = CorrectCurvesDirectionsByInput(pcm.LeftSideCurves, loop);
                pcm.RightSideCurves = CorrectCurvesDirectionsByInput(pcm.RightSideCurves, loop);
                pcm.BottomCurves = CorrectCurvesDirectionsByInput(pcm.BottomCurves, loop);
                pcm.TopCurves = CorrectCurvesDirectionsByInput(pcm.TopCurves, loop);
            }

            return pcm;
        }
        /// <summary>
        /// Cuts along the model's bottom curves; unlike the list overload, the fallback to a second
        /// cut line is on by default here. A null model gives an empty list.
        /// </summary>
        public static List<List<Curve>> CalculateDoorVirtualClosedLoops(ProfileCurveModel partProfileModel, XYZ bottomToTopDirection = null, bool tryToCutWithMostBottom = true)
        {
            if (partProfileModel != null)
            {
                return CalculateDoorVirtualClosedLoops(partProfileModel.BottomCurves, bottomToTopDirection, tryToCutWithMostBottom);
            }
            return new List<List<Curve>>();
        }
        /// <summary>
        /// If sideCurves is empty or its first curve is not a Line, First or the cast throws, and
        /// the catch returns an empty list.
        /// </summary>
        public static List<List<Curve>> CalculateDoorVirtualClosedLoops(List<Curve> sideCurves, XYZ cutsInsideDirection = null, bool tryToCutWithMostBottom = false)
        {
            try
            {
                Curve line = (sideCurves.First() as Line).MakeLineUnbound();
                List<List<Curve>> virtualClosed = CalculateDoorVirtualClosedLoops(sideCurves, line, cutsInsideDirection);
                // The second attempt runs only when the first found no loop; its cut line comes
                // from the curve that sorts first under CurveByDirectionComparer with
                // cutsInsideDirection.
                if (virtualClosed.Count == 0 && tryToCutWithMostBottom)
                {
                    var cutWithOrder = sideCurves.OrderBy(x => x, new CurveByDirectionComparer(cutsInsideDirection, false));
                    line = (cutWithOrder.First() as Line).MakeLineUnbound();

                    virtualClosed = CalculateDoorVirtualClosedLoops(sideCurves, line, cutsInsideDirection);
                }
                return virtualClosed;
            }
            catch { }
            return new List<List<Curve>>();
        }
        /// <summary>
        /// Walks sideCurves in order against cutWith; a curve that does not touch the cut line
        /// opens a run, curves that do touch it are collected, and the next non-touching curve
        /// closes the run. Example: A (disjoint), B (touching), C (touching), D (disjoint) gives
        /// the run A, B, C, D, which is closed into one loop.
        /// </summary>
        public static List<List<Curve>> CalculateDoorVirtualClosedLoops(List<Curve> sideCurves, Curve cutWith, XYZ cutsInsideDirection = null)
        {
            List<List<Curve>> virtualClosed = new List<List<Curve>>();
            try
            {
                // Lists of three or fewer curves return an empty list.
                if (sideCurves.Count > 3)
                {
                    List<Curve> openedLoop = new List<Curve>();
                    bool startedCutting = false;
                    foreach (var curve in sideCurves)
                    {
                        var intersectionResult = curve.Intersect(cutWith);
                        if (intersectionResult == SetComparisonResult.Disjoint)
                        {
                            openedLoop.Add(curve);
                            // Flipping the flag means disjoint curves alternate between opening
                            // and closing a run, so the same curve type both starts and ends it.
                            startedCutting = !startedCutting;
                            // Reached only on the closing toggle; a run of two curves, an opener
                            // directly followed by a closer, is dropped without forming a loop.
                            if (openedLoop.Count > 0 && !startedCutting)
                            {
                                if (openedLoop.Count > 2)
                                {
                                    // A copy is passed, so openedLoop itself is not changed by the
                                    // closing call.
                                    var closedLoop = CurveUtils.TryToCloseLoopByOneMissing(openedLoop.ToList());
                                    
                                    bool isLoopCloseToInside = true;
                                    if (cutsInsideDirection != null)
                                    {
                                        XYZ cutWithMid = cutWith.Evaluate(0.5, false);
                                        // Majority vote: each curve's midpoint is measured from
                                        // the cut line's midpoint, and the loop is kept only if
                                        // more than half point along cutsInsideDirection. With 5
                                        // curves, 5 / 2 is 2 in integer division, so at least 3
                                        // must point inside.
                                        isLoopCloseToInside = closedLoop.Count(x => VectorUtils.IsVectorPointingToSide( VectorUtils.GetVector(cutWithMid, CurveUtils.GetMiddlePointOfCurve(x)), cutsInsideDirection)) > closedLoop.Count / 2;
                                    }

                                    if (isLoopCloseToInside)
                                    {
                                        // Kept loops are reordered into contiguous order before
                                        // being stored.
                                        virtualClosed.Add(closedLoop.GetContiguosCurves(false));
                                    }


                                }
                                openedLoop = new List<Curve>();
                            }
                        }
                        else
                        {
                            // An Overlap result discards the run and resets the flag; other
                            // non-disjoint results only add the curve while a run is open.
                            if (intersectionResult == SetComparisonResult.Overlap)
                            {
                                openedLoop = new List<Curve>();
                                startedCutting = false;
                            }
                            if (startedCutting)
                            {
                                openedLoop.Add(curve);
                            }
                        }
                    }
                }
            }
            catch { }
            // On an exception, loops closed before it are still returned.
            return virtualClosed;
        }

        /// <summary>
        /// Collects the curves between a curve lying on the cut line and a curve lying on topPlane,
        /// then closes them into one loop; a curve on bottomPlane stops the search.
        /// </summary>
        public static List<List<Curve>> CalculateCornerCutOutLoops(List<Curve> allCurves, Curve cutWithCurve, Plane topPlane, Plane bottomPlane, XYZ cutsInsideDirection = null)
        {
            List<List<Curve>> virtualClosed = new List<List<Curve>>();
            try
            {
                // Lists of four or fewer curves return an empty list.
                if (allCurves.Count > 4)
                {
                    // Cloned before MakeUnbound so the caller's curve keeps its bounds.
                    Curve cutWith = cutWithCurve.Clone();
                    cutWith.MakeUnbound();

                    // Rotates the list to start at the first curve on the cut line, e.g. index 3
                    // of 7 curves gives the order 3, 4, 5, 6, 0, 1, 2. An index of 0, or -1 when
                    // none matches, leaves the order unchanged.
                    int index = allCurves.FindIndex(c => c.IsCurvesSubsetOrEqual(cutWith));
                    if (index > 0)
                    {
                        List<Curve> allCurves2 = new List<Curve>();
                        allCurves2.AddRange(allCurves.GetRange(index, allCurves.Count - index));
                        var tmp = allCurves.GetRange(0, index);
                        allCurves2.AddRange(tmp);
                        allCurves = allCurves2;
                    }

                    List<Curve> openedLoop = new List<Curve>();
                    bool startedCutting = false;

                    foreach (var curve in allCurves)
                    {
                        // addCurve marks a curve that starts a run; closeCurve marks one that ends
                        // it, either by returning to the cut line or by reaching the top plane.
                        bool addCurve = !startedCutting && curve.IsCurvesSubsetOrEqual(cutWith);
                        bool isInsideTop = topPlane.IsCurveOnPlane(curve);
                        bool closeCurve = (startedCutting && curve.IsCurvesSubsetOrEqual(cutWith)) || (isInsideTop && !addCurve);
                        bool isExterior = bottomPlane.IsCurveOnPlane(curve);
                        // A curve on the bottom plane ends the scan at once, returning only loops
                        // already closed.
                        if (isExterior)
                        {
                            return virtualClosed;
                        }
                        // Meeting the cut line again during a run restarts the run from this curve
                        // instead of closing it.
                        if (startedCutting && curve.IsCurvesSubsetOrEqual(cutWith))
                        {
                            startedCutting = false;
                            openedLoop.Clear();
                            addCurve = true;
                            closeCurve = false;
                        }
                        // Start and end curves are never collected: continue skips them, so
                        // openedLoop holds only the curves in between.
                        if (addCurve || closeCurve)
                        {
                            startedCutting = addCurve;
                            if (closeCurve)
                            {
                                startedCutting = false;
                            }
                            // A loop is formed only when the run ends on the top plane with at
                            // least two collected curves; the method then returns after this first
                            // loop.
                            if (closeCurve && openedLoop.Count > 1 && isInsideTop)
                            {
                                List<Curve> closedLoop = SideCutOutAnalyzer.CloseLoop(openedLoop.ToList());
                                virtualClosed.Add(closedLoop);
                                openedLoop = new List<Curve>();
                                if (isInsideTop)
                                {
                                    return virtualClosed;
                                }
                            }

                            continue;
                        }


                        if (startedCutting)
                        {
                            openedLoop.Add(curve);
                        }
                    }
                }
            }
            catch { }
            return virtualClosed;
        }

        /// <summary>
        /// Takes all endpoints of the contour, picks the two extremes along pv.Right, and projects
        /// them perpendicularly onto a line in the pv.Right direction through the extreme point
        /// along pv.Top. The resulting line spans the contour's full extent along Right. A null or
        /// empty contour, or one with no points, gives null.
        /// </summary>
        public static Line CalculateLeftToRightLineByFaceOriginAndCurves(List<Curve> contour, PositionVectors pv)
        {
            Line horizontalLine = null;
            if (!CollectionUtils.IsNullOrEmptyIList(contour))
            {
                var source = MilaTix.Geometry.CurveUtils.GetPointsOfCurves(contour);
                if (!CollectionUtils.IsNullOrEmptyIList(source))
                {
                    var comparer = new XYZ_ByDirectionComparer(pv.Right);
                    source.Sort(comparer);
                    var rightPoint = source.First();
                    var leftPoint = source.Last();

                    comparer = new XYZ_ByDirectionComparer(pv.Top);
                    source.Sort(comparer);

                    // Base line through the point that sorts first along pv.Top, so both extremes
                    // end up at the same Top level.
                    var xPlane = LineUtils.NewLine(source.First(), pv.Right, false);

                    rightPoint = ProjectionUtils.GetPointProjectedWith90Deg(xPlane, rightPoint);
                    leftPoint = ProjectionUtils.GetPointProjectedWith90Deg(xPlane, leftPoint);

                    horizontalLine = LineUtils.NewLine(rightPoint, leftPoint, true);
                }
            }

            return horizontalLine;
        }
        /// <summary>
        /// Mirrors the left-to-right method with the axes swapped: extremes along pv.Top are
        /// projected onto a pv.Top-direction line through the point that sorts first along
        /// pv.Right.
        /// </summary>
        public static Line CalculateBottomToTopLineByFaceOriginAndCurves(List<Curve> contour, PositionVectors pv)
        {
            Line horizontalLine = null;
            if (!CollectionUtils.IsNullOrEmptyIList(contour))
            {
                var source = MilaTix.Geometry.CurveUtils.GetPointsOfCurves(contour);
                if (!CollectionUtils.IsNullOrEmptyIList(source))
                {
                    var comparer = new XYZ_ByDirectionComparer(pv.Top);
                    source.Sort(comparer);
                    var topPoint = source.First();
                    var bottomPoint = source.Last();

                    comparer = new XYZ_ByDirectionComparer(pv.Right);
                    source.Sort(comparer);

                    var xPlane = LineUtils.NewLine(source.First(), pv.Top, false);

                    topPoint = ProjectionUtils.GetPointProjectedWith90Deg(xPlane, topPoint);
                    bottomPoint = ProjectionUtils.GetPointProjectedWith90Deg(xPlane, bottomPoint);

                    horizontalLine = LineUtils.NewLine(topPoint, bottomPoint, true);
                }
            }

            return horizontalLine;
        }

        /// <summary>
        /// An empty loop returns null, as does any exception thrown while sorting or splitting.
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModelByBoundingPlanes(List<Curve> contourLoop, BoundingPlanes boundary, double curvesTolerance = 0.0001, Document doc = null)
        {
            try
            {
                if (contourLoop.IsEmpty())
                {
                    return null;
                }

                // Reorders the loop clockwise from its lowest-left point, using the Right and Top
                // plane normals as axes, so both fill methods see a fixed start and winding.
                List<Curve> SortedContourLoop = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(contourLoop, boundary.Right.Normal, boundary.Top.Normal);

                // Triangles go to their own path, because a slanted edge may lie on no bounding
                // plane at all.
                if (SortedContourLoop.Count == 3)
                {
                    return FillProfileSidesByBoundingPlanesFor3SidesLoop(boundary, SortedContourLoop, curvesTolerance);
                }

                return FillProfileSides(boundary, SortedContourLoop, curvesTolerance, doc);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Example: a right triangle with a vertical edge on Left, a horizontal edge on Bottom and
        /// a slanted edge. Left claims the vertical edge. No curve lies on Right, so the fallback
        /// picks the slanted edge: it touches Right and Bottom at one corner but lies on neither
        /// Bottom nor Top. The remaining horizontal edge touches Bottom and becomes BottomCurves,
        /// while TopCurves is left unset.
        /// </summary>
        private static ProfileCurveModel FillProfileSidesByBoundingPlanesFor3SidesLoop(BoundingPlanes BP, List<Curve> curves, double curvesTolerance = 0.0001)
        {
            if (curves.IsEmpty() || curves.Count < 3)
            {
                return null;
            }

            // Curves are removed from this list as sides claim them; directions are restored from
            // the untouched copy.
            List<Curve> loopCurves = curves.ToList();
            ProfileCurveModel pcm = new ProfileCurveModel();
            pcm.LeftSideCurves = curves.FindAll(x => BP.Left.IsCurveOnPlane(x));
            if (CollectionUtils.IsNullOrEmptyIList(pcm.LeftSideCurves))
            {
                // Fallback for a slanted side: a curve qualifies when an endpoint is on the side
                // plane and an endpoint is on Bottom or Top, but it does not lie along Bottom or
                // Top.
                pcm.LeftSideCurves = curves.FindAll(x =>
                {
                    if (BP.Left.IsCurveOnPlaneByAtleasOneEndPoint(x))
                    {
                        if (BP.Bottom.IsCurveOnPlaneByAtleasOneEndPoint(x) || BP.Top.IsCurveOnPlaneByAtleasOneEndPoint(x))
                        {
                            if (!BP.Bottom.IsCurveOnPlane(x) && !BP.Top.IsCurveOnPlane(x))
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                });
            }
            curves.RemoveAll(x => pcm.LeftSideCurves.Any(c => c.AreEqualInAnyDirection(x, curvesTolerance)));


            pcm.RightSideCurves = curves.FindAll(x => BP.Right.IsCurveOnPlane(x));
            if (CollectionUtils.IsNullOrEmptyIList(pcm.RightSideCurves))
            {
                pcm.RightSideCurves = curves.FindAll(x =>
                {
                    if (BP.Right.IsCurveOnPlaneByAtleasOneEndPoint(x))
                    {
                        if (BP.Bottom.IsCurveOnPlaneByAtleasOneEndPoint(x) || BP.Top.IsCurveOnPlaneByAtleasOneEndPoint(x))
                        {
                            if (!BP.Bottom.IsCurveOnPlane(x) && !BP.Top.IsCurveOnPlane(x))
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                });
            }
            curves.RemoveAll(x => pcm.RightSideCurves.Any(c => c.AreEqualInAnyDirection(x, curvesTolerance)));


            // The leftovers go entirely to one group: bottom if any of them touches the Bottom
            // plane by an endpoint, otherwise top.
            if (curves.Any(x => BP.Bottom.IsCurveOnPlaneByAtleasOneEndPoint(x)))
            {
                pcm.BottomCurves = curves.Select(x => x).ToList();
            }
            else
            {
                pcm.TopCurves = curves.Select(x => x).ToList();
            }

            pcm.BottomCurves = CorrectCurvesDirectionsByInput(pcm.BottomCurves, loopCurves);
            pcm.TopCurves = CorrectCurvesDirectionsByInput(pcm.TopCurves, loopCurves);
            pcm.LeftSideCurves = CorrectCurvesDirectionsByInput(pcm.LeftSideCurves, loopCurves);
            pcm.RightSideCurves = CorrectCurvesDirectionsByInput(pcm.RightSideCurves, loopCurves);
            return pcm;
        }

        /// <summary>
        /// Claims curves for left, then right, then top, then bottom from a shrinking copy. Because
        /// each claimed group is removed before the next search, a later contour walk cannot pick
        /// up curves already taken by an earlier side.
        /// </summary>
        private static ProfileCurveModel FillProfileSides(BoundingPlanes boundary, List<Curve> loopCurves, double curvesTolerance = 0.0001, Document doc = null)
        {
            if (loopCurves.IsEmpty())
            {
                return null;
            }

            List<Curve> curves = loopCurves.ToList();
            ProfileCurveModel pcm = new ProfileCurveModel();
            // Left takes every curve on the Left plane; when none does, a single curve is chosen
            // by FindCurveByTwoDirectionsNotParallelToPrimaryDirection using the Right and Top
            // normals.
            pcm.LeftSideCurves = curves.FindAll(x => boundary.Left.IsOnPlane(x));

            if (pcm.LeftSideCurves.IsEmpty())
            {
                pcm.LeftSideCurves.Add(curves.FindCurveByTwoDirectionsNotParallelToPrimaryDirection(boundary.Right.Normal, boundary.Top.Normal));
            }

            curves.RemoveAll(x => pcm.LeftSideCurves.Any(c => c.AreEqualInAnyDirection(x, curvesTolerance)));

            // With several left curves, FindCurvesBetween also moves the unclaimed curves it finds
            // between them into the left side.
            if (pcm.LeftSideCurves.Count > 1)
            {
                var fittedLines = CurvesAnalyzer.FindCurvesBetween(pcm.LeftSideCurves, curves, curvesTolerance);
                if (fittedLines.IsNotEmpty())
                {
                    pcm.LeftSideCurves.AddRange(fittedLines);
                    curves.RemoveAll(x => pcm.LeftSideCurves.Any(c => c.AreEqualInAnyDirection(x, curvesTolerance)));
                }
            }

            // Right side follows the same steps as the left, using the Left normal for its
            // fallback.
            pcm.RightSideCurves = curves.FindAll(x => boundary.Right.IsOnPlane(x));

            if (pcm.RightSideCurves.IsEmpty())
            {
                pcm.RightSideCurves.Add(curves.FindCurveByTwoDirectionsNotParallelToPrimaryDirection(boundary.Left.Normal, boundary.Top.Normal));
            }

            curves.RemoveAll(x => pcm.RightSideCurves.Any(c => c.AreEqualInAnyDirection(x, curvesTolerance)));

            if (pcm.RightSideCurves.Count > 1)
            {
                var fittedLines = CurvesAnalyzer.FindCurvesBetween(pcm.RightSideCurves, curves, curvesTolerance);
                if (fittedLines.IsNotEmpty())
                {
                    pcm.RightSideCurves.AddRange(fittedLines);
                    curves.RemoveAll(x => pcm.RightSideCurves.Any(c => c.AreEqualInAnyDirection(x, curvesTolerance)));
                }
            }

            // Top and bottom are found by contour walks: the top walk starts at the curve touching
            // the left side's last point along Top, the bottom walk at the curve touching the
            // right side's first point along Top.
            var comparer = new XYZ_ByDirectionComparer(boundary.Top.Normal);

            List<XYZ> pointsOfleft = CurveUtils.GetPointsOfCurves(pcm.LeftSideCurves);
            pointsOfleft.Sort(comparer);

            // Throws when the left side has no points; the exception is caught by
            // GetProfileCurveModelByBoundingPlanes, which then returns null.
            var topPoint = pointsOfleft.Last();

            var tempCurve = CurveUtils.GetCurveByEndPointEqualToPoint(curves, topPoint, curvesTolerance);
            pcm.TopCurves = CurvesAnalyzer.FindContourLoop(tempCurve, curves, curvesTolerance, doc);
            if (pcm.TopCurves.IsNotEmpty())
            {
                pcm.TopCurves.ForEach(x => curves.RemoveAll(c => c.AreEqualInAnyDirection(x, curvesTolerance)));
            }


            List<XYZ> pointsOfright = CurveUtils.GetPointsOfCurves(pcm.RightSideCurves);
            pointsOfright.Sort(comparer);

            var bottomPoint = pointsOfright.First();

            tempCurve = CurveUtils.GetCurveByEndPointEqualToPoint(curves, bottomPoint, curvesTolerance);
            pcm.BottomCurves = CurvesAnalyzer.FindContourLoop(tempCurve, curves, curvesTolerance, doc);
            if (pcm.BottomCurves.IsNotEmpty())
            {
                pcm.BottomCurves.ForEach(x => curves.RemoveAll(c => c.AreEqualInAnyDirection(x, curvesTolerance)));
            }


            // Side lists are put in walking order, starting from the left curve connected to the
            // bottom curves and the right curve connected to the top curves.
            Curve LeftBottomConnectedCurve = CurveUtils.GetCurveConnectedToLoop(pcm.LeftSideCurves, pcm.BottomCurves);
            pcm.LeftSideCurves = CurvesAnalyzer.FindContourLoop(LeftBottomConnectedCurve, pcm.LeftSideCurves, curvesTolerance, doc);

            Curve RightBottomConnectedCurve = CurveUtils.GetCurveConnectedToLoop(pcm.RightSideCurves, pcm.TopCurves);
            pcm.RightSideCurves = CurvesAnalyzer.FindContourLoop(RightBottomConnectedCurve, pcm.RightSideCurves, curvesTolerance, doc);

            // Directions are restored against loopCurves, the caller's list, which is not changed
            // by the removals above.
            pcm.LeftSideCurves = CorrectCurvesDirectionsByInput(pcm.LeftSideCurves, loopCurves);
            pcm.RightSideCurves = CorrectCurvesDirectionsByInput(pcm.RightSideCurves, loopCurves);
            pcm.BottomCurves = CorrectCurvesDirectionsByInput(pcm.BottomCurves, loopCurves);
            pcm.TopCurves = CorrectCurvesDirectionsByInput(pcm.TopCurves, loopCurves);
            return pcm;
        }

        /// <summary>
        /// Returns a new list in which every curve matched by AreEqual in the input keeps its
        /// direction and every other curve is reversed; an empty input is returned as the same
        /// list.
        /// </summary>
        private static List<Curve> CorrectCurvesDirectionsByInput(List<Curve> curvesToFix, List<Curve> inputCurves)
        {
            if (curvesToFix.IsEmpty())
            {
                return curvesToFix;
            }

            List<Curve> result = new List<Curve>();
            foreach (var curve in curvesToFix)
            {
                // Curves that match no input curve in either direction are also reversed, so the
                // input is expected to contain every curve in some direction.
                if (inputCurves.Find(x => x.AreEqual(curve, 0.0001)) != null)
                {
                    result.Add(curve);
                }
                else
                {
                    result.Add(curve.CreateReversed());
                }
            }
            return result;
        }

        /// <summary>
        /// Orders sideToReorder as a connected chain that starts at the curve joining the primary
        /// side, or the secondary side if the primary side has no connection. Without a connection,
        /// or when the walk cannot cover all curves, a copy in the original order is returned.
        /// </summary>
        public static List<Curve> OrderedAndReversedCurves(List<Curve> sideToReorder, List<Curve> primarySideFrom, List<Curve> secondarySideFrom)
        {
            List<Curve> curves = sideToReorder.Select(x => x).ToList();
            Curve primaryConnection = null;
            Curve secondaryConnection = null;
            CurveUtils.FindConnectedCurves( sideToReorder, primarySideFrom, out primaryConnection, out secondaryConnection);
            if (primaryConnection == null && secondaryConnection == null)
            {
                CurveUtils.FindConnectedCurves(sideToReorder, secondarySideFrom, out primaryConnection, out secondaryConnection);
            }

            if (primaryConnection != null && secondaryConnection != null)
            {
                XYZ pointOfConnection = CurveUtils.GetConnectionPoint(primaryConnection, secondaryConnection);
                // Reversing puts the connection point at the start, so the contour walk runs away
                // from the neighbouring side.
                if (!CurveUtils.GetEndPoint(primaryConnection, 0).IsTwoPointsEqualByDoubleComparison(pointOfConnection))
                {
                    primaryConnection = CurveUtils.ReverseCurve(primaryConnection);
                }

                var orderedCurves = CurvesAnalyzer.FindContourLoop(primaryConnection, sideToReorder);

                // The walked order is used only when it contains exactly as many curves as the
                // input; otherwise the original order is kept.
                if (orderedCurves != null && orderedCurves.Count == curves.Count)
                {
                    curves = orderedCurves;
                }
            }
            return curves;
        }
    }
}
