using Autodesk.Revit.DB;

namespace MilaTix.Geometry
{
    public static class CurveUtils
    {
        /// <summary>End 0 is the start of the curve, 1 its end.</summary>
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>The arc from end0 to end1 through pointOnArc.</summary>
        public static Arc NewArc(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            return Arc.Create(end0, end1, pointOnArc);
        }
    }
}
