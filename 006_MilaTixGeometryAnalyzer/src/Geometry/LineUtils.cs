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

        /// <summary>The endless line through the point along the direction.</summary>
        public static Line NewLineUnbound(XYZ point, XYZ direction) => Line.CreateUnbound(point, direction);

        /// <summary>True for a line running (within 0.001 of its unit direction) straight up or down.</summary>
        public static bool IsLineVertical(Line line) => System.Math.Abs(System.Math.Abs(line.Direction.Z) - 1) < 0.001;
    }
}
