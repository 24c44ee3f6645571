using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MilaTix.CommonControls.UI.TreeConfiguration.Classes;
using MilaTix.ElementExtentions;

namespace MilaTix.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// The configuration window: the configurations (listBox), the tree of the current one, its tabs (tc), a menu to
    /// create a configuration, and OK / Close.
    /// </summary>
    public class TreeConfigMainWindow : Window
    {
        public TreeConfigMainWindow()
        {
            TreeConfigCreateNewMenuItem = new MenuItem { Header = Ac.Mui.Localization.GetString("NewConfig", "New configuration"), Visibility = Visibility.Collapsed };
            var menu = new Menu();
            menu.Items.Add(TreeConfigCreateNewMenuItem);
            DockPanel.SetDock(menu, Dock.Top);

            listBox = new ListBox { DisplayMemberPath = nameof(TreeWindowVM.Name), MinWidth = 180 };
            DockPanel.SetDock(listBox, Dock.Left);
            treeView = new TreeView { MinWidth = 160, DisplayMemberPath = nameof(TreeViewNodeProvider.Name) };
            DockPanel.SetDock(treeView, Dock.Left);
            tc = new TabControl();

            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 80 };
            ok.Click += (s, e) => DialogResult = true;
            var close = new Button { Content = "Close", IsCancel = true, MinWidth = 80, Margin = new Thickness(6, 0, 0, 0) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(6) };
            buttons.Children.Add(ok);
            buttons.Children.Add(close);
            DockPanel.SetDock(buttons, Dock.Bottom);

            var panel = new DockPanel();
            panel.Children.Add(menu);
            panel.Children.Add(buttons);
            panel.Children.Add(listBox);
            panel.Children.Add(treeView);
            panel.Children.Add(tc);
            Content = panel;
        }

        public MenuItem TreeConfigCreateNewMenuItem { get; }
        public ListBox listBox { get; }
        public TreeView treeView { get; }
        public TabControl tc { get; }
        public DocumentContainer DocHolder { get; set; }
        public string HelpUrl { get; set; }

        /// <summary>Shows the configuration: its tree and the tabs of its nodes.</summary>
        public void BindCurrentConfig(TreeWindowVM config)
        {
            DataContext = config;
            treeView.ItemsSource = config?.TreeNodes;
            tc.ItemsSource = config?.TreeNodes.SelectMany(n => n.Tabs).ToList();
            if (tc.Items.Count > 0) tc.SelectedIndex = 0;
        }

        public void HideTreeView()
        {
            treeView.Visibility = Visibility.Collapsed;
        }
    }
}
