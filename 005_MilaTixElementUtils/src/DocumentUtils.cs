using System.Collections.Generic;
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

        /// <summary>The document and the documents linked into it.</summary>
        public static List<Document> GetAllDocuments(Document document)
        {
            var documents = new List<Document> { document };
            documents.AddRange(new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Select(l => l.GetLinkDocument()).Where(d => d != null && !documents.Contains(d)));
            return documents;
        }
    }
}
