using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MilaTix.Revit.SmartTags.BusinessLogic.Model.Rule;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// A named set of tagging rules, one per tagged category.
    /// </summary>
    public class TaggingConfiguration : INamedConfiguration
    {
        /// <summary>
        /// The categories a configuration has rules for.
        /// </summary>
        public static readonly BuiltInCategory[] TaggedCategories =
        {
            BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors, BuiltInCategory.OST_Doors, BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_GenericModel, BuiltInCategory.OST_Rebar
        };

        public Guid ID { get; set; } = Guid.NewGuid();
        public string Name { get; set; }

        [XmlIgnore]
        public string ConfigurationName => Name;

        public List<TaggingRule> TaggingRules { get; set; } = new List<TaggingRule>();

        public static TaggingConfiguration CreateDefault(string name)
        {
            var config = new TaggingConfiguration { Name = name };
            AddNewTaggingCategories(config);
            return config;
        }

        /// <summary>
        /// Adds a default rule for each tagged category the configuration has none for.
        /// </summary>
        public static void AddNewTaggingCategories(TaggingConfiguration config)
        {
            foreach (var category in TaggedCategories.Where(c => config.TaggingRules.All(r => r.Category != (long)c)))
                config.TaggingRules.Add(TaggingRule.CreateDefault(category));
        }

        /// <summary>
        /// Drops the rules for hosted point-based detail items, which are no longer tagged.
        /// </summary>
        public static void RemoveHostedPointBasedDetailsTaggingRule(List<TaggingConfiguration> configurations)
        {
            foreach (var config in configurations)
                config.TaggingRules.RemoveAll(r => r.Category == (long)BuiltInCategory.OST_DetailComponents);
        }
    }

    /// <summary>
    /// A configuration as the configuration list shows it.
    /// </summary>
    public class TaggingConfigurationWrapper
    {
        public TaggingConfigurationWrapper(TaggingConfiguration model)
        {
            Model = model;
        }

        public TaggingConfiguration Model { get; }
        public Guid ID => Model.ID;

        public string Name
        {
            get => Model.Name;
            set => Model.Name = value;
        }
    }
}
