namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    /// <summary>Where a range is fed from.</summary>
    public enum RangeConnectionType
    {
        Unknown,
        /// <summary>From between its ends.</summary>
        Centerd,
        /// <summary>From one of its ends.</summary>
        Sided
    }
}
