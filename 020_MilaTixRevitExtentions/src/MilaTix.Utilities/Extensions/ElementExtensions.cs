using Autodesk.Revit.DB;

namespace MilaTix.Utilities.Extensions
{
    public static class ElementExtensions
    {
        /// <summary>The element's parameter of that name, or null.</summary>
        public static Parameter GetParameter(this Element element, string name)
        {
            return element.LookupParameter(name);
        }

        public static Parameter GetParameter(this Element element, BuiltInParameter parameter)
        {
            return element.get_Parameter(parameter);
        }

        /// <summary>A Yes/No parameter's value; false when the element has no such parameter.</summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, BuiltInParameter parameter)
        {
            Parameter p = element.get_Parameter(parameter);
            return p != null && p.StorageType == StorageType.Integer && p.AsInteger() != 0;
        }
    }
}
