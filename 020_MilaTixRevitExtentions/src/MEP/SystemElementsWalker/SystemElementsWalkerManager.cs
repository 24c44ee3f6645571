using MilaTix.Revit.Extentions.MEP.BalancingSystem;

namespace MilaTix.Revit.Extentions.MEP.SystemElementsWalker
{
    /// <summary>Settings of the older system walker.</summary>
    public static class SystemElementsWalkerManager
    {
        /// <summary>The most sprinklers a design point may take (the same limit as the balancing walker's).</summary>
        public const int FireRatingMaxValue = AdditionalDataManager.FireRatingMaxValue;
    }
}
