using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class CollectorUtils
    {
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
    }
}
