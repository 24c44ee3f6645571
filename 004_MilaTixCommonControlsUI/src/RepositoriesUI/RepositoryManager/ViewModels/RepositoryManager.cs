using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using MilaTix.Repository.Configuration.Interfaces;
using MilaTix.Repository.Data.Factory.Implemantations;
using MilaTix.Repository.Data.Factory.Interfaces;
using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Utilities.SerializationUtils;
using MilaTix.Wpf.Common;
using MilaTix.Wpf.Extensions.Base;
using Prism.Events;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// The configurations of one folder for a screen: the list to pick from, the current one, and save, save as,
    /// rename and delete. Picking another configuration publishes RepositoryChangedEvent; save, save as and rename
    /// first publish their "invoked" event so the open editor can put its edits into the current configuration.
    /// </summary>
    public class RepositoryManager<T> : BindableBase where T : IConfiguration
    {
        private readonly CurrentRepositoryProvider<T> _currentRepositoryProvider;
        private readonly AvailableConfigsProvider<T> _availableConfigsProvider;
        private readonly GenericEmptyConfigsChecker<T> _emptyConfigsChecker;
        private readonly IFactory<List<T>> _defaultConfigsFactory;
        private readonly XmlDirectoryRepository<T> _directoryRepository;
        private readonly IEventAggregator _eventAggregator;
        private readonly bool _keepCurrentOnChange;

        private RepositoryItem<T> _currentConfig;

        public string RepositoryPath { get; }

        public ObservableCollection<RepositoryItem<T>> AvailableConfigurations { get; } = new ObservableCollection<RepositoryItem<T>>();

        public ICommand SaveCommand { get; }
        public ICommand SaveAsCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand RenameCommand { get; }

        /// <summary>
        /// With keepCurrentOnChange the configuration picked is remembered in the folder at once, so the next
        /// opening starts with it.
        /// </summary>
        public RepositoryManager(string repositoryPath,
            CurrentRepositoryProvider<T> currentRepositoryProvider,
            AvailableConfigsProvider<T> availableConfigsProvider,
            GenericEmptyConfigsChecker<T> emptyConfigsChecker,
            IFactory<List<T>> defaultConfigsFactory,
            XmlDirectoryRepository<T> directoryRepository,
            XmlRepositoryFullReaderFactory<T> repositoryFactory,
            IEventAggregator eventAggregator,
            bool keepCurrentOnChange)
        {
            RepositoryPath = repositoryPath;
            _currentRepositoryProvider = currentRepositoryProvider;
            _availableConfigsProvider = availableConfigsProvider;
            _emptyConfigsChecker = emptyConfigsChecker;
            _defaultConfigsFactory = defaultConfigsFactory;
            _directoryRepository = directoryRepository;
            _eventAggregator = eventAggregator;
            _keepCurrentOnChange = keepCurrentOnChange;

            SaveCommand = new RelayCommand(_ => Save());
            SaveAsCommand = new RelayCommand(p =>
            {
                if (CurrentConfig == null) return;
                var name = ConfigurationNameDialog.Ask(p, CurrentConfig.Item.ConfigurationName, ReservedNames(default(T)));
                if (name != null) SaveAs(name);
            });
            RenameCommand = new RelayCommand(p =>
            {
                if (CurrentConfig == null) return;
                var name = ConfigurationNameDialog.Ask(p, CurrentConfig.Item.ConfigurationName, ReservedNames(CurrentConfig.Item));
                if (name != null) Rename(name);
            });
            DeleteCommand = new RelayCommand(_ => Delete());
        }

        public RepositoryItem<T> CurrentConfig
        {
            get => _currentConfig;
            set
            {
                if (!SetProperty(ref _currentConfig, value) || value == null) return;
                if (_keepCurrentOnChange) _currentRepositoryProvider.SetCurrent(value.Item);
                _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(value.Item);
            }
        }

        /// <summary>
        /// Reads the folder; an empty folder gets the default configurations. The current one is the one chosen
        /// last, else the first.
        /// </summary>
        public void Initialize()
        {
            var configurations = _availableConfigsProvider.Provide();
            if (_emptyConfigsChecker.IsEmpty(configurations))
            {
                configurations = _defaultConfigsFactory.Construct();
                configurations.ForEach(_directoryRepository.Save);
            }
            AvailableConfigurations.Clear();
            foreach (var configuration in configurations)
            {
                AvailableConfigurations.Add(new RepositoryItem<T>(configuration));
            }
            var current = _currentRepositoryProvider.Select(configurations);
            CurrentConfig = AvailableConfigurations.FirstOrDefault(x => ReferenceEquals(x.Item, current));
        }

        public void Save()
        {
            if (CurrentConfig == null) return;
            _eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Publish();
            _directoryRepository.Save(CurrentConfig.Item);
        }

        /// <summary>
        /// Stores a copy of the current configuration, with its edits, under a new name and GUID, and makes the copy
        /// current. False when the name is empty or taken.
        /// </summary>
        public bool SaveAs(string name)
        {
            if (CurrentConfig == null || !IsFreeName(name, default(T))) return false;
            _eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Publish();

            var copy = Copy(CurrentConfig.Item);
            copy.ConfigurationName = name;
            copy.GUID = Guid.NewGuid().ToString().ToUpperInvariant();
            _directoryRepository.Save(copy);

            var item = new RepositoryItem<T>(copy);
            AvailableConfigurations.Add(item);
            CurrentConfig = item;
            return true;
        }

        /// <summary>
        /// Renames the current configuration and its file. False when the name is empty or taken by another one.
        /// </summary>
        public bool Rename(string name)
        {
            if (CurrentConfig == null || !IsFreeName(name, CurrentConfig.Item)) return false;
            _eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Publish();

            var configuration = CurrentConfig.Item;
            _directoryRepository.Delete(configuration);
            configuration.ConfigurationName = name;
            _directoryRepository.Save(configuration);
            CurrentConfig.Item = configuration;
            return true;
        }

        /// <summary>
        /// Removes the current configuration and its file; the first one left becomes current. Deleting the last
        /// one brings back the defaults.
        /// </summary>
        public void Delete()
        {
            if (CurrentConfig == null) return;
            _directoryRepository.Delete(CurrentConfig.Item);
            AvailableConfigurations.Remove(CurrentConfig);
            if (_emptyConfigsChecker.IsEmpty(AvailableConfigurations.Select(x => x.Item)))
            {
                foreach (var configuration in _defaultConfigsFactory.Construct())
                {
                    _directoryRepository.Save(configuration);
                    AvailableConfigurations.Add(new RepositoryItem<T>(configuration));
                }
            }
            CurrentConfig = AvailableConfigurations.FirstOrDefault();
        }

        /// <summary>
        /// Writes the current configuration, remembers it as current and tells the subscribers.
        /// </summary>
        public void SaveAndSetCurrentRepWithEvent()
        {
            var configuration = CurrentConfig.Item;
            _directoryRepository.Save(configuration);
            _currentRepositoryProvider.SetCurrent(configuration);
            _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(configuration);
        }

        private bool IsFreeName(string name, T except)
        {
            return !string.IsNullOrWhiteSpace(name) && !ReservedNames(except).Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        private List<string> ReservedNames(T except)
        {
            return AvailableConfigurations.Where(x => !ReferenceEquals(x.Item, except)).Select(x => x.Item.ConfigurationName).ToList();
        }

        /// <summary>
        /// A deep copy, through the same XML the configurations are stored as.
        /// </summary>
        private static T Copy(T configuration)
        {
            var file = System.IO.Path.GetTempFileName();
            try
            {
                Serializer.SerializeXml(configuration, file);
                return (T)Serializer.DeserializeXml(configuration.GetType(), file);
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }
    }
}
