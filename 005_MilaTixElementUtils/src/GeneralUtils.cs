using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class GeneralUtils
    {
        /// <summary>The elements' ids (nulls left out).</summary>
        public static List<ElementId> GetElementIds(List<Element> elements) => elements.Where(e => e != null).Select(e => e.Id).ToList();
    }
}
