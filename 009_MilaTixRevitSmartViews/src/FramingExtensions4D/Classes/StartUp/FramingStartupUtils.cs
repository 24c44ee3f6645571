using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.StartUp
{
    public static class FramingStartupUtils
    {
        /// <summary>Picks the configurations' unit-system folder from the document's display units.</summary>
        public static void InitalizeLibraryTypeByMetricImperial(Document doc)
        {
            GLOBAL_PARAMETERS.CONF_PREFIX = doc.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "Imperial" : "Metric";
        }
    }
}
