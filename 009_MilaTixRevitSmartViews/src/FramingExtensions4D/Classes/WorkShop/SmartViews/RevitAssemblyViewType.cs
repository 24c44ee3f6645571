namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>The kind of view a view rule makes.</summary>
    public enum RevitAssemblyViewType
    {
        None,
        Section,
        Elevation,
        Plan,
        ThreeD
    }
}
