using Autodesk.Revit.DB;

namespace MilaTix.Revit.UnitUtilities
{
    /// <summary>Values in the units the document shows turned into the host's internal units.</summary>
    public static class UnitsToApiConversionExtensionMethods
    {
        /// <summary>A value of the parameter as the document shows it (lengths in mm in a metric document) in internal units.</summary>
        public static double Parameter_DUT_ToApi(this double value, Parameter parameter) => value * ParameterUnitExtensions.Scale(parameter);

        /// <summary>A length as the document shows it (mm in a metric document, feet in an imperial one) in internal units (feet).</summary>
        public static double Document_Length_DUT_ToApi(this double value, Document document) =>
            document != null && document.DisplayUnitSystem == DisplayUnit.METRIC ? value / 304.8 : value;

        /// <summary>Millimetres in internal units (feet).</summary>
        public static double DUT_MILLIMETERS_ToApi(double value) => value / 304.8;
    }
}
