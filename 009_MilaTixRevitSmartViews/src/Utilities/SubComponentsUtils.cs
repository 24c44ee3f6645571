using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    public static class SubComponentsUtils
    {
        /// <summary>
        /// For each element, its lowest-level nested parts (family instances whose owner is it, down to those without
        /// parts of their own); an element without parts stands for itself.
        /// </summary>
        public static List<Element> GetAllLowestLevelSubcomonents(this List<Element> elements)
        {
            var result = new List<Element>();
            foreach (var element in elements)
            {
                Collect(element, result);
            }
            return result.Distinct().ToList();
        }

        private static void Collect(Element element, List<Element> result)
        {
            var parts = new FilteredElementCollector(element.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(x => x.SuperComponent?.Id == element.Id).ToList();
            if (parts.Count == 0)
            {
                result.Add(element);
                return;
            }
            foreach (var part in parts) Collect(part, result);
        }
    }
}
