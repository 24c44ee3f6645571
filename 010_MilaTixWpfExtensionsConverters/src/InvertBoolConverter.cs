using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace MilaTix.Wpf.Extensions.Converters
{
    /// <summary>A bool turned over, both ways: a control that is on exactly when a flag is off.</summary>
    public class InvertBoolConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider) => this;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }
}
