using System;
using System.ComponentModel;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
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
    /// The editor tab of one tagging rule (shown by SmartTags.Views.TaggingRuleDetailsView): the rule's common
    /// settings and, per kind of view, its tag type, positions, rebar annotation offsets and leader.
    /// </summary>
    public class TaggingTreeViewTabViewModel : TreeViewTab, INotifyPropertyChanged
    {
        public TaggingTreeViewTabViewModel(TaggingRule rule)
        {
            Rule = rule;
            rule.SetTagTypes();
        }

        public TaggingRule Rule { get; }

        public bool IsRebar => Rule.Category == (long)Autodesk.Revit.DB.BuiltInCategory.OST_Rebar;

        /// <summary>
        /// Switching between tags and multi-rebar annotations lists the other kind of tag types.
        /// </summary>
        public bool TagMultiRebarAnnotation
        {
            get => Rule.CommonSettings.TagMultiRebarAnnotation;
            set
            {
                Rule.CommonSettings.TagMultiRebarAnnotation = value;
                Rule.SetTagTypes();
                Rule.SetTagElementFaceOffsetVisibility();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Rule)));
            }
        }

        public static Array PositionsHorizontal { get; } = Enum.GetValues(typeof(TagginRulePositionHorizontal));
        public static Array PositionsVertical { get; } = Enum.GetValues(typeof(TagginRulePositionVertical));
        public static Array AvoidTagOverlaps { get; } = Enum.GetValues(typeof(TagginRuleAvoidTagOverlap));
        public static Array TagOrientations { get; } = Enum.GetValues(typeof(Autodesk.Revit.DB.TagOrientation));

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
