using System;
using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class AngleUtils
    {
        /// <summary>The angle (radians, 0 to π/2) between the element's location line and the horizontal plane; 0 without a line.</summary>
        public static double GetAngleWithHorizontalPlain(Element element)
        {
            if (!((element?.Location as LocationCurve)?.Curve is Line line)) return 0;
            return Math.Asin(Math.Min(1, Math.Abs(line.Direction.Z)));
        }
    }
}
