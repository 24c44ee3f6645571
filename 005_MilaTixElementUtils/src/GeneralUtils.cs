using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class GeneralUtils
    {
        /// <summary>The elements' ids (as numbers), in the elements' order.</summary>
        public static List<long> GetElementIds(List<Element> elements) =>
            elements.Where(e => e != null).Select(e => e.Id.Value).ToList();
    }
}
