namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>Whom a view rule makes views for: the element itself (Assembly).</summary>
    public enum WorkshopViewType
    {
        Assembly
    }
}
