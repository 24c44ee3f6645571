// Stand-in for the host CAD program's API (Autodesk.Revit.DB, Creation, ApplicationServices): creating groups and
// definitions in the shared-parameter file (the file is written back at once, as the host does), and binding
// definitions to categories of a document (instance or type binding): binding adds the parameter to every element
// (instance binding) or element type (type binding) of the categories. The bindings are kept by the document but
// are not part of a transaction's snapshot. Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public Autodesk.Revit.Creation.Application Create => new Autodesk.Revit.Creation.Application();
    }
}

namespace Autodesk.Revit.Creation
{
    public partial class Application
    {
        internal Application() { }
        public Autodesk.Revit.DB.InstanceBinding NewInstanceBinding(Autodesk.Revit.DB.CategorySet categories) => new Autodesk.Revit.DB.InstanceBinding(categories);
        public Autodesk.Revit.DB.TypeBinding NewTypeBinding(Autodesk.Revit.DB.CategorySet categories) => new Autodesk.Revit.DB.TypeBinding(categories);
    }
}

namespace Autodesk.Revit.DB
{
    public partial class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType) { Name = name; Type = dataType; }
        public string Name { get; set; }
        public ForgeTypeId Type { get; set; }
        public bool Visible { get; set; } = true;
        public bool UserModifiable { get; set; } = true;
        public string Description { get; set; } = "";
    }

    public partial class ForgeTypeId
    {
        public bool Empty() => TypeId.Length == 0;
    }

    public partial class Definition
    {
        internal ForgeTypeId _groupTypeId;
        /// <summary>The group the parameter shows in (the one given when it was bound); empty: Other.</summary>
        public ForgeTypeId GetGroupTypeId() => _groupTypeId ?? new ForgeTypeId();
    }

    public partial class InternalDefinition
    {
        public bool Visible { get; internal set; } = true;
    }

    public partial class ExternalDefinition
    {
        /// <summary>False: the parameters bound from it are read-only to the user (not kept in the file).</summary>
        public bool UserModifiable { get; internal set; } = true;
    }

    /// <summary>The definitions of one group of the shared-parameter file.</summary>
    public partial class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionGroup _group;
        internal Definitions(DefinitionGroup group) { _group = group; }
        public int Size => _group._definitions.Count;
        public Definition get_Item(string name) => _group._definitions.FirstOrDefault(d => d.Name == name);

        /// <summary>Adds a definition with a new GUID and writes the file; a name the group holds already throws.</summary>
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (string.IsNullOrWhiteSpace(options.Name) || get_Item(options.Name) != null)
                throw new Exceptions.ArgumentException("The name is empty or the group holds it already.");
            var definition = new ExternalDefinition
            {
                Name = options.Name, DataType = options.Type, GUID = Guid.NewGuid(), OwnerGroup = _group,
                Visible = options.Visible, UserModifiable = options.UserModifiable, Description = options.Description ?? ""
            };
            _group._definitions.Add(definition);
            _group.File?.Write();
            return definition;
        }

        public IEnumerator<Definition> GetEnumerator() => _group._definitions.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class DefinitionGroup
    {
        internal DefinitionFile File { get; set; }
    }

    public partial class DefinitionGroups
    {
        internal DefinitionFile File { get; set; }

        /// <summary>Adds an empty group and writes the file.</summary>
        public DefinitionGroup Create(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || get_Item(name) != null)
                throw new Exceptions.ArgumentException("The name is empty or the file holds it already.");
            var group = new DefinitionGroup { Name = name, File = File };
            _groups.Add(group);
            File?.Write();
            return group;
        }
    }

    public partial class DefinitionFile
    {
        /// <summary>Writes the file in the format Read parses.</summary>
        internal void Write()
        {
            var lines = new List<string>
            {
                "# This is a shared parameter file.", "*META\tVERSION\tMINVERSION", "META\t2\t1",
                "*GROUP\tID\tNAME"
            };
            var groups = Groups._groups;
            for (int i = 0; i < groups.Count; i++)
            {
                groups[i].File = this;
                lines.Add("GROUP\t" + (i + 1) + "\t" + groups[i].Name);
            }
            lines.Add("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION");
            for (int i = 0; i < groups.Count; i++)
                foreach (ExternalDefinition d in groups[i]._definitions.OfType<ExternalDefinition>())
                    lines.Add(string.Join("\t", "PARAM", d.GUID.ToString(), d.Name, DataTypeName(d.GetDataType()), "", (i + 1).ToString(),
                        d.Visible ? "1" : "0", d.Description ?? ""));
            System.IO.File.WriteAllLines(Filename, lines);
        }

        private static string DataTypeName(ForgeTypeId spec)
        {
            foreach (var kv in DataTypes)
                if (kv.Value() == spec) return kv.Key;
            return spec?.TypeId ?? "TEXT";
        }
    }

    // The host's common base class of bindings (Binding) is left out: its name would clash with WPF's Binding in
    // files that use both namespaces; ElementBinding stands in its place.
    public abstract partial class ElementBinding
    {
        protected ElementBinding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
        public CategorySet Categories { get; set; }
    }

    public partial class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public partial class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>The parameters bound to categories in a document, by definition.</summary>
    public partial class BindingMap : IEnumerable
    {
        private readonly Document _doc;
        internal readonly List<KeyValuePair<Definition, ElementBinding>> _items = new List<KeyValuePair<Definition, ElementBinding>>();
        internal BindingMap(Document doc) { _doc = doc; }

        public int Size => _items.Count;
        public bool Contains(Definition key) => _items.Any(kv => SameDefinition(kv.Key, key));
        public ElementBinding get_Item(Definition key) => _items.FirstOrDefault(kv => SameDefinition(kv.Key, key)).Value;

        /// <summary>Binds a definition not bound yet; false when it is.</summary>
        public bool Insert(Definition key, ElementBinding item, ForgeTypeId groupTypeId)
        {
            if (key == null || item == null || Contains(key)) return false;
            _doc.EnsureModifiable();
            _items.Add(new KeyValuePair<Definition, ElementBinding>(key, item));
            Apply(key, item, groupTypeId);
            return true;
        }

        public bool Insert(Definition key, ElementBinding item) => Insert(key, item, null);

        /// <summary>Replaces the binding of a bound definition (the new categories' elements get the parameter).</summary>
        public bool ReInsert(Definition key, ElementBinding item, ForgeTypeId groupTypeId)
        {
            if (key == null || item == null || !Contains(key)) return false;
            _doc.EnsureModifiable();
            int i = _items.FindIndex(kv => SameDefinition(kv.Key, key));
            _items[i] = new KeyValuePair<Definition, ElementBinding>(_items[i].Key, item);
            Apply(_items[i].Key, item, groupTypeId);
            return true;
        }

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(_items);
        public IEnumerator GetEnumerator() => _items.Select(kv => kv.Value).GetEnumerator();

        private static bool SameDefinition(Definition a, Definition b) =>
            a is ExternalDefinition ea && b is ExternalDefinition eb ? ea.GUID == eb.GUID : a?.Name == b?.Name;

        // The elements (or types) of the binding's categories get the parameter (empty) when they lack it.
        private void Apply(Definition definition, ElementBinding binding, ForgeTypeId groupTypeId)
        {
            var categories = binding.Categories;
            if (categories == null) return;
            var ids = new HashSet<ElementId>(categories.Cast<Category>().Select(c => c.Id));
            bool types = binding is TypeBinding;
            foreach (var e in _doc.Elements.ToList())
            {
                if (e.Category == null || !ids.Contains(e.Category.Id) || (e is ElementType) != types) continue;
                if (e.LookupParameter(definition.Name) != null) continue;
                var p = e.AddParameter(definition.Name, StorageTypeOf(definition.GetDataType()));
                p.Definition.DataType = definition.GetDataType();
                p.Definition._groupTypeId = groupTypeId;
                if (definition is ExternalDefinition ed)
                {
                    p.IsShared = true; p.GUID = ed.GUID; p.IsReadOnly = !ed.UserModifiable;
                    ((InternalDefinition)p.Definition).Visible = ed.Visible;
                }
            }
        }

        internal static StorageType StorageTypeOf(ForgeTypeId spec)
        {
            if (spec == SpecTypeId.String.Text) return StorageType.String;
            if (spec == SpecTypeId.Boolean.YesNo) return StorageType.Integer;
            if (spec == SpecTypeId.Reference.Material) return StorageType.ElementId;
            return StorageType.Double;
        }
    }

    public partial class DefinitionBindingMapIterator : IEnumerator
    {
        private readonly List<KeyValuePair<Definition, ElementBinding>> _items; private int _i = -1;
        internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, ElementBinding>> items) { _items = items.ToList(); }
        public Definition Key => _items[_i].Key;
        public object Current => _items[_i].Value;
        public bool MoveNext() => ++_i < _items.Count;
        public void Reset() { _i = -1; }
    }

    public partial class Document
    {
        private BindingMap _parameterBindings;
        public BindingMap ParameterBindings => _parameterBindings ?? (_parameterBindings = new BindingMap(this));
    }
}
