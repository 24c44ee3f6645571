// Stand-in for the host CAD program's model file: a plain XML file of elements, their parameters, locations and
// boxes. Not the host's file format.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    internal static class ModelFile
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static Document Read(string path, ApplicationServices.Application app)
        {
            var root = XElement.Load(path);
            var doc = new Document(app) { Title = (string)root.Attribute("title") ?? System.IO.Path.GetFileNameWithoutExtension(path) };
            doc.PathName = path;
            if (root.Attribute("units") != null) doc.DisplayUnitSystem = (DisplayUnit)Enum.Parse(typeof(DisplayUnit), (string)root.Attribute("units"));
            foreach (var x in root.Elements("Element"))
                doc.AddElement(ReadElement(doc, x), new ElementId((long)x.Attribute("id")));
            var active = (long?)root.Attribute("activeView");
            if (active.HasValue) doc.ActiveView = doc.GetElement(new ElementId(active.Value)) as View;
            return doc;
        }

        public static XElement Write(Document doc) =>
            new XElement("Model", new XAttribute("title", doc.Title), new XAttribute("units", doc.DisplayUnitSystem),
                new XAttribute("activeView", doc.ActiveView?.Id.Value ?? -1),
                doc.Elements.OrderBy(e => e.Id.Value).Select(WriteElement));

        public static XElement WriteElement(Element e)
        {
            var x = new XElement("Element", new XAttribute("id", e.Id.Value), new XAttribute("class", e.GetType().Name),
                new XAttribute("name", e.Name), new XAttribute("uniqueId", e.UniqueId));
            if (e.Category != null) x.Add(new XAttribute("category", e.Category.Id.Value));
            if (e.GetTypeId() != ElementId.InvalidElementId) x.Add(new XAttribute("typeId", e.GetTypeId().Value));
            if (e.LevelId != ElementId.InvalidElementId) x.Add(new XAttribute("levelId", e.LevelId.Value));
            if (e.OwnerViewId != ElementId.InvalidElementId) x.Add(new XAttribute("ownerViewId", e.OwnerViewId.Value));
            if (e.HostedBy != ElementId.InvalidElementId) x.Add(new XAttribute("hostId", e.HostedBy.Value));
            if (e is ElementType t && t.FamilyName != "") x.Add(new XAttribute("familyName", t.FamilyName));
            switch (e.Location)
            {
                case LocationPoint lp: x.Add(new XElement("Point", Xyz(lp.Point), new XAttribute("rotation", lp.Rotation))); break;
                case LocationCurve lc when lc.Curve is Line l: x.Add(new XElement("Line", Xyz(l.GetEndPoint(0), "0"), Xyz(l.GetEndPoint(1), "1"))); break;
                case LocationCurve lc when lc.Curve is Arc a: x.Add(new XElement("Arc", Xyz(a.GetEndPoint(0), "0"), Xyz(a.GetEndPoint(1), "1"), Xyz(a.Evaluate(0.5, true), "m"))); break;
            }
            if (e.BoundingBox != null) x.Add(new XElement("Box", Xyz(e.BoundingBox.Min, "min"), Xyz(e.BoundingBox.Max, "max")));
            foreach (var p in e._parameters)
            {
                var px = new XElement("Param", new XAttribute("name", p.Definition.Name), new XAttribute("type", p.StorageType));
                var bip = ((InternalDefinition)p.Definition).BuiltInParameter;
                if (bip != BuiltInParameter.INVALID) px.Add(new XAttribute("bip", bip));
                if (p.IsReadOnly) px.Add(new XAttribute("readOnly", true));
                if (p.IsShared) px.Add(new XAttribute("guid", p.GUID));
                if (p._value != null) px.Value = p._value is ElementId id ? id.Value.ToString(Inv) : Convert.ToString(p._value, Inv);
                else px.Add(new XAttribute("null", true));
                x.Add(px);
            }
            foreach (var en in e._entities.Values) x.Add(EntityFile.Write(en));
            e.WriteXml(x);
            return x;
        }

        public static Element ReadElement(Document doc, XElement x)
        {
            var name = (string)x.Attribute("class");
            var type = typeof(Element).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Element).IsAssignableFrom(t))
                ?? throw new FormatException("Unknown element class " + name);
            var e = (Element)Activator.CreateInstance(type, true);
            e.Document = doc;
            ReadInto(e, x);
            return e;
        }

        public static void ReadInto(Element e, XElement x)
        {
            var doc = e.Document;
            e.Name = (string)x.Attribute("name") ?? "";
            // A missing uniqueId becomes a bare GUID here, while Revit's unique ids add a
            // hexadecimal element-id suffix to a GUID.
            e.UniqueId = (string)x.Attribute("uniqueId") ?? Guid.NewGuid().ToString();
            var cat = (long?)x.Attribute("category");
            e.Category = cat.HasValue ? Category.GetCategory(doc, new ElementId(cat.Value)) : null;
            e.TypeId = Id(x, "typeId");
            e.LevelId = Id(x, "levelId");
            e.OwnerViewId = Id(x, "ownerViewId");
            e.HostedBy = Id(x, "hostId");
            if (e is ElementType t) t.FamilyName = (string)x.Attribute("familyName") ?? "";
            e.Location = null;
            if (x.Element("Point") is XElement p) e.Location = new LocationPoint(Xyz(p, ""), (double?)p.Attribute("rotation") ?? 0);
            if (x.Element("Line") is XElement l) e.Location = new LocationCurve(Line.CreateBound(Xyz(l, "0"), Xyz(l, "1")));
            if (x.Element("Arc") is XElement a) e.Location = new LocationCurve(Arc.Create(Xyz(a, "0"), Xyz(a, "1"), Xyz(a, "m")));
            e.BoundingBox = x.Element("Box") is XElement b ? new BoundingBoxXYZ { Min = Xyz(b, "min"), Max = Xyz(b, "max") } : null;
            e._parameters.Clear();
            foreach (var px in x.Elements("Param"))
            {
                var st = (StorageType)Enum.Parse(typeof(StorageType), (string)px.Attribute("type"));
                var bip = px.Attribute("bip") != null ? (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), (string)px.Attribute("bip")) : BuiltInParameter.INVALID;
                object v = null;
                if (px.Attribute("null") == null)
                {
                    switch (st)
                    {
                        case StorageType.Double: v = double.Parse(px.Value, Inv); break;
                        case StorageType.Integer: v = int.Parse(px.Value, Inv); break;
                        case StorageType.ElementId: v = new ElementId(long.Parse(px.Value, Inv)); break;
                        default: v = px.Value; break;
                    }
                }
                var prm = e.AddParameter((string)px.Attribute("name"), st, v, bip);
                prm.IsReadOnly = (bool?)px.Attribute("readOnly") ?? false;
                if (px.Attribute("guid") != null) { prm.IsShared = true; prm.GUID = Guid.Parse((string)px.Attribute("guid")); }
            }
            e._entities.Clear();
            foreach (var en in x.Elements("Entity")) { var entity = EntityFile.Read(en); e._entities[entity.Schema.GUID] = entity; }
            e.ReadXml(x);
        }

        private static ElementId Id(XElement x, string attr) => x.Attribute(attr) is XAttribute a ? new ElementId(long.Parse(a.Value, Inv)) : ElementId.InvalidElementId;

        public static XAttribute[] Xyz(XYZ p, string suffix = "") =>
            new[] { new XAttribute("x" + suffix, p.X), new XAttribute("y" + suffix, p.Y), new XAttribute("z" + suffix, p.Z) };

        public static XYZ Xyz(XElement x, string suffix) =>
            new XYZ((double?)x.Attribute("x" + suffix) ?? 0, (double?)x.Attribute("y" + suffix) ?? 0, (double?)x.Attribute("z" + suffix) ?? 0);
    }
}
