// Stand-in for the host CAD program's API (Autodesk.Revit.DB, Autodesk.Revit.Creation): text notes and their types,
// detail lines, groups, and the filter of the elements a view owns. Plain in-memory objects; not the real API.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment { Left = 1, Center = 2, Right = 4 }

    public partial class TextNoteType : ElementType
    {
    }

    /// <summary>A text placed in a view; its position is its location point.</summary>
    public partial class TextNote : Element
    {
        public string Text { get => LookupParameter("Text")?.AsString() ?? ""; set { Document?.EnsureModifiable(); AddParameter("Text", StorageType.String, value); } }
        public XYZ Coord => (Location as LocationPoint)?.Point;
        public HorizontalTextAlignment HorizontalAlignment
        {
            get => (HorizontalTextAlignment)(LookupParameter("Horizontal Align")?.AsInteger() ?? (int)HorizontalTextAlignment.Left);
            set => AddParameter("Horizontal Align", StorageType.Integer, (int)value);
        }
        public TextNoteType TextNoteType => Document?.GetElement(GetTypeId()) as TextNoteType;

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            if (!(document.GetElement(typeId) is TextNoteType)) throw new Autodesk.Revit.Exceptions.ArgumentException("The type is not a text note type.");
            var note = document.CreateElement(new TextNote
            {
                Category = Category.GetCategory(document, BuiltInCategory.OST_TextNotes),
                OwnerViewId = viewId,
                TypeId = typeId,
                Location = new LocationPoint(position),
            });
            note.Text = text;
            return note;
        }
    }

    public partial class GroupType : ElementType
    {
    }

    /// <summary>A group of elements; its name is its type's. Its members carry its id as their GroupId.</summary>
    public partial class Group : Element
    {
        public GroupType GroupType => Document?.GetElement(GetTypeId()) as GroupType;
        public override string Name { get => GroupType?.Name ?? base.Name; set => base.Name = value; }
        public IList<ElementId> GetMemberIds() => Document.Elements.Where(e => e.GroupId == Id).Select(e => e.Id).ToList();
    }

    /// <summary>The elements owned by (drawn only in) a view.</summary>
    public partial class ElementOwnerViewFilter : ElementFilter
    {
        private readonly ElementId _viewId;
        public ElementOwnerViewFilter(ElementId viewId) : this(viewId, false) { }
        public ElementOwnerViewFilter(ElementId viewId, bool inverted) { _viewId = viewId; Inverted = inverted; }
        protected internal override bool Matches(Element e) => e.OwnerViewId == _viewId;
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A detail line drawn in the view.</summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve) =>
            _doc.CreateElement(new DetailLine
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_Lines),
                Location = new LocationCurve(geometryCurve),
                OwnerViewId = view.Id,
            });

        /// <summary>Groups the elements under a new group type; a group of elements of one view belongs to that view.</summary>
        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            var members = elementIds.Select(_doc.GetElement).Where(e => e != null).ToList();
            if (members.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("A group needs elements.");
            var type = _doc.CreateElement(new GroupType { Name = "Group " + (_doc.Elements.OfType<GroupType>().Count() + 1) });
            var views = members.Select(e => e.OwnerViewId).Distinct().ToList();
            var group = _doc.CreateElement(new Group { TypeId = type.Id, OwnerViewId = views.Count == 1 ? views[0] : ElementId.InvalidElementId });
            foreach (var e in members) e.GroupId = group.Id;
            return group;
        }
    }
}
