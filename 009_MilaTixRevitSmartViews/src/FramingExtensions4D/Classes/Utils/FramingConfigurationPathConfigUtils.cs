using System.IO;
using MilaTix.CommonControls.Services;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingConfigurationPathConfigUtils
    {
        /// <summary>The configurations root in use: the user's choice, else "Configurations" in the tool's folder.</summary>
        public static string GetPathSettings()
        {
            return ConfigurePathsController.Create()
                .SetDirectoryPath(ConfigurationRepositoryPathUtils.GetConfigurationPathSettingsDirectory())
                .SetInitialPersonalPath(Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Configurations"))
                .GetActiveLocation();
        }
    }
}
