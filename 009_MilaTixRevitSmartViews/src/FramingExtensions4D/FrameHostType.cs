namespace MilaTix.Revit.FramingExtensions4D
{
    /// <summary>What the framing tools work on: single elements.</summary>
    public enum FrameHostType
    {
        Element
    }
}
