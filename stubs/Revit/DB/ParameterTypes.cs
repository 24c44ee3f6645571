// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the value kind (length, area...) of a parameter's
// definition. Not the real API.
namespace Autodesk.Revit.DB
{
    public partial class Definition
    {
        /// <summary>Stand-in only: the kind of value; a plain number when not set.</summary>
        internal ForgeTypeId DataType { get; set; }

        public ForgeTypeId GetDataType() => DataType ?? SpecTypeId.Number;
    }
}
