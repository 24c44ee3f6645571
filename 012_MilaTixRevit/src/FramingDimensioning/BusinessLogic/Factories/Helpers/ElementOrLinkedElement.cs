using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    /// <summary>
    /// An element of the host model, or of a linked model with the link's transform.
    /// </summary>
    public class ElementOrLinkedElement
    {
        public ElementOrLinkedElement(Element element, Transform linkTransform = null)
        {
            Element = element;
            LinkTransform = linkTransform;
        }

        public Element Element { get; }

        /// <summary>
        /// Null for an element of the host model.
        /// </summary>
        public Transform LinkTransform { get; }
    }
}
