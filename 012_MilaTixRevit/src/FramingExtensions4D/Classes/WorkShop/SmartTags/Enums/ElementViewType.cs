namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    /// <summary>
    /// The kind of view a tagging detail applies to.
    /// </summary>
    public enum ElementViewType
    {
        Plan, Elevation, Section
    }
}
