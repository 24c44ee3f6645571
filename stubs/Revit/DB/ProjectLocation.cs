// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the project's place in shared coordinates (the
// transform from shared to internal coordinates). Not the real API.
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A named placement of the project in shared coordinates.</summary>
    public partial class ProjectLocation : Element
    {
        internal ProjectLocation() { }
        /// <summary>Stand-in only: the transform from shared to internal coordinates (identity when not set).</summary>
        internal Transform Transform { get; set; } = Transform.Identity;

        public Transform GetTotalTransform() => new Transform(Transform);

        protected internal override void WriteXml(XElement e) =>
            e.Add(new XElement("Origin", ModelFile.Xyz(Transform.Origin)), new XElement("BasisX", ModelFile.Xyz(Transform.BasisX)), new XElement("BasisY", ModelFile.Xyz(Transform.BasisY)));

        protected internal override void ReadXml(XElement e)
        {
            if (e.Element("Origin") == null) { Transform = Transform.Identity; return; }
            var x = ModelFile.Xyz(e.Element("BasisX"), "");
            var y = ModelFile.Xyz(e.Element("BasisY"), "");
            Transform = new Transform { Origin = ModelFile.Xyz(e.Element("Origin"), ""), BasisX = x, BasisY = y, BasisZ = x.CrossProduct(y) };
        }
    }

    public partial class Document
    {
        /// <summary>The project's current placement: its first project location (identity when the model has none).</summary>
        public ProjectLocation ActiveProjectLocation => Elements.OfType<ProjectLocation>().FirstOrDefault() ?? new ProjectLocation { Name = "Internal" };
    }
}
