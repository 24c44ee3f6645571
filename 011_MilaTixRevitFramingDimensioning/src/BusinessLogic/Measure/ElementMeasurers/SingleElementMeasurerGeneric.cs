/*
 * Creates Revit dimensions for one element by building a new ElementMeasurerGeneric on each call,
 * setting its dimensioner's dimension type from the rule, and handing the measuring to it. The
 * constructor stores the document container, rule, dimension type repository and optional view
 * that every call reuses.
 */
using Autodesk.Revit.DB;
using MilaTix.Common.ValueProviders.Implementations;
using MilaTix.ElementExtentions;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using System.Collections.Generic;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class SingleElementMeasurerGeneric : IElementMeasurer<Autodesk.Revit.DB.Element>
    {
        DocumentContainer _docH;
        ElementMeasureRule _measurementRule;
        DimensionTypesRepository _dimensionTypeProvider;
        Autodesk.Revit.DB.View _view;

        public SingleElementMeasurerGeneric(DocumentContainer docH, ElementMeasureRule rule, DimensionTypesRepository dimensionTypeProvider, Autodesk.Revit.DB.View view)
        {
            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
            _view = view;
        }


        /// <summary>
        /// Returns null when item is null; otherwise returns whatever MeasureElement gives back.
        /// </summary>
        public IEnumerable<Dimension> Measure(Element item)
        {
            IList<Dimension> result = null;
            if (item != null)
            {
                ElementMeasurerGeneric mesurer = null;
                // With a view, the measurer also gets it wrapped in a QuickProvider; without one,
                // it gets only the UI document.
                if (_view != null)
                {
                    mesurer = new ElementMeasurerGeneric(_docH.UiDoc, new QuickProvider<Autodesk.Revit.DB.View>(_view));
                }
                else
                {
                    mesurer = new ElementMeasurerGeneric(_docH.UiDoc);
                }
                // Assigned before MeasureElement runs, looked up in the repository by the Id of
                // the rule's DimensionType.
                mesurer.Dimensioner.DimensionType = _dimensionTypeProvider.GetDimensionType(_measurementRule.DimensionType.Id);
                result = mesurer.MeasureElement(item, _measurementRule, _view);
            }
            return result;
        }

    }
}
