/*
 * Shows a modal dialog for choosing a tagging configuration and returns the one picked. The
 * dialog's view model reads the configuration files from the tagging repository folder. It opens
 * on the configuration whose ID matches SmartTagsCreator.LastSelectedTaggingConfigGuid, or on the
 * first one if none matches. Selection changes write back to that static GUID, and the edit action
 * opens the configuration editor and then re-selects from that GUID. The view model is stored in a
 * field so that the edit callback can change the selection while the dialog is open.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using MilaTix.Common.UI;
using MilaTix.Common.UI.ViewInitialization.ViewInitiliazers;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using MilaTix.Repository.Common;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

namespace MilaTix.Revit.SmartTags
{
    public class TagsConfigWindowSelector
    {
        /// <summary>
        /// Set on each call to ShowConfigSelectionWindow, and read by both callbacks while the
        /// dialog is open.
        /// </summary>
        private List<TaggingConfiguration> _taggingConfigurations;

        private readonly UIApplication _uiApp;

        ConfigurationSelectionMainViewModel _configurationSelectionMainViewModel;

        public TagsConfigWindowSelector(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// Returns Cancelled with a null configuration when the dialog is closed without
        /// confirming. Otherwise it returns Succeeded with the configuration whose
        /// ConfigurationName equals the chosen name, which can be null if no name matches.
        /// </summary>
        public Result ShowConfigSelectionWindow(List<TaggingConfiguration> taggingConfigurations,
            out TaggingConfiguration selectedTagConf)
        {
            _taggingConfigurations = taggingConfigurations;
            var availableConfigs = new List<DeserializedObjectFromFile<TaggingConfiguration>>();
            foreach (var taggingConfig in taggingConfigurations)
            {
                availableConfigs.Add(new DeserializedObjectFromFile<TaggingConfiguration>(taggingConfig, null));
            }

            var availableConfigsVM = new ConfigSelectionMainVM<DeserializedObjectFromFile<TaggingConfiguration>>(
                new ConfigSelectionMainView())
            {
                AvailableConfigurations = availableConfigs
            };

            // Requires a non-empty list. With no configurations the fallback is null, and reading
            // Name throws.
            var lastSelectedTagConfigName = (_taggingConfigurations
                                                .FirstOrDefault(x => x.ID == SmartTagsCreator.LastSelectedTaggingConfigGuid)
                                            ?? _taggingConfigurations.FirstOrDefault()).Name;

            var repo = new MilaTix.Revit.FramingDimensioning.DataAccess.Repositories.FileRepository(
                MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TaggingRepository.RepositoryPath,
                ".xml");

            var configSelectionVM =
                new ConfigurationSelectionMainViewModel(repo, null,
                    new MilaTix.Common.ValueProviders.Implementations.QuickProvider<string>(lastSelectedTagConfigName));

            // Both callbacks must be attached before ShowDialog, because they run while the modal
            // dialog is open.
            configSelectionVM.OnSelectionChanged = OnSelectionChanged;
            configSelectionVM.EditCommandAction = EditTagConfiguration;
            configSelectionVM.SetSmartTagsTexts();

            var cfs = new ConfigurationSelectionMainView(configSelectionVM, new ViewPositionInitializer());
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(cfs, "SmartTagsConfigSelectionMainView.xml",
                false, true);

            // Stored before the dialog opens so that EditTagConfiguration can change the selection
            // from inside the dialog.
            _configurationSelectionMainViewModel = configSelectionVM;

            // ShowDialog returns a nullable bool, so both false and null count as a cancel.
            if (cfs.ShowDialog() != true)
            {
                selectedTagConf = null;
                return Result.Cancelled;
            }

            selectedTagConf = taggingConfigurations.FirstOrDefault(x =>
                x.ConfigurationName == configSelectionVM.SelectedConfiguration);

            return Result.Succeeded;
        }

        /// <summary>
        /// A name that matches no configuration leaves the remembered GUID unchanged.
        /// </summary>
        protected void OnSelectionChanged(string selectedConfigName)
        {
            var selectedTaggingConfig = _taggingConfigurations
                .FirstOrDefault(x => x.ConfigurationName == selectedConfigName);

            if (selectedTaggingConfig != null)
            {
                SmartTagsCreator.LastSelectedTaggingConfigGuid = selectedTaggingConfig.ID;
            }
        }

        /// <summary>
        /// After the tagging configuration window returns, the selection is reset from the
        /// remembered GUID, falling back to the first configuration. The selectedConfigName
        /// argument is not used for this.
        /// </summary>
        private void EditTagConfiguration(string selectedConfigName)
        {
            ConfigWindows.ShowTagsConfiguration.Show(_uiApp, null, true);

            var selectedConfName = (_taggingConfigurations
                .FirstOrDefault(x => x.ID == SmartTagsCreator.LastSelectedTaggingConfigGuid)
                ?? _taggingConfigurations.FirstOrDefault()).Name;

            _configurationSelectionMainViewModel.SelectedConfiguration = selectedConfName;
        }
    }
}
