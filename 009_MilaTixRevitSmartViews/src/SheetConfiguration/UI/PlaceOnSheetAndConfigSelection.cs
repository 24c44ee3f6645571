using System.Linq;
using Autodesk.Revit.UI;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using MilaTix.Repository.Common;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig;
using MilaTix.Revit.SmartViews.SheetConfiguration.BusinessLogic;

namespace MilaTix.Revit.SmartViews.SheetConfiguration.UI
{
    /// <summary>Asks for a sheet configuration and places the views it chooses on new sheets by its layout rules.</summary>
    public class PlaceOnSheetAndConfigSelection
    {
        public void ShowWindow(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            GLOBAL_SETTINGS.DocumentStatic = doc;
            var repository = SheetConfigurationRepository.GetRepository(doc);

            var window = new ConfigSelectionMainView { Title = Ac.Mui.Localization.GetString("PlaceViewsOnTheSheets", "Place views on the sheets") };
            var vm = new ConfigSelectionMainVM<DeserializedObjectFromFile<SheetConfigurationWorkShopManager>>(window)
            {
                AvailableConfigurations = repository.Configurations
            };
            var defaultConfiguration = repository.GetDefaultConfiggg();
            vm.CurrentConfig = repository.Configurations.FirstOrDefault(c => c.Item == defaultConfiguration);
            window.DataContext = vm;
            if (window.ShowDialog() != true || vm.CurrentConfig == null) return;

            PlaceSheets(uiApp, vm.CurrentConfig.Item);
        }

        /// <summary>Places the configuration's chosen views on sheets, and keeps it as the default configuration.</summary>
        public void PlaceSheets(UIApplication uiApp, SheetConfigurationWorkShopManager configuration)
        {
            new PlaceSheetsWithViews().PlaceSheets(uiApp.ActiveUIDocument.Document, configuration);
            var repository = SheetConfigurationRepository.GetRepository(uiApp.ActiveUIDocument.Document);
            var defaultInfo = repository.DefaultConfigInfo;
            defaultInfo.ConfigurationName = configuration.ConfigurationName;
            defaultInfo.Persist();
        }
    }
}
