// Stand-in for the host CAD program's API (Autodesk.Revit.DB): the text and material-reference specs of parameters.
// Not the real API.
namespace Autodesk.Revit.DB
{
    public static partial class SpecTypeId
    {
        public static partial class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }

        public static partial class Reference
        {
            public static ForgeTypeId Material { get; } = new ForgeTypeId("autodesk.spec.aec:reference.material-1.0.0");
        }
    }
}
