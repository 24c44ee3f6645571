using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.StorageClasses
{
    /// <summary>An element and a value worked out for it.</summary>
    public class ElementAndObject
    {
        public ElementAndObject(Element element, object value)
        {
            Element = element;
            Value = value;
        }

        public Element Element { get; }
        public object Value { get; }
    }
}
