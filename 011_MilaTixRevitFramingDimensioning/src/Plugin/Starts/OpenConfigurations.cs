using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using MilaTix.Common.Excecutors.Implementations;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace MilaTix.Revit.FramingDimensioning.Plugin.Starts
{
    /// <summary>
    /// The dimensioning rules window over the rules folder (its part for the active document's units): rules are made
    /// and removed there (one file each, named after the rule); with an apply action set, Apply runs it.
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
            var repository = ItemsProviderFactory.Create(uiApp, _rulesFolder);
            var list = new ListBox { ItemsSource = repository.Get(), DisplayMemberPath = nameof(ElementMeasureRule.Name), MinHeight = 160 };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 6, 0, 0) };
            var create = new Button { Content = "New", Width = 70 };
            create.Click += (s, e) => { CreateRule(repository, "Rule"); list.ItemsSource = repository.Get(); };
            var delete = new Button { Content = "Delete", Width = 70 };
            delete.Click += (s, e) => { if (list.SelectedItem is ElementMeasureRule r) { repository.Delete(r.Name); list.ItemsSource = repository.Get(); } };
            buttons.Children.Add(create);
            buttons.Children.Add(delete);
            if (_actionExecutor != null)
            {
                var apply = new Button { Content = "Apply", Width = 70 };
                apply.Click += (s, e) => _actionExecutor.Execute();
                buttons.Children.Add(apply);
            }
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(list);
            panel.Children.Add(buttons);
            new Window { Title = "Dimensioning rules", Content = panel, Width = 320, SizeToContent = SizeToContent.Height }.ShowDialog();
            return Result.Succeeded;
        }
    }
}
