using System;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.UnitUtilities
{
    /// <summary>
    /// Values in the host's internal units (feet, and kg/(ft·s²) for pressure) turned into the units the document
    /// shows: millimetres and pascals in a metric document, feet and psi in an imperial one.
    /// </summary>
    public static class UnitsFromApiConversionExtensionMethods
    {
        private const double FeetToMillimetres = 304.8;
        private const double InternalPressureToPascal = 1 / 0.3048;
        private const double PascalToPsi = 1 / 6894.757293168;

        /// <summary>digits: the decimals to round to; a negative number keeps the value as exact as it can be shown.</summary>
        public static double Document_Length_DUT_FromApi(this double value, Document document, int digits)
        {
            double result = document.DisplayUnitSystem == DisplayUnit.METRIC ? value * FeetToMillimetres : value;
            return Math.Round(result, digits >= 0 ? digits : 6);
        }


        public static double Document_Pressure_DUT_FromApi(this double value, Document document)
        {
            double pascal = value * InternalPressureToPascal;
            return document.DisplayUnitSystem == DisplayUnit.METRIC ? pascal : pascal * PascalToPsi;
        }
    }
}
