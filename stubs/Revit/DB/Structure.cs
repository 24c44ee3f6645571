// Stand-in for the host CAD program's API (Autodesk.Revit.DB.Structure): reinforcement elements, held in memory with
// the plane they lie in and their host, and rebar sets, hosted by a concrete element, laid out along a normal. Not the
// real API.
using System.Xml.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarInSystem : Element
    {
        internal RebarInSystem() { }
        public XYZ Normal { get; internal set; } = XYZ.BasisZ;

        protected internal override void WriteXml(XElement e) => e.Add(new XElement("Normal", ModelFile.Xyz(Normal)));
        protected internal override void ReadXml(XElement e) => Normal = e.Element("Normal") is XElement n ? ModelFile.Xyz(n, "") : XYZ.BasisZ;
    }

    public partial class FabricSheet : Element
    {
        internal FabricSheet() { }
        public ElementId HostId => HostedBy;
    }

    public partial class PathReinforcement : Element { internal PathReinforcement() { } }

    public partial class AreaReinforcement : Element { internal AreaReinforcement() { } }
}

namespace Autodesk.Revit.DB.Structure
{
    public partial class Rebar : Element
    {
        internal Rebar() { }
        /// <summary>Stand-in only: the direction the set's bars are distributed along.</summary>
        internal XYZ Normal { get; set; } = XYZ.BasisZ;

        public ElementId GetHostId() => HostedBy;

        /// <summary>Stand-in only: sets the host element.</summary>
        internal void SetHostId(ElementId hostId) { HostedBy = hostId; }

        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => new RebarShapeDrivenAccessor(this);

        protected internal override void WriteXml(XElement e) { e.SetAttributeValue("normal", $"{Normal.X} {Normal.Y} {Normal.Z}"); }
        protected internal override void ReadXml(XElement e)
        {
            var v = ((string)e.Attribute("normal"))?.Split(' ');
            if (v != null) Normal = new XYZ(double.Parse(v[0], System.Globalization.CultureInfo.InvariantCulture), double.Parse(v[1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(v[2], System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public partial class RebarShapeDrivenAccessor
    {
        private readonly Rebar _rebar;
        internal RebarShapeDrivenAccessor(Rebar rebar) { _rebar = rebar; }
        public XYZ Normal => _rebar.Normal;
    }
}
