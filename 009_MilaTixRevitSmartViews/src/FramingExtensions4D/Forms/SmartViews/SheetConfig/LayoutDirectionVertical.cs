/*
 * Wraps one vertical layout direction so it can be chosen.
 */
namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    public class LayoutDirectionVertical
    {
        public SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionVertical ValueEnum { get; set; }
    }
}
