using Autodesk.Revit.DB;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    /// <summary>
    /// A placed tag or annotation, as overlap checks see it.
    /// </summary>
    public interface ITagElement
    {
        XYZ TagHeadPosition { get; set; }
        Element GetElement();
        BoundingBoxXYZ get_BoundingBox(View v);
    }
}
