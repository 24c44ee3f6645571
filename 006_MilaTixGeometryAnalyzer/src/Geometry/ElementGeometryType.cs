namespace MilaTix.Geometry
{
    /// <summary>How an element's geometry is placed: along a line, or at a point (of the element, or of a linked one).</summary>
    public enum ElementGeometryType
    {
        None,
        LineBased,
        PointBasedFamilyWithElement,
        PointBasedFamilyWithLink
    }
}
