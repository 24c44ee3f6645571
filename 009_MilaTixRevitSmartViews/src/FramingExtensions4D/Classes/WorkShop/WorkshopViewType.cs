namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>Whom a view rule makes views for: the element itself (Assembly) or its parts.</summary>
    public enum WorkshopViewType
    {
        Assembly,
        Part
    }
}
