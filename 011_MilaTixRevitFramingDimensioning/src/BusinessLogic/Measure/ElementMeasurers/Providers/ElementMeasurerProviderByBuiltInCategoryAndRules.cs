using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers
{
    /// <summary>The measurer for an element in a view, by the rule.</summary>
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

        public RuleElementMeasurer Provide(Element element)
        {
            return new RuleElementMeasurer(_rule, _view);
        }
    }
}
