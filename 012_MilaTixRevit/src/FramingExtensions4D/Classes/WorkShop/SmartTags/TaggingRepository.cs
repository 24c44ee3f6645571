using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// Where the tagging configurations are kept: under the configuration root, one folder for
    /// metric and one for imperial documents.
    /// </summary>
    public static class TaggingRepository
    {
        public const string ConfigsRootPathKey = "ApplicationData_ConfigsRootPath";

        public static string RepositoryPath { get; private set; }

        /// <summary>
        /// The document the configurations are used with; tag types are read from it.
        /// </summary>
        public static Document Document { get; private set; }

        public static void SetTaggingConfigPath(Document doc)
        {
            Document = doc;
            var root = AppDomain.CurrentDomain.GetData(ConfigsRootPathKey) as string;
            if (string.IsNullOrEmpty(root))
                root = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            RepositoryPath = Path.Combine(root, "Tags", doc?.DisplayUnitSystem == DisplayUnit.IMPERIAL ? "Imperial" : "Metric");
        }

        /// <summary>The configurations' ids and names, for the views configuration to choose from.</summary>
        public static List<GuidAndName> GetConfigurationNames(Document doc)
        {
            SetTaggingConfigPath(doc);
            return Create().Get().Select(c => new GuidAndName(c.ID.ToString(), c.Name)).ToList();
        }

        public static ConfigurationFileRepository<TaggingConfiguration> Create() =>
            new ConfigurationFileRepository<TaggingConfiguration>(RepositoryPath);
    }
}
