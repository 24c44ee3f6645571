using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using MilaTix.Common.Excecutors.Implementations;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace MilaTix.Revit.SmartTags
{
    public static class ConfigWindows
    {
        public static class ShowTagsConfiguration
        {
            /// <summary>
            /// The tagging configurations window: the configurations of the tagging folder; with an apply action set,
            /// Apply runs it. fromSelection: opened from the configuration picker (modal over it).
            /// </summary>
            public static bool? Show(UIApplication uiApp, ActionExecutor applyExecutor, bool fromSelection)
            {
                TaggingRepository.SetTaggingConfigPath(uiApp.ActiveUIDocument?.Document);
                var list = new ListBox { ItemsSource = TaggingRepository.GetConfigurationNames(uiApp.ActiveUIDocument?.Document), DisplayMemberPath = nameof(GuidAndName.Name), MinHeight = 160 };
                var panel = new StackPanel { Margin = new Thickness(8) };
                panel.Children.Add(list);
                if (applyExecutor != null)
                {
                    var apply = new Button { Content = "Apply", MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 6, 0, 0) };
                    apply.Click += (s, e) => applyExecutor.Execute();
                    panel.Children.Add(apply);
                }
                var window = new Window { Title = Ac.Mui.Localization.GetString("cSmartTaggingConfiguration", "Configure tags"), Content = panel, Width = 320, SizeToContent = SizeToContent.Height, Topmost = fromSelection };
                return window.ShowDialog();
            }
        }
    }
}
