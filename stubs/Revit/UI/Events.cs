// Stand-in for the host CAD program's API (Autodesk.Revit.UI.Events): the UI's event arguments. The program names
// the namespace only; the idling event's arguments stand for it. Not the real API.
namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : System.EventArgs
    {
    }
}
