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

        /// <summary>Gives the instance the type; the instance is passed on as it is after the change.</summary>
        public static void ChangeTypeId(ref FamilyInstance familyInstance, ElementId typeId)
        {
            if (familyInstance != null && familyInstance.GetTypeId() != typeId)
                familyInstance.ChangeTypeId(typeId);
        }

        /// <summary>The element's type (or the element itself when it is a type).</summary>
        public static Element GetObjectTypeAsElement(Element element) =>
            element is ElementType ? element : element?.Document?.GetElement(element.GetTypeId());
    }
}
