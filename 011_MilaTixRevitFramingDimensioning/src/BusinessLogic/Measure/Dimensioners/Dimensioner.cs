using System.Collections.Generic;
using Autodesk.Revit.DB;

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
            var references = new ReferenceArray();
            references.Append(new Reference(element) { GlobalPoint = start });
            references.Append(new Reference(element) { GlobalPoint = end });
            var line = Line.CreateBound(start + shift, start + shift + along * (end - start).DotProduct(along));
            return _doc.Create.NewDimension(view, line, references, DimensionType);
        }
    }
}
