// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the API objects the program disposes. Nothing is
// held outside the managed objects, so disposing releases nothing. Not the real API.
using System;

namespace Autodesk.Revit.DB
{
    public partial class Categories : IDisposable
    {
        public void Dispose() { }
    }

    public partial class FilteredElementCollector : IDisposable
    {
        public void Dispose() { }
    }
}
