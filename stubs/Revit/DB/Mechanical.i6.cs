// Stand-in for the host CAD program's API (Autodesk.Revit.DB.Mechanical): MEP spaces. Not the real API.
namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>An MEP space: a room-like volume of the model.</summary>
    public partial class Space : SpatialElement
    {
    }
}
