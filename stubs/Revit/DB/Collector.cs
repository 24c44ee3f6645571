// Stand-in for the host CAD program's API (Autodesk.Revit.DB): element collectors and filters over the in-memory
// document. Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract partial class ElementFilter
    {
        public bool Inverted { get; protected set; }
        public bool PassesFilter(Element e) => PassesElement(e);
        protected internal abstract bool Matches(Element e);
        internal bool PassesElement(Element e) => Matches(e) != Inverted;
    }

    public partial class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId _category;
        public ElementCategoryFilter(BuiltInCategory bic) : this(new ElementId(bic), false) { }
        public ElementCategoryFilter(BuiltInCategory bic, bool inverted) : this(new ElementId(bic), inverted) { }
        public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }
        public ElementCategoryFilter(ElementId categoryId, bool inverted) { _category = categoryId; Inverted = inverted; }
        protected internal override bool Matches(Element e) => e.Category?.Id == _category;
    }

    public partial class ElementMulticategoryFilter : ElementFilter
    {
        private readonly HashSet<ElementId> _categories;
        public ElementMulticategoryFilter(ICollection<BuiltInCategory> bics) : this(bics.Select(b => new ElementId(b)).ToList(), false) { }
        public ElementMulticategoryFilter(ICollection<ElementId> ids) : this(ids, false) { }
        public ElementMulticategoryFilter(ICollection<ElementId> ids, bool inverted) { _categories = new HashSet<ElementId>(ids); Inverted = inverted; }
        protected internal override bool Matches(Element e) => e.Category != null && _categories.Contains(e.Category.Id);
    }

    public partial class ElementClassFilter : ElementFilter
    {
        private readonly Type _type;
        public ElementClassFilter(Type type) : this(type, false) { }
        public ElementClassFilter(Type type, bool inverted) { _type = type; Inverted = inverted; }
        /// <summary>
        /// Any type is accepted here; the host's class filter throws for some subclasses it cannot
        /// filter on, such as Room or Area, which must be found by category instead.
        /// </summary>
        protected internal override bool Matches(Element e) => _type.IsInstanceOfType(e);
    }

    public partial class ElementMulticlassFilter : ElementFilter
    {
        private readonly List<Type> _types;
        public ElementMulticlassFilter(IList<Type> types) { _types = types.ToList(); }
        protected internal override bool Matches(Element e) => _types.Any(t => t.IsInstanceOfType(e));
    }

    public partial class ElementIsElementTypeFilter : ElementFilter
    {
        public ElementIsElementTypeFilter() : this(false) { }
        public ElementIsElementTypeFilter(bool inverted) { Inverted = inverted; }
        protected internal override bool Matches(Element e) => e is ElementType;
    }

    public partial class ElementIdSetFilter : ElementFilter
    {
        private readonly HashSet<ElementId> _ids;
        public ElementIdSetFilter(ICollection<ElementId> ids) { _ids = new HashSet<ElementId>(ids); }
        protected internal override bool Matches(Element e) => _ids.Contains(e.Id);
    }

    public partial class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;
        public LogicalOrFilter(ElementFilter a, ElementFilter b) { _filters = new List<ElementFilter> { a, b }; }
        public LogicalOrFilter(IList<ElementFilter> filters) { _filters = filters.ToList(); }
        protected internal override bool Matches(Element e) => _filters.Any(f => f.PassesElement(e));
    }

    public partial class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;
        public LogicalAndFilter(ElementFilter a, ElementFilter b) { _filters = new List<ElementFilter> { a, b }; }
        public LogicalAndFilter(IList<ElementFilter> filters) { _filters = filters.ToList(); }
        protected internal override bool Matches(Element e) => _filters.All(f => f.PassesElement(e));
    }

    public partial class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;
        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, false) { }
        public BoundingBoxIntersectsFilter(Outline outline, bool inverted) { _outline = outline; Inverted = inverted; }
        protected internal override bool Matches(Element e)
        {
            var b = e.get_BoundingBox(null);
            return b != null && _outline.Intersects(new Outline(b.Min, b.Max), 0);
        }
    }

    public partial class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _doc;
        private IEnumerable<Element> _items;

        public FilteredElementCollector(Document doc)
        {
            _doc = doc;
            _items = doc.Elements;
        }

        public FilteredElementCollector(Document doc, ElementId viewId) : this(doc)
        {
            // elements visible in a view: model elements, and the view's own annotations; not other views' annotations
            var view = doc.GetElement(viewId) as View;
            // A view id that names no view only drops the visibility test here; the host throws
            // ArgumentException for it.
            _items = _items.Where(e => !(e is ElementType) && !(e is View) && (e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == viewId)
                                      && (view == null || view.IsVisible(e)));
        }

        public FilteredElementCollector(Document doc, ICollection<ElementId> ids) : this(doc)
        {
            // An empty id collection gives an empty collector here; the host throws
            // ArgumentException for it.
            var set = new HashSet<ElementId>(ids);
            _items = _items.Where(e => set.Contains(e.Id));
        }

        private FilteredElementCollector Where(Func<Element, bool> predicate) { _items = _items.Where(predicate).ToList(); return this; }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory bic) => OfCategoryId(new ElementId(bic));
        public FilteredElementCollector OfCategoryId(ElementId id) => Where(e => e.Category?.Id == id);
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WhereElementIsViewIndependent() => Where(e => !e.ViewSpecific);
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesElement);
        public FilteredElementCollector Excluding(ICollection<ElementId> ids) { var set = new HashSet<ElementId>(ids); return Where(e => !set.Contains(e.Id)); }
        public FilteredElementCollector UnionWith(FilteredElementCollector other) { _items = _items.Union(other._items).ToList(); return this; }
        public FilteredElementCollector IntersectWith(FilteredElementCollector other) { _items = _items.Intersect(other._items).ToList(); return this; }

        /// <summary>
        /// Results come out even when no filter was applied, listing every element of the document;
        /// the host throws InvalidOperationException when a collector with no filter is read.
        /// </summary>
        public IList<Element> ToElements() => _items.ToList();
        public ICollection<ElementId> ToElementIds() => _items.Select(e => e.Id).ToList();
        public Element FirstElement() => _items.FirstOrDefault();
        public ElementId FirstElementId() => _items.FirstOrDefault()?.Id ?? ElementId.InvalidElementId;
        public int GetElementCount() => _items.Count();
        public IEnumerator<Element> GetEnumerator() => _items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
