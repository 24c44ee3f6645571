namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    public static class SmartViewSheetViewEnums
    {
        /// <summary>Which way views follow one another in a row: from the left margin rightwards, or from the right leftwards.</summary>
        public enum SheetViewLayoutRuleDirectionHorizontal
        {
            Left,
            Right
        }

        /// <summary>Which way rows follow one another: from the bottom margin up, or from the top down.</summary>
        public enum SheetViewLayoutRuleDirectionVertical
        {
            Up,
            Down
        }
    }
}
