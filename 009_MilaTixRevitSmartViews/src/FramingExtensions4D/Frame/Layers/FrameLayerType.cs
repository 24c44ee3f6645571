namespace MilaTix.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>The layers of a framed element, by which its frames are grouped.</summary>
    public enum FrameLayerType
    {
        Core,
        Interior,
        Exterior
    }
}
