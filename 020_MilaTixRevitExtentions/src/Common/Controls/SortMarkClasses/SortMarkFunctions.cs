using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.ElementUtils;
using MilaTix.Global;

namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses
{
    /// <summary>
    /// Numbers elements' marks by their place: rows from the top (largest Y) down, in each row from left to right; the
    /// numbers 1, 2, ... go into the named text parameter. In an open transaction.
    /// </summary>
    public static class SortMarkFunctions
    {
        public static FormExitCodes Sort(UIApplication uiApp, Category category, ref string parameterName, ref List<Element> elements, out List<Element> elementsOut, string libraryLocation)
        {
            elementsOut = new List<Element>();
            var placed = elements.Where(e => e != null && e.IsValidObject).Select(e => new { Element = e, Point = Place(e) }).Where(x => x.Point != null)
                .OrderByDescending(x => System.Math.Round(x.Point.Y, 3)).ThenBy(x => x.Point.X).ToList();
            int number = 1;
            foreach (var x in placed)
            {
                var p = ParameterUtilsAc.GetParameter_InstanceOrType(x.Element, parameterName);
                if (p == null || p.IsReadOnly || p.StorageType != StorageType.String) continue;
                p.Set((number++).ToString());
                elementsOut.Add(x.Element);
            }
            return elementsOut.Count > 0 ? FormExitCodes.Succes : FormExitCodes.Cancel;
        }

        /// <summary>
        /// The Modify elements dialog's call: elements null numbers every element of the category in the document;
        /// OK when any was numbered. The further arguments set up the numbering dialog, which this numbering by place
        /// does without.
        /// </summary>
        public static FormExitCodes Sort(UIApplication uiApp, Category category, ref string parameterName, ref List<Element> elements, out List<Element> elementsOut,
            string libraryLocation, string configurationName, bool option1, bool option2, bool option3, string option4)
        {
            List<Element> toSort = elements ?? new FilteredElementCollector(uiApp.ActiveUIDocument.Document).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements().ToList();
            return Sort(uiApp, category, ref parameterName, ref toSort, out elementsOut, libraryLocation) == FormExitCodes.Succes ? FormExitCodes.OK : FormExitCodes.Cancel;
        }

        private static XYZ Place(Element e)
        {
            if (e.Location is LocationPoint lp) return lp.Point;
            if (e.Location is LocationCurve lc) return lc.Curve.Evaluate(0.5, true);
            var box = e.get_BoundingBox(null);
            return box == null ? null : (box.Min + box.Max) / 2;
        }
    }
}
