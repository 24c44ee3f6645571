using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views
{
    /// <summary>
    /// Picks one configuration: a list bound to the view model's AvailableConfigurations and CurrentConfig, with
    /// OK and Cancel.
    /// </summary>
    public class ConfigSelectionMainView : Window
    {
        public ConfigSelectionMainView()
        {
            var list = new ListBox { MinHeight = 160, DisplayMemberPath = "Item.ConfigurationName" };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("AvailableConfigurations"));
            list.SetBinding(Selector.SelectedItemProperty, new Binding("CurrentConfig") { Mode = BindingMode.TwoWay });
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 80 };
            ok.Click += (s, e) => DialogResult = true;
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 80, Margin = new Thickness(6, 0, 0, 0) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(list);
            panel.Children.Add(buttons);
            Content = panel;
            Width = 360;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
