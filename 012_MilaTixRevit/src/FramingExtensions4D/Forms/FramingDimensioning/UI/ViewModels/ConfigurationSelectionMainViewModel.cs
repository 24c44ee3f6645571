/*
 * Backs the configuration picker. Names are read from the repository into an observable list, and
 * the selection is kept in one field and reported to both OnSelectionChanged and the bindings.
 * Edit runs the caller's editor on the current name, lists the names again and restores the
 * selection. SetSmartTagsTexts replaces the window title and button text with the tagging wording,
 * and each change is raised to the bindings.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// Picks a configuration by name from the repository's files; Edit hands the selection to
    /// the caller's editor and then lists the files again.
    /// </summary>
    public class ConfigurationSelectionMainViewModel : INotifyPropertyChanged
    {
        private readonly FileRepository _repository;
        private string _selectedConfiguration;
        private string _title;
        private string _editButtonText;

        /// <param name="title">The window title; null gives the default one.</param>
        /// <param name="initialSelection">The name selected at first.</param>
        public ConfigurationSelectionMainViewModel(FileRepository repository, string title, IValueProvider<string> initialSelection)
        {
            _repository = repository;
            _title = title ?? Ac.Mui.Localization.GetString("SelectConfiguration", "Select configuration");
            _editButtonText = Ac.Mui.Localization.GetString("Edit", "Edit");
            Configurations = new ObservableCollection<string>(repository.GetNames());
            // The initial name is written straight to the field, so OnSelectionChanged is not
            // raised for it; a null provider, or one that gives null, leaves nothing selected.
            _selectedConfiguration = initialSelection?.Provide();
            // The command is enabled only while EditCommandAction is set.
            EditCommand = new RelayCommand(_ =>
            {
                EditCommandAction(SelectedConfiguration);
                // The name is saved before Clear because clearing a bound list can make a bound
                // selector push null back into SelectedConfiguration.
                var selected = SelectedConfiguration;
                Configurations.Clear();
                foreach (var name in _repository.GetNames()) Configurations.Add(name);
                // Assigning through the property raises OnSelectionChanged and PropertyChanged
                // again, even when the name is unchanged.
                SelectedConfiguration = selected;
            }, _ => EditCommandAction != null);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<string> Configurations { get; }

        public string SelectedConfiguration
        {
            get => _selectedConfiguration;
            set
            {
                // There is no equality check: every assignment, the same value included, calls the
                // callback first and then notifies the bindings.
                _selectedConfiguration = value;
                OnSelectionChanged?.Invoke(value);
                OnPropertyChanged(nameof(SelectedConfiguration));
            }
        }

        public Action<string> OnSelectionChanged { get; set; }
        public Action<string> EditCommandAction { get; set; }
        public RelayCommand EditCommand { get; }

        public string Title
        {
            get => _title;
            private set { _title = value; OnPropertyChanged(nameof(Title)); }
        }

        public string EditButtonText
        {
            get => _editButtonText;
            private set { _editButtonText = value; OnPropertyChanged(nameof(EditButtonText)); }
        }

        public void SetSmartTagsTexts()
        {
            Title = Ac.Mui.Localization.GetString("SelectTaggingConfiguration", "Select tagging configuration");
            EditButtonText = Ac.Mui.Localization.GetString("EditTaggingConfigurations", "Edit tagging configurations");
        }

        private void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
