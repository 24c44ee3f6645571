using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using MilaTix.Revit.SmartTags;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>The tagging configurations: one XML file each (with its ID and Name) in the tagging configurations folder.</summary>
    public static class TaggingRepository
    {
        public static string RepositoryPath { get; private set; } = "";

        /// <summary>Points the repository at the tagging configurations folder prepared for the session.</summary>
        public static void SetTaggingConfigPath(Document doc)
        {
            RepositoryPath = ConfigAppDomain.GetValue(SmartTagsInitializer.TaggingConfigurationsPathKey, "");
        }

        /// <summary>The configurations' ids and names; files without them are passed over.</summary>
        public static List<GuidAndName> GetConfigurationNames(Document doc)
        {
            var result = new List<GuidAndName>();
            if (string.IsNullOrEmpty(RepositoryPath) || !Directory.Exists(RepositoryPath)) return result;
            foreach (var file in Directory.GetFiles(RepositoryPath, "*.xml").OrderBy(f => f))
            {
                try
                {
                    var root = XElement.Load(file);
                    var id = (string)root.Element("ID");
                    var name = (string)root.Element("Name");
                    if (!string.IsNullOrEmpty(id)) result.Add(new GuidAndName(id, name ?? Path.GetFileNameWithoutExtension(file)));
                }
                catch (System.Xml.XmlException)
                {
                }
            }
            return result;
        }
    }
}
