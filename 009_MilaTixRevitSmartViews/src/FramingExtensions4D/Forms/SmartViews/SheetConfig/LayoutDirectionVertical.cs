namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig
{
    public class LayoutDirectionVertical
    {
        public SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionVertical ValueEnum { get; set; }
        public string Name => Ac.Mui.Localization.GetString("SheetViewLayoutRuleDirection" + ValueEnum, ValueEnum.ToString());
    }
}
