using System.IO;
using Autodesk.Revit.UI;

namespace MilaTix.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>Sets smart dimensions up for the session: the folder their configurations are kept in.</summary>
    public static class SmartDimensionsCompositeRoot
    {
        public static string ConfigurationsPath { get; private set; }

        public static void InitSmartDimensions(UIApplication uiApp, string configurationsPath)
        {
            if (!string.IsNullOrEmpty(configurationsPath)) Directory.CreateDirectory(configurationsPath);
            ConfigurationsPath = configurationsPath;
        }
    }
}
