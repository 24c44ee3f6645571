using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MilaTix.ElementUtils;
using MilaTix.ElementUtils.DimensionsUtils;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Tags
{
    internal partial class TagMultiRebarAnnotation
    {
        /// <summary>
        /// Places one multi-rebar annotation on the rebar: the dimension line follows the view
        /// kind, the annotation starts at the preferred edge (pushed out of the host when asked,
        /// then off by the dimension type's snap distance) and the tag is set beside the bars by
        /// the secondary position. tagD is changed on the way; callers pass a copy.
        /// </summary>
        private static TagMultiRebarAnnotation FactoryMultiReferenceAnnotation(Document doc, View view, TaggingDetails tagD,
            Rebar rebar, MultiReferenceAnnotationType type, PlacePointInPrefferedElementEdgePosition positioner,
            PlacePointInPrefferedElementEdgePosition rebarHostPositioner)
        {
            var dimensionLineDirection = SetRebarDimensionLineDirection(view, tagD, rebar, view.RightDirection);
            var rebarOrientation = SetRebarOrientation(view, dimensionLineDirection, RebarOrientation.None);
            PrepareSectionTagDetailsConfig(tagD, rebarOrientation);
            SetRotateWithFamilyTagOrientation(tagD, rebarOrientation);

            var pstRebarAnnotation = positioner.GetPoint(tagD);
            pstRebarAnnotation = MoveAnnotationOutOfHostElement(view, tagD, rebarHostPositioner, rebarOrientation, pstRebarAnnotation);
            var dimType = doc.GetElement(type.DimensionStyleId) as DimensionType;
            pstRebarAnnotation += FindDefaultOffsetForNonOverlaping(view, tagD, dimType);

            var options = CreateMultiReferenceAnnotationOptions(view, tagD, rebar, type, dimensionLineDirection, pstRebarAnnotation);
            var mra = MultiReferenceAnnotation.Create(doc, view.Id, options);
            var tag = (IndependentTag)doc.GetElement(mra.TagId);
            tag.TagOrientation = tagD.TagOrientation;

            var (tagSizeHand, tagSizeUp) = GetTagSizeInView(tag.get_BoundingBox(view), view.RightDirection, view.UpDirection);
            FixTagSizesIfRotateWithFamily(doc, rebarOrientation, tag, ref tagSizeHand, ref tagSizeUp);

            // The bars' spread along the dimension line.
            var rebarBox = rebar.get_BoundingBox(view);
            var rebarDimSizeBtwBars = rebarBox == null ? 0 : System.Math.Abs((rebarBox.Max - rebarBox.Min).DotProduct(dimensionLineDirection.Normalize()));

            if (rebarOrientation == RebarOrientation.Horizontal)
                HorizontalRebarPositioning(view, tagD, tag, tagSizeHand, tagSizeUp, rebarDimSizeBtwBars);
            else
                VerticalRebarPositioning(view, tagD, tag, tagSizeHand, tagSizeUp, rebarDimSizeBtwBars);

            return new TagMultiRebarAnnotation(mra, options, tag)
            {
                TagOrientation = tagD.TagOrientation,
                PrimaryRebarAnnotationPosition = pstRebarAnnotation,
                TaggingDetailsExec = tagD,
                DimensionTypeSnapDistance = dimType?.GetSnapDistance() ?? 0
            };
        }
    }
}
