/*
 * Formats a Revit length held as a double into a display string for a WPF binding, and parses
 * edited text back into a length, using the Document stored on the extension. ProvideValue builds
 * a new instance that carries the same Doc, and the binding uses that instance as its converter.
 * Convert returns "0" when the value is null or unset, when Doc is null, or when any step throws.
 * ConvertBack returns Binding.DoNothing when parsing fails.
 */
using MilaTix.Revit.UnitUtilities;

using Autodesk.Revit.DB;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace MilaTix.Wpf.Extensions.Converters
{
    public class ToProjectLengthUnitsMarkupExtension : MarkupExtension, IValueConverter
    {
        public Document Doc { get; set; }

        private ToProjectLengthUnitsMarkupExtension _converter;
        public ToProjectLengthUnitsMarkupExtension() { }

        public ToProjectLengthUnitsMarkupExtension(object doc)
        {
            // An argument that is not a Document leaves Doc null, so Convert then always returns
            // "0".
            Doc = doc as Document;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The copy keeps only Doc. It is also kept in _converter, which nothing else in this
            // class reads.
            _converter = new ToProjectLengthUnitsMarkupExtension(Doc);
            return _converter;
        }

        /// <summary>
        /// Конвертирует данные в представление, которое будет отображаться в UI.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null && value != DependencyProperty.UnsetValue)
                {
                    // This unboxing cast needs a boxed double: a boxed int, for example, throws
                    // and the catch yields "0".
                    double val = (double)value;
                    if (Doc != null)
                    {
                        return MyUnit.ConvertLengthFromApiToVisibleStringValue(val, Doc, true);
                    }
                }
            }
            catch {; }
            return "0";
        }


        /// <summary>
        /// Конвертирует возвращаемое значение из представления обратно в исходный тип.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value throws here, so any failure leaves the source unchanged.
                return MyUnit.ConvertLengthToApiFromVisibleStringValue(value.ToString(), Doc);
            }
            catch {; }
            return Binding.DoNothing;
        }
    }
}
