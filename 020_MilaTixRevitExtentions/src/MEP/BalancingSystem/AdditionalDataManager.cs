namespace MilaTix.Revit.Extentions.MEP.BalancingSystem
{
    public static class AdditionalDataManager
    {
        /// <summary>
        /// The most sprinklers a design point may take: a fitting feeding more is searched below for one that
        /// feeds at most this many.
        /// </summary>
        public const int FireRatingMaxValue = 4;
    }
}
