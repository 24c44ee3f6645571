using System.IO;
using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Classes.StartUp;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MilaTix.Revit.FramingDimensioning.Common.Factories
{
    public static class ItemsProviderFactory
    {
        /// <summary>
        /// The dimensioning rules of the folder for the active document's units (its "Metric" or "Imperial" subfolder, where
        /// the views' dimensioning reads them), as the items a rules tree shows.
        /// </summary>
        public static ConfigurationFileRepository<ElementMeasureRule> Create(UIApplication uiApp, string rulesFolder)
        {
            FramingStartupUtils.InitalizeLibraryTypeByMetricImperial(uiApp.ActiveUIDocument.Document);
            return new ConfigurationFileRepository<ElementMeasureRule>(Path.Combine(rulesFolder, GLOBAL_PARAMETERS.CONF_PREFIX));
        }
    }
}
