using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MilaTix.Utilities
{
    public static class RebarUtils
    {
        /// <summary>The normal of the plane the bar is shaped in.</summary>
        public static XYZ GetRebarNormal(Rebar rebar)
        {
            return rebar.GetShapeDrivenAccessor().Normal;
        }
    }
}
