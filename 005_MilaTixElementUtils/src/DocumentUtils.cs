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
    }
}
