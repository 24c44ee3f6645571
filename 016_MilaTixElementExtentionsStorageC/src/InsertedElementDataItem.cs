using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MilaTix.ElementExtentions.StorageClasses
{
    /// <summary>
    /// One inserted element, the element it was inserted for, and the connectors it was joined by (if any).
    /// </summary>
    public class InsertedElementDataItem
    {
        public Element RelatedElement;
        public Element InsertedElement;
        public List<Connector> Connectors;
    }
}
