// Stand-in for the host CAD program's API (Autodesk.Revit.DB.ExtensibleStorage): schemas and entities stored on
// elements and written to the model file. Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public = 1, Vendor = 2, Application = 3 }
    public enum ContainerType { Simple = 0, Array = 1, Map = 2 }

    public partial class Field
    {
        internal Field(Schema schema, string name, ContainerType container, Type valueType, Type keyType)
        { Schema = schema; FieldName = name; ContainerType = container; ValueType = valueType; KeyType = keyType; }
        public Schema Schema { get; }
        public string FieldName { get; }
        public ContainerType ContainerType { get; }
        public Type ValueType { get; }
        public Type KeyType { get; }
    }

    public partial class FieldBuilder
    {
        internal FieldBuilder(string name, ContainerType c, Type value, Type key) { Name = name; Container = c; Value = value; Key = key; }
        internal string Name; internal ContainerType Container; internal Type Value; internal Type Key;
        public string Documentation { get; private set; }
        public FieldBuilder SetDocumentation(string text) { Documentation = text; return this; }
        public FieldBuilder SetUnitType(object unit) => this;
        public FieldBuilder SetSpec(object spec) => this;
    }

    public partial class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<FieldBuilder> _fields = new List<FieldBuilder>();
        private string _name = "Schema";
        private AccessLevel _read = AccessLevel.Public, _write = AccessLevel.Public;

        public SchemaBuilder(Guid guid) { _guid = guid; }
        public static bool GUIDIsValid(Guid guid) => guid != Guid.Empty;
        public static bool AcceptableName(string name) => !string.IsNullOrEmpty(name) && char.IsLetter(name[0]) && name.All(c => char.IsLetterOrDigit(c) || c == '_');
        public SchemaBuilder SetSchemaName(string name)
        {
            if (!AcceptableName(name)) throw new Exceptions.ArgumentException("The schema name is not acceptable.");
            _name = name; return this;
        }
        public SchemaBuilder SetReadAccessLevel(AccessLevel level) { _read = level; return this; }
        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) { _write = level; return this; }
        public SchemaBuilder SetVendorId(string id) => this;
        public SchemaBuilder SetApplicationGUID(Guid id) => this;
        public SchemaBuilder SetDocumentation(string text) => this;
        public FieldBuilder AddSimpleField(string name, Type type) => Add(new FieldBuilder(name, ContainerType.Simple, type, null));
        public FieldBuilder AddArrayField(string name, Type type) => Add(new FieldBuilder(name, ContainerType.Array, type, null));
        public FieldBuilder AddMapField(string name, Type keyType, Type valueType) => Add(new FieldBuilder(name, ContainerType.Map, valueType, keyType));
        private FieldBuilder Add(FieldBuilder f)
        {
            if (_fields.Any(x => x.Name == f.Name)) throw new Exceptions.ArgumentException("A field of that name exists.");
            _fields.Add(f); return f;
        }

        public Schema Finish()
        {
            var existing = Schema.Lookup(_guid);
            if (existing != null) return existing;
            var s = new Schema(_guid, _name, _read, _write);
            foreach (var f in _fields) s._fields.Add(new Field(s, f.Name, f.Container, f.Value, f.Key));
            Schema.Register(s);
            return s;
        }
    }

    public partial class Schema
    {
        private static readonly Dictionary<Guid, Schema> _all = new Dictionary<Guid, Schema>();
        internal readonly List<Field> _fields = new List<Field>();

        internal Schema(Guid guid, string name, AccessLevel read, AccessLevel write) { GUID = guid; SchemaName = name; ReadAccessLevel = read; WriteAccessLevel = write; }
        public Guid GUID { get; }
        public string SchemaName { get; }
        public AccessLevel ReadAccessLevel { get; }
        public AccessLevel WriteAccessLevel { get; }
        public bool IsValidObject => true;
        public Field GetField(string name) => _fields.FirstOrDefault(f => f.FieldName == name);
        public IList<Field> ListFields() => _fields.ToList();
        public bool ReadAccessGranted() => true;
        public bool WriteAccessGranted() => true;

        public static Schema Lookup(Guid guid) { lock (_all) return _all.TryGetValue(guid, out var s) ? s : null; }
        public static IList<Schema> ListSchemas() { lock (_all) return _all.Values.ToList(); }
        internal static void Register(Schema s) { lock (_all) _all[s.GUID] = s; }
        public static void EraseSchemaAndAllEntities(Schema schema, bool overrideWriteAccessWithUserPermission) { lock (_all) _all.Remove(schema.GUID); }
    }

    public partial class Entity
    {
        internal readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity() { }
        public Entity(Schema schema) { Schema = schema; }
        public Entity(Guid schemaGuid) { Schema = Schema.Lookup(schemaGuid); }
        public Entity(Entity other) { Schema = other.Schema; foreach (var kv in other._values) _values[kv.Key] = kv.Value; }

        public Schema Schema { get; }
        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;
        public bool IsValid() => Schema != null;
        public bool IsValidObject => true;

        public T Get<T>(string fieldName) => Get<T>(Schema.GetField(fieldName) ?? throw new Exceptions.ArgumentException("No field " + fieldName));
        public T Get<T>(string fieldName, object unit) => Get<T>(fieldName);
        public T Get<T>(Field field)
        {
            if (_values.TryGetValue(field.FieldName, out var v)) return (T)v;
            // an unset field gives the empty value of its kind
            if (field.ContainerType == ContainerType.Map) return (T)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
            if (field.ContainerType == ContainerType.Array) return (T)Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(T) == typeof(ElementId)) return (T)(object)ElementId.InvalidElementId;
            return default;
        }

        public void Set<T>(string fieldName, T value) => Set(Schema.GetField(fieldName) ?? throw new Exceptions.ArgumentException("No field " + fieldName), value);
        public void Set<T>(string fieldName, T value, object unit) => Set(fieldName, value);
        public void Set<T>(Field field, T value) { _values[field.FieldName] = value; }
        public void Clear(string fieldName) { _values.Remove(fieldName); }
    }
}

