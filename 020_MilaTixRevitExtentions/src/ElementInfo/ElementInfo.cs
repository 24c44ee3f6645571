using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions
{
    /// <summary>The element information of the insertion rules: also finds the level of a run by its reference level's name.</summary>
    public class ElementInfo : MilaTix.ElementExtentions.ElementInfo
    {
        public ElementInfo(Element element) : base(element) { }

        public ElementInfo(Element element, bool readOnly) : base(element, readOnly) { }

        /// <summary>Takes as level the document's level named by the element's "Reference Level" (or "Level") parameter, when there is one.</summary>
        public void SetLevelObjectByName()
        {
            var p = Element.LookupParameter("Reference Level") ?? Element.LookupParameter("Level");
            var name = p == null ? null : p.StorageType == StorageType.String ? p.AsString() : p.AsValueString();
            var level = Element.Document == null ? null : new FilteredElementCollector(Element.Document).OfClass(typeof(Level)).Cast<Level>().FirstOrDefault(l => l.Name == name);
            if (level != null) LevelObject = level;
        }
    }
}
