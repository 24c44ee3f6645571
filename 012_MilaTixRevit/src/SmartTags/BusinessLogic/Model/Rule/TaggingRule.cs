using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;

namespace MilaTix.Revit.SmartTags.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How elements of one category are tagged: one detail per kind of view.
    /// </summary>
    public class TaggingRule
    {
        public long Category { get; set; }
        public CommonSettings CommonSettings { get; set; } = new CommonSettings();
        public List<TaggingDetails> TaggingDetails { get; set; } = new List<TaggingDetails>();

        /// <summary>
        /// The tag types the editor offers for this rule, filled by SetTagTypes.
        /// </summary>
        [XmlIgnore]
        public List<TaggingTypeGuid> TagTypes { get; private set; } = new List<TaggingTypeGuid>();

        /// <summary>
        /// The face offset setting is shown for element tags only; rebar annotations are placed
        /// by their dimension offsets.
        /// </summary>
        [XmlIgnore]
        public bool IsTagElementFaceOffsetVisible { get; private set; }

        public static TaggingRule CreateDefault(BuiltInCategory category)
        {
            var rule = new TaggingRule { Category = (long)category };
            foreach (ElementViewType viewType in System.Enum.GetValues(typeof(ElementViewType)))
                rule.TaggingDetails.Add(new TaggingDetails { ViewType = viewType });
            return rule;
        }

        public void SetTagElementFaceOffsetVisibility()
        {
            IsTagElementFaceOffsetVisible = !(Category == (long)BuiltInCategory.OST_Rebar && CommonSettings.TagMultiRebarAnnotation);
        }

        /// <summary>
        /// Lists the document's tag types: annotation types for multi-rebar annotations,
        /// family types of an annotation category otherwise.
        /// </summary>
        public void SetTagTypes()
        {
            var doc = TaggingRepository.Document;
            TagTypes = new List<TaggingTypeGuid> { new TaggingTypeGuid() };
            if (doc == null) return;
            var types = Category == (long)BuiltInCategory.OST_Rebar && CommonSettings.TagMultiRebarAnnotation
                ? new FilteredElementCollector(doc).OfClass(typeof(MultiReferenceAnnotationType)).Cast<ElementType>()
                : new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<ElementType>().Where(t => t.Category?.CategoryType == CategoryType.Annotation);
            TagTypes.AddRange(types.OrderBy(t => t.Name).Select(t => new TaggingTypeGuid { GUID = t.UniqueId, Name = t.Name }));
        }
    }

    public class CommonSettings
    {
        /// <summary>
        /// Rebar is annotated with a multi-rebar annotation (tag and dimension) instead of a tag.
        /// </summary>
        public bool TagMultiRebarAnnotation { get; set; }
    }
}
