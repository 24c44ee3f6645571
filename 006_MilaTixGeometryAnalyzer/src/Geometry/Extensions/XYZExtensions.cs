using Autodesk.Revit.DB;

namespace MilaTix.Geometry.Extensions
{
    public static class XYZExtensions
    {
        /// <summary>
        /// Compares the points coordinate by coordinate within the tolerance.
        /// </summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ a, XYZ b, double tolerance = 0.0001)
        {
            return System.Math.Abs(a.X - b.X) <= tolerance && System.Math.Abs(a.Y - b.Y) <= tolerance && System.Math.Abs(a.Z - b.Z) <= tolerance;
        }
    }
}
