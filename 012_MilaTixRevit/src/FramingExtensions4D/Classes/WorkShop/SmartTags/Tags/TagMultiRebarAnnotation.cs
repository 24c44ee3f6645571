/*
 * Wraps a Revit multi-reference rebar annotation so the tag-overlap logic can treat it as an
 * ITagElement, and holds the static helpers that work out where that annotation goes. The factory
 * decides whether placement follows the rebar or its host, then clones the tagging details so the
 * helpers can rewrite them freely. The helpers pick the rebar orientation and dimension line
 * direction, move the annotation point to the nearest or preferred host edge, build the annotation
 * options, and nudge the tag head by the tag size and bar spacing. Once wrapped, moving the tag
 * head updates the stored options and relocates the annotation element together.
 */
using System.Collections.Generic;
using System.Linq;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MilaTix.Geometry.Extensions;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap;
using MilaTix.Utilities;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.DimensionsUtils;
using Autodesk.Revit.DB.Structure;
using MilaTix.Utilities.GenericUtils;
using MilaTix.Utilities.SerializationUtils;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Tags
{
    internal partial class TagMultiRebarAnnotation : TagOverlap.ITagElement
    {
        /// <summary>
        /// The annotation element itself: GetElement returns it, ChangeTypeId returns its id, and
        /// the TagHeadPosition setter relocates it.
        /// </summary>
        private readonly MultiReferenceAnnotation _mra;
        /// <summary>
        /// Read only in get_BoundingBox, where a missing box for this tag makes the whole result
        /// null.
        /// </summary>
        private readonly IndependentTag _tag;
        /// <summary>
        /// Holds the current leader flag and dimension line origin; HasLeader and TagHeadPosition
        /// read and write this object rather than the element.
        /// </summary>
        private readonly MultiReferenceAnnotationOptions _options;
        public bool HasLeader { 
            get => _options.TagHasLeader;
            set => _options.TagHasLeader = value;
        }
        /// <summary>
        /// Always reports an attached leader end, and values assigned to it are dropped.
        /// </summary>
        public LeaderEndCondition LeaderEndCondition { set { } get => LeaderEndCondition.Attached; }
        /// <summary>
        /// Maps to the options' DimensionLineOrigin, not their TagHeadPosition; the setter writes
        /// the options and moves the element with SetLocationPoint, so both stay at the same point.
        /// </summary>
        public XYZ TagHeadPosition
        {
            get => _options.DimensionLineOrigin;
            set
            {
                _options.DimensionLineOrigin = value;
                _mra.SetLocationPoint(value);
            }
        }
        public TagOrientation TagOrientation { get; set; }
        public XYZ PrimaryRebarAnnotationPosition { get; set; }

        /// <summary>
        /// The factory stores the caller's original details here, not the clone it used for
        /// placement.
        /// </summary>
        public TaggingDetails TaggingDetails { get; set; }
        public TaggingDetails TaggingDetailsExec { get; set; }

        public double DimensionTypeSnapDistance { get; set; }
        public TagMultiRebarAnnotation(MultiReferenceAnnotation mra, MultiReferenceAnnotationOptions options, IndependentTag tag)
        {
            _mra = mra;
            _options = options;
            _tag = tag;
        }

        /// <summary>
        /// Transforms all eight corners of the box into world coordinates and measures their spread
        /// along rightDir and upDir. Example: Min (0,0,0), Max (2,1,3), identity transform,
        /// rightDir X, upDir Z gives w = 2 and h = 3. A null box yields (0, 0).
        /// </summary>
        public static (double w, double h) GetTagSizeInView(BoundingBoxXYZ bbox, XYZ rightDir, XYZ upDir)
        {
            if (bbox == null) return (0, 0);
            var t = bbox.Transform;
            var corners = new List<XYZ>();
            for (int xi = 0; xi <= 1; xi++)
                for (int yi = 0; yi <= 1; yi++)
                    for (int zi = 0; zi <= 1; zi++)
                    {
                        double x = xi == 0 ? bbox.Min.X : bbox.Max.X;
                        double y = yi == 0 ? bbox.Min.Y : bbox.Max.Y;
                        double z = zi == 0 ? bbox.Min.Z : bbox.Max.Z;
                        var local = new XYZ(x, y, z);
                        var world = t.OfPoint(local);
                        corners.Add(world);
                    }

            var projectedRight = new List<double>();
            var projectedUp = new List<double>();
            foreach (var c in corners)
            {
                var pr = c.DotProduct(rightDir);
                var pu = c.DotProduct(upDir);
                projectedRight.Add(pr);
                projectedUp.Add(pu);
            }

            double w = projectedRight.Max() - projectedRight.Min();
            double h = projectedUp.Max() - projectedUp.Min();

            // When the view's up direction is neither +Z nor −Z within 0.0001, the projected sizes
            // are discarded and the Z-plane measurement from TagOverlapFixer is returned instead.
            if (!upDir.IsAlmostEqualTo(XYZ.BasisZ, 0.0001)
                && !upDir.IsAlmostEqualTo(-XYZ.BasisZ, 0.0001))
            {
                var dim = TagOverlapFixer.GetTagDimensionsOnPlaneZ(bbox, rightDir);
                return (dim.Item1, dim.Item2);
            }

            return (w, h);
        }

        /// <summary>
        /// Builds a wrapped annotation for one rebar. When dimensioning is not from the rebar, or
        /// either preferred axis is NonRebarAnchored, the host of the rebar becomes the reference
        /// element and a host positioner is created; otherwise that positioner stays null.
        /// </summary>
        public static TagMultiRebarAnnotation FactoryMultiReferenceAnnotation(Document doc, View view,
            PlacePointInPrefferedElementEdgePosition positioner, TaggingDetails tagD, ElementType tagFamily,
            Transform linkedElTransform, Element elForTagPositioning, Rebar rebar)
        {
            PlacePointInPrefferedElementEdgePosition rebarHostPositioner = null;
            if (tagD.PreferredPosition.AnnotationRebarInfo.DimensionFromRebar == false ||
                tagD.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.NonRebarAnchored ||
                tagD.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.NonRebarAnchored)
            {
                elForTagPositioning = RebarUtils.GetHost(rebar);
                rebarHostPositioner = new PlacePointInPrefferedElementEdgePosition(elForTagPositioning, view,
                    linkedElTransform);
            }

            // Placement works on an XML-serialized copy because the placement helpers write sides,
            // offsets and orientation into the details they receive; this keeps the caller's
            // object unchanged.
            var tagDetails = Serializer.CloneObjectByXmlSerialization(tagD);
            var tag = FactoryMultiReferenceAnnotation(doc, view, tagDetails, rebar, tagFamily as MultiReferenceAnnotationType, positioner, rebarHostPositioner);
         
            // The returned wrapper keeps the caller's unmodified details, not the clone that was
            // adjusted during placement.
            tag.TaggingDetails = tagD;
            return tag;
        }

        /// <summary>
        /// Chooses a direction and offset multiplier from the preferred position. The checks run in
        /// order, so a vertical Up or Down rule overrides a Left or Right choice made earlier.
        /// </summary>
        private static XYZ FindDefaultOffsetForNonOverlaping(View view, TaggingDetails tagD, DimensionType dimType)
        {
            var direction = XYZ.Zero;
            var multLength = 0D;
            if (tagD.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
            {
                direction = view.RightDirection.Negate();
                multLength = tagD.PreferredPosition.AnnotationRebarInfo.HorizontalDimensionTypeOffset;
            }
            if (tagD.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right)
            {
                direction = view.RightDirection;
                multLength = tagD.PreferredPosition.AnnotationRebarInfo.HorizontalDimensionTypeOffset;
            }
            if (tagD.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Up)
            {
                direction = view.UpDirection;
                multLength = tagD.PreferredPosition.AnnotationRebarInfo.VerticalDimensionTypeOffset;
            }
            if (tagD.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Down)
            {
                direction = view.UpDirection.Negate();
                multLength = tagD.PreferredPosition.AnnotationRebarInfo.VerticalDimensionTypeOffset;
            }
            var offsetTemp = XYZ.Zero;
            if (direction != XYZ.Zero && dimType != null)
            {
                // The offset is the dimension type's snap distance times the configured
                // multiplier, scaled to model size by the view scale. Example: snap 0.01,
                // multiplier 2, scale 50 gives a length of 1.0 along the chosen direction. Without
                // a dimension type the offset stays zero.
                var snapDistance = dimType.GetSnapDistance() * multLength;
                offsetTemp = direction * snapDistance * view.Scale;
            }

            return offsetTemp;
        }

        /// <summary>
        /// Only horizontal rebar is affected. The tag's type is looked up as a FamilySymbol, and
        /// its family parameters are scanned for the one whose built-in id equals the fixed value
        /// below.
        /// </summary>
        private static void FixTagSizesIfRotateWithFamily(Document doc, RebarOrientation rebarOrientation,
            IndependentTag tag, ref double tagSizeHand, ref double tagSizeUp)
        {
            if (rebarOrientation == RebarOrientation.Horizontal)
            {
                var type = tag.GetTypeId();
                var familySymbol = doc.GetElement(type) as FamilySymbol;
                if (familySymbol != null)
                {
                    foreach (Parameter param in familySymbol.Family.Parameters)
                    {
                        if ((long)((param.Definition as InternalDefinition).BuiltInParameter) == -1012807)
                        {
                            // A value of 1 swaps the two sizes so the width and height follow the
                            // tag's turned layout. The loop stops at the first matching parameter
                            // whether it swaps or not.
                            if (param.AsInteger() == 1)
                            {
                                GenericUtils.SwapUtills.Swap(ref tagSizeHand, ref tagSizeUp);
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the tag head for vertical rebar according to the second preferred position and the
        /// tag orientation. Only the vertical shifts from the first three cases are collected into
        /// the returned vector; the later sideways shifts move the tag but are not included in it.
        /// </summary>
        private static XYZ VerticalRebarPositioning(View view, TaggingDetails tagD, IndependentTag tag, double tagSizeHand, double tagSizeUp, double rebarDimSizeBtwBars)
        {
            var mod = XYZ.Zero;
            if (tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.InWall
                && tagD.TagOrientation == TagOrientation.Vertical)
            {
                // Example: InWall with a vertical tag and tagSizeHand 0.4 moves the head 0.2 down,
                // centering the rotated tag on its anchor.
                mod += view.UpDirection * (-1 * tagSizeHand * 0.5);
                tag.TagHeadPosition = tag.TagHeadPosition + mod;
            }

            if (tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.Up
                && tagD.TagOrientation == TagOrientation.Horizontal)
            {
                mod += view.UpDirection * tagSizeUp * 0.25;
                tag.TagHeadPosition += mod;
            }

            if (tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.Down)
            {
                if (tagD.TagOrientation == TagOrientation.Horizontal)
                {
                    mod += view.UpDirection * (-tagSizeUp) * 0.25;
                    tag.TagHeadPosition += mod;
                }
                else if (tagD.TagOrientation == TagOrientation.Vertical)
                {
                    // A vertical tag below the bars drops by its full hand size, so a size of 0.4
                    // moves it 0.4 down.
                    mod += view.UpDirection * (-tagSizeHand);
                    tag.TagHeadPosition = tag.TagHeadPosition + mod;
                }
            }

            if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right || tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
            {
                if (tagD.TagOrientation == TagOrientation.Vertical)
                {
                    var mult = 1;
                    if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
                    {
                        mult = -1;
                    }
                   
                    // A vertical tag moves half the bar spacing sideways, to the right or (with
                    // mult −1) to the left.
                    tag.TagHeadPosition += mult * view.RightDirection * rebarDimSizeBtwBars * 0.5;
                }
            }
            if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.InWall
                || tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left
                || tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right)
            {
                if (tagD.TagOrientation == TagOrientation.Horizontal)
                {

                    // For a horizontal tag, Left and Right shift by half the spacing and InWall
                    // stays centred (mult 0). Left then moves a full tag width further, so spacing
                    // 1.0 and tagSizeHand 0.6 give 1.1 to the left; InWall moves only half the
                    // width, 0.3 to the left.
                    var mult = 0.0D;
                    if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
                    {
                        mult = -0.5;
                    }
                    if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right)
                    {
                        mult = 0.5;
                    }

                    tag.TagHeadPosition += mult * view.RightDirection * rebarDimSizeBtwBars;
                    if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
                    {
                        tag.TagHeadPosition += -1 * view.RightDirection * tagSizeHand;
                    }

                    if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.InWall)
                    {
                        tag.TagHeadPosition += (-0.5) * view.RightDirection * (tagSizeHand);
                    }
                }
            }
            return mod;
        }

        /// <summary>
        /// Mirrors the vertical case for horizontal rebar: sideways rules use tagSizeUp and
        /// tagSizeHand, and Up or Down rules use the bar spacing along the view's up direction.
        /// </summary>
        private static XYZ HorizontalRebarPositioning(View view, TaggingDetails tagD, IndependentTag tag, double tagSizeHand, double tagSizeUp, double rebarDimSizeBtwBars)
        {
            var mod = XYZ.Zero;
            if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left
                && tagD.TagOrientation == TagOrientation.Vertical)
            {
                mod += view.RightDirection * (-1 * tagSizeUp * 0.25);
                tag.TagHeadPosition += mod;
            }

            if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right
                && tagD.TagOrientation == TagOrientation.Vertical)
            {
                mod += view.RightDirection * tagSizeUp * 0.25;
                tag.TagHeadPosition += mod;
            }

            if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.InWall
                || tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
            {
                if (tagD.TagOrientation == TagOrientation.Horizontal)
                {
                    // The returned vector gets the unscaled width, but the head moves only multX
                    // times it. Example: InWall, tagSizeHand 0.6 moves 0.3 left while the vector
                    // returned is 0.6 to the right.
                    var multX = -0.5;
                    if (tagD.PreferredPosition2nd.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
                    {
                        multX = -1;
                    }
                    mod += view.RightDirection * tagSizeHand;
                    tag.TagHeadPosition += multX * mod;
                }
            }

            if (tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.Up
                || tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.Down)
            {
                var mult = 1;
                if (tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.Down)
                {
                    mult = -1;
                }
                // Half the bar spacing up or down; with spacing 1.0 and Down the head drops 0.5.
                // These moves are not added to the returned vector.
                tag.TagHeadPosition += mult*view.UpDirection * rebarDimSizeBtwBars * 0.5;

                if (tagD.TagOrientation == TagOrientation.Vertical
                    && tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.Down)
                {
                    // A vertical tag placed below also drops by its full hand size so that it sits
                    // clear of the bars.
                    tag.TagHeadPosition += mult * view.UpDirection * tagSizeHand * 1;
                }
            }

            if (tagD.PreferredPosition2nd.TagginRulePositionVertical == TagginRulePositionVertical.InWall)
            {
                if (tagD.TagOrientation == TagOrientation.Vertical)
                {
                    tag.TagHeadPosition += (-1) * view.UpDirection * tagSizeHand * 0.5;
                }
            }

            return mod;
        }

        /// <summary>
        /// Tag head and dimension line origin start at the same point. The plane normal is the view
        /// direction, so the dimension lies in the view plane. Exactly one element, the given
        /// rebar, is dimensioned.
        /// </summary>
        private static MultiReferenceAnnotationOptions CreateMultiReferenceAnnotationOptions(View view, TaggingDetails tagD, Rebar rebar,  MultiReferenceAnnotationType type,  XYZ dimensionLineDirection, XYZ pstRebarAnnotation)
        {
            var options = new MultiReferenceAnnotationOptions(type)
            {
                TagHasLeader = tagD.LeaderConfig.TagWithLeader,
                TagHeadPosition = pstRebarAnnotation,
                DimensionLineOrigin = pstRebarAnnotation,
                DimensionPlaneNormal = view.ViewDirection,
                DimensionLineDirection = dimensionLineDirection
            };
            var rebs = new List<ElementId> { rebar.Id };
            options.SetElementsToDimension(rebs);
            return options;
        }
        /// <summary>
        /// Shifts the annotation point toward the host edge. NonRebarAnchored on either axis
        /// searches both sides; otherwise the preferred side is used when a host positioner exists.
        /// With neither, the offset is zero and the point is returned unchanged.
        /// </summary>
        private static XYZ MoveAnnotationOutOfHostElement(View view, TaggingDetails tagD,
            PlacePointInPrefferedElementEdgePosition rebarHostPositioner, RebarOrientation rebarOrientation,
            XYZ pstRebarAnnotation)
        {
            var isRebarAnchoredAllowed = tagD.PreferredPosition.TagginRulePositionVertical ==
                                         TagginRulePositionVertical.NonRebarAnchored ||
                                         tagD.PreferredPosition.TagginRulePositionHorizontal ==
                                         TagginRulePositionHorizontal.NonRebarAnchored;

            var projectedDistance = 0D;
            var rebarOrientationVector = XYZ.Zero;
            if (isRebarAnchoredAllowed)
            {
                SearchClosestPositionOutOfHost(view, tagD, rebarHostPositioner, rebarOrientation, pstRebarAnnotation,
                    ref projectedDistance, ref rebarOrientationVector);
            }
            else if (rebarHostPositioner != null)
            {
                CalculateRebarAnnotationOffsetToHostElementEdge(view, tagD, rebarHostPositioner, rebarOrientation,
                    pstRebarAnnotation, out projectedDistance, out rebarOrientationVector);
            }

            var offset = rebarOrientationVector * projectedDistance;
            pstRebarAnnotation = pstRebarAnnotation + offset;
            return pstRebarAnnotation;
        }
        /// <summary>
        /// Temporarily writes each side into the details so the edge calculation can be reused. The
        /// signed smaller distance wins, and a tie goes to Right or Down. Example: Left 0.8, Right
        /// 0.5 picks Right, 0.5.
        /// </summary>
        private static void SearchClosestPositionOutOfHost(View view, TaggingDetails tagD,
            PlacePointInPrefferedElementEdgePosition rebarHostPositioner, RebarOrientation rebarOrientation,
            XYZ pstRebarAnnotation, ref double projectedDistance, ref XYZ rebarOrientationVector)
        {
            if (rebarOrientation == RebarOrientation.Horizontal &&
                tagD.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.NonRebarAnchored)
            {
                tagD.PreferredPosition.TagginRulePositionHorizontal = TagginRulePositionHorizontal.Left;
                double projectedDistanceLeft;
                XYZ offsetRebarLeft;
                CalculateRebarAnnotationOffsetToHostElementEdge(view, tagD, rebarHostPositioner, rebarOrientation,
                    pstRebarAnnotation, out projectedDistanceLeft, out offsetRebarLeft);
                tagD.PreferredPosition.TagginRulePositionHorizontal = TagginRulePositionHorizontal.Right;
                double projectedDistanceRight;
                XYZ offsetRebarRight;
                CalculateRebarAnnotationOffsetToHostElementEdge(view, tagD, rebarHostPositioner, rebarOrientation,
                    pstRebarAnnotation, out projectedDistanceRight, out offsetRebarRight);

                // The winning side stays written in the details, replacing NonRebarAnchored. Right
                // or Down stays there because it was written last, and Left or Up is written back
                // only when it wins. When the orientation does not match the axis, the outputs
                // keep the values passed in.
                projectedDistance = projectedDistanceRight;
                rebarOrientationVector = offsetRebarRight;
                if (projectedDistanceLeft < projectedDistance)
                {
                    projectedDistance = projectedDistanceLeft;
                    rebarOrientationVector = offsetRebarLeft;
                    tagD.PreferredPosition.TagginRulePositionHorizontal = TagginRulePositionHorizontal.Left;
                }
            }

            if (rebarOrientation == RebarOrientation.Vertical &&
                tagD.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.NonRebarAnchored)
            {
                tagD.PreferredPosition.TagginRulePositionVertical = TagginRulePositionVertical.Up;
                double projectedDistanceUp;
                XYZ offsetRebarUp;
                CalculateRebarAnnotationOffsetToHostElementEdge(view, tagD, rebarHostPositioner, rebarOrientation,
                    pstRebarAnnotation, out projectedDistanceUp, out offsetRebarUp);
                tagD.PreferredPosition.TagginRulePositionVertical = TagginRulePositionVertical.Down;
                double projectedDistanceDown;
                XYZ offsetRebarDown;
                CalculateRebarAnnotationOffsetToHostElementEdge(view, tagD, rebarHostPositioner, rebarOrientation,
                    pstRebarAnnotation, out projectedDistanceDown, out offsetRebarDown);

                projectedDistance = projectedDistanceDown;
                rebarOrientationVector = offsetRebarDown;
                if (projectedDistanceUp < projectedDistance)
                {
                    projectedDistance = projectedDistanceUp;
                    rebarOrientationVector = offsetRebarUp;
                    tagD.PreferredPosition.TagginRulePositionVertical = TagginRulePositionVertical.Up;
                }
            }
        }

        /// <summary>
        /// Applies only when tag orientation is not enabled in the details. The tag is then set
        /// perpendicular to the rebar: vertical rebar gets a horizontal tag and horizontal rebar a
        /// vertical one.
        /// </summary>
        private static void SetRotateWithFamilyTagOrientation(TaggingDetails tagD, RebarOrientation rebarOrientation)
        {
            if (tagD.IsTagOrientationEnabled == false)
            {
                if (rebarOrientation == RebarOrientation.Vertical)
                {
                    tagD.TagOrientation = TagOrientation.Horizontal;
                }
                else if (rebarOrientation == RebarOrientation.Horizontal)
                {
                    tagD.TagOrientation = TagOrientation.Vertical;
                }
            }
        }

        /// <summary>
        /// In section views, the offset along the other axis is cleared and that axis is set to
        /// InWall. Other view types are left as they are.
        /// </summary>
        private static void PrepareSectionTagDetailsConfig(TaggingDetails tagD, RebarOrientation rebarOrientation)
        {
            if (tagD.ViewType == ElementViewType.Section)
            {
                if (rebarOrientation == RebarOrientation.Vertical)
                {
                    tagD.PreferredPosition.AnnotationRebarInfo.HorizontalDimensionTypeOffset = 0;
                    tagD.PreferredPosition.TagginRulePositionHorizontal = TagginRulePositionHorizontal.InWall;
                }
                else if (rebarOrientation == RebarOrientation.Horizontal)
                {
                    tagD.PreferredPosition.AnnotationRebarInfo.VerticalDimensionTypeOffset = 0;
                    tagD.PreferredPosition.TagginRulePositionVertical = TagginRulePositionVertical.InWall;
                }
            }
        }

        /// <summary>
        /// Tolerance 0.1. A dimension line along the view's right direction, in either sense, marks
        /// the rebar as vertical, and one along the up direction marks it as horizontal. Any other
        /// direction returns the orientation passed in.
        /// </summary>
        private static RebarOrientation SetRebarOrientation(View view, XYZ dimensionLineDirection, RebarOrientation rebarOrientation)
        {
            if (dimensionLineDirection.IsAlmostEqualTo(view.RightDirection, 0.1) ||
                dimensionLineDirection.Negate().IsAlmostEqualTo(view.RightDirection, 0.1))
            {
                rebarOrientation = RebarOrientation.Vertical;
            }
            else if (dimensionLineDirection.IsAlmostEqualTo(view.UpDirection, 0.1) ||
                     dimensionLineDirection.Negate().IsAlmostEqualTo(view.UpDirection, 0.1))
            {
                rebarOrientation = RebarOrientation.Horizontal;
            }

            return rebarOrientation;
        }

        /// <summary>
        /// Plan views dimension along the view's up direction and elevations along its right
        /// direction. Sections use the rebar's normal from RebarUtils, and other view types keep
        /// the direction passed in.
        /// </summary>
        private static XYZ SetRebarDimensionLineDirection(View view, TaggingDetails tagD, Rebar rebar,
            XYZ dimensionLineDirection)
        {
            if (tagD.ViewType == ElementViewType.Plan)
            {
                dimensionLineDirection = view.UpDirection;
            }
            else if (tagD.ViewType == ElementViewType.Elevation)
            {
                dimensionLineDirection = view.RightDirection;
            }
            else if (tagD.ViewType == ElementViewType.Section)
            {
                dimensionLineDirection = RebarUtils.GetRebarNormal(rebar);
            }

            return dimensionLineDirection;
        }
        /// <summary>
        /// The edge point comes from the positioner for the sides currently stored in the details,
        /// which is why the search writes a side before each call. A side that does not fit the
        /// orientation leaves the vector zero, so the distance is 0.
        /// </summary>
        private static void CalculateRebarAnnotationOffsetToHostElementEdge(View view, TaggingDetails tagD, PlacePointInPrefferedElementEdgePosition rebarHostPositioner, RebarOrientation rebarOrientation, 
            XYZ pstRebarAnnotation, out double projectedDistance, out XYZ rebarOrientationVector)
        {
            rebarOrientationVector = XYZ.Zero;
            var hostEdgePoint = rebarHostPositioner.GetPoint(tagD);
            if (rebarOrientation == RebarOrientation.Horizontal)
            {
                if (tagD.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Left)
                {
                    rebarOrientationVector = -view.RightDirection;
                }
                else if (tagD.PreferredPosition.TagginRulePositionHorizontal == TagginRulePositionHorizontal.Right)
                {
                    rebarOrientationVector = view.RightDirection;
                }
            }
            else if (rebarOrientation == RebarOrientation.Vertical)
            {
                if (tagD.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Up)
                {
                    rebarOrientationVector = view.UpDirection;
                }
                else if (tagD.PreferredPosition.TagginRulePositionVertical == TagginRulePositionVertical.Down)
                {
                    rebarOrientationVector = -view.UpDirection;
                }
            }
            var deltaVector = hostEdgePoint - pstRebarAnnotation;
            // The signed distance from the annotation point to the edge along the chosen
            // direction. Example: point at x = 0, edge at x = 1.5, Right gives 1.5; Left uses
            // −RightDirection and gives −1.5.
            projectedDistance = deltaVector.DotProduct(rebarOrientationVector);
        }

        #region Interface methods
        /// <summary>
        /// Ignores the requested type, changes nothing, and returns the annotation's own id.
        /// </summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            return _mra.Id;
        }

        public Element GetElement()
        {
            return _mra;
        }

        /// <summary>
        /// Returns null when the tag has no box in this view; otherwise it returns the annotation's
        /// box rather than the tag's.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View v)
        {
            var boundingBox = _tag.get_BoundingBox(v);
            if (boundingBox == null) return null;
            return _mra.get_BoundingBox(v);
        }

        #endregion
    }
}
