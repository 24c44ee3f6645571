/*
 * Shared entry path for the SmartViews commands: Start checks the SmartViews license and, if it
 * passes, StartProtected prepares a session and then calls the command's Start. The preparation
 * sets the culture, global flags and app-domain keys, migrates or creates per-user settings
 * folders, and seeds the configuration folder from the installed library. It also resolves and
 * possibly renames the dimensioning rule folder, then initializes smart tags and GA4. Commands
 * read these app-domain keys afterwards, so the setup must finish before _command.Start. GA4
 * events for the command are sent at the end.
 */
using System;
using System.IO;
using System.Linq;
using MilaTix.Common.DTO;
using MilaTix.CommonControls.Notification;
using MilaTix.CommonControls.Services;
using MilaTix.Licensing;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Revit.FramingExtensions4D.Classes.StartUp;
using MilaTix.Revit.FramingExtensions4D.Classes.Utils;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.SmartTags;
using MilaTix.Revit.SmartViews.Properties;
using MilaTix.Revit.SmartViews.Starts;
using MilaTix.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Ac.Gui;
using Ac.Mui;
using MilaTix.Wpf.Styles;
using MilaTix.DataAnalytics.GoogleAnalytics;
using MilaTix.Global;
using MilaTix.Revit.Extentions.Common.Culture;
using Ac.AppApi.Models;
using MilaTix.Repository.Repositories.Interfaces;
using MilaTix.ElementUtils;
using MilaTix.Survey.BusinessLogic;
using MilaTix.Wpf.Controls;
using Button = System.Windows.Controls.Button;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = System.IO.Path;
using Result = Autodesk.Revit.UI.Result;

namespace MilaTix.Revit.SmartViews.Core
{
    /// <summary>
    /// Created in each command's Execute; Result holds the outcome once Start returns.
    /// </summary>
    public class Core
    {
        private readonly ICommandStart _command;
 
        internal Core(UIApplication uiApp, ICommandStart command)
        {
            UIApp = uiApp;
            _command = command;
        }

        public Result Result { get; private set; }

        public UIApplication UIApp { get; private set; }
        
        public void Start()
        {
            // StartProtected runs only when the license check passes.
            LicencingValidation.StartIfValid(StartProtected, Licenses.CheckForSmartViewsLicense);            
        }

        private void StartProtected()
        {
            // Starts as Failed and is replaced only by the command's own result, so an exception
            // during setup leaves it Failed.
            Result = Result.Failed;

            #region Load Wpf Resources

            //load WPF style
            new WpfStylesPreload();
            new MilaTix.Wpf.Extensions.WpfStylesPreload(); //load Ac extensions

            #endregion
            // The tool name, and with it the settings folder names below, depends on whether the
            // installed component is titled SmartViews.
            if (CurrentComponent.InstalledComponent.Title == "SmartViews")
            {
                GlobalConstants.ToolNameSmartViews = "SmartViews";
            }
            else
            {
                GlobalConstants.ToolNameSmartViews = "SipSmartViews";
            }

            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            #region check
            //since appdomain static should be in place Global_constants is where we should host tool name
            
            Localization.Language = CurrentPackage.InstalledPackage.Language;
            CultureUtils.SetUiCulture(CurrentPackage.InstalledPackage.Language);

            GLOBAL_PARAMETERS.IsWallPlus = false;
            // Needs an active document; with no document open, ActiveUIDocument is null and this
            // line throws.
            GLOBAL_SETTINGS.DocumentStatic = UIApp.ActiveUIDocument.Document;

            GLOBAL_STATE.CommonSettingFolderName = GlobalConstants.ToolNameSmartViews;

            // The user-specific folder key is reset to empty on every run and set again further
            // down, so values left by an earlier command do not carry over.
            AppDomainUtils.ConfigAppDomain.SetValue(
                "PelreLiaRevitBidExtentionsSV41.SpecialFolderForUserSpecificFiles",
                string.Empty);

            MilaTix.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager.Clear();

            string componentTitle = GlobalConstants.ToolNameSmartViews;
            AppDomainUtils.ConfigAppDomain.InitAppDomain(Localization.Language, Resources.ApplicationData_ProductSV41, componentTitle);

            string applicationdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            string aaa = Resources.ApplicationData_ProductSV41;
            string subProductTitle = componentTitle;

            // Example: %AppData%\<ApplicationData_ProductSV41>\SmartViews; this is the base of the
            // default Dimensions folder used further down.
            string fullPath = Path.Combine(applicationdata, aaa, subProductTitle);

            AppDomainUtils.ConfigAppDomain.SetValue(
                "PelreLiaRevitBidExtentionsSV41.ComponentDisplayName",
                subProductTitle);

            string sessionComponentDisplayName = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + " 2015 User Settings";
            string configuredComponentDisplayName = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + " User Settings";
            string userSpecificSettingsDirectoryPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(
                configuredComponentDisplayName);
            string userOldSettingsDirectoryPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(
                sessionComponentDisplayName);

            // Settings in the folder named with " 2015 User Settings" are moved to the " User
            // Settings" folder only when the target does not exist yet, so existing current
            // settings are never overwritten.
            if (Directory.Exists(userOldSettingsDirectoryPath) && !Directory.Exists(userSpecificSettingsDirectoryPath))
            {
                InputOutputUtilities.MoveDirectory(userOldSettingsDirectoryPath,
                    userSpecificSettingsDirectoryPath);
            }
            else
            {
                AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(configuredComponentDisplayName, true);
            }

            // This is a relative name, not a full path; it is resolved under application data
            // further down.
            string userSpecificSettingsDimensioningRuleDirectoryPath = Path.Combine(
                configuredComponentDisplayName, "Dimensioning Rule Path Configurations");

            AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsSV41.SpecialFolderForUserSpecificFiles",
                userSpecificSettingsDirectoryPath);

