using System;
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

        /// <summary>The element's parameter of that name, else its type's (isType then true).</summary>
        public static Parameter GetParameter_InstanceOrType(Element element, string name, ref bool isType)
        {
            Parameter parameter = element.LookupParameter(name);
            isType = false;
            if (parameter != null) return parameter;
            parameter = element.Document?.GetElement(element.GetTypeId())?.LookupParameter(name);
            isType = parameter != null;
            return parameter;
        }

        /// <summary>Writes a value typed as text as the parameter stores it (see SetParameterValue).</summary>
        public static bool SetParameterValueString(Parameter parameter, string value) => SetParameterValue(parameter, (object)value);

        /// <summary>The instance's parameter of that name, else its type's; null without one.</summary>
        public static Parameter GetParameter(Element element, string name) =>
            element == null ? null : GetParameter_InstanceOrType(element, name);

        /// <summary>The parameter's value (double, int, text or element id); null when the element has no such parameter or no value.</summary>
        public static object GetParameterValue(Element element, BuiltInParameter parameter) => GetParameterValue(element?.get_Parameter(parameter));

        /// <summary>The parameter's value (double, int, text or element id); null when there is no parameter or no value.</summary>
        public static object GetParameterValue(Parameter p)
        {
            if (p == null || !p.HasValue) return null;
            switch (p.StorageType)
            {
                case StorageType.Double: return p.AsDouble();
                case StorageType.Integer: return p.AsInteger();
                case StorageType.String: return p.AsString();
                case StorageType.ElementId: return p.AsElementId();
                default: return null;
            }
        }

        /// <summary>The parameter's number, 0 when the element has none.</summary>
        public static double GetParameterValueAsDoubleNotNullable(Element element, BuiltInParameter parameter) =>
            GetParameterValue(element, parameter) is double d ? d : 0;

        /// <summary>Writes the value on the element's parameter of that name; false without one.</summary>
        public static bool SetParameterValue(Element element, string name, object value) =>
            SetParameterValue(element?.LookupParameter(name), value);

        /// <summary>Writes the value on the element's built-in parameter; false without one.</summary>
        public static bool SetParameterValue(Element element, BuiltInParameter parameter, object value) =>
            SetParameterValue(element?.get_Parameter(parameter), value);

        /// <summary>
        /// Writes the value as the parameter stores it (a number, an integer, text or an element id; text is read
        /// in the current culture, then invariantly). False when there is no parameter, it is read-only, or the
        /// value does not fit.
        /// </summary>
        public static bool SetParameterValue(Parameter parameter, object value)
        {
            if (parameter == null || parameter.IsReadOnly || value == null || value is DBNull) return false;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return ToDouble(value, out var d) && parameter.Set(d);
                case StorageType.Integer:
                    if (value is bool b) return parameter.Set(b ? 1 : 0);
                    return ToDouble(value, out var i) && parameter.Set((int)Math.Round(i));
                case StorageType.String:
                    return parameter.Set(Convert.ToString(value, CultureInfo.CurrentCulture));
                case StorageType.ElementId:
                    if (value is ElementId id) return parameter.Set(id);
                    return ToDouble(value, out var n) && parameter.Set(new ElementId((long)n));
                default:
                    return false;
            }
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

        private static bool ToDouble(object value, out double result)
        {
            if (value is IConvertible && !(value is string))
            {
                result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            var text = Convert.ToString(value, CultureInfo.CurrentCulture);
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        public static Parameter GetParameter(Element element, BuiltInParameter bip) => element?.get_Parameter(bip);

        /// <summary>A shared parameter by its GUID (as text).</summary>
        public static Parameter GetParameterByGuid(Element element, string guid) =>
            System.Guid.TryParse(guid, out var g) ? element?.get_Parameter(g) : null;

        public static Parameter GetParameter_InstanceOrType(Element element, BuiltInParameter bip) =>
            element.get_Parameter(bip) ?? element.Document?.GetElement(element.GetTypeId())?.get_Parameter(bip);

        /// <summary>The value as the model shows it (with units).</summary>
        public static string GetParameterValueString(Parameter parameter) => parameter == null ? null : GetParameterValueString(parameter, true);

        /// <summary>Whether one of the names is a parameter of the elements' types rather than of the elements.</summary>
        public static bool ContainsTypeParameter(System.Collections.Generic.List<string> names, System.Collections.Generic.List<Element> elements) =>
            names != null && elements != null && System.Linq.Enumerable.Any(elements, e => System.Linq.Enumerable.Any(names, n => e.LookupParameter(n) == null && e.Document?.GetElement(e.GetTypeId())?.LookupParameter(n) != null));

        /// <summary>
        /// Sets a value given as the grid holds it: text is read as the parameter's storage (a number, an id, or an
        /// element's name for an id); other values are set as they are. False when it can't be set or is unchanged.
        /// </summary>
        public static bool SetParameterValueNonApi(Document document, Parameter parameter, object value)
        {
            if (parameter == null || parameter.IsReadOnly) return false;
            var before = GetParameterValueString(parameter);
            bool set;
            if (value is string text && parameter.StorageType == StorageType.ElementId)
            {
                var target = long.TryParse(text, out var n) ? document.GetElement(new ElementId(n))
                    : System.Linq.Enumerable.FirstOrDefault(new FilteredElementCollector(document), x => x.Name == text);
                set = target != null && parameter.Set(target.Id);
            }
            else if (value is string s && parameter.StorageType != StorageType.String) set = parameter.SetValueString(s);
            else if (value is Element e) set = parameter.Set(e.Id);
            else set = SetParameterValue(parameter, value is System.DBNull ? "" : value);
            return set && before != GetParameterValueString(parameter);
        }

        /// <summary>Sets a text value on a shared parameter (by GUID) or a named one; true when it changed.</summary>
        public static bool SetParameterValue(Element element, string guidOrName, string value)
        {
            var p = GetParameterByGuid(element, guidOrName) ?? GetParameter_InstanceOrType(element, guidOrName);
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

        /// <summary>The element's parameter of that definition (matched by name), else its type's.</summary>
        public static Parameter GetParameter(Element element, Definition definition) =>
            definition == null ? null : GetParameter(element, definition.Name);

        /// <summary>The element's parameters.</summary>
        public static ParameterSet ParametersSet(Element element) => element.Parameters;

        /// <summary>The parameter groups a new parameter may be put in; the empty id is the group "Other".</summary>
        public static System.Collections.Generic.List<ForgeTypeId> GetListOfStandardGroupes() =>
            new System.Collections.Generic.List<ForgeTypeId>
            {
                new ForgeTypeId(), GroupTypeId.IdentityData, GroupTypeId.Data, GroupTypeId.General, GroupTypeId.Text,
                GroupTypeId.Constraints, GroupTypeId.Geometry
            };

        /// <summary>The group of the list whose label is groupName; defaultGroup when none is.</summary>
        public static ForgeTypeId FindParameterBuiltInGroup(System.Collections.Generic.List<ForgeTypeId> groups, string groupName, ForgeTypeId defaultGroup)
        {
            foreach (ForgeTypeId group in groups)
            {
                if (LabelUtils.GetLabelForGroup(group) == groupName)
                    return group;
            }
            return defaultGroup;
        }

        /// <summary>True when text can be stored in a parameter of the storage type (a Double as a number).</summary>
        public static bool ValidateValue(Document document, bool isInstance, StorageType storageType, ForgeTypeId dataType, string text)
        {
            switch (storageType)
            {
                case StorageType.Double: return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out _) ||
                        double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                case StorageType.Integer: return int.TryParse(text, out _);
                case StorageType.ElementId: return long.TryParse(text, out _);
                default: return true;
            }
        }
    }
}
