// Conversions between the values a user types (in the document's display units: millimetres, square and cubic
// metres, degrees for a metric document; feet for an imperial one) and the host's internal units (feet, radians).
using System;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.UnitUtilities
{
    public static class MyUnit
    {
        /// <summary>True for a value kind that converts (length, area, volume, angle).</summary>
        public static bool IsValidUnitType(ForgeTypeId unitType) =>
            unitType != null && (unitType == SpecTypeId.Length || unitType == SpecTypeId.Area || unitType == SpecTypeId.Volume || unitType == SpecTypeId.Angle);

        /// <summary>A displayed value in the host's internal units.</summary>
        public static double CovertToAPI(double value, Document doc, ForgeTypeId unitType)
        {
            if (unitType == SpecTypeId.Angle) return value * Math.PI / 180.0;
            bool metric = doc == null || doc.DisplayUnitSystem == DisplayUnit.METRIC;
            if (!metric || !IsValidUnitType(unitType)) return value;
            if (unitType == SpecTypeId.Length) return value / 304.8;
            if (unitType == SpecTypeId.Area) return value / 0.09290304;
            return value / 0.028316846592;
        }
    }
}
