namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    /// <summary>What the walk of a sprinkler system learnt about an element: the part a pipe plays, the kind of fitting, its range.</summary>
    public class SystemTreeElementAdditionalInfo
    {
        public PipeAssignedType PipeAssignedType { get; set; }
        public FittingType FittingType { get; set; }
        public RangeConnectionType RangeConnectionType { get; set; }
        /// <summary>The number of the range a range fitting feeds; meaningful once RNCounted.</summary>
        public int RangeNumber { get; set; }
        public bool RNCounted { get; set; }
        /// <summary>The sprinklers on the range a range fitting feeds.</summary>
        public int RangeSprinklerCount { get; set; }
    }
}
