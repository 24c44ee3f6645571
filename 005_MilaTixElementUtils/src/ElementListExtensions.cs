/*
 * Turns a sequence of elements into their ids, or into the MEP spaces among them, as extension
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class ElementListExtensions
    {
        /// <summary>
        /// Null entries are skipped; ids keep the input order, and duplicates stay.
        /// </summary>
        public static List<ElementId> ConvertToListOfIds(this IEnumerable<Element> elements) => elements.Where(e => e != null).Select(e => e.Id).ToList();

        /// <summary>The MEP spaces among the elements.</summary>
        public static List<Autodesk.Revit.DB.Mechanical.Space> ConvertToSpaces(this IEnumerable<Element> elements) => elements.OfType<Autodesk.Revit.DB.Mechanical.Space>().ToList();
    }
}
