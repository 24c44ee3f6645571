using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig;

namespace MilaTix.Revit.SmartViews.SheetConfiguration
{
    /// <summary>
    /// The sheet configurations window: the configurations, and for the chosen one its layout rules (first sheet
    /// number and name, margins, gaps, directions) and the views to place; OK saves the configuration.
    /// </summary>
    public class SheetConfigView
    {
        public SheetConfigurationWorkShopManager Configuration { get; private set; }

        public bool? ShowForm(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            GLOBAL_SETTINGS.DocumentStatic = doc;
            var repository = SheetConfigurationRepository.GetRepository(doc);
            Configuration = repository.GetDefaultConfiggg();
            Configuration.SelectedViews.AttachDocViewsToConfig(doc, true, false);

            var configurations = new ComboBox { ItemsSource = repository.Configurations.Select(c => c.Item).ToList(), DisplayMemberPath = nameof(SheetConfigurationWorkShopManager.ConfigurationName), SelectedItem = Configuration };
            var rules = new StackPanel();
            var views = new ListBox { MinHeight = 200 };
            void Show(SheetConfigurationWorkShopManager c)
            {
                Configuration = c;
                c.SelectedViews.AttachDocViewsToConfig(doc, true, false);
                rules.Children.Clear();
                rules.Children.Add(Field(Localization("FirstSheetNumber", "First sheet number"), c.LayoutRules.FirstSheetNumber, v => c.LayoutRules.FirstSheetNumber = v));
                rules.Children.Add(Field(Localization("SheetName", "Sheet name"), c.LayoutRules.SheetName, v => c.LayoutRules.SheetName = v));
                views.ItemsSource = c.SelectedViews.SheetViewConfigs.Select(v =>
                {
                    var box = new CheckBox { Content = v.Name, IsChecked = v.IsChecked, IsEnabled = v.IsAvailable };
                    box.Checked += (s, e) => v.IsChecked = true;
                    box.Unchecked += (s, e) => v.IsChecked = false;
                    return box;
                }).ToList();
            }
            configurations.SelectionChanged += (s, e) => { if (configurations.SelectedItem is SheetConfigurationWorkShopManager c) Show(c); };
            Show(Configuration);

            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(configurations);
            panel.Children.Add(new Label { Content = Localization("TabNameSheetLayoutRules", "Rules") });
            panel.Children.Add(rules);
            panel.Children.Add(new Label { Content = Localization("TabNameSheetSelectViews", "Select views") });
            panel.Children.Add(views);
            panel.Children.Add(ok);
            var window = new Window { Title = Localization("cSheetConfiguration", "Sheet configuration"), Content = panel, Width = 420, SizeToContent = SizeToContent.Height };
            ok.Click += (s, e) =>
            {
                Configuration.Persist(repository.GetPath());
                window.DialogResult = true;
            };
            return window.ShowDialog();
        }

        private static string Localization(string key, string fallback) => Ac.Mui.Localization.GetString(key, fallback);

        private static UIElement Field(string label, string value, System.Action<string> set)
        {
            var box = new TextBox { Text = value ?? "" };
            box.TextChanged += (s, e) => set(box.Text);
            var panel = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var caption = new Label { Content = label, Width = 140 };
            DockPanel.SetDock(caption, Dock.Left);
            panel.Children.Add(caption);
            panel.Children.Add(box);
            return panel;
        }
    }
}
