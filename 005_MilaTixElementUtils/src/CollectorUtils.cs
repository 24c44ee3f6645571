using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class CollectorUtils
    {
        /// <summary>The document's text note types, by name.</summary>
        public static List<TextNoteType> CollectAllTextNoteTypes(this Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(TextNoteType)).Cast<TextNoteType>().OrderBy(t => t.Name).ToList();
    }
}
