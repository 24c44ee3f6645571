namespace MilaTix.Revit.FramingExtensions4D
{
    /// <summary>What the framing tools work on: single elements or assemblies.</summary>
    public enum FrameHostType
    {
        Element,
        Assembly
    }
}
