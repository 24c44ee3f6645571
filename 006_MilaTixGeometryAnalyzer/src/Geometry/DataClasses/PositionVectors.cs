using Autodesk.Revit.DB;

namespace MilaTix.Geometry.DataClasses
{
    /// <summary>
    /// The right and top directions of a face or view.
    /// </summary>
    public class PositionVectors
    {
        public XYZ Right { get; set; }
        public XYZ Top { get; set; }
    }
}
