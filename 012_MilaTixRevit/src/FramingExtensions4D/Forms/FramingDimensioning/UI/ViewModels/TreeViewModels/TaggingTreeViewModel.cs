using System;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.SmartTags.BusinessLogic.Model.Rule;
using MilaTix.Revit.SmartTags.TreeView.Events;
using Prism.Events;

namespace MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// The rule tree of the tagging configuration window: one node per tagging rule, in the
    /// configuration's order, rebuilt whenever another configuration is selected.
    /// </summary>
    public class TaggingTreeViewModel
    {
        public TaggingTreeViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<TaggingConfigurationChangeEvent>().Subscribe(w => Load(w.Model));
        }

        public TreeNodeViewModel TreeNodeViewModel { get; } = new TreeNodeViewModel();

        private void Load(TaggingConfiguration configuration)
        {
            TreeNodeViewModel.TreeNodes.Clear();
            foreach (var rule in configuration.TaggingRules)
            {
                var node = new TreeNode { Name = CategoryName(rule.Category) };
                node.TabsProvider.Add(new TaggingTreeViewTabViewModel(rule));
                TreeNodeViewModel.TreeNodes.Add(node);
            }
        }

        private static string CategoryName(long category)
        {
            var name = Enum.GetName(typeof(Autodesk.Revit.DB.BuiltInCategory), category) ?? category.ToString();
            return Ac.Mui.Localization.GetString(name, name.Replace("OST_", ""));
        }
    }

    /// <summary>
    /// The editor tab of one tagging rule.
    /// </summary>
    public class TaggingTreeViewTabViewModel : TreeViewTab
    {
        public TaggingTreeViewTabViewModel(TaggingRule rule)
        {
            Rule = rule;
        }

        public TaggingRule Rule { get; }
    }
}
