/*
 * Measures elements in the views made for them and saves the dimensions. CreateDimensions reads
 * the measure rules from the folder once. Then, for each view that is not 3D, it chooses the
 * view's rules from the view configuration. It saves what each rule measures on each element
 * through a persister bound to that view's dimension storage.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Manager;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using MilaTix.ElementExtentions;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace MilaTix.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Dimensions the elements in the views made for them, by each view's rule: its dimensioning configuration
    /// ("-1": all the dimensioning rules of the folder); the dimensions are placed in the view and kept in its storage.
    /// </summary>
    public class FramingAssemblyDimensionManager<T> where T : View
    {
        private readonly UIDocument _uiDoc;
        private readonly List<T> _views;
        private readonly List<Element> _elements;
        private readonly SmartViewConfig _config;
        private readonly SmartDimensionsAvailableParametersProvider _filters;

        public FramingAssemblyDimensionManager(UIDocument uiDoc, List<T> views, List<Element> elements, SmartViewConfig config, SmartDimensionsAvailableParametersProvider dimsAvailableParameterFilters)
        {
            _uiDoc = uiDoc;
            _views = views;
            _elements = elements;
            _config = config;
            _filters = dimsAvailableParameterFilters;
        }

        /// <summary>Measures and keeps the dimensions inside the open transaction; the rules are read from the folder.</summary>
        public void CreateDimensions(Transaction transaction, string rulesFolder)
        {
            var rules = new ConfigurationFileRepository<ElementMeasureRule>(rulesFolder).Get();
            var docH = new DocumentContainer(_uiDoc.Application, false, true);
            foreach (var view in _views.Where(v => v.ViewType != ViewType.ThreeD))
            {
                var item = _config?.GetViewConfigItem(view);
                // Any null along the chain (no configuration, no item for the view, no template or
                // no GUID) falls back to "-1", which means all rules.
                var chosen = item?.DimensioningTemplateUnitDependent?.DimensioningGUID?.GUID ?? "-1";
                // A stored GUID that matches no rule ID leaves the view with no rules, so that
                // view gets no dimensions.
                var viewRules = chosen == "-1" ? rules : rules.Where(r => r.ID.ToString() == chosen).ToList();
                // There is one persister per view, so dimensions land in the storage of the view
                // they were measured in.
                var persister = new DimensionPersister(System.Guid.Empty, "none", new DimensionGroupEntityRepositoryProvider(docH.UiApp, view).Provide());
                foreach (var element in _elements)
                {
                    foreach (var rule in viewRules)
                    {
                        // Elements form the outer loop and rules the inner one: 3 elements and 2
                        // rules give 6 measure-and-save passes for the view.
                        persister.SaveDimensions(new ElementMeasurerProviderByBuiltInCategoryAndRules(docH, rule, view).Provide(element).Measure(element));
                    }
                }
            }
        }

        /// <summary>
        /// This method is static: it clears every dimension group in the given repository without
        /// using any instance state.
        /// </summary>
        public static void DeleteDimensions(DimensionGroupEntityRepository repository)
        {
            repository.DeleteAll();
        }
    }
}
