using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.ExtensionMethods
{
    /// <summary>Parameter reading and writing called on the element or the parameter.</summary>
    public static class ElementParameterExtensions
    {
        public static Parameter GetParameter_InstanceOrType(this Element element, string name) =>
            ParameterUtilsAc.GetParameter_InstanceOrType(element, name);

        /// <summary>Sets a value (a number in internal units, text, an id...); true when it changed.</summary>
        public static bool SetParameterValue(this Parameter parameter, object value) =>
            ParameterUtilsAc.SetParameterValueNonApi(parameter.Element?.Document, parameter, value);

        /// <summary>Copies the source element's parameter (instance or type) into the element's one of that name; true when it changed.</summary>
        public static bool CopyParameterInstanceOrType(this Element element, string name, Element source, string sourceName)
        {
            var from = ParameterUtilsAc.GetParameter_InstanceOrType(source, sourceName);
            var to = ParameterUtilsAc.GetParameter_InstanceOrType(element, name);
            if (from == null || to == null) return false;
            object value = from.StorageType == to.StorageType
                ? (from.StorageType == StorageType.Double ? from.AsDouble() : from.StorageType == StorageType.Integer ? from.AsInteger() : from.StorageType == StorageType.ElementId ? (object)from.AsElementId() : from.AsString())
                : ParameterUtilsAc.GetParameterValueString(from);
            return ParameterUtilsAc.SetParameterValueNonApi(element.Document, to, value);
        }
    }
}
