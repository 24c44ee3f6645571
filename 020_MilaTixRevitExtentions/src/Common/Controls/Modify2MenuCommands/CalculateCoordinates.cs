using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// An element's coordinates as text: the start, middle or end of its location line (its location point for a
    /// point-placed element), in project (internal) or shared coordinates, in metres for a metric document, else in feet.
    /// </summary>
    public class CalculateCoordinates
    {
        private readonly UIApplication _uiApp;
        private readonly bool _withAxisNames;

        /// <param name="withAxisNames">Each value is written after its axis name ("X=...").</param>
        public CalculateCoordinates(UIApplication uiApp, bool withAxisNames)
        {
            _uiApp = uiApp;
            _withAxisNames = withAxisNames;
        }

        /// <summary>The coordinates text; empty for an element without a location.</summary>
        public string CalculateCoordinatess(Element element, CurveCalculationtype pointType)
        {
            var point = GetPoint(element, pointType);
            if (point == null) return string.Empty;
            var doc = element.Document;
            var shared = pointType == CurveCalculationtype.SharedStartPoint || pointType == CurveCalculationtype.SharedMiddlePoint || pointType == CurveCalculationtype.SharedEndPoint;
            if (shared) point = doc.ActiveProjectLocation.GetTotalTransform().Inverse.OfPoint(point);
            var factor = doc.DisplayUnitSystem == DisplayUnit.METRIC ? 0.3048 : 1.0;
            string f(string axis, double v) => (_withAxisNames ? axis + "=" : "") + (v * factor).ToString("0.000", CultureInfo.InvariantCulture);
            return f("X", point.X) + "; " + f("Y", point.Y) + "; " + f("Z", point.Z);
        }

        private static XYZ GetPoint(Element element, CurveCalculationtype pointType)
        {
            switch (element?.Location)
            {
                case LocationPoint lp:
                    return lp.Point;
                case LocationCurve lc:
                    var c = lc.Curve;
                    switch (pointType)
                    {
                        case CurveCalculationtype.SharedStartPoint:
                        case CurveCalculationtype.ProjectStartPoint:
                            return c.GetEndPoint(0);
                        case CurveCalculationtype.SharedEndPoint:
                        case CurveCalculationtype.ProjectEndPoint:
                            return c.GetEndPoint(1);
                        default:
                            return c.Evaluate(0.5, true);
                    }
                default:
                    return null;
            }
        }
    }
}