            //settings for consolidated configs 
            string consolidatedConfigurationFolderPath =
                  FramingConfigurationPathConfigUtils.GetPathSettings();
            AppDomainUtils.ConfigAppDomain.SetValue(
                "ApplicationData_ConfigsRootPath",
                consolidatedConfigurationFolderPath);
            AppDomainUtils.ConfigAppDomain.SetValue(
                "ApplicationData_SubProductSV41_HACK",
                consolidatedConfigurationFolderPath);
            AppDomainUtils.ConfigAppDomain.SetValue(
                "PelreLiaRevitBidExtentionsSV41.SpecialFolderForUserSpecificFiles.Window",
                Path.Combine(consolidatedConfigurationFolderPath, "Tool Settings"));


            // The configuration folder is seeded with the installed library's XML files when it is
            // missing or has no subfolders; a folder that already has subfolders is left as it is.
            if (!Directory.Exists(consolidatedConfigurationFolderPath) ||
                !Directory.EnumerateDirectories(consolidatedConfigurationFolderPath).Any())
            {
                if (!Directory.Exists(consolidatedConfigurationFolderPath))
                {
                    Directory.CreateDirectory(consolidatedConfigurationFolderPath);
                }

                InputOutputUtilities.CopyDirectoryAndSubDirectories(
                    LibraryUtilities
                        .GetInstalledLibraryLocation(CurrentComponent.InstalledComponent.LibraryLocation),
                    consolidatedConfigurationFolderPath,
                    true, "*.xml");
            }

            // settings for dimensions
            string smartViewsDimRulePath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(
                userSpecificSettingsDimensioningRuleDirectoryPath, true);
            // Cleared first, so the key stays empty when no dimensioning rule folder can be
            // resolved.
            AppDomainUtils.ConfigAppDomain.SetValue(
                "ApplicationData_ConfigsSmartViewsDimensioningRulePath", "");
            // Must be set before RenameSmartDimensionsFolderIfNeeded, which builds the new folder
            // name from it.
            GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME = "Dimensions";
            if (!String.IsNullOrWhiteSpace(smartViewsDimRulePath))
            {
                // An empty rule folder is seeded with a path configuration whose personal path is
                // <fullPath>\Dimensions.
                if (Directory.GetFiles(smartViewsDimRulePath).Length == 0)
                {
                    string path = Path.Combine(fullPath, "Dimensions");

                    IRepository<ConfigPaths> repository = ConfigurePathsController.Create()
                        .SetInitialPersonalPath(path)
                        .SetDirectoryPath(smartViewsDimRulePath)
                        .ConstructRepository();

                    ConfigPaths settings = repository.Load();
                    ConfigurePathsController.CreateIfNotExists(settings);
                    repository.Save(settings);
                }

                // The active location comes from the saved path configuration and may differ from
                // the seeded default.
                fullPath = ConfigurePathsController.Create()
                    .SetDirectoryPath(smartViewsDimRulePath)
                    .SetInitialPersonalPath(Path.Combine(fullPath, "Dimensions"))
                    .GetActiveLocation();

                // fullPath now names the dimensioning rule folder, not the product folder computed
                // above.
                fullPath = RenameSmartDimensionsFolderIfNeeded(fullPath, smartViewsDimRulePath);

                AppDomainUtils.ConfigAppDomain.SetValue(
                    "ApplicationData_ConfigsSmartViewsDimensioningRulePath",
                    fullPath);
            }

