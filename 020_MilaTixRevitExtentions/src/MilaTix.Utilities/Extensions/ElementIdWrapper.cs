using Autodesk.Revit.DB;

namespace MilaTix.Utilities.Extensions
{
    /// <summary>Element ids from numbers, whether the host keeps them as int or long.</summary>
    public static class ElementIdWrapper
    {
        public static ElementId Create(long id) => new ElementId(id);
    }
}
