using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Writes elements' top or bottom elevations (of their bounding boxes) into a length parameter. The code names the
    /// elevation: "PT"/"PB" project top/bottom (internal coordinates), "LT"/"LB" top/bottom above the element's level,
    /// "T"/"B" top/bottom in shared coordinates.
    /// </summary>
    public static class CalculateElevations
    {
        /// <param name="showProgress">Counts the elements on the progress display.</param>
        /// <param name="referenceLevel">For "LT"/"LB": measured from this level instead of each element's own.</param>
        /// <param name="onlyEmpty">Only parameters that hold no value yet are written.</param>
        /// <param name="skipLinked">Elements of another document than the active one are left.</param>
        /// <param name="changedElements">Collects the elements whose parameter was written.</param>
        public static void CalculateElevationss(string code, List<Element> elements, string parameterName, UIApplication uiApp, bool showProgress,
            Level referenceLevel = null, bool onlyEmpty = false, bool skipLinked = false, List<Element> changedElements = null)
        {
            if (elements == null || string.IsNullOrWhiteSpace(parameterName)) return;
            var activeDoc = uiApp?.ActiveUIDocument?.Document;
            if (showProgress) Utilities.ProgressUtilities.InitCounter(elements.Count);
            foreach (var element in elements)
            {
                if (showProgress) Utilities.ProgressUtilities.IncrementProgressCounter();
                if (skipLinked && activeDoc != null && element.Document != activeDoc) continue;
                var p = element.LookupParameter(parameterName);
                if (p == null || p.IsReadOnly || p.StorageType != StorageType.Double || (onlyEmpty && p.HasValue)) continue;
                var value = GetElevation(element, code, referenceLevel);
                if (value.HasValue && p.Set(value.Value)) changedElements?.Add(element);
            }
        }

        /// <summary>The elevation the code names, in internal units; null for an element without a bounding box or level.</summary>
        private static double? GetElevation(Element element, string code, Level referenceLevel)
        {
            var box = element.get_BoundingBox(null);
            if (box == null || string.IsNullOrEmpty(code)) return null;
            var top = code.EndsWith("T");
            var point = top ? box.Max : box.Min;
            switch (code.Length == 2 ? code[0] : ' ')
            {
                case 'P':
                    return point.Z;
                case 'L':
                    var level = referenceLevel ?? element.Document.GetElement(element.LevelId) as Level;
                    return level == null ? (double?)null : point.Z - level.ProjectElevation;
                default:
                    return element.Document.ActiveProjectLocation.GetTotalTransform().Inverse.OfPoint(point).Z;
            }
        }

        /// <summary>The elevation commands are offered when every element is of the active model and has a bounding box.</summary>
        public static bool SetCalculateElevationsMenu(List<Element> elements, UIApplication uiApp) =>
            elements != null && elements.Count > 0 && elements.TrueForAll(e => MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, e.Document) && e.get_BoundingBox(null) != null);
    }
}
