using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions.ExtentionClasses
{
    /// <summary>A message about an element, for a report of elements.</summary>
    public class ElementAndMessage
    {
        public ElementAndMessage(string message, Element element)
        {
            Message = message;
            Element = element;
        }

        public string Message { get; }
        public Element Element { get; }
    }
}
