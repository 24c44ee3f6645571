using System.Linq;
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
    
        /// <summary>Deletes the elements of the set that are still in the model.</summary>
        public static void DeleteElement(Document document, ElementSet elements)
        {
            foreach (var element in elements.Cast<Element>().ToList())
                DeleteElement(document, element);
        }

        /// <summary>Whether the element is not of this document (it comes from a linked model).</summary>
        public static bool IsElementLinked(this Element e, Document document) => e != null && document != null && e.Document != document;
    }
}
