/*
 * Builds the column rules engine used by the properties grid. The fluent setters store optional
 * actions and extra rules. Construct then finds every rule type in this assembly, creates it,
 * appends the extra rules, and hands every rule the same document container, executor,
 * binding-mode provider and three actions. Because Construct copies the fields at the time it
 * runs, all setters and AddRule calls must come before it.
 */
using MilaTix.Common.Excecutors.Interfaces;
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.CollectionExtensions;
using MilaTix.BimCore.Models.BimElement;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.ElementExtentions;
using MilaTix.BimTreeCore.Factories.ModelPropertiesColumns.ChainedRules;
using MilaTix.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using MilaTix.Repository.Data.Factory.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace MilaTix.BimTreeCore.Factories.ModelPropertiesColumns
{
    public class ColumnProviderFactory : IFactory<ColumnFactoryRulesEngine>
    {
        private IValueProvider<IParamInfo, BindingMode> _bindingModeProvider;
        private IExecutor<Action> _taskExecuter;
        private DocumentContainer _docH;

        private Action<IBimElement, IParamInfo, object> _additionalBeforeAction;
        private Action<IBimElement, IParamInfo, object> _setAction;
        private Action<IBimElement, IParamInfo, object> _additionalAfterAction;
        private List<IColumnFactoryRule> _additionalRules = new List<IColumnFactoryRule>();

        public ColumnProviderFactory(DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _docH = docH;
            // The binding-mode provider is fixed to BindingModeProvider and cannot be replaced
            // through this factory.
            _bindingModeProvider = new BindingModeProvider();
            _taskExecuter = taskExecutor;
        }

        /// <summary>
        /// This and the next two setters return the factory for chaining. An action never set stays
        /// null and is passed to the rules as null.
        /// </summary>
        public ColumnProviderFactory SetBeforeActionForConvertBackTransaction(Action<IBimElement, IParamInfo, object> action)
        {
            _additionalBeforeAction = action;
            return this;
        }
        public ColumnProviderFactory SetSetActionForConvertBackTransaction(Action<IBimElement, IParamInfo, object> action)
        {
            _setAction = action;
            return this;
        }
        public ColumnProviderFactory SetAfterActionForConvertBackTransaction(Action<IBimElement, IParamInfo, object> action)
        {
            _additionalAfterAction = action;
            return this;
        }
        public ColumnProviderFactory AddRule(IColumnFactoryRule rule)
        {
            _additionalRules.Add(rule);
            return this;
        }

        public ColumnFactoryRulesEngine Construct()
        {
            var ruleType = typeof(IColumnFactoryRule);

            // Every non-interface type here that implements IColumnFactoryRule is created through
            // Activator.CreateInstance, so each needs a parameterless constructor. Each Construct
            // call makes new instances of these discovered rules.
            List<IColumnFactoryRule> rules = GetType().Assembly.GetTypes()
                .Where(p => ruleType.IsAssignableFrom(p) && !p.IsInterface)
                .Select((r) => Activator.CreateInstance(r) as IColumnFactoryRule)?.ToList();
            
            if(_additionalRules.IsNotEmpty())
            {
                // Extra rules come after the discovered ones, so they are consulted only when no
                // discovered rule produced a column first.
                rules.AddRange(_additionalRules);
            }

            // Extra rules are the same objects passed to AddRule. Their dependencies are
            // overwritten on every Construct call.
            foreach (var r in rules)
            {
                r.DocH = _docH;
                r.TaskExecutor = _taskExecuter;
                r.BindingModeProvider = _bindingModeProvider;
                r.AdditionalBeforeConversionAction = _additionalBeforeAction;
                r.SetConversionAction = _setAction;
                r.AdditionalAfterConversionAction = _additionalAfterAction;
            }

            return new ColumnFactoryRulesEngine(rules);
        }
    }

}
