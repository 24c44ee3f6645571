// Stand-in for the host CAD program's API (Autodesk.Revit.DB, Autodesk.Revit.Creation): linear dimensions and their
// types, the reference arrays they measure, and the document's creation object that makes them. A dimension's value
// is computed from its references' points along its line. Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class DimensionType : ElementType { internal DimensionType() { } }

    public partial class ReferenceArray : IEnumerable<Reference>
    {
        private readonly List<Reference> _items = new List<Reference>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public void Append(Reference reference) => _items.Add(reference);
        public Reference get_Item(int index) => _items[index];
        public IEnumerator<Reference> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A linear dimension in a view: a line and the references it measures between.</summary>
    public partial class Dimension : Element
    {
        private Line _line;
        private ReferenceArray _references = new ReferenceArray();

        internal Dimension() { }

        internal Dimension(View view, Line line, ReferenceArray references)
        {
            OwnerViewId = view.Id;
            _line = line;
            foreach (var r in references) _references.Append(r);
        }

        public View View => Document?.GetElement(OwnerViewId) as View;
        public Curve Curve => _line;
        public ReferenceArray References => _references;
        public DimensionType DimensionType => Document?.GetElement(GetTypeId()) as DimensionType;
        public int NumberOfSegments => _references.Size > 2 ? _references.Size - 1 : 0;

        /// <summary>The distance along the line between the first and the last reference; null for a multi-segment dimension.</summary>
        public double? Value
        {
            get
            {
                if (_references.Size != 2) return null;
                var d = _line.Direction;
                return Math.Abs((_references.get_Item(1).GlobalPoint - _references.get_Item(0).GlobalPoint).DotProduct(d));
            }
        }

        protected internal override void WriteXml(XElement e)
        {
            e.Add(new XElement("DimLine", ModelFile.Xyz(_line.GetEndPoint(0), "0"), ModelFile.Xyz(_line.GetEndPoint(1), "1")),
                _references.Select(r => new XElement("Ref", new XAttribute("element", r.ElementId.Value), ModelFile.Xyz(r.GlobalPoint))));
        }

        protected internal override void ReadXml(XElement e)
        {
            if (e.Element("DimLine") is XElement l) _line = Line.CreateBound(ModelFile.Xyz(l, "0"), ModelFile.Xyz(l, "1"));
            _references = new ReferenceArray();
            foreach (var r in e.Elements("Ref"))
                _references.Append(new Reference(Document.GetElement(new ElementId((long)r.Attribute("element"))) ?? this) { GlobalPoint = ModelFile.Xyz(r, "") });
        }
    }

    public partial class Document
    {
        /// <summary>The object that creates annotation and other elements in this document.</summary>
        public Creation.Document Create => new Creation.Document(this);
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        private readonly DB.Document _doc;
        internal Document(DB.Document doc) { _doc = doc; }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) => NewDimension(view, line, references, null);

        /// <summary>Creates a linear dimension in the view; it needs an open transaction and at least two references.</summary>
        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            if (view == null || line == null || references == null) throw new Exceptions.ArgumentException("The view, line and references are required.");
            if (references.Size < 2) throw new Exceptions.ArgumentException("A dimension needs at least two references.");
            var type = dimensionType ?? _doc.Elements.OfType<DimensionType>().FirstOrDefault();
            var dim = _doc.CreateElement(new Dimension(view, line, references)
            {
                Category = Category.GetCategory(_doc, BuiltInCategory.OST_Dimensions),
                TypeId = type?.Id ?? ElementId.InvalidElementId
            });
            if (type != null) dim.Name = type.Name;
            return dim;
        }
    }
}
