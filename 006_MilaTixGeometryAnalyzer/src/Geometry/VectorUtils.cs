using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class VectorUtils
    {
        public static XYZ GetVector(XYZ from, XYZ to) => to - from;

        /// <summary>
        /// True when the vector has a positive component along the side direction.
        /// </summary>
        public static bool IsVectorPointingToSide(XYZ vector, XYZ sideDirection) => vector.DotProduct(sideDirection) > 1e-9;
    }
}
