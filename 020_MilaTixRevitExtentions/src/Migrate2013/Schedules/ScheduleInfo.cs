using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MilaTix.Revit.Extentions.Migrate2013.Schedules
{
    /// <summary>The saved bid data configuration (its UID) a schedule was made for, kept in the schedule's extensible storage.</summary>
    public class ScheduleInfo
    {
        internal static readonly Guid SchemaGuid = new Guid("3E6B1D52-7C0A-4F8E-9B21-5D4C8A7F6E10");
        internal const string ConfigurationUidField = "ConfigurationUID";

        public ScheduleInfo(string configurationUid)
        {
            ConfigurationUid = configurationUid;
        }

        public string ConfigurationUid { get; }

        internal static Schema GetSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null) return schema;
            var builder = new SchemaBuilder(SchemaGuid).SetSchemaName("BidDataScheduleInfo");
            builder.AddSimpleField(ConfigurationUidField, typeof(string));
            return builder.Finish();
        }

        /// <summary>Keeps the UID on the schedule (needs an open transaction).</summary>
        public void PersistOn(ViewSchedule schedule)
        {
            var entity = new Entity(GetSchema());
            entity.Set(ConfigurationUidField, ConfigurationUid);
            schedule.SetEntity(entity);
        }
    }
}
