using Autodesk.Revit.DB;

namespace MilaTix.Geometry.DataClasses
{
    /// <summary>
    /// The four planes bounding a profile; each normal points out of the profile.
    /// </summary>
    public class BoundingPlanes
    {
        public Plane Left { get; set; }
        public Plane Right { get; set; }
        public Plane Top { get; set; }
        public Plane Bottom { get; set; }
    }
}