            FramingStartupUtils.InitalizeLibraryTypeByMetricImperial(UIApp.ActiveUIDocument.Document);

            //register assembly as framing dim library placeholder
            string libraryCoreLocation = LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation);

            // The conditional access means a missing installed component passes null to the
            // library lookup here instead of throwing at this line.
            AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsSV41.LibraryPathFull", libraryCoreLocation);
            #endregion

            //smart tags initialize
            SmartTagsInitializer.PrepareSmartTags(UIApp);

            //GA initialize
            InitializeGA(UIApp);
            new Wpf.Controls.Preload();

            new WpfStylesPreload();
            new NotificationWindowManager().ShowWindowIfDayPassed();

            // The command runs only after every key and folder above is in place.
            Result = _command.Start(UIApp);

            // The event is named by the localized string for the command's class name and carries
            // its Result.
            Ga4Helper.SendCommandEventToGa(Localization.GetString(_command.GetType().Name), Result.ToString(), "None");
            SurveyHelper.InitializeSurvey();
            Ga4Helper.SendEvents();
        }

        /// <summary>
        /// Example: "C:\Configs\Smart Dimensions" is moved to "C:\Configs\Dimensions", and the
        /// saved path configuration is updated to point there; any other path is returned
        /// unchanged.
        /// </summary>
        private static string RenameSmartDimensionsFolderIfNeeded(string rootPath, string userSpecificSettingsDimensioningRuleDirectoryPath)
        {
            // The match is case-sensitive and needs the backslash, so "C:\Configs\smart
            // dimensions" is left alone.
            if (rootPath.EndsWith("\\Smart Dimensions"))
            {
                string newPath = rootPath.Substring(0, rootPath.Length - "\\Smart Dimensions".Length);
                newPath = Path.Combine(newPath, GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);

                // The folder is moved before the settings are saved, so the stored path names the
                // folder's new location.
                InputOutputUtilities.MoveFolder(rootPath, newPath, false, "*.*", true);

                ConfigPaths settings = ConfigurePathsController.Create()
                    .SetDirectoryPath(userSpecificSettingsDimensioningRuleDirectoryPath).GetSettings();
                settings.SetPath(newPath);

                ConfigurePathsController.Create()
                    .SetDirectoryPath(userSpecificSettingsDimensioningRuleDirectoryPath)
            
                    .SaveSettings(settings);

                return newPath;
            }

            return rootPath;
        }


        /// <summary>
        /// Any exception while collecting the user and version details or starting tracking is
        /// swallowed, so a GA4 failure never stops a command.
        /// </summary>
        public static void InitializeGA(UIApplication uiApp)
        {
            try
            {
                var userName = uiApp.Application.LoginUserId;
                var mesaurementId = "GA4_MEASUREMENT_ID";
                var apiSecret = "GA4_API_SECRET";
                var revitversion = uiApp.Application.VersionNumber;
                var product = CurrentPackage.InstalledPackage.Name;
                // Only the package's minor version number is reported.
                var version = CurrentPackage.Package.VersionMinor.ToString();
                Ga4Helper.InitializeGA4Tracking(userName, mesaurementId, apiSecret, revitversion, product, version);
            }

            catch
            {

            }
        }
    }
}
