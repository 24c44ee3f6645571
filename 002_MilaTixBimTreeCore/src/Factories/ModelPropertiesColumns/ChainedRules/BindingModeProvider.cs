/*
 * Chooses the binding direction for a parameter column: TwoWay only for a writable normal
 * parameter, OneWay otherwise.
 */
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.BimCore.Models.Parameters;
using System;
using System.Windows.Data;

namespace MilaTix.BimTreeCore.Factories.ModelPropertiesColumns.ChainedRules
{
    public class BindingModeProvider : IValueProvider<IParamInfo, BindingMode>
    {
        public BindingMode Provide(IParamInfo p)
        {
            BindingMode result = BindingMode.OneWay;
            if (p.DisplayGroup == MilaTix.BimCore.Enumerations.DisplayGroupType.NormalParameter && !p.IsReadOnly)
            {
                result = BindingMode.TwoWay;
            }
            // This runs after the TwoWay check, so calculated fields and ElementId-stored
            // parameters stay OneWay even when writable. For example, a normal editable ElementId
            // parameter gets OneWay.
            if (p.ValueType == MilaTix.BimCore.Enums.ParameterValueType.CalculatedField || p.ParamStorageType == Autodesk.Revit.DB.StorageType.ElementId)
            {
                result = BindingMode.OneWay;
            }
            return result;
        }
    }
}
