// Stand-in for the host CAD program's API (Autodesk.Revit.DB.Structure): reinforcement elements, held in memory with
// the plane they lie in and their host. Not the real API.
using System.Xml.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarInSystem : Element
    {
        public XYZ Normal { get; set; } = XYZ.BasisZ;

        protected internal override void WriteXml(XElement e) => e.Add(new XElement("Normal", ModelFile.Xyz(Normal)));
        protected internal override void ReadXml(XElement e) => Normal = e.Element("Normal") is XElement n ? ModelFile.Xyz(n, "") : XYZ.BasisZ;
    }

    public partial class FabricSheet : Element
    {
        public ElementId HostId => HostedBy;
    }

    public partial class PathReinforcement : Element { }

    public partial class AreaReinforcement : Element { }
}
