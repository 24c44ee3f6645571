using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils.StorageClasses;

namespace MilaTix.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>Schedules of the category with the fields of given parameters, and the fields a category offers.</summary>
    public class ScheduleManager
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
    
        /// <summary>
        /// A new schedule of the category named by name (numbered when taken), with a field for each parameter of the
        /// elements and sorted and grouped by the group parameters. ownTransaction: the schedule is made in a transaction of
        /// its own (the host has none open). Null when it could not be made.
        /// </summary>
        /// <param name="viewTemplateId">A view template the schedule gets (none when null).</param>
        public ViewSchedule CreateShedule(Document doc, ElementId categoryId, List<ElementId> groupParameterIds, List<ElementAndParameter> elementsAndParameters,
            string name, bool ownTransaction, ElementId viewTemplateId)
        {
            Transaction t = ownTransaction ? new Transaction(doc, name) : null;
            try
            {
                t?.Start();
                var schedule = ViewSchedule.CreateSchedule(doc, categoryId);
                var taken = new HashSet<string>(new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().Where(s => s.Id != schedule.Id).Select(s => s.Name));
                schedule.Name = name;
                for (int i = 2; taken.Contains(schedule.Name); i++) schedule.Name = name + " " + i;
                AddFields(schedule, groupParameterIds, elementsAndParameters, viewTemplateId);
                t?.Commit();
                return schedule;
            }
            catch
            {
                if (t != null && t.HasStarted()) t.RollBack();
                return null;
            }
            finally
            {
                t?.Dispose();
            }
        }

        /// <summary>Adds to the schedule the fields and sort groups it lacks (in the host's open transaction).</summary>
        public void UpdateSchedule(Document doc, ElementId categoryId, List<ElementId> groupParameterIds, List<ElementAndParameter> elementsAndParameters,
            ViewSchedule schedule, ElementId viewTemplateId) =>
            AddFields(schedule, groupParameterIds, elementsAndParameters, viewTemplateId);

        private static void AddFields(ViewSchedule schedule, List<ElementId> groupParameterIds, List<ElementAndParameter> elementsAndParameters, ElementId viewTemplateId)
        {
            var definition = schedule.Definition;
            var schedulable = definition.GetSchedulableFields();
            ScheduleField field(ElementId parameterId, bool type)
            {
                for (int i = 0; i < definition.GetFieldCount(); i++)
                    if (definition.GetField(i).ParameterId == parameterId) return definition.GetField(i);
                var s = schedulable.FirstOrDefault(f => f.ParameterId == parameterId && (f.FieldType == ScheduleFieldType.ElementType) == type)
                    ?? schedulable.FirstOrDefault(f => f.ParameterId == parameterId);
                return s == null ? null : definition.AddField(s);
            }
            foreach (var ep in elementsAndParameters.GroupBy(e => e.ParameterId).Select(g => g.First()))
                field(ep.ParameterId, ep.IsTypeParameter);
            foreach (var id in groupParameterIds)
            {
                var f = field(id, false);
                if (f != null && !IsSorted(definition, f)) definition.AddSortGroupField(new ScheduleSortGroupField(f.FieldId));
            }
            if (viewTemplateId != null) schedule.ViewTemplateId = viewTemplateId;
        }

        private static bool IsSorted(ScheduleDefinition definition, ScheduleField field)
        {
            for (int i = 0; i < definition.GetSortGroupFieldCount(); i++)
                if (definition.GetSortGroupField(i).FieldId.IntegerValue == field.FieldId.IntegerValue) return true;
            return false;
        }
    }
}
