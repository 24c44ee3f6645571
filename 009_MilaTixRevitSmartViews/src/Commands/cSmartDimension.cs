/*
 * Opens the movable smart dimensions menu after pointing the user-specific folder setting at the
 * dimensioning rule subfolder and reinitializing smart dimensions. A second open is refused while
 * the menu's view model is still alive. Execute goes through Core, which first resets that folder
 * setting to the user settings folder.
 */
using MilaTix.Revit.FramingDimensioning.Plugin.Providers;
using MilaTix.Revit.FramingExtensions4D.Classes.Utils;
using MilaTix.Revit.SmartViews.Starts;
using MilaTix.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using Result = Autodesk.Revit.UI.Result;
using MilaTix.Revit.SmartViews.Properties;

namespace MilaTix.Revit.SmartViews.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSmartDimension : IExternalCommand, ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            // While the existing menu has not been disposed, the command returns Cancelled instead
            // of opening another one.
            if (!SmartDimensionsAsyncMainViewVM.Disposed)
            {
                return Result.Cancelled;
            }

            string userSpecificSettingsDimensioningRuleDirectoryPath =
                AppDomainUtils.ConfigAppDomain.GetValue<string>("PelreLiaRevitBidExtentionsSV41.SpecialFolderForUserSpecificFiles");
                // Example: "...\SmartViews User Settings" becomes "...\SmartViews User
                // Settings\Dimensioning Rule Path Configurations", and this value replaces the
                // shared setting for the rest of the session.
                userSpecificSettingsDimensioningRuleDirectoryPath = Path.Combine(
                    userSpecificSettingsDimensioningRuleDirectoryPath, "Dimensioning Rule Path Configurations");
                AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsSV41.SpecialFolderForUserSpecificFiles", userSpecificSettingsDimensioningRuleDirectoryPath);

                // The path settings are read only after the shared folder value has been updated.
                string path = FramingConfigurationPathConfigUtils.GetPathSettings();
                SmartDimensionsCompositeRoot.InitSmartDimensions(uiApp, path);

                // The settings-path method is passed as a delegate, so the menu reads the path
                // itself rather than receiving a fixed string.
                return SmartDimensionsAsyncMainViewVM.ShowSmartDimensionsMovableMenu(
                    SmartViewsGenerate.GetSmartDimensionsAppSettingsPathNoUnits, uiApp);
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core.Core core = new Core.Core(commandData.Application, this);
            core.Start();
            return core.Result;
        }
    }
}
