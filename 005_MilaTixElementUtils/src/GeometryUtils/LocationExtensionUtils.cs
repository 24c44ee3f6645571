using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.GeometryUtils
{
    public static class LocationExtensionUtils
    {
        /// <summary>The element's location curve as the model has it after regeneration; null without one.</summary>
        public static Curve GetLocationCurveCurveRecalculated(Element element)
        {
            element?.Document?.Regenerate();
            return (element?.Location as LocationCurve)?.Curve;
        }

        /// <summary>
        /// Splits a pipe or duct run at the point: the element then ends at the point and the returned new element
        /// runs on from it. Null for other elements.
        /// </summary>
        public static Element SplitElement(Element element, XYZ point)
        {
            var document = element.Document;
            ElementId id;
            if (element is Autodesk.Revit.DB.Plumbing.Pipe)
                id = Autodesk.Revit.DB.Plumbing.PlumbingUtils.BreakCurve(document, element.Id, point);
            else if (element is MEPCurve)
                id = Autodesk.Revit.DB.Mechanical.MechanicalUtils.BreakCurve(document, element.Id, point);
            else
                return null;
            return document.GetElement(id);
        }
    }
}
