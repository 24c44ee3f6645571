using Autodesk.Revit.DB;

namespace MilaTix.Revit.InsertExtensions.Model.Base
{
    /// <summary>
    /// The element that elements are inserted into or around.
    /// </summary>
    public class ElementHost
    {
        public ElementHost(Element element)
        {
            Element = element;
        }

        public Element Element { get; }
    }
}
