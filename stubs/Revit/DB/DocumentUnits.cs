// Stand-in for the host CAD program's API (Autodesk.Revit.DB, ApplicationServices): a document's units (its display
// unit system), and the add-in id the session runs. Not the real API.
namespace Autodesk.Revit.DB
{
    public partial class Units
    {
        public Units(UnitSystem unitSystem) { UnitSystem = unitSystem; }
        public UnitSystem UnitSystem { get; }
    }

    public enum UnitSystem { Imperial = 0, Metric = 1 }

    public partial class Document
    {
        public Units GetUnits() => new Units(DisplayUnitSystem == DisplayUnit.METRIC ? UnitSystem.Metric : UnitSystem.Imperial);
    }

    public partial class AddInId
    {
        public AddInId(System.Guid guid) { Guid = guid; }
        public System.Guid Guid { get; }
        public System.Guid GetGUID() => Guid;
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        private static readonly Autodesk.Revit.DB.AddInId _addInId = new Autodesk.Revit.DB.AddInId(System.Guid.NewGuid());
        /// <summary>The id of the add-in whose command or event is running.</summary>
        public Autodesk.Revit.DB.AddInId ActiveAddInId => _addInId;
    }
}
