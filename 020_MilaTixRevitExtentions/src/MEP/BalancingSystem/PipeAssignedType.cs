namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    /// <summary>The part a pipe plays in a sprinkler system.</summary>
    public enum PipeAssignedType
    {
        Unknown,
        /// <summary>A branch line that carries sprinklers.</summary>
        Range,
        /// <summary>A main that feeds ranges.</summary>
        Distribution
    }
}
