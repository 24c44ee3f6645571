using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using MilaTix.Common.Excecutors.Implementations;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

namespace MilaTix.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// The dimensioning rules window over the rules folder (its part for the active document's units): rules are made,
    /// edited and removed there (one file each, named after the rule); with an apply action set, Apply runs it.
    /// </summary>
    public class OpenConfigurations
    {
        private readonly string _rulesFolder;
        private ActionExecutor _actionExecutor;

        public OpenConfigurations(string rulesFolder)
        {
            _rulesFolder = rulesFolder;
        }

        public void SetActionExecutor(ActionExecutor actionExecutor)
        {
            _actionExecutor = actionExecutor;
        }

        /// <summary>Adds a new rule with the default settings to the rules, under the name or, when it is taken, a free one made from it.</summary>
        public static ElementMeasureRule CreateRule(ConfigurationFileRepository<ElementMeasureRule> rules, string name)
        {
            var rule = new ElementMeasureRule { Name = TreeConfigurationSelectionViewModel.GetNonExestingName(name, rules.Get().Select(r => r.Name)) };
            rules.Save(rule);
            return rule;
        }

        public Result Start(UIApplication uiApp)
        {
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new DimensioningRulesView { DataContext = new MainTreeViewModelProvider(ItemsProviderFactory.Create(uiApp, _rulesFolder), null, _actionExecutor, true, true) });
            if (_actionExecutor != null)
            {
                var apply = new Button { Content = "Apply", Width = 70, HorizontalAlignment = HorizontalAlignment.Left };
                apply.Click += (s, e) => _actionExecutor.Execute();
                panel.Children.Add(apply);
            }
            new Window { Title = "Dimensioning rules", Content = panel, Width = 480, SizeToContent = SizeToContent.Height }.ShowDialog();
            return Result.Succeeded;
        }
    }
}
