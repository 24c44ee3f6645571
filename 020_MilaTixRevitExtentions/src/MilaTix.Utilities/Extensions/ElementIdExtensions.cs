using Autodesk.Revit.DB;

namespace MilaTix.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>The id's number (an int in older hosts, a long in newer ones).</summary>
        public static long IntOrLong(this ElementId id) => id.Value;
    }
}
