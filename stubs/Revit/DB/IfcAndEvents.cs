// Stand-in for the host CAD program's API (Autodesk.Revit.DB.IFC, Autodesk.Revit.DB.Events): the two namespaces
// exist here only because the Modify dialog's grid commands (Modify2CommonCommandsCntroller.ReplaceElements.cs) import them; the
// program calls nothing of them, so each holds one type with no members. Not the real API.
namespace Autodesk.Revit.DB.IFC
{
    public partial class ExporterIFC { private ExporterIFC() { } }
}

namespace Autodesk.Revit.DB.Events
{
    public partial class DocumentChangedEventArgs : System.EventArgs { private DocumentChangedEventArgs() { } }
}
