using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class DocumentUtils
    {
        /// <summary>Deletes the element (and what depends on it) inside the caller's transaction.</summary>
        public static void DeleteElement(this Document document, Element element)
        {
            if (element != null && element.IsValidObject)
                document.Delete(element.Id);
        }

        /// <summary>True when the document is the one the user works in (not a linked one).</summary>
        public static bool IsActiveUIDocument(Autodesk.Revit.UI.UIApplication uiApp, Document document) =>
            IsActiveUIDocument(uiApp?.ActiveUIDocument?.Document, document);

        /// <summary>True when both are the same document.</summary>
        public static bool IsActiveUIDocument(Document activeDocument, Document document) =>
            activeDocument != null && document != null && ReferenceEquals(activeDocument, document);

        /// <summary>The link instances placed in the document.</summary>
        public static List<Element> GetLinkedDocumentsInstances(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).ToElements().ToList();

        /// <summary>The link instances among the elements whose linked model is loaded (other than the document itself).</summary>
        public static List<RevitLinkInstance> GetLinkedDocumentsFromLinkElements(List<Element> linkElements, Document document) =>
            (linkElements ?? new List<Element>()).OfType<RevitLinkInstance>()
                .Where(l => l.GetLinkDocument() != null && !ReferenceEquals(l.GetLinkDocument(), document)).ToList();

        /// <summary>The document and the documents linked into it.</summary>
        public static List<Document> GetAllDocuments(Document document)
        {
            var documents = new List<Document> { document };
            documents.AddRange(new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Select(l => l.GetLinkDocument()).Where(d => d != null && !documents.Contains(d)));
            return documents;
        }

        /// <summary>Deletes the elements of the set that are still in the model.</summary>
        public static void DeleteElement(Document document, ElementSet elements)
        {
            foreach (var element in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Element>(elements)))
                DeleteElement(document, element);
        }

        /// <summary>Whether the element is not of this document (it comes from a linked model).</summary>
        public static bool IsElementLinked(this Element e, Document document) => e != null && document != null && e.Document != document;
    }
}
