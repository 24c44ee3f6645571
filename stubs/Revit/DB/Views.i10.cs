// Stand-in for the host CAD program's API (Autodesk.Revit.DB): whether an element can be hidden in a view. Not the
// real API.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public bool CanBeHidden(View view) => view != null && !(this is View) && !(this is ElementType);
    }
}
