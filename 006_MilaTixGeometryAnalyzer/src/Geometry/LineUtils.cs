using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class LineUtils
    {
        /// <summary>
        /// Bound: the line from the first point to the second. Unbound: the line through the
        /// point along the direction given as the second argument.
        /// </summary>
        public static Line NewLine(XYZ point, XYZ endOrDirection, bool bound)
        {
            return bound ? Line.CreateBound(point, endOrDirection) : Line.CreateUnbound(point, endOrDirection);
        }

        public static Line NewLineBound(XYZ start, XYZ end)
        {
            return Line.CreateBound(start, end);
        }
    }
}
