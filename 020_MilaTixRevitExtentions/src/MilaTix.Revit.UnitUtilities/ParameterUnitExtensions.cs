using Autodesk.Revit.DB;

namespace MilaTix.Revit.UnitUtilities
{
    /// <summary>Values of a parameter between its display units and the host's internal ones.</summary>
    public static class ParameterUnitExtensions
    {
        internal static double Scale(Parameter parameter) =>
            parameter == null ? 1 : MyUnit.CovertToAPI(1.0, parameter.Element?.Document, parameter.Definition.GetDataType());

        /// <summary>A value in internal units, in the parameter's display units.</summary>
        public static double To_Parameter_Dut(this double value, Parameter parameter) => value / Scale(parameter);
    }
}
