using Autodesk.Revit.DB;

namespace MilaTix.Utilities
{
    public static class ParameterUtilsAc
    {
        /// <summary>The element's mark; empty when it has none.</summary>
        public static string GetMark(this Element element)
        {
            return element?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? "";
        }

        /// <summary>Sets a yes/no parameter; a missing or read-only parameter is left.</summary>
        public static void SetParameterValue(Parameter parameter, bool value)
        {
            if (parameter == null || parameter.IsReadOnly) return;
            parameter.Set(value ? 1 : 0);
        }
    }
}
