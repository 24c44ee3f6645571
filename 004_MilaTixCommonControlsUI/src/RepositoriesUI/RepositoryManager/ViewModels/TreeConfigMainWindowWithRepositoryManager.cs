/*
 * Connects a tree configuration window to a repository of configurations. The constructor
 * initializes the repository, binds the window's configuration combo box to the repository's
 * available and current configurations, points the save, save-as, delete and rename controls at
 * repository commands, and disables some of them according to the form state. Through the event
 * aggregator, a repository change builds a fresh view model with the supplied factory and rebinds
 * the tree. Save, save-as and rename invocation events are forwarded to the view model held in the
 * window's Nodes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MilaTix.CommonControls.UI.MainFraimeControls;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using MilaTix.CommonControls.UI.TreeConfiguration;
using MilaTix.CommonControls.UI.TreeConfiguration.Configuration;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.ElementExtentions;
using MilaTix.Repository.Configuration;
using MilaTix.Repository.Configuration.Interfaces;
using Prism.Events;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// Generic over the stored configuration type and the tree view model built from it, so one
    /// class serves every configuration kind.
    /// </summary>
    public class TreeConfigMainWindowWithRepositoryManager<TConfiguration, TConfigurationVm> : ConfigManagerBase, IConfigManagerVM<TConfigurationVm>
        where TConfiguration : IConfiguration
        where TConfigurationVm : TreeWindowVM
    {
        /// <summary>
        /// Контейнер
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Шина событий
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Менеджер репозиториев
        /// </summary>
        private RepositoryManager<TConfiguration> _repository;

        /// <summary>
        /// Функция создания нового VM из конфигурации
        /// </summary>
        private Func<IEventAggregator, DocumentContainer, TConfiguration, TConfigurationVm> _currentViewModelFunction;


        public TreeConfigMainWindowWithRepositoryManager(TreeConfigMainWindow form, DocumentContainer docH, RepositoryManager<TConfiguration> repository, IEventAggregator eventAggregator,
             Func<IEventAggregator, DocumentContainer, TConfiguration, TConfigurationVm> currentViewModelFunction, FormState formState )
            :base(docH.Doc,form)
        {
            // Any exception thrown in here is passed on to the caller, so a partly wired
            // object is never handed out.
            _docH = docH;
            _eventAggregator = eventAggregator;
            _currentViewModelFunction = currentViewModelFunction;

            // BindActiveConfig ignores the event payload and reads the repository's current
            // configuration instead.
            _eventAggregator.GetEvent<RepositoryChangedEvent<TConfiguration>>().Subscribe(BindActiveConfig);

            _repository = repository;
            // Initialize runs before CurrentConfig is read, so DefaultConfigName holds the name of
            // whichever configuration is current right after initialization.
            _repository.Initialize();
            DefaultConfigName = _repository.CurrentConfig.Item.ConfigurationName;


            CbConfigs = Window.cbConfigsA;

            // Code-built template showing each combo box item by Item.ConfigurationName, so items
            // are wrappers exposing an Item, like CurrentConfig.
            var template = new DataTemplate();
            var stackFactory = new FrameworkElementFactory(typeof(TextBlock));
            stackFactory.SetBinding(TextBlock.TextProperty, new Binding("Item.ConfigurationName"));
            template.VisualTree = stackFactory;
            CbConfigs.ItemTemplate = template;

            // With the repository as DataContext, the two-way SelectedItem binding means picking
            // an entry sets the repository's CurrentConfig, and a change to CurrentConfig moves
            // the selection.
            CbConfigs.DataContext = _repository;
            CbConfigs.SetBinding(Selector.SelectedItemProperty, new Binding("CurrentConfig") { Mode = BindingMode.TwoWay });
            CbConfigs.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("AvailableConfigurations"));

            // Each control passes itself as the command parameter.
            Window.btSaveA.Command = _repository.SaveCommand;
            Window.btSaveA.CommandParameter = Window.btSaveA;
            Window.TreeConfigSaveAsMenuItem.Command = _repository.SaveAsCommand;
            Window.TreeConfigSaveAsMenuItem.CommandParameter = Window.TreeConfigSaveAsMenuItem;
            Window.TreeConfigDeleteMenuItem.Command = _repository.DeleteCommand;
            Window.TreeConfigDeleteMenuItem.CommandParameter = Window.TreeConfigDeleteMenuItem;
            Window.TreeConfigRenameMenuItem.Command = _repository.RenameCommand;
            Window.TreeConfigRenameMenuItem.CommandParameter = Window.TreeConfigRenameMenuItem;
            // EditSelect disables save, save-as, delete and rename and hides OK while keeping its
            // layout space; Edit does the same but leaves OK visible; View keeps save enabled; any
            // other state leaves every control enabled.
            switch (formState)
            {
                case FormState.EditSelect:
                    form.btSaveA.IsEnabled = false;
                    Window.TreeConfigSaveAsMenuItem.IsEnabled = false;
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                    Window.TreeConfigRenameMenuItem.IsEnabled = false;
                    Window.buttonOk.Visibility =  System.Windows.Visibility.Hidden;
                    break;
                case FormState.Edit:
                    form.btSaveA.IsEnabled = false;
                    Window.TreeConfigSaveAsMenuItem.IsEnabled = false;
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                    Window.TreeConfigRenameMenuItem.IsEnabled = false;
                    break;                   
                case FormState.View:
                    Window.TreeConfigSaveAsMenuItem.IsEnabled = false;
                    Window.TreeConfigDeleteMenuItem.IsEnabled = false;
                    Window.TreeConfigRenameMenuItem.IsEnabled = false;                      
                    break;
            }

            // The repository signals these actions through events, and the handlers below pass
            // them to the current view model.
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(SaveConfig);
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(SaveAsConfig);
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(RenameConfig);


        }


        /// <summary>
        /// Возвращает текущую конфигурацию
        /// </summary>
        public TConfiguration GetCurentConfig()
        {
            try
            {
                return _repository.CurrentConfig.Item;
            }
            catch
            {
                // ignored
            }

            // Reached only when reading the current configuration throws; callers then get the
            // type's default value.
            return default(TConfiguration);
        }
        /// <summary>
        /// Перепривязываем дерево
        /// </summary>
        private void BindActiveConfig(TConfiguration obj)
        {
            try
            {
                // Exceptions from building the view model or rebinding are swallowed, so the event
                // publisher never sees them.
                Window.BindCurrentConfig(GetCurentConfigVM());
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Возвращает текущую конфигурацию ViewModel
        /// </summary>
        public TConfigurationVm GetCurentConfigVM()
        {
            // A new view model is created on every call, and the factory may receive a default
            // configuration if reading failed.
            return _currentViewModelFunction(_eventAggregator, _docH, GetCurentConfig());
        }

        /// <summary>
        /// Сохраняем изменения Конфигурации и пермапливаем ее
        /// </summary>
        public bool SaveAndSetDefaultConfig()
        {
            try
            {
                // Any exception here is caught and turned into a false result.
                _repository.SaveAndSetCurrentRepWithEvent();
            }
            catch
            {
                return false;
            }

            // This returns true only when saving did not throw.
            return true;
        }


        #region Перебивка комманд

        /// <summary>
        /// The as-cast yields null when Nodes is not the expected view model type, and the call is
        /// then skipped; exceptions are swallowed. SaveAsConfig and RenameConfig below follow the
        /// same pattern.
        /// </summary>
        private void SaveConfig()
        {
            try
            {
                (Window.Nodes as TConfigurationVm)?.SaveConfig();
             
            }
            catch (Exception) { }

        }
        private void SaveAsConfig()
        {
            try
            {
                (Window.Nodes as TConfigurationVm)?.SaveAsConfig();
            }
            catch (Exception) { }
        }
        private void RenameConfig()
        {
            try
            {
                (Window.Nodes as TConfigurationVm)?.RenameConfig();
            }
            catch (Exception) { }
        }
        #endregion
    }
}
