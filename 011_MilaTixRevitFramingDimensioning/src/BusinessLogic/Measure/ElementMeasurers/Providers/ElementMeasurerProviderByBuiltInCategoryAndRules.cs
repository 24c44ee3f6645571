/*
 * Hands out measurers for the elements of one view under one rule; the document container, the
 * rule and the view are all fixed at construction.
 */
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
{
    /// <summary>The measurer for an element in a view, by the rule: every category is measured by the generic measurer.</summary>
    public class ElementMeasurerProviderByBuiltInCategoryAndRules
    {
        private readonly DocumentContainer _docH;
        private readonly ElementMeasureRule _rule;
        private readonly View _view;

        public ElementMeasurerProviderByBuiltInCategoryAndRules(DocumentContainer docH, ElementMeasureRule rule, View view)
        {
            _docH = docH;
            _rule = rule;
            _view = view;
        }

        public IElementMeasurer<Element> Provide(Element element)
        {
            // The element is not consulted: every call builds a new SingleElementMeasurerGeneric
            // over the stored container, rule and view, with a fresh DimensionTypesRepository on
            // the container's document, so each element gets its own measurer instance.
            return new SingleElementMeasurerGeneric(_docH, _rule, new DimensionTypesRepository(_docH.Doc), _view);
        }
    }
}
