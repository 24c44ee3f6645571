using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class ElementInfoUtils
    {
        /// <summary>The types of a family.</summary>
        public static IEnumerable<FamilySymbol> Symbols(Family family) =>
            family.GetFamilySymbolIds().Select(id => family.Document.GetElement(id)).OfType<FamilySymbol>().ToList();
    }
}
