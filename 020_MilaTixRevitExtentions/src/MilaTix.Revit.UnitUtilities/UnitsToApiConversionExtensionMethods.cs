using Autodesk.Revit.DB;

namespace MilaTix.Revit.UnitUtilities
{
    /// <summary>Values in the units the document shows turned into the host's internal units.</summary>
    public static class UnitsToApiConversionExtensionMethods
    {
        /// <summary>A value of the parameter as the document shows it (lengths in mm in a metric document) in internal units.</summary>
        public static double Parameter_DUT_ToApi(this double value, Parameter parameter) => value * ParameterUnitExtensions.Scale(parameter);
    }
}
