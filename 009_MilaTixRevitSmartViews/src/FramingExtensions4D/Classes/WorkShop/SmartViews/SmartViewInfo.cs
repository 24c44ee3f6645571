using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>What a made view keeps about its making: a copy of its view rule, in the view's extensible storage.</summary>
    public class SmartViewInfo<T> where T : SmartViewConfigItem
    {
        private static readonly Guid SchemaGuid = new Guid("0D7E3F52-61A4-4E38-9C0B-5A1B9E7C2F14");
        private const string ItemField = "SmartViewConfigItem";

        public SmartViewInfo(T item)
        {
            SmartViewConfigItem = item;
        }

        public T SmartViewConfigItem { get; }

        private static Schema GetSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null) return schema;
            var builder = new SchemaBuilder(SchemaGuid).SetSchemaName("SmartViewInfo");
            builder.AddSimpleField(ItemField, typeof(string));
            return builder.Finish();
        }

        /// <summary>Stores the rule on the view (inside a transaction).</summary>
        public void Persist(View view)
        {
            var writer = new StringWriter();
            // the rule is kept as the rule kind the view was made by
            new XmlSerializer(typeof(SmartViewConfigItem), new[] { typeof(AssemblyViewConfigItem) }).Serialize(writer, SmartViewConfigItem);
            var entity = new Entity(GetSchema());
            entity.Set(ItemField, writer.ToString());
            view.SetEntity(entity);
        }

        /// <summary>The rule the view was made by; null for a view that was not made by a rule.</summary>
        public static SmartViewInfo<T> GetPersisted(View view)
        {
            var entity = view.GetEntity(GetSchema());
            if (!entity.IsValid()) return null;
            var text = entity.Get<string>(ItemField);
            if (string.IsNullOrEmpty(text)) return null;
            var item = new XmlSerializer(typeof(SmartViewConfigItem), new[] { typeof(AssemblyViewConfigItem) }).Deserialize(new StringReader(text)) as T;
            return item == null ? null : new SmartViewInfo<T>(item);
        }
    }
}
