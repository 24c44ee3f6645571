// Stand-in for the host CAD program's API (Autodesk.Revit.DB and Autodesk.Revit.Creation): text notes and their
// types, groups, the owner-view filter and the document's creation methods for detail curves and groups. A plain
// in-memory model; not the real API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class TextNoteType : ElementType
    {
        internal TextNoteType() { }
        /// <summary>The height of the letters on paper, in feet.</summary>
        internal double TextSize => LookupParameter("Text Size")?.AsDouble() ?? 2.5 / 304.8;
        internal double WidthFactor => LookupParameter("Width Factor")?.AsDouble() ?? 1.0;
    }

    public enum HorizontalTextAlignment { Left = 0, Center = 1, Right = 2 }

    public partial class TextNoteOptions
    {
        public TextNoteOptions() { }
        public TextNoteOptions(ElementId typeId) { TypeId = typeId; }
        public ElementId TypeId { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; } = HorizontalTextAlignment.Left;
    }

    public partial class TextNote : Element
    {
        internal TextNote() { }
        public string Text { get; set; } = "";
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
        public XYZ Coord => (Location as LocationPoint)?.Point;
        public TextNoteType TextNoteType => Document?.GetElement(GetTypeId()) as TextNoteType;

        public static TextNote Create(Document doc, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            Create(doc, viewId, position, text, new TextNoteOptions(typeId));

        public static TextNote Create(Document doc, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            if (!(doc.GetElement(viewId) is View)) throw new Exceptions.ArgumentException("The view does not exist.");
            if (!(doc.GetElement(options.TypeId) is TextNoteType)) throw new Exceptions.ArgumentException("The text note type does not exist.");
            return doc.CreateElement(new TextNote
            {
                Category = Category.GetCategory(doc, BuiltInCategory.OST_TextNotes), OwnerViewId = viewId, TypeId = options.TypeId,
                Location = new LocationPoint(position), Text = text ?? "", HorizontalAlignment = options.HorizontalAlignment,
            });
        }

        protected internal override void WriteXml(XElement e) => e.Add(new XAttribute("text", Text), new XAttribute("align", HorizontalAlignment));
        protected internal override void ReadXml(XElement e)
        {
            Text = (string)e.Attribute("text") ?? "";
            HorizontalAlignment = e.Attribute("align") is XAttribute a ? (HorizontalTextAlignment)Enum.Parse(typeof(HorizontalTextAlignment), a.Value) : HorizontalTextAlignment.Left;
        }
    }

    /// <summary>A group of elements: its members are the elements whose GroupId is the group's id.</summary>
    public partial class Group : Element
    {
        public ICollection<ElementId> GetMemberIds() => Document.Elements.Where(e => e.GroupId == Id).Select(e => e.Id).ToList();
    }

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

    /// <summary>The creation methods of a document (Document.Create).</summary>
    public partial class Document
    {
        /// <summary>A detail line in a view-specific view (drafting, plan...).</summary>
        public DetailCurve NewDetailCurve(View view, Curve curve)
        {
            if (view == null || view is View3D) throw new Autodesk.Revit.Exceptions.ArgumentException("The view cannot hold detail curves.");
            return _doc.CreateElement(new DetailLine
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_Lines), OwnerViewId = view.Id, Location = new LocationCurve(curve),
            });
        }

        /// <summary>Groups elements; the group is view-specific when they all are of one view.</summary>
        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            if (elementIds == null || elementIds.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("No elements to group.");
            var elements = elementIds.Select(id => _doc.GetElement(id) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.")).ToList();
            var owners = elements.Select(e => e.OwnerViewId).Distinct().ToList();
            var group = _doc.CreateElement(new Group { Name = "Group " + (_doc.Elements.OfType<Group>().Count() + 1), OwnerViewId = owners.Count == 1 ? owners[0] : ElementId.InvalidElementId });
            foreach (var e in elements) e.GroupId = group.Id;
            return group;
        }
    }
}
