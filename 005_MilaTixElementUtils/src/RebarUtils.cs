using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MilaTix.ElementUtils
{
    public static class RebarUtils
    {
        public static Element GetHost(Rebar rebar) => rebar.Document.GetElement(rebar.GetHostId());

        /// <summary>
        /// The direction the set's bars are laid out along.
        /// </summary>
        public static XYZ GetRebarNormal(Rebar rebar) => rebar.GetShapeDrivenAccessor().Normal;
    }
}
