// Stand-in for the host CAD program's API (Autodesk.Revit.DB, ApplicationServices): a document's units (its display
// unit system), and the add-in id the session runs. Not the real API.
namespace Autodesk.Revit.DB
{
    public partial class Units
    {
        public Units(UnitSystem unitSystem) { UnitSystem = unitSystem; }
        internal UnitSystem UnitSystem { get; }
        /// <summary>The display unit of a spec: lengths in millimetres in a metric project, feet and inches in an imperial one.</summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => new FormatOptions(UnitSystem == UnitSystem.Metric ? UnitTypeId.Millimeters : UnitTypeId.FeetFractionalInches);
    }

    public partial class FormatOptions
    {
        private readonly ForgeTypeId _unitTypeId;
        public FormatOptions(ForgeTypeId unitTypeId) { _unitTypeId = unitTypeId; }
        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }

    public static partial class UnitTypeId
    {
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId FeetFractionalInches { get; } = new ForgeTypeId("autodesk.unit.unit:feetFractionalInches-1.0.0");
    }

    public enum UnitSystem { Imperial = 0, Metric = 1 }

    public partial class Document
    {
        public Units GetUnits() => new Units(DisplayUnitSystem == DisplayUnit.METRIC ? UnitSystem.Metric : UnitSystem.Imperial);
    }

    public partial class AddInId
    {
        public AddInId(System.Guid guid) { Guid = guid; }
        internal System.Guid Guid { get; }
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
