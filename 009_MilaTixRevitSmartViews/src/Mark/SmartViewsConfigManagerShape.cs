/*
 * Builds and shows a Revit dialog for editing smart-view configurations that are stored as files
 * under an application-data folder. ShowForm first sets the static document, loads the styles and
 * registers the dimensioning view-model delegate. It then creates the configuration manager, which
 * loads the repository; the repository seeds a default configuration when it finds none. Each
 * configuration becomes a tree window view model with one node of three tabs, two of which share
 * one SmartViewsSetupConfigurationVm. AssignDimensioningAndViewTemplateValues reads
 * GLOBAL_SETTINGS.DocumentStatic, so ShowForm assigns that document before any view model is
 * built.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MilaTix.CommonControls.UI.TreeConfiguration.Configuration;
using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using MilaTix.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MilaTix.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MilaTix.CommonControls.UI.TreeConfiguration;
using MilaTix.ElementExtentions;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.Plugin.Providers;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Classes.Dimensions;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MilaTix.Revit.SmartViews.Starts;
using MilaTix.Wpf.Styles;
using Ac.Gui.Forms;
using MilaTix.Utilities;
using MilaTix.Common.UI;

namespace MilaTix.Revit.SmartViews.Mark
{
    /// <summary>
    /// Configuration manager for smart views whose create-new command starts from the document's
    /// current smart-view settings.
    /// </summary>
    public class SmartViewsSetupConfigurationManager : GenericConfigManager<SmartViewsWorkShopmanager, SmartViewsSetupTreeWindowVm>
    {
        public SmartViewsSetupConfigurationManager(TreeConfigMainWindow form, UIApplication uiApp, string activateConfiguration = "") 
            : base(SmartViewsSetupRepository.GetRepository(uiApp.ActiveUIDocument.Document),
                x => new SmartViewsSetupTreeWindowVm(x,uiApp), form, uiApp.ActiveUIDocument.Document, activateConfiguration)
        {
            SetGetValueReservedNames();

            // The base handler is detached before this class's handler is attached, so a click
            // runs only the handler below and not both.
            form.TreeConfigCreateNewMenuItem.Visibility = Visibility.Visible;
            form.TreeConfigCreateNewMenuItem.Click -= base.btCreateNew_Click;
            form.TreeConfigCreateNewMenuItem.Click += btCreateNew_Click;
        }

        /// <summary>
        /// Creates a configuration from the document's current smart-view settings. It names it
        /// with a non-existing variant of the localized "NewConfig" text, checked against the names
        /// already in the repository, then saves it and makes it the default.
        /// </summary>
        public void btCreateNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var manager = new SmartViewsWorkShopmanager();
                // The flag is raised only while SmartViewsConfig is assigned and is cleared again
                // before Persist, so the saved configuration carries IsPedefinedConfig false.
                manager.IsPedefinedConfig = true;
                manager.SmartViewsConfig = SmartViewConfig.GetConfig(_doc);
                manager.IsPedefinedConfig = false;

                manager.ConfigurationName = MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels.TreeConfigurationSelectionViewModel.GetNonExestingName(
                    Ac.Mui.Localization.GetString("NewConfig"),
                    GetConfigsFromrepository()
                        .Select(c => c.ConfigurationName)
                );

                manager.Persist("");
                // The new name becomes the default before either reload path runs.
                _defaultConfigName = manager.ConfigurationName;

                // The insert result picks the reload: ReloadUI when it succeeds, Reload otherwise,
                // both with true.
                if (_repository.InsertToConfigurationsPartOrSheathing(manager))
                {
                    ReloadUI(true);
                }
                else
                {
                    Reload(true);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than escaping the click handler.
                ExceptionHandler.Show(ex);
            }
        }
    }

    /// <summary>
    /// File-based repository of smart-view configurations; its constructor is private, so instances
    /// come only from GetRepository.
    /// </summary>
    public class SmartViewsSetupRepository: GenericRepository<SmartViewsWorkShopmanager>
    {
		private readonly Document _doc;

        /// <summary>
        /// Builds a new repository on every call, which may seed the default configuration, and
        /// returns its default.
        /// </summary>
        public static SmartViewsWorkShopmanager GetDefaultSmartViewsWorkShopmanager(Document doc)
        {
            return GetRepository(doc).GetDefaultConfiggg();
        }


        private SmartViewsSetupRepository(Document doc)
            : base(false)
        {
            _doc = doc;
        }

        /// <summary>
        /// Init runs before CheckIfAnyAvailable because the check reads Configurations.
        /// </summary>
        public static SmartViewsSetupRepository GetRepository(Document doc)
        {
            var repository = new SmartViewsSetupRepository(doc);
            repository.Init();
            repository.CheckIfAnyAvailable(doc);
            return repository;
        }

        public override string GetPath()
        {
            return GetPathToConfigs();
        }

        /// <summary>
        /// Moves the folder from its old location when needed. If parent/View Configurations exists
        /// and parent/Views/View Configurations does not, Views is created and the old folder is
        /// moved into it; if both exist, the old folder is left as it is. Errors from the move
        /// propagate. A failure to create the target is swallowed, so the path is returned even
        /// when the folder does not exist.
        /// </summary>
        public static string GetPathToConfigs()
        {
            var parentFolder = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();

            var oldPath = Path.Combine(parentFolder, "View Configurations");
            var path = Path.Combine(parentFolder, "Views", "View Configurations");

            if (Directory.Exists(oldPath) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(Path.Combine(parentFolder, "Views"));
                Directory.Move(oldPath, path);
            }

            var result = path;
            try
            {
                if (!Directory.Exists(result))
                {
                    Directory.CreateDirectory(result);
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Runs only on an empty repository. It persists one predefined configuration with a
        /// localized name and a fixed GUID, so the seeded default has the same identity each time
        /// it is created. ReLoad then makes it appear in Configurations.
        /// </summary>
        private void CheckIfAnyAvailable(Document doc)
        {
            var configs = Configurations;
            if (!configs.Any())
            {
                var defaultManager = new SmartViewsWorkShopmanager();
                defaultManager.ConfigurationName = Localization.GetString("DefaultConfiguration");
                defaultManager.GUID = "CD334AC6-6967-43B7-B28C-C316ED0851D5";
                defaultManager.IsPedefinedConfig = true;
                defaultManager.SmartViewsConfig = SmartViewConfig.GetConfig(doc);
                defaultManager.Persist("");
                ReLoad();
            }
        }
    }

    /// <summary>
    /// Per-configuration view model that the tree window binds to.
    /// </summary>
    public class SmartViewsSetupTreeWindowVm : TreeWindowVM
    {
        public SmartViewsSetupConfigurationVm SAS { get; set; }

        public SmartViewsSetupTreeWindowVm(SmartViewsWorkShopmanager sas, UIApplication uiApp) : base(sas)
        {
            // Without a SmartViewsConfig, SAS stays null and no tree node is added.
            if (sas.SmartViewsConfig == null)
            {
                return;
            }

            // Each view model gets its own EventAggregator, so its events are not shared with
            // other configurations.
            SAS = new SmartViewsSetupConfigurationVm(sas, uiApp, new EventAggregator());

            InitTabs();
        }

        private void InitTabs()
        {
            // The first two tabs share SAS as their data. The third tab takes whatever the
            // delegate set in ShowForm returns, or null if no delegate is set.
            var a1 = new SmartViewsSetupConfigurationTab { Data = SAS };
            var b1 = new SmartViewsDetailViewConfigurationTab { Data = SAS };
            // the dimensioning rules, third (the tab the configurations list switches to)
            var c1 = new SmartViewsDimensioningConfigurationTab { Data = FramingAssemblyDimensionConfigurationsShower.GetDimensioningViewModel?.Invoke() };

            string name;
            name = "Smart Views Setup";

            ObservableCollectionEx<ITreeViewTabProvider> tabs = new ObservableCollectionEx<ITreeViewTabProvider>();
            tabs.Add(a1);
            tabs.Add(b1);
            tabs.Add(c1);

            // One tree node holds the tabs in the order they were added, with SAS as its data.
            var newTabProvider = new TreeViewNodeProvider(
                 name,
                 tabs, "SmartViewsSetup")
            { Data = SAS }
                ;
            TreeNodes.Add(newTabProvider);
        }
    }

    /// <summary>
    /// Tab captions come from localized resource keys, and TAG gives each tab a fixed identifier.
    /// </summary>
    public class SmartViewsSetupConfigurationTab : MouseMoveChangeImageTabBase
    {
        public SmartViewsSetupConfigurationTab()
        {
            TAG = "SmartViewsSetupConfigurationTab";
            DisplayName = Localization.GetString("TabNameSmartViewsSetup");

        }
    }

    public class SmartViewsDetailViewConfigurationTab : MouseMoveChangeImageTabBase
    {
        public SmartViewsDetailViewConfigurationTab()
        {
            TAG = "SmartViewsDetailViewConfigurationTab";
            DisplayName = Localization.GetString("TabNameSmartViewsDetailView");

        }
    }

    public class SmartViewsDimensioningConfigurationTab : MouseMoveChangeImageTabBase
    {
        public SmartViewsDimensioningConfigurationTab()
        {
            TAG = "SmartViewsDimensioningConfigurationTab";
            DisplayName = Localization.GetString("cSmartDimensionsConfiguration");
        }
    }

    /// <summary>
    /// Shared data behind the setup and detail-view tabs: the configuration model plus a
    /// command-capable config manager.
    /// </summary>
    public class SmartViewsSetupConfigurationVm
    {
        private IWorkShopmanager _model;
        public IWorkShopmanager Model
        {
            get { return _model; }
            set { _model = value; }
        }

        private readonly Document Doc;
        
        /// <summary>
        /// The model must be a SmartViewsWorkShopmanager, because its SmartViewsConfig is read
        /// through an as-cast. The inner manager is built with a null form and given the model as
        /// its default. The template lists are then filled for that configuration.
        /// </summary>
        public SmartViewsSetupConfigurationVm(IWorkShopmanager model, UIApplication uiApp, IEventAggregator eventAggregator)
        {
            _model = model;
            Doc = uiApp.ActiveUIDocument.Document;
            
            _configManager = new SmartViewsConfigManagerWithCommands(null, uiApp, "");
            _configManager.DefaultDefaultWorkShopmanager = _model;
            SmartViewsSetupView.AssignDimensioningAndViewTemplateValues((_configManager.DefaultDefaultWorkShopmanager as SmartViewsWorkShopmanager).SmartViewsConfig);
        }

        private SmartViewsConfigManagerWithCommands _configManager;

        public SmartViewsConfigManagerWithCommands ConfigManager
        {
            get { return _configManager; }
            set { _configManager = value; }
        }
    }

    public class SmartViewsSetupView : TMainWindow2Shower<SmartViewsSetupTreeWindowVm>
    {
        public SmartViewsSetupView()
            : base("B6B08A2C-1B28-4F72-875B-40965A8DE128")
        {

        }

        /// <summary>
        /// Returns the dialog result, or null after showing the error if any setup step throws.
        /// </summary>
        public static bool? ShowForm(UIApplication uiApp, string caption)
        {
            new WpfStylesPreload();
            var preload = new MilaTix.Wpf.Extensions.WpfStylesPreload();

            var myWindowShower = new TMainWindow2Shower<SmartViewsSetupTreeWindowVm>("B6B08A2C-1B28-4F72-875B-40965A8DE128");
            try
            {
                // Must be set before the configuration manager is created below, since building
                // each view model calls AssignDimensioningAndViewTemplateValues, which reads this
                // document.
                GLOBAL_SETTINGS.DocumentStatic = uiApp.ActiveUIDocument.Document;

                TreeConfigWindowHelper.SetTemplateDictionaries(myWindowShower.Form);

                // Merges the tab template dictionary into the window's resources so the form can
                // render the tab types.
                var templateStype = new Uri("pack://application:,,,/MilaTix;component/009_MilaTixRevitSmartViews/src/Mark/SmartViewsSetup/View/SmartViewsSetupTabTemplates.xaml",
                        UriKind.RelativeOrAbsolute);
                var viewForm = new ResourceDictionary() { Source = templateStype };
                myWindowShower.Form.Resources.MergedDictionaries.Add(viewForm);

                // The same path feeds the items provider here and is later assigned to the current
                // configuration's manager.
                var _dimensioningRepositoryPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);
                var itemsProvider = ItemsProviderFactory.Create(uiApp, _dimensioningRepositoryPath);

                // InitTabs invokes this delegate for the dimensioning tab, so it must be assigned
                // before the configuration manager builds view models. Each invocation creates a
                // new MainTreeViewModelProvider.
                FramingAssemblyDimensionConfigurationsShower.GetDimensioningViewModel = () => new MainTreeViewModelProvider(
                    itemsProvider,
                    null,
                    null,
                    true,
                    true);

                myWindowShower.ConfigManager = new SmartViewsSetupConfigurationManager(
                    myWindowShower.Form,
                    uiApp);

                myWindowShower.Form.DocHolder = new DocumentContainer(uiApp, false, true);

                myWindowShower.HideTreeView();
                
                var assemblyViewDataVm = myWindowShower.ConfigManager.GetCurentConfigVM();

                assemblyViewDataVm.SAS.ConfigManager.PathSmartDimensionsAppSettings = _dimensioningRepositoryPath;
                // Runs again for the current configuration after the dimensioning path is
                // assigned; the view-model constructor had already run it once.
                AssignDimensioningAndViewTemplateValues((assemblyViewDataVm.SAS.Model as SmartViewsWorkShopmanager).SmartViewsConfig);

                
                myWindowShower.Form.BindCurrentConfig((TreeWindowVM)assemblyViewDataVm);


                myWindowShower.Form.Width = 1460;
                myWindowShower.Form.Height = 650;
                myWindowShower.Form.HelpUrl = ConfigAppDomain.GetHelpUrl("");
                myWindowShower.Form.Title = caption;


                // Any selection change in the configuration list jumps to tab index 2. Exceptions
                // from that switch are ignored.
                myWindowShower.Form.listBox.SelectionChanged += (sender, args) => {
                    try
                    {
                        myWindowShower.Form.tc.SelectedIndex = 2;
                    }
                    catch
                    {

                    }
                };

                string bindingPath = "SmartViewsConfig.xml";

                // Window size and placement are bound to a settings file with this name.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
                    myWindowShower.Form, 
                    bindingPath,
                    true,
                    true);


                return myWindowShower.Form.ShowDialog();

            }
            catch (Exception e)
            {
                ExceptionHandler.Show(e);
                // The shower is marked as not opened before the method falls through to return
                // null.
                myWindowShower.WasAlreadyOpened = false;
            }

            return null;

        }


        /// <summary>
        /// Fills a config's dimensioning, tagging and view-template choices from the static
        /// document. Any exception is swallowed, so a failure part-way leaves the later setters
        /// uncalled.
        /// </summary>
        public static void AssignDimensioningAndViewTemplateValues(IViewConfig assemblyViewsConfig)
        {
            try
            {
                Document _doc = GLOBAL_SETTINGS.DocumentStatic;

                var viewModels = new List<GuidAndName>();
                // The unit prefix is set before the dimension repository is created and before the
                // tagging path is set.
                if (_doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Imperial";
                }
                else
                {
                    GLOBAL_PARAMETERS.CONF_PREFIX = "Metric";
                }

                var dimensionConfigurationRepository = new SmartDimensionConfigurationRepository(SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(true), _doc);

                // The "-- None --" entry uses ID "-1". It is sorted by name together with the
                // repository entries, so it is not necessarily placed first.
                viewModels.Add(new GuidAndName("-1", Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")));
                viewModels.AddRange(dimensionConfigurationRepository.Get().Select(x => new GuidAndName(x.ID.ToString(), x.Name)));

                viewModels = viewModels.OrderBy(x => x.Name).ToList();

                // The tagging configuration path is set before the tagging templates are assigned
                // on the next step.
                TaggingRepository.SetTaggingConfigPath(_doc);

                assemblyViewsConfig.SetAllDimensioningAndTaggingTemplates(viewModels, _doc);
                
                assemblyViewsConfig.SetAllViewTemplates(_doc);
            }
            catch (Exception e)
            {
            }
        }

    }
}
