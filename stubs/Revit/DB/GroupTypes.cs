// Stand-in for the host CAD program's API (Autodesk.Revit.DB): group types. Plain in-memory objects; not the real API.
namespace Autodesk.Revit.DB
{
    public partial class GroupType : ElementType
    {
        internal GroupType() { }
    }

    /// <summary>A group of elements; its name is its type's. Its members carry its id as their GroupId.</summary>
    public partial class Group : Element
    {
        internal Group() { }
        public GroupType GroupType => Document?.GetElement(GetTypeId()) as GroupType;
        public override string Name { get => GroupType?.Name ?? base.Name; set => base.Name = value; }
    }
}
