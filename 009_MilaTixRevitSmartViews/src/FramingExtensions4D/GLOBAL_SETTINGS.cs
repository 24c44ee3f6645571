using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D
{
    public static class GLOBAL_SETTINGS
    {
        /// <summary>The document the running command works on.</summary>
        public static Document DocumentStatic { get; set; }
    }
}
