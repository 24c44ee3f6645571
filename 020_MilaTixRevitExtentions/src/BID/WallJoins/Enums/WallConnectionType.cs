namespace MilaTix.Revit.Extentions.BID.WallJoins.Enums
{
    /// <summary>How a wall's end meets another wall.</summary>
    public enum WallConnectionType
    {
        /// <summary>The other wall ends at the same point (a corner).</summary>
        EndToEnd,
        /// <summary>The wall's end meets the other wall along its length (a tee).</summary>
        EndToMiddle
    }
}
