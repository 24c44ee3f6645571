namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    /// <summary>The kind of a fitting in a sprinkler system.</summary>
    public enum FittingType
    {
        Unknown,
        /// <summary>Joins a range to a distribution pipe.</summary>
        Range,
        /// <summary>Carries a sprinkler.</summary>
        Sprinkler,
        /// <summary>On a distribution pipe.</summary>
        Distribution,
        /// <summary>On a range.</summary>
        OnRange
    }
}
