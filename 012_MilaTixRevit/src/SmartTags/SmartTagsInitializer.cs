using Autodesk.Revit.UI;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.SmartTags
{
    public static class SmartTagsInitializer
    {
        /// <summary>The tagging configurations' folder key.</summary>
        public const string TaggingConfigurationsPathKey = "ApplicationData_ConfigsSmartTagsPath";

        /// <summary>Makes the tagging configurations' folder ready in the tool's folder and records it for the session.</summary>
        public static void PrepareSmartTags(UIApplication uiApp)
        {
            var path = ApplicationData.GetApplicationDataAndToolFolder(System.IO.Path.Combine("Tags", "Tag Configurations"), true);
            ConfigAppDomain.SetValue(TaggingConfigurationsPathKey, path);
        }
    }
}
