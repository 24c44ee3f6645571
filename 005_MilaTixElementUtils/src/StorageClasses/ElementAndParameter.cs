using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.StorageClasses
{
    /// <summary>An element and one of its parameters (by id), and whether it is a type parameter.</summary>
    public class ElementAndParameter
    {
        public ElementAndParameter(Element element, ElementId parameterId, bool isTypeParameter)
        {
            Element = element;
            ParameterId = parameterId;
            IsTypeParameter = isTypeParameter;
        }

        public Element Element { get; }
        public ElementId ParameterId { get; }
        public bool IsTypeParameter { get; }
    }
}
