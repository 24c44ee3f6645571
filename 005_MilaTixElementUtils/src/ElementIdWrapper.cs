using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils
{
    public static class ElementIdWrapper
    {
        /// <summary>The id of that number.</summary>
        public static ElementId Create(long id) => new ElementId(id);
    }
}
