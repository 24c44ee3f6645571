using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    /// <summary>The mark of an element (the rest of the parameter helpers are MilaTix.ElementUtils.ParameterUtilsAc).</summary>
    public static class ElementMarkExtensions
    {
        /// <summary>The element's mark; empty when it has none.</summary>
        public static string GetMark(this Element element)
        {
            return element?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? "";
        }
    }
}
