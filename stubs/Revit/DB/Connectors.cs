// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the connector of an MEP element, where another
// element joins it. Only the members the program uses. Not the real API.
namespace Autodesk.Revit.DB
{
    public partial class Connector { }
}
