/*
 * Lets the user set where dimensioning rule configurations are stored, then reinitializes smart
 * dimensions from the resulting path settings. The path configuration is kept in a per-user folder
 * under application data that is named after the component. Execute goes through Core for the
 * license check and session setup.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using MilaTix.Revit.FramingDimensioning.Plugin.Providers;
using MilaTix.Revit.FramingExtensions4D.Classes.Utils;
using MilaTix.Revit.SmartViews.Properties;
using MilaTix.Utilities;
using System.IO;
using Ac.Gui;
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cDimensioningRuleConfigurePaths : IExternalCommand, ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            // Example: with a component display name of "SmartViews", the folder requested is
            // "SmartViews User Settings\Dimensioning Rule Path Configurations" under the tool's
            // application data.
            string userSpecificSettingsDimensioningRuleDirectoryPath =
                AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(
                    Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + " User Settings",
                        "Dimensioning Rule Path Configurations"));
            string pathsettings = Localization.GetString("cDimensioningRuleConfigurePaths");
            string configurationrepositorytitle = Localization.GetString("cConfigureDimensioningPathsGroupboxHeader");
            Properties.Resources.SmartViews16.BitmapToImageSource();
            // The third argument points the configuration dialog at the dimensioning rule settings
            // folder rather than the default repository folder.
            ConfigurationRepositoryPathUtils.ConfigurePath(pathsettings,
                configurationrepositorytitle,
                userSpecificSettingsDimensioningRuleDirectoryPath);

            // Smart dimensions are reinitialized only after the dialog closes, so a newly chosen
            // path takes effect in the same session.
            string path = FramingConfigurationPathConfigUtils.GetPathSettings();
            SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, path);
            return Result.Succeeded;
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
