using System.Globalization;
using Autodesk.Revit.DB;
using MilaTix.Revit.UnitUtilities;

namespace MilaTix.ElementUtils
{
    public static class ParameterUtilsAc
    {
        /// <summary>The element's parameter of that name, else its type's.</summary>
        public static Parameter GetParameter_InstanceOrType(Element element, string name) =>
            element.LookupParameter(name) ?? element.Document?.GetElement(element.GetTypeId())?.LookupParameter(name);

        /// <summary>A parameter's value as text: numbers in the document's display units, element ids as the element's name.</summary>
        public static string GetParameterValueString(Parameter parameter, bool withUnits)
        {
            switch (parameter.StorageType)
            {
                case StorageType.String: return parameter.AsString() ?? "";
                case StorageType.Integer: return parameter.AsInteger().ToString(CultureInfo.CurrentCulture);
                case StorageType.ElementId:
                    var id = parameter.AsElementId();
                    return parameter.Element?.Document?.GetElement(id)?.Name ?? id.Value.ToString(CultureInfo.CurrentCulture);
                case StorageType.Double:
                    return withUnits ? parameter.AsValueString() : System.Math.Round(parameter.AsDouble().To_Parameter_Dut(parameter), 6).ToString(CultureInfo.CurrentCulture);
                default: return "";
            }
        }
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
