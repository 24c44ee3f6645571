namespace MilaTix.Revit.Extentions.MEP.Common
{
    /// <summary>The parameters of a hanger family.</summary>
    public static class HangersManager
    {
        /// <summary>The distance from a horizontally fixed hanger to the wall it is fixed to.</summary>
        public const string DistanceToWall_ParameterName = "Distance To Wall";
        /// <summary>The distance from a hanger up to the deck it hangs from.</summary>
        public const string DistanceToDeck_ParameterName = "Distance To Deck";
    }
}
