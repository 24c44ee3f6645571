using Autodesk.Revit.DB;

namespace MilaTix.Utilities.Extensions
{
    public static class ElementIdWrapper
    {
        /// <summary>The element id of the number (a 64-bit id where the host has them).</summary>
        public static ElementId Create(long id) => new ElementId(id);
    }
}
