using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Migrate2013.Schedules
{
    public static class ScheduleManager
    {
        /// <summary>
        /// The fields a schedule of the category can show (InvalidElementId: a multi-category schedule), read from a
        /// schedule made for the purpose and rolled back.
        /// </summary>
        public static IList<SchedulableField> GetCategorySchedulableFields(Document doc, ElementId categoryId)
        {
            using (Transaction t = new Transaction(doc, "Schedulable fields"))
            {
                t.Start();
                try
                {
                    return ViewSchedule.CreateSchedule(doc, categoryId).Definition.GetSchedulableFields();
                }
                finally
                {
                    t.RollBack();
                }
            }
        }
    }
}
