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

        /// <summary>
        /// The family and type names of an element and the name shown for it ("Family : Type", or the element's
        /// name when it has no type); space gets the MEP space the element stands in when findSpace is set.
        /// </summary>
        public static void GetFamilyAndTypeInfo(Element element, ref string family, ref string type, ref string name, ref Autodesk.Revit.DB.Mechanical.Space space, bool findSpace)
        {
            var elementType = element.Document?.GetElement(element.GetTypeId()) as ElementType;
            family = elementType?.FamilyName ?? "";
            type = elementType?.Name ?? "";
            name = elementType == null ? element.Name : family + " : " + type;
            if (findSpace)
                space = MilaTix.ElementExtentions.ElementInfoCS.GetSpatialElement(element, false) as Autodesk.Revit.DB.Mechanical.Space;
        }
        /// <summary>Gives the instance the type; the instance is passed on as it is after the change.</summary>
        public static void ChangeTypeId(ref FamilyInstance familyInstance, ElementId typeId)
        {
            if (familyInstance != null && familyInstance.GetTypeId() != typeId)
                familyInstance.ChangeTypeId(typeId);
        }

        /// <summary>The element's type (or the element itself when it is a type).</summary>
        public static Element GetObjectTypeAsElement(this Element element) =>
            element is ElementType ? element : element?.Document?.GetElement(element.GetTypeId());

        /// <summary>The element's type looked up in the document given (null: the element's own).</summary>
        public static Element GetObjectTypeAsElement(Element element, Document document) =>
            document == null ? GetObjectTypeAsElement(element) : element is ElementType ? element : document.GetElement(element.GetTypeId());
    }
}
