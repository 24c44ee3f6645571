using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MilaTix.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// The window of a GetValueComboboxWithTextViewModel: the label, the list bound to SelectedItem, the text bound to
    /// TextValue, and OK (dialog result true) / Cancel.
    /// </summary>
    public class GetValueComboboxWithText : Window
    {
        public GetValueComboboxWithText()
        {
            Width = 320;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            Label label = new Label();
            label.SetBinding(ContentControl.ContentProperty, "ComboboxLabel");
            ComboBox comboBox = new ComboBox();
            comboBox.SetBinding(ItemsControl.ItemsSourceProperty, "Items");
            comboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding("SelectedItem") { Mode = BindingMode.TwoWay });
            TextBox textBox = new TextBox { Margin = new Thickness(0, 6, 0, 6) };
            textBox.SetBinding(TextBox.TextProperty, new Binding("TextValue") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(0, 0, 6, 0) };
            ok.Click += (s, e) => DialogResult = true;
            Button cancel = new Button { Content = "Cancel", IsCancel = true, Width = 75 };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(label);
            panel.Children.Add(comboBox);
            panel.Children.Add(textBox);
            panel.Children.Add(buttons);
            Content = panel;
        }

        public static object Create(object viewModel)
        {
            return new GetValueComboboxWithText { DataContext = viewModel };
        }
    }
}
