// Stand-in for the host CAD program's API (Autodesk.Revit.DB): a 3D view's section box, and whether an element is
// hidden in a view or can be. Not the real API.
namespace Autodesk.Revit.DB
{
    public partial class View3D
    {
        private BoundingBoxXYZ _sectionBox;

        public bool IsSectionBoxActive { get => _sectionBox != null; set { if (!value) _sectionBox = null; } }
        public void SetSectionBox(BoundingBoxXYZ box) { Document.EnsureModifiable(); _sectionBox = box; }
        public BoundingBoxXYZ GetSectionBox() => _sectionBox;
    }

    public partial class View
    {
        internal bool IsHiddenPermanently(ElementId id) => _hidden.Contains(id);
    }

    public partial class Element
    {
        public bool IsHidden(View view) => view != null && view.IsHiddenPermanently(Id);
        public bool CanBeHidden(View view) => view != null && !(this is View) && !(this is ElementType);
    }
}
