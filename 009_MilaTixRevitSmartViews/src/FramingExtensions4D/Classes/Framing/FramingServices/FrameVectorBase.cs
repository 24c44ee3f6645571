using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>Three axes of an element: X across it (its normal), Y along it, Z up.</summary>
    public class FrameVectorBase
    {
        private FrameVectorBase(XYZ x, XYZ y, XYZ z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public XYZ X { get; }
        public XYZ Y { get; }
        public XYZ Z { get; }

        public static FrameVectorBase Create(XYZ x, XYZ y, XYZ z)
        {
            return new FrameVectorBase(x, y, z);
        }
    }
}
