using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingDimensioning.Plugin.Starts;
using MilaTix.Wpf.Extensions.Base;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The dimensioning rules tree (DimensioningRulesView): the rules, the selected one and the document's dimension
    /// types it may use; the selected rule is saved to its file and deleted as allowEdit says, rules are made as
    /// allowCreate says.
    /// </summary>
    public class MainTreeViewModelProvider : BindableBase
    {
        private readonly ConfigurationFileRepository<ElementMeasureRule> _items;
        private List<ElementMeasureRule> _rules;
        private ElementMeasureRule _selectedRule;

        public MainTreeViewModelProvider(ConfigurationFileRepository<ElementMeasureRule> items, object selectedRule, object applyExecutor, bool allowEdit, bool allowCreate)
        {
            _items = items;
            AllowEdit = allowEdit;
            AllowCreate = allowCreate;
            _rules = items.Get();
            _selectedRule = selectedRule as ElementMeasureRule ?? _rules.FirstOrDefault();
        }

        public bool AllowEdit { get; }
        public bool AllowCreate { get; }

        public List<ElementMeasureRule> Rules { get => _rules; private set => SetProperty(ref _rules, value); }

        public ElementMeasureRule SelectedRule { get => _selectedRule; set => SetProperty(ref _selectedRule, value); }

        /// <summary>The dimension types of the document the commands work on.</summary>
        public List<DimensionType> DimensionTypes { get; } = new FilteredElementCollector(GLOBAL_SETTINGS.DocumentStatic).OfClass(typeof(DimensionType)).Cast<DimensionType>().ToList();

        /// <summary>Writes the selected rule with its settings to its file; false when editing is not allowed.</summary>
        public bool SaveSelected()
        {
            if (!AllowEdit || SelectedRule == null) return false;
            _items.Save(SelectedRule);
            return true;
        }

        public void DeleteSelected()
        {
            if (!AllowEdit || SelectedRule == null) return;
            _items.Delete(SelectedRule.Name);
            Rules = _items.Get();
            SelectedRule = Rules.FirstOrDefault();
        }

        /// <summary>A new rule with the default settings (OpenConfigurations.CreateRule), selected; null when creating is not allowed.</summary>
        public ElementMeasureRule Create(string name)
        {
            if (!AllowCreate) return null;
            var rule = OpenConfigurations.CreateRule(_items, name);
            Rules = _items.Get();
            SelectedRule = Rules.First(r => r.ID == rule.ID);
            return SelectedRule;
        }
    }
}
