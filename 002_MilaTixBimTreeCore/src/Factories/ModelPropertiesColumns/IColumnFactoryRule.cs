using System;
using System.Windows.Controls;
using System.Windows.Data;
using MilaTix.BimCore.Models.BimElement;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using MilaTix.Common.Excecutors.Interfaces;
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.ElementExtentions;

namespace MilaTix.BimTreeCore.Factories.ModelPropertiesColumns
{
    /// <summary>
    /// Builds the grid column of the parameters its predicate accepts. ColumnProviderFactory finds every concrete
    /// rule of this assembly and gives each the document, the executor of edits, the binding mode and the actions
    /// run around writing an edited value back.
    /// </summary>
    public interface IColumnFactoryRule
    {
        DocumentContainer DocH { get; set; }
        IExecutor<Action> TaskExecutor { get; set; }
        IValueProvider<IParamInfo, BindingMode> BindingModeProvider { get; set; }
        Action<IBimElement, IParamInfo, object> AdditionalBeforeConversionAction { get; set; }
        Action<IBimElement, IParamInfo, object> SetConversionAction { get; set; }
        Action<IBimElement, IParamInfo, object> AdditionalAfterConversionAction { get; set; }

        bool Predicate(IParamInfo paramInfo);
        DataGridColumn Construct(ParamInfoViewModel paramInfoViewModel);
    }
}
