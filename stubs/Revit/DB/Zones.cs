// Stand-in for the host CAD program's API (Autodesk.Revit.DB.Mechanical): HVAC zones, the groups of MEP spaces, and
// their creation. A space belongs to one zone at a time (the zone's id is kept on the space). Not the real API.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>A set of spaces.</summary>
    public partial class SpaceSet : IEnumerable
    {
        private readonly List<Space> _items = new List<Space>();
        public int Size => _items.Count;
        public bool Insert(Space space) { if (space == null || _items.Contains(space)) return false; _items.Add(space); return true; }
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>An HVAC zone: the spaces of one level and phase that are grouped together.</summary>
    public partial class Zone : Element
    {
        internal Zone() { }
        public ElementId PhaseId { get; internal set; } = ElementId.InvalidElementId;
        public Phase Phase => Document?.GetElement(PhaseId) as Phase;
        /// <summary>The zone a space is in when no other zone holds it.</summary>
        public bool IsDefaultZone { get; internal set; }

        public SpaceSet Spaces
        {
            get
            {
                var set = new SpaceSet();
                foreach (var s in Document.Elements.OfType<Space>().Where(s => s.ZoneId == Id)) set.Insert(s);
                return set;
            }
        }

        /// <summary>Moves the spaces into this zone (out of any other); needs an open transaction.</summary>
        public bool AddSpaces(SpaceSet spaces)
        {
            Document.EnsureModifiable();
            foreach (Space s in spaces)
            {
                if (s.Document != Document) throw new Exceptions.InvalidOperationException("The space is not of this zone's document.");
                s.ZoneId = Id;
            }
            return true;
        }

        /// <summary>Takes the spaces of this zone out of it; needs an open transaction.</summary>
        public bool RemoveSpaces(SpaceSet spaces)
        {
            Document.EnsureModifiable();
            foreach (Space s in spaces)
                if (s.ZoneId == Id) s.ZoneId = ElementId.InvalidElementId;
            return true;
        }

        protected internal override void WriteXml(XElement e)
        {
            e.Add(new XAttribute("phaseId", PhaseId.Value));
            if (IsDefaultZone) e.Add(new XAttribute("defaultZone", true));
        }

        protected internal override void ReadXml(XElement e)
        {
            PhaseId = new ElementId((long?)e.Attribute("phaseId") ?? -1);
            IsDefaultZone = (bool?)e.Attribute("defaultZone") ?? false;
        }
    }

    public partial class Space
    {
        /// <summary>Stand-in only: the id of the zone that holds the space (invalid: none).</summary>
        internal ElementId ZoneId { get; set; } = ElementId.InvalidElementId;
        public Zone Zone => Document?.GetElement(ZoneId) as Zone;

        protected internal override void WriteXml(XElement e) { if (ZoneId != ElementId.InvalidElementId) e.Add(new XAttribute("zoneId", ZoneId.Value)); }
        protected internal override void ReadXml(XElement e) { ZoneId = new ElementId((long?)e.Attribute("zoneId") ?? -1); }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;

    public partial class Document
    {
        /// <summary>Creates an empty zone on the level, in the phase; needs an open transaction.</summary>
        public Zone NewZone(Level level, Phase phase)
        {
            if (level == null || phase == null) throw new Exceptions.ArgumentException("The level and the phase are required.");
            var n = _doc.Elements.OfType<Zone>().Count() + 1;
            return _doc.CreateElement(new Zone
            {
                Name = "Zone " + n,
                LevelId = level.Id,
                PhaseId = phase.Id
            });
        }
    }
}

namespace Autodesk.Revit.DB.ExternalService
{
    /// <summary>The program names this namespace only; the id of a host service stands for it.</summary>
    public partial class ExternalServiceId { }
}

namespace Autodesk.Revit.DB.Lighting
{
    /// <summary>The program names this namespace only; a light's type stands for it.</summary>
    public partial class LightType { }
}
