/*
 * Lets the user choose the configuration repository folder, then publishes the chosen folder to
 * the shared app-domain settings. Execute hands control to Core, which checks the license and
 * prepares the session before it calls Start.
 */
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using MilaTix.Revit.FramingExtensions4D.Classes.Utils;
using MilaTix.Utilities;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cConfigurePaths : IExternalCommand, ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {

            string pathsettings = Localization.GetString("cConfigurePaths");
            string configurationrepositorytitle = Localization.GetString("cConfigurePathsGroupboxHeader");
            ConfigurationRepositoryPathUtils.ConfigurePath(pathsettings, configurationrepositorytitle);

            // The path is read back after the dialog closes, so ApplicationData_ConfigsRootPath
            // (first set by Core) holds any folder the user just chose for the rest of the
            // session.
            string path = FramingConfigurationPathConfigUtils.GetPathSettings();

            AppDomainUtils.ConfigAppDomain.SetValue(
                "ApplicationData_ConfigsRootPath",
                path);
            return Result.Succeeded;
        }

        /// <summary>
        /// Goes through Core rather than calling Start directly, so the command runs only after the
        /// license check and session setup.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
