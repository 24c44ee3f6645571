using System;
using System.Globalization;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.UnitUtilities
{
    /// <summary>
    /// Lengths between the host's internal unit (feet) and the text the user sees in the project's unit
    /// system: millimetres in a metric project, feet in an imperial one.
    /// </summary>
    public static class MyUnit
    {
        private const double MillimetersPerFoot = 304.8;

        private static bool IsMetric(Document doc) => doc.DisplayUnitSystem == DisplayUnit.METRIC;

        /// <summary>
        /// Formats an internal length in the project's units; forEditing leaves out the unit symbol so
        /// the text can be typed over.
        /// </summary>
        public static string ConvertLengthFromApiToVisibleStringValue(double feet, Document doc, bool forEditing)
        {
            string text = IsMetric(doc)
                ? Math.Round(feet * MillimetersPerFoot, 0).ToString("0", CultureInfo.InvariantCulture)
                : Math.Round(feet, 2).ToString("0.##", CultureInfo.InvariantCulture);
            if (forEditing) return text;
            return IsMetric(doc) ? text + " mm" : text + "'";
        }

        /// <summary>
        /// Reads a length typed in the project's units (a trailing unit symbol is allowed) and gives it
        /// in feet; text that is not a number throws FormatException.
        /// </summary>
        public static double ConvertLengthToApiFromVisibleStringValue(string text, Document doc)
        {
            var value = text.Trim();
            var symbol = IsMetric(doc) ? "mm" : "'";
            if (value.EndsWith(symbol)) value = value.Substring(0, value.Length - symbol.Length).Trim();
            var number = double.Parse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
            return IsMetric(doc) ? number / MillimetersPerFoot : number;
        }

        public static bool IsValidUnitType(ForgeTypeId unitType) =>
            unitType != null && (unitType == SpecTypeId.Length || unitType == SpecTypeId.Area || unitType == SpecTypeId.Volume || unitType == SpecTypeId.Angle);

        /// <summary>True for the data type of a family-type parameter (a family category's id).</summary>
        public static bool IsFamilyTypeForgeId(ForgeTypeId dataType) =>
            dataType != null && dataType.TypeId.StartsWith("autodesk.revit.category.family");

        /// <summary>A value typed in the document's display units (mm, m², m³ for a metric document; degrees) in internal units.</summary>
        public static double CovertToAPI(double value, Document doc, ForgeTypeId unitType)
        {
            if (unitType == SpecTypeId.Angle) return value * Math.PI / 180.0;
            bool metric = doc == null || doc.DisplayUnitSystem == DisplayUnit.METRIC;
            if (!metric || !IsValidUnitType(unitType)) return value;
            if (unitType == SpecTypeId.Length) return value / 304.8;
            if (unitType == SpecTypeId.Area) return value / 0.09290304;
            return value / 0.028316846592;
        }

        /// <summary>A value in a display unit (millimetres, centimetres, metres, square or cubic metres, degrees) in internal units; other units leave it as it is.</summary>
        public static double CovertToAPI(double value, ForgeTypeId displayUnit)
        {
            string id = displayUnit?.TypeId ?? "";
            if (id.Contains("squareMeters")) return value / 0.09290304;
            if (id.Contains("cubicMeters")) return value / 0.028316846592;
            if (id.Contains("millimeters")) return value / 304.8;
            if (id.Contains("centimeters")) return value / 30.48;
            if (id.Contains("meters")) return value / 0.3048;
            if (id.Contains("degrees")) return value * Math.PI / 180.0;
            return value;
        }

        /// <summary>A number parameter's value in the document's display units, rounded to 3 decimals (to whole units with roundToInteger).</summary>
        public static double CovertFromApiWithRounding(Parameter parameter, bool roundToInteger)
        {
            double value = parameter.AsDouble().To_Parameter_Dut(parameter);
            return Math.Round(value, roundToInteger ? 0 : 3);
        }

        /// <summary>A value typed in the units' display units (a trailing unit symbol allowed) in internal units; false when it is not a number.</summary>
        public static bool ConvertToApiFromVisibleStringValue(string text, Units units, ForgeTypeId unitType, out double value)
        {
            value = 0;
            var t = (text ?? "").Trim().TrimEnd('\'', '°').Replace("mm", "").Replace("m²", "").Replace("m³", "").Trim().Replace(',', '.');
            if (!double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) return false;
            if (unitType == SpecTypeId.Angle) { value = number * Math.PI / 180.0; return true; }
            if (units.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId() != UnitTypeId.Millimeters || !IsValidUnitType(unitType)) { value = number; return true; }
            value = unitType == SpecTypeId.Length ? number / 304.8 : unitType == SpecTypeId.Area ? number / 0.09290304 : number / 0.028316846592;
            return true;
        }
    }
}
