using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Autodesk.Revit.DB;
using MilaTix.Revit.UnitUtilities;

namespace MilaTix.ElementUtils
{
    /// <summary>Reading and writing parameter values: on the element, or on its type when the element hasn't it.</summary>
    public static class ParameterUtilsAc
    {
        public static Parameter GetParameter(Element element, string name) => element?.LookupParameter(name);

        public static Parameter GetParameter(Element element, BuiltInParameter bip) => element?.get_Parameter(bip);

        /// <summary>A shared parameter by its GUID (as text).</summary>
        public static Parameter GetParameterByGuid(Element element, string guid) =>
            Guid.TryParse(guid, out var g) ? element?.get_Parameter(g) : null;

        public static Parameter GetParameter_InstanceOrType(Element element, string name) =>
            element.LookupParameter(name) ?? TypeOf(element)?.LookupParameter(name);

        public static Parameter GetParameter_InstanceOrType(Element element, BuiltInParameter bip) =>
            element.get_Parameter(bip) ?? TypeOf(element)?.get_Parameter(bip);

        private static Element TypeOf(Element element) => element.Document?.GetElement(element.GetTypeId());

        /// <summary>The value as the model shows it (an element's name for an id).</summary>
        public static string GetParameterValueString(Parameter parameter)
        {
            if (parameter == null) return null;
            return parameter.StorageType == StorageType.String ? parameter.AsString() ?? "" : parameter.AsValueString();
        }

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

        /// <summary>Whether one of the names is a parameter of the elements' types rather than of the elements.</summary>
        public static bool ContainsTypeParameter(List<string> names, List<Element> elements)
        {
            return names != null && elements != null && elements.Any(e => names.Any(n => e.LookupParameter(n) == null && TypeOf(e)?.LookupParameter(n) != null));
        }

        /// <summary>
        /// Sets a value given as the grid holds it: text is read as the parameter's storage (a number, an id, or an
        /// element's name for an id); other values are set as they are. False when it can't be set or is unchanged.
        /// </summary>
        public static bool SetParameterValueNonApi(Document document, Parameter parameter, object value)
        {
            if (parameter == null || parameter.IsReadOnly) return false;
            var before = GetParameterValueString(parameter);
            bool set;
            switch (value)
            {
                case ElementId id: set = parameter.Set(id); break;
                case double d: set = parameter.StorageType == StorageType.Integer ? parameter.Set((int)d) : parameter.Set(d); break;
                case int i: set = parameter.StorageType == StorageType.Double ? parameter.Set((double)i) : parameter.Set(i); break;
                case Element e: set = parameter.Set(e.Id); break;
                default:
                    var text = value == null || value is DBNull ? "" : value.ToString();
                    if (parameter.StorageType == StorageType.ElementId)
                    {
                        var target = long.TryParse(text, out var n) ? document.GetElement(new ElementId(n))
                            : new FilteredElementCollector(document).FirstOrDefault(x => x.Name == text);
                        set = target != null && parameter.Set(target.Id);
                    }
                    else set = parameter.SetValueString(text);
                    break;
            }
            return set && before != GetParameterValueString(parameter);
        }

        /// <summary>Sets a text value on a shared parameter (by GUID) or a named one; true when it changed.</summary>
        public static bool SetParameterValue(Element element, string guidOrName, string value)
        {
            var p = GetParameterByGuid(element, guidOrName) ?? GetParameter_InstanceOrType(element, guidOrName);
            return p != null && SetParameterValueNonApi(element.Document, p, value);
        }

        public static bool SetParameterValue(Element element, string name, object value)
        {
            var p = GetParameter_InstanceOrType(element, name);
            return p != null && SetParameterValueNonApi(element.Document, p, value);
        }

        /// <summary>Copies one parameter's value into another of the element (or its type); true when it changed.</summary>
        public static bool CopyParameterInstanceOrType(Element element, string fromName, string toName)
        {
            var from = GetParameter_InstanceOrType(element, fromName);
            var to = GetParameter_InstanceOrType(element, toName);
            if (from == null || to == null) return false;
            object value = from.StorageType == to.StorageType
                ? (from.StorageType == StorageType.Double ? from.AsDouble() : from.StorageType == StorageType.Integer ? from.AsInteger() : from.StorageType == StorageType.ElementId ? (object)from.AsElementId() : from.AsString())
                : GetParameterValueString(from);
            return SetParameterValueNonApi(element.Document, to, value);
        }
    }
}
