using Autodesk.Revit.DB;

namespace MilaTix.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>The id's number, the same whether the host keeps ids as int or long.</summary>
        public static long IntOrLong(this ElementId id)
        {
            return id.Value;
        }

        /// <summary>The id of that number.</summary>
        public static ElementId Create(this long value)
        {
            return new ElementId(value);
        }
    }
}
