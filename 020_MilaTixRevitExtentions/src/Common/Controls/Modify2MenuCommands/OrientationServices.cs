using System;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// An element's orientation as a compass direction ("N", "NE"...): the way a family instance faces, or a wall's
    /// exterior side, measured clockwise from north in plan.
    /// </summary>
    public static class OrientationServices
    {
        /// <summary>Writes the orientation (8 directions from true north) into the element's text parameter; true when written.</summary>
        public static bool SaveElementOrientation(Element element, string parameterName) =>
            CalculateElementOrientation(element, new CalculateOrientationConfig(), parameterName);

        /// <summary>Writes the orientation as the configuration sets it into the element's text parameter; true when written.</summary>
        public static bool CalculateElementOrientation(Element element, CalculateOrientationConfig configuration, string parameterName)
        {
            var p = element?.LookupParameter(parameterName);
            if (p == null || p.IsReadOnly || p.StorageType != StorageType.String) return false;
            var direction = element is FamilyInstance fi ? fi.FacingOrientation : (element as Wall)?.Orientation;
            if (direction == null || (Math.Abs(direction.X) < 1e-9 && Math.Abs(direction.Y) < 1e-9)) return false;
            var north = configuration.TrueNorth ? element.Document.ActiveProjectLocation.GetTotalTransform().OfVector(XYZ.BasisY) : XYZ.BasisY;
            // clockwise angle from north to the direction, in plan
            var angle = Math.Atan2(north.X * direction.Y - north.Y * direction.X, north.X * direction.X + north.Y * direction.Y);
            var degrees = (360 - angle * 180 / Math.PI) % 360;
            return p.Set(configuration.GetDirectionName(degrees));
        }

        /// <summary>The orientation command is offered for family instances and walls (what has a facing side) of the active model only.</summary>
        public static bool SetWriteOrientationMenu(System.Collections.Generic.List<Element> elements, Autodesk.Revit.UI.UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.TrueForAll(e => (e is FamilyInstance || e is Wall) && MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, e.Document));
    }
}
