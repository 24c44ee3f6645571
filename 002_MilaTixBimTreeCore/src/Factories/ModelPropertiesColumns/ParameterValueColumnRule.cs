/*
 * Each column gets its own converter, which shares this rule's settings. Convert reads the
 * parameter's value off the row's element and remembers that element. ConvertBack turns an edit
 * into work queued on TaskExecutor, which runs the before, set and after actions for the element
 * the latest Convert remembered. So ConvertBack depends on Convert having run first.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.Revit.DB;
using MilaTix.BimCore.Models.BimElement;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.BimTreeCore.Converters;
using MilaTix.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using MilaTix.Common.Excecutors.Interfaces;
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.ElementExtentions;

namespace MilaTix.BimTreeCore.Factories.ModelPropertiesColumns
{
    /// <summary>
    /// A text column for a parameter found by its built-in id: each row shows the parameter's value on that row's
    /// element. An edit is handed to the task executor, which runs the before, set and after actions with the
    /// element, the parameter and the typed text.
    /// </summary>
    public class ParameterValueColumnRule : IColumnFactoryRule
    {
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// Must be set before any edit, since ConvertBack calls it with no null check.
        /// </summary>
        public IExecutor<Action> TaskExecutor { get; set; }
        /// <summary>
        /// Must be set before Construct, which asks it for the column's binding mode.
        /// </summary>
        public IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }
        /// <summary>
        /// These three run in this order inside one queued task; any of them left null is skipped.
        /// </summary>
        public Action<IBimElement, IParamInfo, object> AdditionalBeforeConversionAction { get; set; }
        public Action<IBimElement, IParamInfo, object> SetConversionAction { get; set; }
        public Action<IBimElement, IParamInfo, object> AdditionalAfterConversionAction { get; set; }

        /// <summary>
        /// A plain ParamInfo never qualifies, as it does not implement IParamInfoFilter.
        /// </summary>
        public bool Predicate(IParamInfo paramInfo)
        {
            return paramInfo is IParamInfoFilter;
        }

        public DataGridColumn Construct(ParamInfoViewModel paramInfoViewModel)
        {
            // Binding to "." hands the converter the whole row object rather than a property. The
            // view model goes in as the converter parameter so the converter knows which parameter
            // to read.
            return new DataGridTextColumn
            {
                Header = paramInfoViewModel,
                Binding = new Binding(".")
                {
                    Mode = BindingModeProvider.Provide(paramInfoViewModel.Pi),
                    Converter = new ElementParameterValueConverter(this),
                    ConverterParameter = paramInfoViewModel
                }
            };
        }

        private class ElementParameterValueConverter : IValueConverter
        {
            private readonly ParameterValueColumnRule _rule;
            /// <summary>
            /// Replaced on every Convert call, a null result included; ConvertBack reads whatever
            /// it holds then.
            /// </summary>
            private IBimElement _element;

            public ElementParameterValueConverter(ParameterValueColumnRule rule)
            {
                _rule = rule;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                _element = new[] { null, value }.TryToGetIBimElement();
                // A parameter without a built-in id gives null here, so the cell shows empty text.
                var paramInfo = (parameter as ParamInfoViewModel)?.Pi as IParamInfoFilter;
                var revitParameter = paramInfo == null ? null : _element?.Element?.get_Parameter(paramInfo.BiP);
                // Empty text covers three cases: no element, no such parameter on it, or a
                // parameter holding no value.
                if (revitParameter == null || !revitParameter.HasValue)
                {
                    return string.Empty;
                }
                // Text parameters show their raw string; other storage types show the formatted
                // string from AsValueString.
                return revitParameter.StorageType == StorageType.String
                    ? revitParameter.AsString()
                    : revitParameter.AsValueString();
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Copied to a local so the queued work keeps this element even if a later Convert
                // replaces the field before the executor runs.
                var element = _element;
                var paramInfo = (parameter as ParamInfoViewModel)?.Pi;
                // With no remembered element or no parameter, the edit is dropped and nothing is
                // queued.
                if (element != null && paramInfo != null)
                {
                    // The typed value goes to the actions unconverted, as the raw edit text.
                    _rule.TaskExecutor.Execute(() =>
                    {
                        _rule.AdditionalBeforeConversionAction?.Invoke(element, paramInfo, value);
                        _rule.SetConversionAction?.Invoke(element, paramInfo, value);
                        _rule.AdditionalAfterConversionAction?.Invoke(element, paramInfo, value);
                    });
                }
                // The row object itself is not replaced; the executor writes the value to the model.
                return Binding.DoNothing;
            }
        }
    }
}
