using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class LocationExtensionUtils
    {
        /// <summary>The curve of the element's location, or null when it is not located by a curve.</summary>
        public static Curve GetLocationCurveCurve(this Element element)
        {
            LocationCurve location = element.Location as LocationCurve;
            return location != null ? location.Curve : null;
        }
    }
}
