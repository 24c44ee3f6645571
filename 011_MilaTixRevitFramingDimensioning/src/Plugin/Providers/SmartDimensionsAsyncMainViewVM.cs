/*
 * Shows a small always-on-top window that lists dimensioning rules and dimensions the current
 * selection with the chosen rule. ShowSmartDimensionsMovableMenu builds the view-model, which
 * fetches the rules once when it is constructed, then binds a list box to them and wires a button
 * whose click calls DimensionSelection. DimensionSelection reads the active view and selection at
 * click time, measures each element inside one transaction and saves the results. The static
 * Disposed flag is shared by all instances: it is cleared when a window opens and set when a
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Manager;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.Common.Factories;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using MilaTix.ElementExtentions;

namespace MilaTix.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// The movable smart-dimensions menu: the dimensioning rules of the folder (for the active document's units); choosing
    /// one dimensions the selected elements in the active view. Only one menu is open at a time.
    /// </summary>
    public class SmartDimensionsAsyncMainViewVM
    {
        private readonly UIApplication _uiApp;

        public SmartDimensionsAsyncMainViewVM(string rulesFolder, UIApplication uiApp)
        {
            _uiApp = uiApp;
            // The rule list is fetched once, when the menu is built, and the list box shows this
            // same list.
            Rules = ItemsProviderFactory.Create(uiApp, rulesFolder).Get();
            // An empty folder still gives one default rule, so the list is never empty and the
            // button always has a rule to apply.
            if (Rules.Count == 0) Rules.Add(new ElementMeasureRule());
        }

        /// <summary>True while no menu is open.</summary>
        public static bool Disposed { get; private set; } = true;

        public List<ElementMeasureRule> Rules { get; }

        /// <summary>Dimensions the selected elements in the active view by the rule; the number of dimensions made.</summary>
        public int DimensionSelection(ElementMeasureRule rule)
        {
            // Read at click time, so the menu works on whichever document and view are active when
            // the button is pressed.
            var uiDoc = _uiApp.ActiveUIDocument;
            var view = uiDoc.ActiveView;
            // GetElement returns null for ids the document no longer resolves, and those entries
            // are dropped before measuring.
            var elements = uiDoc.Selection.GetElementIds().Select(uiDoc.Document.GetElement).Where(e => e != null).ToList();
            int made = 0;
            // One transaction covers every element, so the whole run is a single undo step. If a
            // measure call throws before Commit, disposing the uncommitted transaction rolls back
            // every change.
            using (var t = new Transaction(uiDoc.Document, "Smart Dimensions"))
            {
                t.Start();
                // The persister and measurer are built once inside the transaction and shared by
                // every element in the selection.
                var persister = new DimensionPersister(Guid.Empty, "none", new DimensionGroupEntityRepositoryProvider(_uiApp, view).Provide());
                var measurer = new ElementMeasurerProviderByBuiltInCategoryAndRules(new DocumentContainer(_uiApp, false, true), rule, view);
                foreach (var element in elements)
                {
                    var dims = measurer.Provide(element).Measure(element).ToList();
                    persister.SaveDimensions(dims);
                    // The result is the sum of the per-element counts; for example, two elements
                    // giving 3 and 2 dimensions return 5.
                    made += dims.Count;
                }
                t.Commit();
            }
            return made;
        }

        public static Result ShowSmartDimensionsMovableMenu(Func<string> rulesFolder, UIApplication uiApp)
        {
            var vm = new SmartDimensionsAsyncMainViewVM(rulesFolder(), uiApp);
            var list = new ListBox { ItemsSource = vm.Rules, DisplayMemberPath = nameof(ElementMeasureRule.Name), MinHeight = 120 };
            var dimension = new Button { Content = "Dimension selection", Margin = new Thickness(0, 6, 0, 0) };
            dimension.Click += (s, e) =>
            {
                // With no rule selected the click does nothing, and the count returned by
                // DimensionSelection is discarded.
                if (list.SelectedItem is ElementMeasureRule rule) vm.DimensionSelection(rule);
            };
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(list);
            panel.Children.Add(dimension);
            var window = new Window { Title = "Smart Dimensions", Content = panel, Width = 260, SizeToContent = SizeToContent.Height, Topmost = true };
            // Closing this window sets Disposed back to true.
            window.Closed += (s, e) => Disposed = true;
            // Cleared just before Show, so Disposed reads false while this window is open.
            Disposed = false;
            // Show is modeless, so the command returns Succeeded at once while the window stays
            // open.
            window.Show();
            return Result.Succeeded;
        }
    }
}
