using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    /// <summary>
    /// Element look-ups in a document.
    /// </summary>
    public static class CollectorUtils
    {
        /// <summary>Every element of the document that is of the given class (or derives from it).</summary>
        public static List<Element> GetElementsOfCategoryClass(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();
        }

        /// <summary>The element of that id, or null.</summary>
        public static Element GetElement(Document document, ElementId id)
        {
            if (document == null || id == null)
                return null;
            return document.GetElement(id);
        }

        public static Element GetElement(Document document, long id)
        {
            return GetElement(document, new ElementId(id));
        }

        /// <summary>The element of that unique id, or null.</summary>
        public static Element GetElement(Document document, string uniqueId)
        {
            if (document == null || string.IsNullOrEmpty(uniqueId))
                return null;
            return document.GetElement(uniqueId);
        }

        public static List<Element> GetElementsOfCategory(Document doc, Category category) =>
            new FilteredElementCollector(doc).WhereElementIsNotElementType().Where(e => e.Category != null && e.Category.Id == category.Id).ToList();

        public static List<Element> GetElementsOfCategory(Document doc, BuiltInCategory category) =>
            new FilteredElementCollector(doc).WhereElementIsNotElementType().Where(e => e.Category != null && e.Category.Id.Value == (long)category).ToList();

        /// <summary>The document's HVAC zones.</summary>
        public static List<Autodesk.Revit.DB.Mechanical.Zone> GetZones(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(Autodesk.Revit.DB.Mechanical.Zone)).Cast<Autodesk.Revit.DB.Mechanical.Zone>().ToList();

        /// <summary>Drops the elements no longer in the model from the list.</summary>
        public static void CheckElementListForDestroyesElements(ref List<Element> elements)
        {
            elements = elements?.Where(e => e != null && e.IsValidObject).ToList();
        }
    }
}
