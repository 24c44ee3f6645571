using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    public static class LocationUtils
    {
        /// <summary>The vector from the start to the end of the element's location line; zero without one.</summary>
        public static XYZ GetVectorOfElementLocationLine(Element element)
        {
            if (element?.Location is LocationCurve lc && lc.Curve != null)
            {
                return lc.Curve.GetEndPoint(1) - lc.Curve.GetEndPoint(0);
            }
            return XYZ.Zero;
        }
    }
}
