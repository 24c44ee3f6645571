/*
 * Extension methods that dig the parameter, its view model or the row element out of the value
 * array a multi-value converter receives. values[0] is tried as a parameter, a view model or a
 * DataGridCell, and values[1] as a display model. For a cell, the view model comes from the column
 * header, or failing that, from the bound column's ConverterParameter. Each method returns null
 * when nothing matches.
 */
using MilaTix.Common.Model;
using MilaTix.BimCore.Models.BimElement;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using System.Windows.Controls;
using System.Windows.Data;

namespace MilaTix.BimTreeCore.Converters
{
    public static class CellParamInfoConverterExtensions
    {
        /// <summary>
        /// A raw IParamInfo in values[0] returns before values[1] is read, so a one-element array
        /// works only in that case.
        /// </summary>
        public static IParamInfo TryToGetParamInfo(this object[] values)
        {
            if (values[0] is IParamInfo iParamInfo)
            {
                return iParamInfo;
            }
            if (values[1] is DisplayModel<IParamInfo> dm)
            {
                return dm.Value;
            }
            if (values[0] is ParamInfoViewModel p)
            {
                return p.Pi;
            }
            if (values[0] is DataGridCell c)
            {
                if (c.Column != null)
                {
                    // The header is checked first. The binding's ConverterParameter is a fallback
                    // that applies only to DataGridBoundColumn columns using a Binding.
                    var viewModel = c.Column.Header as ParamInfoViewModel;
                    if (viewModel == null && c.Column is DataGridBoundColumn dataGridBoundColumn)
                    {
                        if (dataGridBoundColumn.Binding is Binding b)
                        {
                            viewModel = b.ConverterParameter as ParamInfoViewModel;
                        }
                    }
                    return viewModel?.Pi;
                }
            }
            return null;
        }
        /// <summary>
        /// Checks the view model before the raw parameter, the reverse of TryToGetParamInfo. A raw
        /// IParamInfo or a display model is wrapped in a new ParamInfoViewModel on each call, so
        /// the same instance is not returned twice.
        /// </summary>
        public static ParamInfoViewModel TryToGetParamInfoViewModel(this object[] values)
        {

            if (values[0] is ParamInfoViewModel p)
            {
                return p;
            }
            if (values[0] is IParamInfo iParamInfo)
            {
                return new ParamInfoViewModel(iParamInfo);
            }
            if (values[1] is DisplayModel<IParamInfo> dm)
            {
                return new ParamInfoViewModel(dm.Value);
            }
            if (values[0] is DataGridCell c)
            {
                if (c.Column != null)
                {
                    var vM = c.Column.Header as ParamInfoViewModel;
                    if (vM == null && c.Column is DataGridBoundColumn d)
                    {
                        if (d.Binding is Binding b)
                        {
                            vM = b.ConverterParameter as ParamInfoViewModel;
                        }
                    }
                    return vM;
                }
            }
            return null;
        }

        /// <summary>
        /// Tries a DisplayModel of IBimElement first, then a BimElementDisplayModel. If the first
        /// gives a null Value and values[1] is not the second type, the result is null.
        /// </summary>
        public static IBimElement TryToGetIBimElement(this object[] values)
        {
            var e = (values[1] as DisplayModel<IBimElement>)?.Value;
            if(e == null)
            {
                if (values[1] is BimElementDisplayModel b)
                {
                    e = b.Value;
                }
                else
                {
                    return null;
                }
            }
            return e;
        }
    }
}
