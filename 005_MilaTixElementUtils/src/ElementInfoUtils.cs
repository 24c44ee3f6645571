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
    
        /// <summary>The element's type id; InvalidElementId for an element without a type.</summary>
        public static ElementId GetElementTypeId(Element element) => element?.GetTypeId() ?? ElementId.InvalidElementId;

        /// <summary>The element's type, or null.</summary>
        public static ElementType GetElementType(Element element) => element?.Document?.GetElement(element.GetTypeId()) as ElementType;

        /// <summary>The family name of a type (empty for none).</summary>
        public static string GetFamilyName(ElementType elementType) => elementType?.FamilyName ?? "";

        /// <summary>The elements' type can be changed: all are family instances of one category (each with a type).</summary>
        public static bool CheckIfChangeTypeIsAvailable(List<Element> elements)
        {
            var invalid = new List<Element>();
            var valid = CheckIfChangeTypeIsAvailable(elements, ref invalid);
            return invalid.Count == 0 && valid.Count > 0 && valid.Select(e => e.Category?.Id.Value).Distinct().Count() == 1;
        }

        /// <summary>The family instances with a type among the elements; the others go to invalidElements.</summary>
        public static List<Element> CheckIfChangeTypeIsAvailable(List<Element> elements, ref List<Element> invalidElements)
        {
            var valid = new List<Element>();
            foreach (var e in elements)
            {
                if (e is FamilyInstance fi && fi.Symbol != null) valid.Add(e);
                else invalidElements.Add(e);
            }
            return valid;
        }

        /// <summary>All the elements are family instances of one family (given back in family).</summary>
        public static bool CheckIfChangeTypeIsAvailable(List<Element> elements, ref Family family)
        {
            var families = elements.Select(e => (e as FamilyInstance)?.Symbol?.Family).ToList();
            if (families.Count == 0 || families.Any(f => f == null) || families.Select(f => f.Id).Distinct().Count() != 1) return false;
            family = families[0];
            return true;
        }
    }
}
