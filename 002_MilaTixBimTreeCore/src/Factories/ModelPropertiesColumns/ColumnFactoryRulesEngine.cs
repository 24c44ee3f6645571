/*
 * Turns a parameter view model into a grid column by asking an ordered list of rules. The first
 * rule whose predicate accepts the parameter and which returns a column wins, and the engine then
 * sets that column's read-only flag itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using MilaTix.BimCore.Enumerations;

namespace MilaTix.BimTreeCore.Factories.ModelPropertiesColumns
{
    public class ColumnFactoryRulesEngine
    {
        public IEnumerable<IColumnFactoryRule> Rules { get; set; }
        public ColumnFactoryRulesEngine(IEnumerable<IColumnFactoryRule> rules)
        {
            Rules = rules;
        }

        public DataGridColumn Construct(ParamInfoViewModel piVm)
        {
            try
            {
                foreach (var rule in Rules)
                {
                    if (rule.Predicate(piVm.Pi))
                    {
                        // A rule that matches but returns null does not stop the search; later
                        // rules still get a chance.
                        var result = rule.Construct(piVm);
                        if (result != null)
                        {
                            // Read-only is decided here for every column, overriding whatever the
                            // rule set. The conditions mirror the immutable-brush test in
                            // CellParamInfoColorConverter, plus grouping parameters.
                            result.IsReadOnly = piVm.Pi.DisplayGroup == DisplayGroupType.GroupingParameter
                                    || ((IParamInfoFilter)piVm.Pi).BiP == Autodesk.Revit.DB.BuiltInParameter.ID_PARAM
                                    || piVm.Pi.ParamStorageType == Autodesk.Revit.DB.StorageType.ElementId
                                    || piVm.Pi.ValueType == MilaTix.BimCore.Enums.ParameterValueType.CalculatedField;
                            return result;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when no rule produced a column. It is also reached when anything threw,
            // including a null Rules or a parameter that cannot be cast to IParamInfoFilter,
            // because the catch is empty.
            return null;
        }
    }
}
