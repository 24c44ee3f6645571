using Autodesk.Revit.UI;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

namespace MilaTix.Revit.SmartTags
{
    public static class SmartTagsInitializer
    {
        public const string DefaultConfigurationName = "Default Configuration";

        /// <summary>
        /// Points the tagging repository at the active document's folder and seeds it with a
        /// default configuration when it holds none.
        /// </summary>
        public static void PrepareSmartTags(UIApplication uiApp)
        {
            TaggingRepository.SetTaggingConfigPath(uiApp.ActiveUIDocument?.Document);
            var repository = TaggingRepository.Create();
            if (repository.Get().Count == 0)
                repository.Save(TaggingConfiguration.CreateDefault(DefaultConfigurationName));
        }
    }
}
