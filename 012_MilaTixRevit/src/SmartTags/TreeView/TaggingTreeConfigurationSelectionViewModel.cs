/*
 * Backs a dialog for choosing, editing and storing tagging configurations that are kept in a file
 * repository and shown in a combo box as wrappers. The list loads lazily the first time
 * TaggingConfigurations is read, and that first read also picks the initial selection. On each
 * change of selection, the setter first tries to copy the tree's current rule order into the
 * outgoing configuration. A non-null new selection is then published as a
 * TaggingConfigurationChangeEvent through the event aggregator. Bindings and command wiring wait
 * for the view's Loaded event, so SetActionExecutor must be called before then for the Apply
 * button to appear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using MilaTix.CollectionExtensions;
using MilaTix.Common;
using MilaTix.Common.Excecutors.Interfaces;
using MilaTix.Common.UI.ViewInitialization.ViewInitiliazers;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.CommonControls.UI.TreeConfiguration;
using MilaTix.CommonControls.UI.MessageBoxEx;
using Prism.Events;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.SmartTags.BusinessLogic.Model.Rule;
using MilaTix.Common.UI.ViewInitialization;
using MilaTix.Revit.SmartTags.TreeView.Events;

namespace MilaTix.Revit.SmartTags.TreeView
{
    public class TaggingTreeConfigurationSelectionViewModel : ViewModelFirstBase<TreeConfigMainWindow>
    {
        private ConfigurationFileRepository<TaggingConfiguration> _taggingConfigRepository;
        private ObservableCollection<TaggingConfigurationWrapper> _taggingConfigurations;
        private TaggingConfigurationWrapper _selectedTaggingConfiguration;
        private TaggingTreeViewModel _treeViewModel;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Apply runs only when both this executor and _applyAction are set.
        /// </summary>
        private IExecutor<Action> _actionExecutor;
        private Action _applyAction;

        /// <summary>
        /// Loads no configurations here; the lazy getter loads them later, when the combo box
        /// binding first reads TaggingConfigurations after Loaded.
        /// </summary>
        public TaggingTreeConfigurationSelectionViewModel(TreeConfigMainWindow view
            , TaggingTreeViewModel treeViewModel
            , ConfigurationFileRepository<TaggingConfiguration> taggingConfigRepository
            , IEventAggregator eventAggregator) : base(view)
        {
            _taggingConfigRepository = taggingConfigRepository;
            _treeViewModel = treeViewModel;
            _eventAggregator = eventAggregator;
            Initialize();
        }

        public void SetActionExecutor(IExecutor<Action> actionExecutor)
        {
            _actionExecutor = actionExecutor;
        }

        /// <summary>
        /// The setter runs even when the same value is assigned again, so rule order is saved and
        /// the change event is published each time.
        /// </summary>
        public TaggingConfigurationWrapper SelectedTaggingConfiguration
        {
            get => _selectedTaggingConfiguration;
            set
            {
                // Must run before the field is replaced, because it writes the tree's rules into
                // whichever configuration _selectedTaggingConfiguration still points to.
                SaveSelecteConfigTaggingRuleOrder();
                _selectedTaggingConfiguration = value;
                OnPropertyChanged(nameof(SelectedTaggingConfiguration));
            }
        }

        /// <summary>
        /// The first read triggers GetConfigurations, which loads the list and selects a
        /// configuration; later reads return the cached collection.
        /// </summary>
        public ObservableCollection<TaggingConfigurationWrapper> TaggingConfigurations => GetConfigurations();

        public RelayCommand SaveConfigCommand { get; private set; }

        public RelayCommand SaveAsConfigCommand { get; private set; }

        public RelayCommand DeleteConfigCommand { get; private set; }

        public RelayCommand RenameConfigCommand { get; private set; }

        public RelayCommand CreateNewConfigCommand { get; private set; }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand ApplyCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        /// <summary>
        /// Syncs the rule order from the tree first, so the saved model reflects the current
        /// arrangement.
        /// </summary>
        private void ExecuteSaveConfigCommand(object obj)
        {
            SaveSelecteConfigTaggingRuleOrder();
            _taggingConfigRepository.Save(SelectedTaggingConfiguration.Model);
        }

        /// <summary>
        /// Passes the current names as reserved values to the dialog. On confirmation, the entry
        /// stored under the old name is deleted before the rename, so the repository does not keep
        /// both names. The ID is recorded as the last selected.
        /// </summary>
        private void ExecuteRenameConfigCommand(object obj)
        {
            var viewModel = new GetValueViewModel(_selectedTaggingConfiguration.Name);
            viewModel.SetReservedValues(TaggingConfigurations.Select(x => x.Name).ToArray());

            var getValueView = new GetValueView(viewModel, new ViewPositionInitializer());
            var updateDimensionsConfigWhenRenamed = (bool)getValueView.ShowDialog();

            if (updateDimensionsConfigWhenRenamed)
            {
                _taggingConfigRepository.Delete(SelectedTaggingConfiguration.Model.Name);
                SelectedTaggingConfiguration.Name = viewModel.Value;
                _taggingConfigRepository.Save(SelectedTaggingConfiguration.Model);
                SmartTagsCreator.LastSelectedTaggingConfigGuid = SelectedTaggingConfiguration.ID;
            }

        }

        /// <summary>
        /// Only reachable when more than one configuration exists (see
        /// CanExecuteDeleteConfigCommand), so FirstOrDefault after the removal yields a remaining
        /// configuration.
        /// </summary>
        private void ExecuteDeleteConfigCommand(object obj)
        {
            _taggingConfigRepository
                .Delete(SelectedTaggingConfiguration.Model.Name);
            TaggingConfigurations.Remove(SelectedTaggingConfiguration);
            SelectedTaggingConfiguration = TaggingConfigurations.FirstOrDefault();
        }

        /// <summary>
        /// Asks for a name. If the repository already holds one under that name, it asks whether to
        /// overwrite and stops on refusal. It then saves a duplicate and reloads it so the list
        /// shows the persisted copy.
        /// </summary>
        private void ExecuteSaveAsConfigCommand(object obj)
        {
            var viewModel = new GetValueViewModel(_selectedTaggingConfiguration.Name);
            var getValueView = new GetValueView(viewModel, new ViewPositionInitializer());

            var showResult = getValueView.ShowDialog();
            if ((bool)!showResult)
                return;

            var maySameName = _taggingConfigRepository.Get(viewModel.Value);
            if (maySameName != null && maySameName.HasValue && !MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(viewModel.Value))
                return;

            // The duplicate takes the rule list by assignment, so it refers to the same list
            // object as the source.
            var config = Duplicate(SelectedTaggingConfiguration.Model, viewModel.Value);
            SaveConfigAsNew(config, viewModel.Value);
            // When overwriting, drops the wrapper already listed under that name, so the reloaded
            // one replaces it rather than appearing twice.
            var staleWrapper = TaggingConfigurations.FirstOrDefault(x => x.Name == viewModel.Value);
            if (staleWrapper != null)
                TaggingConfigurations.Remove(staleWrapper);
            LoadNewTaggingConfiguration(viewModel.Value);
        }

        /// <summary>
        /// GetNonExestingName receives "New Config" and the current names, and returns the name for
        /// the new default. The default is saved, then added and selected.
        /// </summary>
        private void ExecuteCreateNewConfigCommand(object obj)
        {
            var config = TaggingConfiguration.CreateDefault(TreeConfigurationSelectionViewModel.GetNonExestingName("New Config", TaggingConfigurations.Select(c => c.Name)));
            SaveConfigAsNew(config, config.Name);
            AddNewConfig(config);
        }

        /// <summary>
        /// Saves the selected configuration, then closes with a true result.
        /// </summary>
        private void ExecutOkCommand(object obj)
        {
            ExecuteSaveConfigCommand(obj);
            CloseView(true);
        }

        /// <summary>
        /// A null action is ignored, so a previously set action stays in place.
        /// </summary>
        public void SetupApplyAction(Action action)
        {
            if (action == null) return;
            _applyAction = action;
        }

        private void ExecuteApplyCommand(object obj)
        {
            if (_applyAction != null && _actionExecutor != null)
            {
                _actionExecutor.Execute(_applyAction);
            }
        }

        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }

        /// <summary>
        /// Keeps at least one configuration. With two in the list deletion is allowed; after it,
        /// the CollectionChanged hook raises CanExecuteChanged, and the command reports false.
        /// </summary>
        private bool CanExecuteDeleteConfigCommand(object obj)
        {
            return TaggingConfigurations.Count > 1;
        }

        /// <summary>
        /// Reads the configuration back by name and adds it through the Do callback on the value
        /// the repository returns.
        /// </summary>
        private void LoadNewTaggingConfiguration(string configurationName)
        {
            _taggingConfigRepository
                .Get(configurationName)
                .Do(config =>
                {
                    AddNewConfig(config);
                });
        }


        /// <summary>
        /// Saves taggingConfig, while the selected model briefly carries newName and a fresh GUID.
        /// Both are restored afterwards, so the selected configuration keeps its own name and ID.
        /// </summary>
        private void SaveConfigAsNew(TaggingConfiguration taggingConfig, string newName)
        {
            var isNameTemp = SelectedTaggingConfiguration.Name;
            var isIdTemp = SelectedTaggingConfiguration.Model.ID;
            SelectedTaggingConfiguration.Model.Name = newName;
            SelectedTaggingConfiguration.Model.ID = Guid.NewGuid();
            _taggingConfigRepository.Save(taggingConfig);
            SelectedTaggingConfiguration.Model.Name = isNameTemp;
            SelectedTaggingConfiguration.Model.ID = isIdTemp;
        }

        /// <summary>
        /// The CollectionChanged subscription keeps the Delete command's enabled state in step with
        /// additions and removals.
        /// </summary>
        private ObservableCollection<TaggingConfigurationWrapper> GetConfigurations()
        {
            if (_taggingConfigurations == null)
            {
                LoadConfigurations();
                SelectInitialConfigration();
                _taggingConfigurations.CollectionChanged += (s, e) => DeleteConfigCommand.OnCanExecuteChanged();
            }
            return _taggingConfigurations;
        }

        /// <summary>
        /// Applies AddNewTaggingCategories to each stored configuration, then
        /// RemoveHostedPointBasedDetailsTaggingRule to the whole list, then wraps each one. An
        /// empty repository gets a saved "Default Configuration", so the list is never empty after
        /// loading.
        /// </summary>
        private void LoadConfigurations()
        {
            var dimensionsConfigurations = _taggingConfigRepository.Get();
            for (int i = 0; i < dimensionsConfigurations.Count; i++)
            {
                TaggingConfiguration.AddNewTaggingCategories(dimensionsConfigurations[i]);
            }
            TaggingConfiguration.RemoveHostedPointBasedDetailsTaggingRule(dimensionsConfigurations);
            var configurationWrappers = dimensionsConfigurations.Select(m => new TaggingConfigurationWrapper(m));
            _taggingConfigurations = new ObservableCollection<TaggingConfigurationWrapper>(configurationWrappers);

            // Reading the property here does not recurse: the field was assigned just above, so
            // the lazy getter returns it directly.
            if (TaggingConfigurations.Count == 0)
            {
                _taggingConfigurations.Add(new TaggingConfigurationWrapper(TaggingConfiguration.CreateDefault("Default Configuration")));
                _taggingConfigRepository.Save(TaggingConfigurations[0].Model);
            }

            // Every rule in every loaded configuration gets SetTagElementFaceOffsetVisibility
            // called once.
            TaggingConfigurations.ForEachExt(x => x.Model.TaggingRules.ForEachExt(y =>
            {
                y.SetTagElementFaceOffsetVisibility();
            }));
        }

        /// <summary>
        /// Uses the configuration whose ID matches SmartTagsCreator.LastSelectedTaggingConfigGuid,
        /// or else the first in the list.
        /// </summary>
        private void SelectInitialConfigration()
        {
            var previouslySelectedTaggingConfig = TaggingConfigurations.FirstOrDefault(x => x.ID == SmartTagsCreator.LastSelectedTaggingConfigGuid);
            SelectedTaggingConfiguration = previouslySelectedTaggingConfig ?? TaggingConfigurations.FirstOrDefault();
        }

        /// <summary>
        /// Rebuilds the rule list from the tree by flattening each node's tabs in order, casting
        /// each tab to TaggingTreeViewTabViewModel. For example, node A with tabs r1 and r2 and
        /// node B with r3 gives [r1, r2, r3].
        /// </summary>
        private void SaveSelecteConfigTaggingRuleOrder()
        {
            // An empty tree returns early, so an unpopulated tree cannot replace the
            // configuration's rules with an empty list.
            if (_treeViewModel.TreeNodeViewModel.TreeNodes.Count == 0)
                return;
            if (_selectedTaggingConfiguration == null)
                return;
            SelectedTaggingConfiguration.Model.TaggingRules = _treeViewModel.TreeNodeViewModel.TreeNodes
                .SelectMany(d => d.TabsProvider.Select(x => ((TaggingTreeViewTabViewModel)x).Rule)).ToList();
        }

        /// <summary>
        /// Runs SetTagTypes and SetTagElementFaceOffsetVisibility on each rule before adding.
        /// Selecting Last makes the new entry current and publishes the change event.
        /// </summary>
        private void AddNewConfig(TaggingConfiguration config)
        {
            var c = new TaggingConfigurationWrapper(config);
            c.Model.TaggingRules.ForEachExt(y => { y.SetTagTypes(); });
            c.Model.TaggingRules.ForEachExt(y => { y.SetTagElementFaceOffsetVisibility(); });
            TaggingConfigurations.Add(c);
            SelectedTaggingConfiguration = TaggingConfigurations.Last();
        }

        /// <summary>
        /// Starts from CreateDefault for its other settings, then takes the name and rules from the
        /// arguments.
        /// </summary>
        private TaggingConfiguration Duplicate(TaggingConfiguration configToCopy, string configName)
        {
            var newConfig = TaggingConfiguration.CreateDefault(configName);
            newConfig.Name = configName;
            newConfig.TaggingRules = configToCopy.TaggingRules;
            return newConfig;
        }

        /// <summary>
        /// Makes the create-new menu item visible and hides the common-settings button; commands
        /// exist from here on.
        /// </summary>
        private void Initialize()
        {
            InitializeHanlders();
            InitializeCommands();

            View.cbConfigsA.ItemTemplate =
                (DataTemplate)View.Resources["ConfigurationItemTemplate"];
            View.Loaded += View_Loaded;
            View.TreeConfigCreateNewMenuItem.Visibility = Visibility.Visible;
            View.btCommonSettings.Visibility = Visibility.Collapsed;
        }

        private void InitializeHanlders()
        {
            // Publishes only for a non-null selection, so clearing the selection raises no event.
            PropertyChanged += (s, e) => {
                if (e.PropertyName == nameof(SelectedTaggingConfiguration) && SelectedTaggingConfiguration != null)
                {
                    _eventAggregator.GetEvent<TaggingConfigurationChangeEvent>().Publish(SelectedTaggingConfiguration);
                }
            };
        }

        private void InitializeCommands()
        {
            SaveConfigCommand = new RelayCommand(ExecuteSaveConfigCommand);
            SaveAsConfigCommand = new RelayCommand(ExecuteSaveAsConfigCommand);
            DeleteConfigCommand = new RelayCommand(ExecuteDeleteConfigCommand, CanExecuteDeleteConfigCommand);
            RenameConfigCommand = new RelayCommand(ExecuteRenameConfigCommand);
            CreateNewConfigCommand = new RelayCommand(ExecuteCreateNewConfigCommand);
            OkCommand = new RelayCommand(ExecutOkCommand);
            ApplyCommand = new RelayCommand(ExecuteApplyCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        /// <summary>
        /// Binds the combo box's items and selected item to this view model in code. The
        /// ItemsSource binding's first read is what triggers the lazy load. Closing the view model
        /// is routed to CancelChanges.
        /// </summary>
        private void SetBindings()
        {
            var configsBinding = new Binding();
            var selectedConfigBinding = new Binding();
            configsBinding.Source = this;
            selectedConfigBinding.Source = this;
            configsBinding.Path = new PropertyPath(nameof(TaggingConfigurations));
            selectedConfigBinding.Path = new PropertyPath(nameof(SelectedTaggingConfiguration));

            View.cbConfigsA.SetBinding(System.Windows.Controls.ItemsControl.ItemsSourceProperty, configsBinding);
            View.cbConfigsA.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, selectedConfigBinding);

            Close += CancelChanges;
        }

        /// <summary>
        /// Labels come from the localization lookup. The Apply button is wired and shown only if an
        /// executor was set before the view loaded.
        /// </summary>
        private void SetCommands()
        {
            View.TreeConfigSaveAsMenuItem.Command = SaveAsConfigCommand;
            View.btSaveA.Command = SaveConfigCommand;
            View.TreeConfigDeleteMenuItem.Command = DeleteConfigCommand;
            View.TreeConfigRenameMenuItem.Command = RenameConfigCommand;
            View.TreeConfigCreateNewMenuItem.Command = CreateNewConfigCommand;
            View.buttonOk.Command = OkCommand;
            View.buttonOk.Content = Ac.Mui.Localization.GetString("Save");
            View.buttonCancel.Command = CancelCommand;
            View.buttonCancel.Content = Ac.Mui.Localization.GetString("Close");
            View.buttonCancel.Visibility = Visibility.Visible;
            if (_actionExecutor != null)
            {
                View.buttonActionByConfig.Command = ApplyCommand;
                View.buttonActionByConfig.Content = Ac.Mui.Localization.GetString("Apply");
                View.buttonActionByConfig.Visibility = Visibility.Visible;
            }
        }

        void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first, so bindings and commands are set up once even if Loaded fires
            // again.
            View.Loaded -= View_Loaded;
            SetBindings();
            SetCommands();
        }

        /// <summary>
        /// Records the given result as ShowResult and then closes the window.
        /// </summary>
        private void CancelChanges(bool save)
        {
            ShowResult = save;
            View.Close();
        }
    }
}
