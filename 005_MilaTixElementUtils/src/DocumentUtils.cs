using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class DocumentUtils
    {
        /// <summary>Deletes the element (and what depends on it) inside the caller's transaction.</summary>
        public static void DeleteElement(Document document, Element element)
        {
            if (element != null && element.IsValidObject)
                document.Delete(element.Id);
        }

        /// <summary>Deletes the elements of the set (and what depends on them) inside the caller's transaction.</summary>
        public static void DeleteElement(Document document, ElementSet elements)
        {
            var ids = new System.Collections.Generic.List<ElementId>();
            foreach (Element element in elements)
                if (element != null && element.IsValidObject && !ids.Contains(element.Id))
                    ids.Add(element.Id);
            if (ids.Count > 0)
                document.Delete(ids);
        }
    }
}
