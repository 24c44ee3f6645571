using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// How elements of a rule's category are tagged in one kind of view.
    /// </summary>
    public class TaggingDetails
    {
        public ElementViewType ViewType { get; set; }
        public TaggingTemplate TaggingTemplate { get; set; } = new TaggingTemplate();
        public TagOrientation TagOrientation { get; set; } = TagOrientation.Horizontal;
        /// <summary>
        /// When false, rebar annotations pick the orientation across their bars.
        /// </summary>
        public bool IsTagOrientationEnabled { get; set; }
        public PreferredPosition PreferredPosition { get; set; } = new PreferredPosition();
        /// <summary>
        /// The tag's place relative to the rebar annotation's dimension.
        /// </summary>
        public PreferredPosition PreferredPosition2nd { get; set; } = new PreferredPosition();
        public LeaderConfig LeaderConfig { get; set; } = new LeaderConfig();
    }

    public class TaggingTemplate
    {
        /// <summary>
        /// The tag type to place; "-1" places none.
        /// </summary>
        public TaggingTypeGuid TaggingGUID { get; set; } = new TaggingTypeGuid();
    }

    public class TaggingTypeGuid
    {
        public const string None = "-1";
        /// <summary>
        /// The tag type's unique id, or None.
        /// </summary>
        public string GUID { get; set; } = None;
        public string Name { get; set; } = "";
    }

    public class PreferredPosition
    {
        public TagginRulePositionHorizontal TagginRulePositionHorizontal { get; set; } = TagginRulePositionHorizontal.InWall;
        public TagginRulePositionVertical TagginRulePositionVertical { get; set; } = TagginRulePositionVertical.InWall;
        public TagginRuleAvoidTagOverlap TagginRuleAvoidTagOverlap { get; set; } = TagginRuleAvoidTagOverlap.None;
        public AnnotationRebarInfo AnnotationRebarInfo { get; set; } = new AnnotationRebarInfo();
    }

    public class AnnotationRebarInfo
    {
        /// <summary>
        /// When false the annotation is placed from the rebar's host instead of the rebar.
        /// </summary>
        public bool DimensionFromRebar { get; set; } = true;
        /// <summary>
        /// Multiples of the dimension type's snap distance; negative stacks inwards.
        /// </summary>
        public double HorizontalDimensionTypeOffset { get; set; } = 1;
        public double VerticalDimensionTypeOffset { get; set; } = 1;
    }

    public class LeaderConfig
    {
        public bool TagWithLeader { get; set; }
    }
}
