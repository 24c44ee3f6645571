// Stand-in for the host CAD program's API (Autodesk.Revit.DB, DB.Mechanical): MEP spaces, and finding the space a
// point lies in. Not the real API.
using System.Linq;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>An MEP space: a room-like volume of the model.</summary>
    public partial class Space : SpatialElement
    {
        internal Space() { }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public partial class Space
    {
        /// <summary>True for a point within the space's outer boundary (in plan) and between its base and its height.</summary>
        public bool IsPointInSpace(XYZ point) => Contains(point);
        public new double UnboundedHeight => base.UnboundedHeight;
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>The first space the point lies in; null when none.</summary>
        public Space GetSpaceAtPoint(XYZ point) => Elements.OfType<Space>().FirstOrDefault(s => s.IsPointInSpace(point));
    }
}
