using Autodesk.Revit.DB;
using MilaTix.ElementUtils;

namespace MilaTix.ElementExtentions
{
    /// <summary>
    /// An element with the names the browsers show for it: id, category, family, type and level.
    /// </summary>
    public class ElementInfoCS
    {
        public ElementInfoCS(Element element)
            : this(element, true)
        {
        }

        /// <summary>initialize: fill the names at once (they are always filled; callers pass either).</summary>
        public ElementInfoCS(Element element, bool initialize)
        {
            Element = element;
            Id = element.Id.Value;
            Category = element.Category != null ? element.Category.Name : string.Empty;
            Level level = LevelUtils.Level(element);
            Level = level != null ? level.Name : string.Empty;
            ElementType type = element.Document != null ? element.Document.GetElement(element.GetTypeId()) as ElementType : null;
            Type = type != null ? type.Name : string.Empty;
            Family = type != null ? type.FamilyName : string.Empty;
        }

        public Element Element { get; }
        public long Id { get; }
        public string Category { get; }
        public string Family { get; }
        public string Type { get; }
        /// <summary>The name of the element's level; empty when it has none.</summary>
        public string Level { get; }
        /// <summary>Rows of read-only elements are never written to the model.</summary>
        public bool ReadOnly { get; set; }

        public override string ToString()
        {
            return Id.ToString();
        }
    }
}
