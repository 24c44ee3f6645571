using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using Prism.Events;

namespace MilaTix.Revit.SmartTags.TreeView.Events
{
    /// <summary>
    /// Published when another tagging configuration is selected in the configuration window.
    /// </summary>
    public class TaggingConfigurationChangeEvent : PubSubEvent<TaggingConfigurationWrapper>
    {
    }
}
