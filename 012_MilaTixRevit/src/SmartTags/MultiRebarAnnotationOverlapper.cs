/*
 * Spreads multi-rebar annotations apart so that annotations stacked on the same side of a view do
 * not overlap. PositionOverlap walks the rebar tagging rules and, for each tagging detail that
 * asks for overlap avoidance, takes that detail's annotations out of the caller's list. It sorts
 * them into one of eight shared lists: left, right, top or bottom, each split into outer and
 * inner. Each list is then shifted by MoveRebarAnnotation, where every annotation moves one
 * snap-offset step further than the one before it. The lists gather results from every tagging
 * detail, and all grouping finishes before any element is moved.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MilaTix.Geometry.Comparers;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Tags;

namespace MilaTix.Revit.SmartTags
{
    static class MultiRebarAnnotationOverlapper
    {
        /// <summary>
        /// Expects an open Revit transaction on the document, because it moves elements.
        /// Annotations that get grouped are removed from rebarAnnotations, so the caller's list is
        /// changed.
        /// </summary>
        internal static void PositionOverlap(Document doc, View view, TaggingConfiguration taggingConfiguration,
            List<TagMultiRebarAnnotation> rebarAnnotations)
        {
            // Work starts only if at least one annotation asks for overlap avoidance and is not
            // placed inside the view edge at the top. If none does, nothing is grouped and nothing
            // is moved.
            if (rebarAnnotations.Count > 0
                && rebarAnnotations.Where(x =>
                        x.TaggingDetails.PreferredPosition.TagginRuleAvoidTagOverlap != TagginRuleAvoidTagOverlap.None
                        && !(x.TaggingDetails.PreferredPosition.TagginRulePositionHorizontal ==
                             TagginRulePositionHorizontal.ViewEdgeInside &&
                             x.TaggingDetails.PreferredPosition.TagginRulePositionVertical ==
                             TagginRulePositionVertical.TopInside))
                    .Any())
            {
                // Only rebar-category rules with the multi-rebar annotation setting switched on
                // can produce stacks. Annotations from other rules are never grouped here.
                var multiRebarTaggingRules = taggingConfiguration.TaggingRules.Where(x =>
                    x.Category == (long) BuiltInCategory.OST_Rebar
                    && x.CommonSettings.TagMultiRebarAnnotation);

                // These eight lists gather results from every rule and tagging detail. Each list
                // is then moved as a single stack with its own running offset.
                var orderedAnnotationsHorizLeftOuter = new List<TagMultiRebarAnnotation>();
                var orderedAnnotationsHorizLeftInner = new List<TagMultiRebarAnnotation>();
                var orderedAnnotationsHorizRightOuter = new List<TagMultiRebarAnnotation>();
                var orderedAnnotationsHorizRightInner = new List<TagMultiRebarAnnotation>();

                var orderedAnnotationsVertTopOuter = new List<TagMultiRebarAnnotation>();
                var orderedAnnotationsVertTopInner = new List<TagMultiRebarAnnotation>();
                var orderedAnnotationsVertBottomOuter = new List<TagMultiRebarAnnotation>();
                var orderedAnnotationsVertBottomInner = new List<TagMultiRebarAnnotation>();

                foreach (var multiRebarTaggingRule in multiRebarTaggingRules)
                {
                    // Details whose template GUID string is "-1" are skipped, and their
                    // annotations are never moved.
                    foreach (var tDet in multiRebarTaggingRule.TaggingDetails
                        .Where(x => x.TaggingTemplate.TaggingGUID.GUID != "-1"))
                    {
                        // A detail takes part only if it is placed outside the view edge in either
                        // direction, or if it is not dimensioned from the rebar. The check below
                        // also needs a non-None avoid-overlap rule.
                        var needToOverlap =
                            tDet.PreferredPosition.TagginRulePositionHorizontal ==
                            TagginRulePositionHorizontal.ViewEdgeOutside
                            || tDet.PreferredPosition.TagginRulePositionVertical ==
                            TagginRulePositionVertical.ViewEdgeOutside
                            || !tDet.PreferredPosition.AnnotationRebarInfo.DimensionFromRebar;

                        if (tDet.PreferredPosition.TagginRuleAvoidTagOverlap != TagginRuleAvoidTagOverlap.None
                            && needToOverlap)
                        {
                            // Only annotations whose TaggingDetails is this exact tDet object are
                            // pulled from rebarAnnotations. An annotation already removed for an
                            // earlier detail cannot be grouped twice.
                            GroupAnnotations(view, rebarAnnotations, tDet,
                                orderedAnnotationsHorizLeftOuter, orderedAnnotationsHorizLeftInner,
                                orderedAnnotationsHorizRightOuter, orderedAnnotationsHorizRightInner,
                                orderedAnnotationsVertTopOuter, orderedAnnotationsVertTopInner,
                                orderedAnnotationsVertBottomOuter, orderedAnnotationsVertBottomInner);
                        }
                    }
                }

                // Left stacks move against the view's right direction and right stacks move along
                // it. The sign of the offset can still reverse this, because inner lists hold
                // negative offsets.
                MoveRebarAnnotation(doc, view, orderedAnnotationsHorizLeftOuter, view.RightDirection.Negate());
                MoveRebarAnnotation(doc, view, orderedAnnotationsHorizLeftInner, view.RightDirection.Negate());
                MoveRebarAnnotation(doc, view, orderedAnnotationsHorizRightOuter, view.RightDirection);
                MoveRebarAnnotation(doc, view, orderedAnnotationsHorizRightInner, view.RightDirection);


                // Top stacks move along the view's up direction and bottom stacks move against it.
                MoveRebarAnnotation(doc, view, orderedAnnotationsVertTopOuter, view.UpDirection);
                MoveRebarAnnotation(doc, view, orderedAnnotationsVertTopInner, view.UpDirection);
                MoveRebarAnnotation(doc, view, orderedAnnotationsVertBottomOuter,
                    view.UpDirection.Negate());
                MoveRebarAnnotation(doc, view, orderedAnnotationsVertBottomInner,
                    view.UpDirection.Negate());
            }
        }

        /// <summary>
        /// Each annotation moves by the running sum of the per-annotation offsets up to and
        /// including itself, so later entries in the list are pushed further out. The running sum
        /// restarts at zero for every list.
        /// </summary>
        private static void MoveRebarAnnotation(Document doc,
            View view,
            List<TagMultiRebarAnnotation> orderedDirectionalInOutAnnotations,
            XYZ moveDirection)
        {
            var indicatorMoveFactor = 0d;
            for (int i = 0; i < orderedDirectionalInOutAnnotations.Count; i++)
            {
                var multirebAnnot = orderedDirectionalInOutAnnotations[i];
                // The cross product is zero only when moveDirection is parallel to
                // view.RightDirection, which picks the horizontal offset for left and right stacks
                // and the vertical offset for top and bottom stacks. For example, a snap distance
                // of 2 and an offset of 1.5 give a step of 3.
                var additionalDescendingOffset =
                    multirebAnnot.DimensionTypeSnapDistance *
                    (moveDirection.CrossProduct(view.RightDirection).IsZeroLength()
                        ? multirebAnnot.TaggingDetails.PreferredPosition.AnnotationRebarInfo.HorizontalDimensionTypeOffset
                        : multirebAnnot.TaggingDetails.PreferredPosition.AnnotationRebarInfo.VerticalDimensionTypeOffset);
                var mra = multirebAnnot.GetElement() as MultiReferenceAnnotation;

                if (i == 0)
                {
                    ElementTransformUtils.MoveElement(doc, mra.Id, XYZ.Zero);
                }

                // Accumulating the steps is what staggers the stack. With a step of 3 for each
                // annotation, the first three move 3, 6 and 9 units along moveDirection before
                // scaling.
                indicatorMoveFactor += additionalDescendingOffset;

                // Multiplying by view.Scale turns the offset into model units. At a scale of 50, a
                // step of 3 becomes 150. A negative offset makes the vector point against
                // moveDirection.
                var moveVector = moveDirection *
                                 indicatorMoveFactor *
                                 view.Scale;

                ElementTransformUtils.MoveElement(doc, mra.Id, moveVector);
            }
        }

        /// <summary>
        /// Sorts one detail's annotations in two stages. First they are split by side into four
        /// temporary lists, and then each side goes into its outer or inner shared list.
        /// </summary>
        private static void GroupAnnotations(View view, List<TagMultiRebarAnnotation> rebarAnnotations, 
            TaggingDetails tDet,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizLeftOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizLeftInner,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizRightOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizRightInner,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertTopOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertTopInner,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertBottomOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertBottomInner)
        {
            var annotationsHL = new List<TagMultiRebarAnnotation>();
            var annotationsHR = new List<TagMultiRebarAnnotation>();
            var annotationsVT = new List<TagMultiRebarAnnotation>();
            var annotationsVB = new List<TagMultiRebarAnnotation>();

            GroupAnnotationByDirection(rebarAnnotations, tDet, 
                annotationsHL, annotationsHR, annotationsVT, annotationsVB);

            GroupAnnotationsByInnerOuter(view, tDet, 
                orderedAnnotationsHorizLeftOuter, orderedAnnotationsHorizLeftInner,
                orderedAnnotationsHorizRightOuter, orderedAnnotationsHorizRightInner,
                orderedAnnotationsVertTopOuter, orderedAnnotationsVertTopInner,
                orderedAnnotationsVertBottomOuter, orderedAnnotationsVertBottomInner,
                annotationsHL, annotationsHR, annotationsVT, annotationsVB);
        }

        private static void GroupAnnotationsByInnerOuter(View view, TaggingDetails tDet,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizLeftOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizLeftInner,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizRightOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsHorizRightInner,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertTopOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertTopInner,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertBottomOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsVertBottomInner,
            List<TagMultiRebarAnnotation> annotationsHL, 
            List<TagMultiRebarAnnotation> annotationsHR, 
            List<TagMultiRebarAnnotation> annotationsVT, 
            List<TagMultiRebarAnnotation> annotationsVB)
        {
            // Each side gets the comparer for its own direction, and the inner list gets the
            // comparer for the opposite direction. So outer and inner stacks on the same side are
            // ordered in reverse of each other.
            var xyzComparerHorizPositive = new XYZ_ByDirectionComparer(view.RightDirection.Negate());
            var xyzComparerHorizNegative = new XYZ_ByDirectionComparer(view.RightDirection);
            var xyzComparerVertPositive = new XYZ_ByDirectionComparer(view.UpDirection);
            var xyzComparerVertNegative = new XYZ_ByDirectionComparer(view.UpDirection.Negate());

            // Left and right use the detail's horizontal offset, and top and bottom use its
            // vertical offset. Its sign picks inner or outer for every annotation of that side
            // together.
            GroupInnerOuter(xyzComparerHorizPositive, xyzComparerHorizNegative, orderedAnnotationsHorizLeftOuter, orderedAnnotationsHorizLeftInner, tDet.PreferredPosition.AnnotationRebarInfo.HorizontalDimensionTypeOffset, annotationsHL);
            GroupInnerOuter(xyzComparerHorizNegative, xyzComparerHorizPositive, orderedAnnotationsHorizRightOuter, orderedAnnotationsHorizRightInner, tDet.PreferredPosition.AnnotationRebarInfo.HorizontalDimensionTypeOffset, annotationsHR);
            GroupInnerOuter(xyzComparerVertPositive, xyzComparerVertNegative, orderedAnnotationsVertTopOuter, orderedAnnotationsVertTopInner, tDet.PreferredPosition.AnnotationRebarInfo.VerticalDimensionTypeOffset, annotationsVT);
            GroupInnerOuter(xyzComparerVertNegative, xyzComparerVertPositive, orderedAnnotationsVertBottomOuter, orderedAnnotationsVertBottomInner, tDet.PreferredPosition.AnnotationRebarInfo.VerticalDimensionTypeOffset, annotationsVB);
        }

        /// <summary>
        /// An offset of zero or more sends the whole side to the outer list, and a negative offset
        /// sends it to the inner list. The annotations are ordered by their primary annotation
        /// position using the matching comparer.
        /// </summary>
        private static void GroupInnerOuter(XYZ_ByDirectionComparer xyzComparerPositive,
            XYZ_ByDirectionComparer xyzComparerNegative, 
            List<TagMultiRebarAnnotation> orderedAnnotationsOuter,
            List<TagMultiRebarAnnotation> orderedAnnotationsInner, 
            double tDetOverlapOffset, 
            List<TagMultiRebarAnnotation> annotationsFromDirection)
        {
            if (tDetOverlapOffset >= 0)
            {
                // AddRange appends to lists that may already hold annotations from earlier
                // details. Each detail's block is sorted on its own, not merged into one global
                // order.
                orderedAnnotationsOuter.AddRange(annotationsFromDirection.OrderBy(x => x.PrimaryRebarAnnotationPosition, xyzComparerPositive));
            }
            else
            {
                orderedAnnotationsInner.AddRange(annotationsFromDirection.OrderBy(x => x.PrimaryRebarAnnotationPosition, xyzComparerNegative));
            }
        }

        /// <summary>
        /// Sorts the annotations that belong to tDet into left, right, top or bottom lists
        /// according to orientation and the executed detail's preferred position. Every annotation
        /// it places is removed from rebarAnnotations.
        /// </summary>
        private static void GroupAnnotationByDirection(List<TagMultiRebarAnnotation> rebarAnnotations,
            TaggingDetails tDet,
            List<TagMultiRebarAnnotation> annotationsHL, 
            List<TagMultiRebarAnnotation> annotationsHR, 
            List<TagMultiRebarAnnotation> annotationsVT, 
            List<TagMultiRebarAnnotation> annotationsVB)
        {
            // Iterating backwards keeps the indices of entries not yet visited valid after
            // RemoveAt(i) shrinks the list.
            for (int i = rebarAnnotations.Count - 1; i >= 0; i--)
            {
                var ant = rebarAnnotations[i];

                // Matching uses object identity, not value equality. Annotations must share the
                // very TaggingDetails instance taken from the configuration.
                if (ReferenceEquals(ant.TaggingDetails, tDet))
                {
                    // The vertical test comes first, so in a section view every matching
                    // annotation takes this branch, whatever its orientation.
                    if (ant.TagOrientation == TagOrientation.Vertical
                        || tDet.ViewType == ElementViewType.Section)
                    {
                        // The side is read from TaggingDetailsExec, while tDet's offsets decide
                        // inner or outer later.
                        if (ant.TaggingDetailsExec.PreferredPosition.TagginRulePositionVertical ==
                                            TagginRulePositionVertical.TopOutside)
                        {
                            annotationsVT.Add(ant);
                        }

                        if (ant.TaggingDetailsExec.PreferredPosition.TagginRulePositionVertical ==
                                            TagginRulePositionVertical.BottomOutside)
                        {
                            annotationsVB.Add(ant);
                        }

                        // The annotation is removed even when it is neither TopOutside nor
                        // BottomOutside. In that case it is dropped from the list and never moved.
                        rebarAnnotations.RemoveAt(i);
                    }
                    else if (ant.TagOrientation == 0 || tDet.ViewType == ElementViewType.Elevation)
                    {
                        if (ant.TaggingDetailsExec.PreferredPosition.TagginRulePositionHorizontal ==
                                            TagginRulePositionHorizontal.LeftOutside)
                        {
                            annotationsHL.Add(ant);
                        }

                        if (ant.TaggingDetailsExec.PreferredPosition.TagginRulePositionHorizontal ==
                                            TagginRulePositionHorizontal.RightOutside)
                        {
                            annotationsHR.Add(ant);
                        }

                        // As with the vertical branch, the annotation is removed whether or not it
                        // matched a side.
                        rebarAnnotations.RemoveAt(i);
                    }
                }
            }
        }
    }
}
