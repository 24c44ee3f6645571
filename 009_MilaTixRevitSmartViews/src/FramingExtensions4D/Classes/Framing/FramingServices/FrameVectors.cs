using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>A host's main vectors; the normal is the X axis (the direction its front view looks along).</summary>
    public class FrameVectors
    {
        public FrameVectors(FrameVectorBase vectors)
        {
            Base = vectors;
        }

        public FrameVectorBase Base { get; }
        public XYZ Normal => Base?.X;
        public XYZ X => Base?.X;
        public XYZ Y => Base?.Y;
        public XYZ Z => Base?.Z;
    }
}
