namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>How a view rule's section is turned: along the element's axes (Normal) or not at all.</summary>
    public enum ViewSectionRotation
    {
        NoRotation,
        Normal
    }
}
