using System;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using MilaTix.Common.Excecutors.Interfaces;
using MilaTix.CommonControls.UI.TreeConfiguration;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MilaTix.Revit.SmartTags.TreeView;
using MilaTix.Revit.SmartTags.Views;
using Prism.Events;

namespace MilaTix.Revit.SmartTags
{
    public static class ConfigWindows
    {
        /// <summary>
        /// The tagging configuration window.
        /// </summary>
        public static class ShowTagsConfiguration
        {
            /// <summary>
            /// Opens the window on the active document's configurations; with an executor it
            /// offers Apply. Returns whether it was closed with OK.
            /// </summary>
            public static bool Show(UIApplication uiApp, IExecutor<Action> actionExecutor, bool modal)
            {
                TaggingRepository.SetTaggingConfigPath(uiApp.ActiveUIDocument?.Document);
                var eventAggregator = new EventAggregator();
                var view = new TreeConfigMainWindow();
                var treeViewModel = new TaggingTreeViewModel(eventAggregator);
                var viewModel = new TaggingTreeConfigurationSelectionViewModel(view, treeViewModel, TaggingRepository.Create(), eventAggregator);
                viewModel.SetActionExecutor(actionExecutor);
                view.treeView.ItemsSource = treeViewModel.TreeNodeViewModel.TreeNodes;
                // The selected rule's editors fill the editor area.
                view.treeView.SelectedItemChanged += (s, e) => view.tc.ItemsSource = (e.NewValue as TreeNode)?.TabsProvider
                    .Select(tab => new TabItem { Header = ((TreeNode)e.NewValue).Name, Content = new TaggingRuleDetailsView { DataContext = tab } }).ToList();
                // Reading the list loads it and selects the configuration, which fills the tree.
                var configurations = viewModel.TaggingConfigurations;

                if (!modal)
                {
                    view.Show();
                    return false;
                }
                view.ShowDialog();
                return viewModel.ShowResult;
            }
        }
    }
}
