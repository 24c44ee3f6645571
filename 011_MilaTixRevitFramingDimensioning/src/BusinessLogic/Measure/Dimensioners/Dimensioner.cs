using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Geometry;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.Dimensioners
{
    /// <summary>
    /// Places linear dimensions of one dimension type (the document's default when none is set).
    /// </summary>
    public class Dimensioner
    {
        private readonly Document _doc;

        public Dimensioner(Document doc)
        {
            _doc = doc;
        }

        public DimensionType DimensionType { get; set; }

        /// <summary>
        /// Dimensions the distance between two points of an element along a direction, on a line placed
        /// offset from the points in the view's plane.
        /// </summary>
        public Dimension DimensionBetween(View view, Element element, XYZ start, XYZ end, XYZ along, double offset)
        {
            var side = view.ViewDirection.CrossProduct(along).Normalize();
            var shift = side * offset;
            var faces = IntersectionUtils.GetPlanarFaces(element);
            var references = new ReferenceArray();
            references.Append(FaceReference(faces, start, along));
            references.Append(FaceReference(faces, end, along));
            var line = Line.CreateBound(start + shift, start + shift + along * (end - start).DotProduct(along));
            return _doc.Create.NewDimension(view, line, references, DimensionType);
        }

        /// <summary>The reference of the face, of those that lie square to the direction, nearest the point.</summary>
        private static Reference FaceReference(List<(PlanarFace Face, Transform Transform)> faces, XYZ point, XYZ along) =>
            faces
                .Select(f => (f.Face, Normal: f.Transform.OfVector(f.Face.FaceNormal), Origin: f.Transform.OfPoint(f.Face.Origin)))
                .Where(f => f.Normal.CrossProduct(along).GetLength() < 1e-6)
                .OrderBy(f => System.Math.Abs((point - f.Origin).DotProduct(f.Normal)))
                .FirstOrDefault().Face?.Reference;
    }
}
