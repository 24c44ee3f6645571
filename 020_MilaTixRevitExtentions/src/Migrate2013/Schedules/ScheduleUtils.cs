using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Migrate2013.Schedules
{
    public static class ScheduleUtils
    {
        /// <summary>The category a schedule of these categories is made for: the one category; InvalidElementId for none or several.</summary>
        public static ElementId GetCategoryIdForSchedule(List<Category> categories) =>
            categories != null && categories.Count == 1 && categories[0] != null ? categories[0].Id : ElementId.InvalidElementId;
    }
}
