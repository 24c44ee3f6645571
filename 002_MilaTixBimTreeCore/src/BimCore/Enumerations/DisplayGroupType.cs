namespace MilaTix.BimCore.Enumerations
{
    /// <summary>
    /// The part a parameter plays in a tree: it groups the elements, or it is shown as a column.
    /// </summary>
    public enum DisplayGroupType
    {
        NormalParameter,
        GroupingParameter
    }
}
