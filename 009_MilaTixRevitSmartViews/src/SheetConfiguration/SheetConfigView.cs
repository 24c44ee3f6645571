/*
 * Builds the sheet configuration dialog in code and edits the chosen configuration in place.
 * ShowForm sets the shared document, loads the repository and its default configuration, then
 * builds the window. The local Show rebuilds the rules panel and the view list whenever another
 * configuration is picked, so Configuration names the one on screen. Every input writes back into
 * that configuration as it changes. OK writes it to the repository folder and closes the dialog
 * with true.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig;

namespace MilaTix.Revit.SmartViews.SheetConfiguration
{
    /// <summary>
    /// The sheet configurations window: the configurations, and for the chosen one its layout rules (first sheet
    /// number and name, margins, gaps, directions) and the views to place; OK saves the configuration.
    /// </summary>
    public class SheetConfigView
    {
        /// <summary>
        /// The configuration shown last. After the dialog it holds the one the user ended on,
        /// including edits that were not saved.
        /// </summary>
        public SheetConfigurationWorkShopManager Configuration { get; private set; }

        /// <summary>
        /// Returns the ShowDialog result, which is true only after OK.
        /// </summary>
        public bool? ShowForm(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            // Set first, so code that reads GLOBAL_SETTINGS.DocumentStatic, such as
            // MainTreeViewModelProvider's dimension types, sees this document.
            GLOBAL_SETTINGS.DocumentStatic = doc;
            var repository = SheetConfigurationRepository.GetRepository(doc);
            Configuration = repository.GetDefaultConfiggg();
            // Matches stored views with the document (addNewViews true) and appends the document's
            // unlisted placeable views unchecked (checkNewViews false).
            Configuration.SelectedViews.AttachDocViewsToConfig(doc, true, false);

            // The items are the configuration objects themselves, so setting SelectedItem to
            // Configuration selects it by reference.
            var configurations = new ComboBox { ItemsSource = repository.Configurations.Select(c => c.Item).ToList(), DisplayMemberPath = nameof(SheetConfigurationWorkShopManager.ConfigurationName), SelectedItem = Configuration };
            var rules = new StackPanel();
            var views = new ListBox { MinHeight = 200 };
            // Redraws everything for configuration c and makes it the one OK will save.
            void Show(SheetConfigurationWorkShopManager c)
            {
                Configuration = c;
                // Rerun on every pick, so each configuration's list reflects the document as it is
                // now.
                c.SelectedViews.AttachDocViewsToConfig(doc, true, false);
                // Cleared so the rows of the previously shown configuration don't remain.
                rules.Children.Clear();
                rules.Children.Add(Field(Localization("FirstSheetNumber", "First sheet number"), c.LayoutRules.FirstSheetNumber, v => c.LayoutRules.FirstSheetNumber = v));
                rules.Children.Add(Field(Localization("SheetName", "Sheet name"), c.LayoutRules.SheetName, v => c.LayoutRules.SheetName = v));
                var r = c.LayoutRules;
                // The stored choice is looked up in the list by GUID because a choice read back
                // from XML is a separate object from the list's entries. When no entry has its id,
                // the combo box shows nothing chosen.
                rules.Children.Add(Choice(Localization("Titleblock", "Title block"), r.Titleblock.AllTemplates, r.Titleblock.AllTemplates.FirstOrDefault(t => t.GUID == r.Titleblock.SelectedGUID?.GUID), v => r.Titleblock.SelectedGUID = v, nameof(GuidAndName.Name)));
                rules.Children.Add(Choice(Localization("ViewportType", "Viewport type"), r.ViewportType.AllTemplates, r.ViewportType.AllTemplates.FirstOrDefault(t => t.GUID == r.ViewportType.SelectedGUID?.GUID), v => r.ViewportType.SelectedGUID = v, nameof(GuidAndName.Name)));
                var horizontal = r.LayoutDirectionHorizontalHolder;
                // Directions are matched by ValueEnum for the same reason, and are displayed by
                // their enum name.
                rules.Children.Add(Choice(Localization("LayoutDirectionHorizontal", "Horizontal direction"), horizontal.AllValues, horizontal.AllValues.FirstOrDefault(d => d.ValueEnum == horizontal.SelectedValue?.ValueEnum), v => horizontal.SelectedValue = v, nameof(LayoutDirectionHorizontal.ValueEnum)));
                var vertical = r.LayoutDirectionVerticalHolder;
                rules.Children.Add(Choice(Localization("LayoutDirectionVertical", "Vertical direction"), vertical.AllValues, vertical.AllValues.FirstOrDefault(d => d.ValueEnum == vertical.SelectedValue?.ValueEnum), v => vertical.SelectedValue = v, nameof(LayoutDirectionVertical.ValueEnum)));
                // Margins and gaps are lengths; see Number for how typed text is read.
                rules.Children.Add(Number(Localization("OffsetLeft", "Margin left"), r.OffsetLeft, v => r.OffsetLeft = v));
                rules.Children.Add(Number(Localization("OffsetRight", "Margin right"), r.OffsetRight, v => r.OffsetRight = v));
                rules.Children.Add(Number(Localization("OffsetTop", "Margin top"), r.OffsetTop, v => r.OffsetTop = v));
                rules.Children.Add(Number(Localization("OffsetBottom", "Margin bottom"), r.OffsetBottom, v => r.OffsetBottom = v));
                rules.Children.Add(Number(Localization("DistanceHorizontal", "Horizontal gap"), r.DistanceHorizontal, v => r.DistanceHorizontal = v));
                rules.Children.Add(Number(Localization("DistanceVertical", "Vertical gap"), r.DistanceVertical, v => r.DistanceVertical = v));
                views.ItemsSource = c.SelectedViews.SheetViewConfigs.Select(v =>
                {
                    // A view that is unavailable (gone from the document or already on a sheet)
                    // shows disabled but keeps its stored check.
                    var box = new CheckBox { Content = v.Name, IsChecked = v.IsChecked, IsEnabled = v.IsAvailable };
                    // Each toggle writes straight back to the view's entry in the configuration.
                    box.Checked += (s, e) => v.IsChecked = true;
                    box.Unchecked += (s, e) => v.IsChecked = false;
                    return box;
                }).ToList();
            }
            // A null selection is skipped, so Show always gets a configuration.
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
            // Only OK writes to disk. Setting DialogResult also closes the window.
            ok.Click += (s, e) =>
            {
                Configuration.Persist(repository.GetPath());
                window.DialogResult = true;
            };
            return window.ShowDialog();
        }

        /// <summary>
        /// Looks up a localized text by key, using the given English text when the key has none.
        /// </summary>
        private static string Localization(string key, string fallback) => Ac.Mui.Localization.GetString(key, fallback);

        /// <summary>
        /// A null value shows as an empty box; every keystroke writes the whole text back.
        /// </summary>
        private static UIElement Field(string label, string value, System.Action<string> set) => Labelled(label, new TextBox { Text = value ?? "" }, box => box.TextChanged += (s, e) => set(box.Text));

        /// <summary>A length in the model's units (feet); text that is no number is ignored.</summary>
        private static UIElement Number(string label, double value, System.Action<double> set) =>
            Labelled(label, new TextBox { Text = value.ToString(CultureInfo.CurrentCulture) }, box => box.TextChanged += (s, e) => { if (double.TryParse(box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var v)) set(v); });

        /// <summary>
        /// set runs only when the new selection is a T, so a cleared selection writes nothing.
        /// </summary>
        private static UIElement Choice<T>(string label, List<T> items, T selected, System.Action<T> set, string displayMember) where T : class =>
            Labelled(label, new ComboBox { ItemsSource = items, SelectedItem = selected, DisplayMemberPath = displayMember }, box => box.SelectionChanged += (s, e) => { if (box.SelectedItem is T v) set(v); });

        /// <summary>
        /// Wires the events before placing the box. The DockPanel docks the 140-wide caption left,
        /// and its last child, the box, fills the rest.
        /// </summary>
        private static UIElement Labelled<T>(string label, T box, System.Action<T> wire) where T : UIElement
        {
            wire(box);
            var panel = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var caption = new Label { Content = label, Width = 140 };
            DockPanel.SetDock(caption, Dock.Left);
            panel.Children.Add(caption);
            panel.Children.Add(box);
            return panel;
        }
    }
}
