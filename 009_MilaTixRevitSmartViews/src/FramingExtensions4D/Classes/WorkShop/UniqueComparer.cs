using Autodesk.Revit.DB;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class UniqueComparer
    {
        /// <summary>True when the view was made by the rule (the view keeps its rule's identity).</summary>
        public static bool IsEqual(SmartViewConfigItem item, View view)
        {
            var persisted = SmartViewInfo<SmartViewConfigItem>.GetPersisted(view);
            return persisted != null && item != null && persisted.SmartViewConfigItem.UniqueId == item.UniqueId;
        }
    }
}
