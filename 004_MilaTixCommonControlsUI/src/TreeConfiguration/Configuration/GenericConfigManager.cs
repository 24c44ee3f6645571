using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.Repository.Repositories.Implementations;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace MilaTix.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// Runs a configuration window over a repository: one view model per configuration, the current one shown;
    /// "Create new" adds a configuration with a free name; Save, Save As, Rename and Delete work on the shown one in the
    /// repository (a blank or taken name refused); closing the window with OK saves the configurations.
    /// </summary>
    public class GenericConfigManager<T, TVm> : IConfigManagerVM<TVm>
        where T : class, IWorkShopmanager, new()
        where TVm : TreeWindowVM
    {
        protected readonly GenericRepository<T> _repository;
        protected readonly Document _doc;
        protected string _defaultConfigName;
        private readonly Func<T, TVm> _createVm;
        private readonly TreeConfigMainWindow _form;
        private List<TVm> _configVms = new List<TVm>();
        private TVm _current;

        public GenericConfigManager(GenericRepository<T> repository, Func<T, TVm> createVm, TreeConfigMainWindow form, Document doc, string activateConfiguration)
        {
            _repository = repository;
            _createVm = createVm;
            _form = form;
            _doc = doc;
            _defaultConfigName = string.IsNullOrEmpty(activateConfiguration) ? repository.GetDefaultConfiggg()?.ConfigurationName : activateConfiguration;
            if (form != null)
            {
                form.TreeConfigCreateNewMenuItem.Click += btCreateNew_Click;
                form.btSaveA.Click += (s, e) => { _current?.SaveConfig(); _current?.Model.Persist(_repository.GetPath()); };
                form.TreeConfigSaveAsMenuItem.Click += (s, e) =>
                {
                    _current?.SaveAsConfig();
                    ShowRenamed(_current == null ? null : _repository.SaveAs((T)_current.Model, ConfigurationNameDialog.Ask(s, _current.Name, ReservedNames)));
                };
                form.TreeConfigRenameMenuItem.Click += (s, e) =>
                {
                    _current?.RenameConfig();
                    if (_current != null && _repository.Rename((T)_current.Model, ConfigurationNameDialog.Ask(s, _current.Name, ReservedNames))) ShowRenamed((T)_current.Model);
                };
                form.TreeConfigDeleteMenuItem.Click += (s, e) =>
                {
                    // the last configuration is kept: the window always shows one
                    if (_current == null || _configVms.Count < 2) return;
                    _repository.Delete((T)_current.Model);
                    ReloadUI(false);
                };
                form.Closing += (s, e) =>
                {
                    if (form.DialogResult == true) SaveAll();
                };
                form.listBox.SelectionChanged += (s, e) =>
                {
                    if (form.listBox.SelectedItem is TVm vm && vm != _current)
                    {
                        _current = vm;
                        form.BindCurrentConfig(vm);
                    }
                };
            }
            ReloadUI(true);
        }

        /// <summary>The names a new or renamed configuration may not take.</summary>
        public List<string> ReservedNames { get; private set; } = new List<string>();

        public void SetGetValueReservedNames()
        {
            ReservedNames = GetConfigsFromrepository().Select(c => c.ConfigurationName).ToList();
        }

        public IEnumerable<T> GetConfigsFromrepository()
        {
            return _repository.Configurations.Select(c => c.Item);
        }

        public void btCreateNew_Click(object sender, RoutedEventArgs e)
        {
            var configuration = new T
            {
                ConfigurationName = TreeConfigurationSelectionViewModel.GetNonExestingName(
                    Ac.Mui.Localization.GetString("NewConfig", "New configuration"), GetConfigsFromrepository().Select(c => c.ConfigurationName))
            };
            configuration.Persist(_repository.GetPath());
            _defaultConfigName = configuration.ConfigurationName;
            Reload(true);
        }

        /// <summary>Reads the configurations again and shows them.</summary>
        public void Reload(bool selectDefault)
        {
            _repository.ReLoad();
            ReloadUI(selectDefault);
        }

        /// <summary>Builds the configurations' view models again and shows the default (or the first) one.</summary>
        public void ReloadUI(bool selectDefault)
        {
            _configVms = GetConfigsFromrepository().Select(_createVm).ToList();
            _current = (selectDefault ? _configVms.FirstOrDefault(v => v.Model.ConfigurationName == _defaultConfigName) : null) ?? _configVms.FirstOrDefault();
            SetGetValueReservedNames();
            if (_form == null) return;
            _form.listBox.ItemsSource = _configVms;
            _form.listBox.SelectedItem = _current;
            _form.BindCurrentConfig(_current);
        }

        /// <summary>Writes every configuration shown (with the user's changes) back to the repository.</summary>
        public void SaveAll()
        {
            foreach (var vm in _configVms)
            {
                vm.Model.Persist(_repository.GetPath());
            }
        }

        /// <summary>Shows the configuration saved under another name (nothing when none was).</summary>
        private void ShowRenamed(T configuration)
        {
            if (configuration == null) return;
            _defaultConfigName = configuration.ConfigurationName;
            ReloadUI(true);
        }

        public TVm GetCurentConfigVM()
        {
            return _current;
        }

        /// <summary>Saves the shown configuration and makes it the repository's default.</summary>
        public bool SaveAndSetDefaultConfig()
        {
            if (_current?.Model is not T configuration) return false;
            configuration.Persist(_repository.GetPath());
            var defaultInfo = _repository.DefaultConfigInfo;
            defaultInfo.ConfigurationName = configuration.ConfigurationName;
            defaultInfo.Persist();
            _defaultConfigName = configuration.ConfigurationName;
            return true;
        }
    }
}
