using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>An element with its level and its host.</summary>
    public class ElementInfo
    {
        public ElementInfo(Element element) : this(element, false) { }

        /// <param name="documentsInfo">The linked models, for an element of one of them.</param>
        public ElementInfo(Element element, bool readOnly, List<DocumentInfo> documentsInfo = null)
        {
            Element = element;
            ReadOnly = readOnly;
            LevelObject = element.Document?.GetElement(element.LevelId) as Level;
            HostElement = (element as FamilyInstance)?.Host;
            if (LevelObject == null && HostElement != null)
                LevelObject = HostElement.Document?.GetElement(HostElement.LevelId) as Level;
        }

        public Element Element { get; }
        public bool ReadOnly { get; }
        /// <summary>The element's level (its host's when it has none); null when neither has one.</summary>
        public Level LevelObject { get; protected set; }
        /// <summary>The element a family instance is hosted by (a wall for doors and windows); null for others.</summary>
        public Element HostElement { get; }
    }
}
