// Stand-in for the host CAD program's API (Autodesk.Revit.DB): area schemes and the area scheme an area plan shows.
// Plain in-memory objects; not the real API.
namespace Autodesk.Revit.DB
{
    public partial class AreaScheme : Element
    {
        internal AreaScheme() { }
    }

    public partial class ViewPlan
    {
        internal ViewPlan() { }
        /// <summary>The area scheme of an area plan (its AREA_SCHEME_ID parameter); null for other plans.</summary>
        public AreaScheme AreaScheme => ViewType == ViewType.AreaPlan ? Document?.GetElement(get_Parameter(BuiltInParameter.AREA_SCHEME_ID)?.AsElementId()) as AreaScheme : null;
    }
}
