// Stand-in for the host CAD program's API (Autodesk.Revit.DB): reading a schedule's sort and group fields back. Not
// the real API.
namespace Autodesk.Revit.DB
{
    public partial class ScheduleDefinition
    {
        public ScheduleSortGroupField GetSortGroupField(int index) => _sort[index];
    }
}
