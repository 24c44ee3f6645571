using System.IO;
using System.Windows.Forms;
using MilaTix.CommonControls.Services;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>Where the tools' configurations live, and the user's choice of that folder.</summary>
    public static class ConfigurationRepositoryPathUtils
    {
        /// <summary>The settings directory of the configurations root choice.</summary>
        public static string GetConfigurationPathSettingsDirectory()
        {
            return ApplicationData.GetApplicationDataAndToolFolder(
                Path.Combine(ConfigAppDomain.GetComponentDisplayName() + " User Settings", "Path Configurations"), true);
        }

        /// <summary>The tool's own folder in the user's application data.</summary>
        public static string GetPathToCommonToolFolder()
        {
            return ApplicationData.GetApplicationDataAndToolFolder();
        }

        /// <summary>
        /// Lets the user choose a folder (starting at the current choice) and stores it in the settings directory
        /// (by default the configurations root's). Cancelling keeps the current choice.
        /// </summary>
        public static void ConfigurePath(string title, string groupBoxHeader, string settingsDirectory = null)
        {
            settingsDirectory = settingsDirectory ?? GetConfigurationPathSettingsDirectory();
            var controller = ConfigurePathsController.Create().SetDirectoryPath(settingsDirectory);
            var settings = controller.GetSettings();
            using (var dialog = new FolderBrowserDialog { Description = title + ": " + groupBoxHeader, SelectedPath = settings.Path, ShowNewFolderButton = true })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                settings.SetPath(dialog.SelectedPath);
            }
            ConfigurePathsController.CreateIfNotExists(settings);
            controller.SaveSettings(settings);
        }
    }
}
