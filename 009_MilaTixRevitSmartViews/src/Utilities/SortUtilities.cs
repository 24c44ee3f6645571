using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    public static class SortUtilities
    {
        /// <summary>Elements by their level's elevation (elements without a level first), then by id.</summary>
        public static List<Element> SortByLevelAndId(List<Element> elements)
        {
            return elements
                .OrderBy(e => (e.Document.GetElement(e.LevelId) as Level)?.Elevation ?? double.MinValue)
                .ThenBy(e => e.Id.Value)
                .ToList();
        }
    }
}
