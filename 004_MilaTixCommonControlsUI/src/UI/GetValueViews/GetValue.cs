using System.Windows;
using System.Windows.Controls;

namespace MilaTix.CommonControls.UI.GetValueViews
{
    /// <summary>A small window asking the user for a text value: a header, an explanation, the value box and OK.</summary>
    public class GetValue : Window
    {
        private readonly bool _valueRequired;
        private readonly TextBlock _content = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
        private readonly TextBox _value = new TextBox();
        private readonly Button _ok = new Button { IsDefault = true, MinWidth = 80, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };

        /// <param name="valueRequired">OK is refused while the value is empty.</param>
        public GetValue(bool valueRequired)
        {
            _valueRequired = valueRequired;
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(_content);
            panel.Children.Add(_value);
            panel.Children.Add(_ok);
            Content = panel;
            Width = 380;
            SizeToContent = SizeToContent.Height;
            _ok.Click += (s, e) =>
            {
                if (_valueRequired && string.IsNullOrWhiteSpace(_value.Text)) return;
                UserValue = _value.Text;
                DialogResult = true;
            };
        }

        /// <summary>The value given; set when the window is closed with OK.</summary>
        public string UserValue { get; private set; }

        public bool? ShowDialog(string header, string content, string defaultValue, string okText, string valueToolTip, bool noValueSelected)
        {
            Title = header;
            _content.Text = content;
            _value.Text = defaultValue ?? "";
            _value.ToolTip = valueToolTip;
            _ok.Content = okText;
            if (noValueSelected) _value.SelectAll();
            return ShowDialog();
        }
    }
}
