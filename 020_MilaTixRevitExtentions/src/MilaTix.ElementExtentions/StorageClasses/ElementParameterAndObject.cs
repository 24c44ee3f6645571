/*
 * Holds an element, a parameter and a value as a triple that the constructor sets once and that is
 * only read afterwards.
 */
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions.StorageClasses
{
    /// <summary>A value to write into an element's parameter.</summary>
    public class ElementParameterAndObject
    {
        public ElementParameterAndObject(Element element, Parameter param, object value)
        {
            Element = element;
            Param = param;
            Value = value;
        }

        public Element Element { get; }
        public Parameter Param { get; }
        /// <summary>
        /// The value is kept as an object, and nothing here checks it against Param's storage type
        /// or checks that Param belongs to Element.
        /// </summary>
        public object Value { get; }
    }
}
