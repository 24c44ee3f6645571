// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the base of rooms, spaces and areas. Not the real API.
namespace Autodesk.Revit.DB
{
    /// <summary>A room-like volume of the model.</summary>
    public partial class SpatialElement : Element
    {
    }
}
