using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class LocationUtils
    {
        /// <summary>The element's location point; null for an element placed along a curve or without a location.</summary>
        public static XYZ GetLocationPointPoint(Element element) => (element?.Location as LocationPoint)?.Point;

        /// <summary>Turns the point-placed location about the vertical through its point, to the angle from the X axis.</summary>
        public static void SetRotation(LocationPoint location, double angle) =>
            location.Rotate(Line.CreateUnbound(location.Point, XYZ.BasisZ), angle - location.Rotation);

        /// <summary>The element's location curve; null for a point-placed element or one without a location.</summary>
        public static Curve GetLocationCurveCurve(Element element) => (element?.Location as LocationCurve)?.Curve;

        /// <summary>The vector from the start to the end of the element's location line; zero without one.</summary>
        public static XYZ GetVectorOfElementLocationLine(Element element)
        {
            if (element?.Location is LocationCurve lc && lc.Curve != null)
            {
                return lc.Curve.GetEndPoint(1) - lc.Curve.GetEndPoint(0);
            }
            return XYZ.Zero;
        }

        /// <summary>The distance from the point to the element's location (its point, or the nearest point of its curve).</summary>
        public static double DistanceTo(Element element, XYZ point)
        {
            var p = GetLocationPointPoint(element);
            if (p != null) return p.DistanceTo(point);
            var c = GetLocationCurveCurve(element);
            return c != null ? c.Distance(point) : double.MaxValue;
        }
    }
}
