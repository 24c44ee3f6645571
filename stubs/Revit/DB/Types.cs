// Stand-in for the host CAD program's API (Autodesk.Revit.DB): whether an element takes a type of its own (and so can
// change type). Not the real API.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>True for an element (not a type) that has a type.</summary>
        public bool CanHaveTypeAssigned() => !(this is ElementType) && Document?.GetElement(GetTypeId()) is ElementType;
    }
}
