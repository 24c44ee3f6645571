using Autodesk.Revit.UI;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MilaTix.Revit.FramingDimensioning.Common.Factories
{
    public static class ItemsProviderFactory
    {
        /// <summary>The dimensioning rules of the folder, as the items a rules tree shows.</summary>
        public static ConfigurationFileRepository<ElementMeasureRule> Create(UIApplication uiApp, string rulesFolder)
        {
            return new ConfigurationFileRepository<ElementMeasureRule>(rulesFolder);
        }
    }
}
