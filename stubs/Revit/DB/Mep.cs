// Stand-in for the host CAD program's API (Autodesk.Revit.DB, Autodesk.Revit.DB.Plumbing): pipes, fittings and
// sprinklers with their connectors, and the piping systems they belong to. Plain in-memory objects; not the real API.
// A system's members are the elements whose "System Name" parameter names it; two connectors are connected when
// they stand at the same point (a pipe has one at each end, a family instance one at its location point).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class MEPSystem : Element
    {
        internal MEPSystem() { }
        /// <summary>The elements of the system.</summary>
        public ElementSet Elements
        {
            get
            {
                var set = new ElementSet();
                foreach (var e in Document.Elements.Where(e => !(e is MEPSystem) && e.get_Parameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM)?.AsString() == Name))
                    set.Insert(e);
                return set;
            }
        }

        internal static MEPSystem Of(Element e)
        {
            var name = e.get_Parameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM)?.AsString();
            return name == null ? null : e.Document?.Elements.OfType<MEPSystem>().FirstOrDefault(s => s.Name == name);
        }
    }

    public partial class MEPCurve : Element
    {
        internal MEPCurve() { }
        public MEPSystem MEPSystem => MEPSystem.Of(this);
        public ConnectorManager ConnectorManager => new ConnectorManager(this);
    }

    public partial class MEPModel
    {
        internal MEPModel(FamilyInstance owner) { ConnectorManager = new ConnectorManager(owner); }
        public ConnectorManager ConnectorManager { get; }
    }

    public partial class FamilyInstance
    {
        public MEPModel MEPModel => new MEPModel(this);
    }

    public partial class ConnectorManager
    {
        internal ConnectorManager(Element owner) { Owner = owner; }
        public Element Owner { get; }

        public ConnectorSet Connectors
        {
            get
            {
                var set = new ConnectorSet();
                switch (Owner.Location)
                {
                    case LocationCurve lc:
                        set.Insert(new Connector(this, 0, lc.Curve.GetEndPoint(0)));
                        set.Insert(new Connector(this, 1, lc.Curve.GetEndPoint(1)));
                        break;
                    case LocationPoint lp:
                        set.Insert(new Connector(this, 0, lp.Point));
                        break;
                }
                return set;
            }
        }
    }

    public partial class Connector
    {
        private const double Tolerance = 1e-6;
        internal Connector(ConnectorManager manager, int id, XYZ origin) { ConnectorManager = manager; Id = id; Origin = origin; }

        public ConnectorManager ConnectorManager { get; }
        public Element Owner => ConnectorManager.Owner;
        public int Id { get; }
        public XYZ Origin { get; }
        public MEPSystem MEPSystem => MEPSystem.Of(Owner);
        public bool IsConnected => !AllRefs.IsEmpty;

        /// <summary>The connectors of other elements at the same point.</summary>
        public ConnectorSet AllRefs
        {
            get
            {
                var set = new ConnectorSet();
                foreach (var e in Owner.Document.Elements.Where(e => e != Owner && (e is MEPCurve || e is FamilyInstance)))
                {
                    var manager = e is MEPCurve c ? c.ConnectorManager : ((FamilyInstance)e).MEPModel.ConnectorManager;
                    foreach (Connector other in manager.Connectors)
                        if (other.Origin.IsAlmostEqualTo(Origin, Tolerance))
                            set.Insert(other);
                }
                return set;
            }
        }

        public bool IsConnectedTo(Connector other) => other.Owner != Owner && other.Origin.IsAlmostEqualTo(Origin, Tolerance);
    }

    public partial class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> _items = new List<Connector>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        /// <summary>
        /// This always appends and returns true, duplicates included, whereas Revit's ConnectorSet,
        /// being a set, reports false for a connector it already holds.
        /// </summary>
        public bool Insert(Connector c) { _items.Add(c); return true; }
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class Pipe : MEPCurve
    {
        internal Pipe() { }
    }

    public partial class PipingSystem : MEPSystem
    {
        internal PipingSystem() { }
    }
}
