using System.Collections.Generic;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>The dimensioning rules tree of the view configuration window: the rules it shows and what it allows.</summary>
    public class MainTreeViewModelProvider
    {
        private readonly ConfigurationFileRepository<ElementMeasureRule> _items;
        private readonly bool _allowEdit;
        private readonly bool _allowCreate;

        public MainTreeViewModelProvider(ConfigurationFileRepository<ElementMeasureRule> items, object selectedRule, object applyExecutor, bool allowEdit, bool allowCreate)
        {
            _items = items;
            _allowEdit = allowEdit;
            _allowCreate = allowCreate;
        }
    }
}
