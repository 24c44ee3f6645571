namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>Where a view rule looks at the element from, in the element's own axes.</summary>
    public enum SmartViewDirection
    {
        Front,
        Back,
        Left,
        Right,
        Top,
        ThreeD
    }
}
