namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations
{
    /// <summary>
    /// Where a tag goes across the view: at the element's left or right edge, inside it, past
    /// its edge, at the view's edge, or (rebar) at whichever host edge is nearer.
    /// </summary>
    public enum TagginRulePositionHorizontal
    {
        InWall, Left, Right, LeftOutside, RightOutside, ViewEdgeInside, ViewEdgeOutside, NonRebarAnchored
    }

    /// <summary>
    /// Where a tag goes up the view, as TagginRulePositionHorizontal.
    /// </summary>
    public enum TagginRulePositionVertical
    {
        InWall, Up, Down, TopOutside, BottomOutside, TopInside, ViewEdgeOutside, NonRebarAnchored
    }

    /// <summary>
    /// Whether tags placed on the same side are stacked apart.
    /// </summary>
    public enum TagginRuleAvoidTagOverlap
    {
        None, Stack
    }
}
