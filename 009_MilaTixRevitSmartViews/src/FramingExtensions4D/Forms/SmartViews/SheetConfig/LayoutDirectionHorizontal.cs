/*
 * Wraps one horizontal layout direction so it can be listed and chosen.
 */
namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    public class LayoutDirectionHorizontal
    {
        public SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionHorizontal ValueEnum { get; set; }
    }
}