namespace Autodesk.Revit.DB
{
    using Autodesk.Revit.DB.ExtensibleStorage;

    public partial class Element
    {
        internal readonly Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();

        public Entity GetEntity(Schema schema) => schema != null && _entities.TryGetValue(schema.GUID, out var e) ? new Entity(e) : new Entity();
        public void SetEntity(Entity entity)
        {
            Document?.EnsureModifiable();
            _entities[entity.Schema.GUID] = new Entity(entity);
        }
        public bool DeleteEntity(Schema schema)
        {
            Document?.EnsureModifiable();
            return _entities.Remove(schema.GUID);
        }
        public IList<Guid> GetEntitySchemaGuids() => _entities.Keys.ToList();
    }

    internal static class EntityFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly Type[] Kinds = { typeof(string), typeof(int), typeof(short), typeof(byte), typeof(double), typeof(float), typeof(bool), typeof(Guid), typeof(ElementId), typeof(XYZ), typeof(UV) };

        internal static XElement Write(Entity e)
        {
            var s = e.Schema;
            var x = new XElement("Entity", new XAttribute("schema", s.GUID), new XAttribute("name", s.SchemaName),
                s.ListFields().Select(f => new XElement("Field", new XAttribute("name", f.FieldName), new XAttribute("container", f.ContainerType),
                    new XAttribute("type", f.ValueType.Name), f.KeyType != null ? new XAttribute("key", f.KeyType.Name) : null)));
            foreach (var kv in e._values)
            {
                var v = new XElement("Value", new XAttribute("field", kv.Key));
                switch (kv.Value)
                {
                    case IDictionary d: foreach (DictionaryEntry de in d) v.Add(new XElement("Item", new XAttribute("key", Text(de.Key)), Text(de.Value))); break;
                    case IList l when !(kv.Value is string): foreach (var i in l) v.Add(new XElement("Item", Text(i))); break;
                    default: v.Value = Text(kv.Value); break;
                }
                x.Add(v);
            }
            return x;
        }

        internal static Entity Read(XElement x)
        {
            var guid = Guid.Parse((string)x.Attribute("schema"));
            var schema = Schema.Lookup(guid);
            if (schema == null)
            {
                var b = new SchemaBuilder(guid).SetSchemaName((string)x.Attribute("name"));
                foreach (var f in x.Elements("Field"))
                {
                    var c = (ContainerType)Enum.Parse(typeof(ContainerType), (string)f.Attribute("container"));
                    var t = Kind((string)f.Attribute("type"));
                    if (c == ContainerType.Map) b.AddMapField((string)f.Attribute("name"), Kind((string)f.Attribute("key")), t);
                    else if (c == ContainerType.Array) b.AddArrayField((string)f.Attribute("name"), t);
                    else b.AddSimpleField((string)f.Attribute("name"), t);
                }
                schema = b.Finish();
            }
            var e = new Entity(schema);
            foreach (var v in x.Elements("Value"))
            {
                var f = schema.GetField((string)v.Attribute("field"));
                if (f == null) continue;
                if (f.ContainerType == ContainerType.Map)
                {
                    var d = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(f.KeyType, f.ValueType));
                    foreach (var i in v.Elements("Item")) d[Parse(f.KeyType, (string)i.Attribute("key"))] = Parse(f.ValueType, i.Value);
                    e._values[f.FieldName] = d;
                }
                else if (f.ContainerType == ContainerType.Array)
                {
                    var l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(f.ValueType));
                    foreach (var i in v.Elements("Item")) l.Add(Parse(f.ValueType, i.Value));
                    e._values[f.FieldName] = l;
                }
                else e._values[f.FieldName] = Parse(f.ValueType, v.Value);
            }
            return e;
        }

        private static Type Kind(string name) => Kinds.First(k => k.Name == name);

        private static string Text(object v) => v switch
        {
            ElementId id => id.Value.ToString(Inv),
            XYZ p => string.Join(";", new[] { p.X, p.Y, p.Z }.Select(d => d.ToString("R", Inv))),
            UV p => string.Join(";", new[] { p.U, p.V }.Select(d => d.ToString("R", Inv))),
            IFormattable f => f.ToString(null, Inv),
            _ => v?.ToString() ?? ""
        };

        private static object Parse(Type t, string s)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(Guid)) return Guid.Parse(s);
            if (t == typeof(ElementId)) return new ElementId(long.Parse(s, Inv));
            if (t == typeof(bool)) return bool.Parse(s);
            if (t == typeof(XYZ)) { var p = s.Split(';').Select(v => double.Parse(v, Inv)).ToArray(); return new XYZ(p[0], p[1], p[2]); }
            if (t == typeof(UV)) { var p = s.Split(';').Select(v => double.Parse(v, Inv)).ToArray(); return new UV(p[0], p[1]); }
            return Convert.ChangeType(s, t, Inv);
        }
    }
}
