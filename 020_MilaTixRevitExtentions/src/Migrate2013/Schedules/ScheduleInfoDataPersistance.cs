/*
 * Finds a schedule by the configuration UID kept in its extensible storage, using the schema that
 * ScheduleInfo looks up or builds. A blank UID returns null before any search.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Migrate2013.Schedules
{
    public static class ScheduleInfoDataPersistance
    {
        /// <summary>The schedule made for the configuration of that UID; null when there is none.</summary>
        public static ViewSchedule GetScheduleByExtendedDataScheduleInfo(Document document, string configurationUid)
        {
            if (string.IsNullOrWhiteSpace(configurationUid)) return null;
            var schema = ScheduleInfo.GetSchema();
            return new FilteredElementCollector(document).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().FirstOrDefault(s =>
            {
                // A schedule with no entity of this schema gives an invalid entity, so it is
                // skipped. The first match wins.
                var entity = s.GetEntity(schema);
                return entity.IsValid() && entity.Get<string>(ScheduleInfo.ConfigurationUidField) == configurationUid;
            });
        }
    }
}
