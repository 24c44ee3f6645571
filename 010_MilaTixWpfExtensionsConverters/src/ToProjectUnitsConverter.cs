/*
 * Formats a length for a two-value MultiBinding, where values[0] is the length as a double and
 * values[1] is the Revit Document. Convert stores that document on the instance, and ConvertBack
 * parses the edited text with it. ConvertBack therefore depends on an earlier successful Convert,
 * because Document is null until then. ProvideValue returns this same object, so the document is
 * kept between calls.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Autodesk.Revit.DB;
using System.Windows.Markup;
using MilaTix.Revit.UnitUtilities;

namespace MilaTix.Wpf.Extensions.Converters
{
    public class ToProjectUnitsConverter : MarkupExtension, IMultiValueConverter
    {
        public Document Document { get; set; }

        public ToProjectUnitsConverter()
        {

        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Exactly two values are required: a MultiBinding with three children, or an unset
                // length, gives "0".
                if (values.Length == 2 && values[1] != null && values[1] is Document document && values[0] != DependencyProperty.UnsetValue)
                {
                    var feet = (double)values[0];
                    var doc = values[1] as Document;
                    if (doc != null)
                    {
                        // Saved for ConvertBack, which gets no document of its own.
                        this.Document = doc;
                        return MyUnit.ConvertLengthFromApiToVisibleStringValue(feet, doc, false);
                    }
                }
            }
            catch
            {
            }
            return "0";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var v = MyUnit.ConvertLengthToApiFromVisibleStringValue(value.ToString(), this.Document);
                // The parsed length is returned in a one-element array.
                return new object[] { v };
            }
            catch
            {
            }
            // Any exception, such as one from a null value, leaves the sources unchanged.
            return new object[] { Binding.DoNothing };


        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
