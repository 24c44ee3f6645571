/*
 * Builds a dimension-group repository for one view. Each Provide call wires a new repository to an
 * element provider over the view, to a schema provider made by the "DimensionRepository" schema
 * factory, and to a selector that reads a group's ID.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Common.ValueProviders.Implementations;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Providers;
using MilaTix.Revit.FramingDimensioning.Common.Factories;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>The dimensions repository of a view.</summary>
    public class DimensionGroupEntityRepositoryProvider
    {
        private readonly View _view;

        public DimensionGroupEntityRepositoryProvider(UIApplication uiApp, View view)
        {
            _view = view;
        }

        public DimensionGroupEntityRepository Provide()
        {
            // Nothing is cached, so every call returns a separate repository instance over the
            // same view.
            return new DimensionGroupEntityRepository(new QuickProvider<Element>(_view), new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), d => d.ID);
        }
    }
}
