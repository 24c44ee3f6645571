using Autodesk.Revit.DB;

namespace MilaTix.ElementUtils.DimensionsUtils
{
    public static class DimensionTypeUtils
    {
        public const string SnapDistanceParameterName = "Dimension Line Snap Distance";

        /// <summary>
        /// The distance (on paper) at which dimension lines snap apart; 0 when the type has none.
        /// </summary>
        public static double GetSnapDistance(this DimensionType dimensionType) =>
            dimensionType.LookupParameter(SnapDistanceParameterName)?.AsDouble() ?? 0;
    }
}
