/*
 * Builds publicly readable and writable Revit extensible-storage schemas under the constructor's
 * name, each with one map field from Guid keys to values of type T, or string when no type is
 * given.
 */
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MilaTix.Revit.FramingDimensioning.Common.Factories
{
    public class SchemaFactory : IFactory<Schema, System.Guid>
    {
        private string _name;

        public SchemaFactory(string name)
        {
            _name = name;
        }

        public Schema Create(System.Guid id)
        {
            return Create<string>(id);
        }

        public Schema Create<T>(System.Guid id)
        {
            var b = new SchemaBuilder(id);
            b.SetReadAccessLevel(AccessLevel.Public);
            b.SetWriteAccessLevel(AccessLevel.Public);
            b.SetSchemaName(_name);
            // Every schema from this factory gets this same single map field, whose name is fixed
            // as "name".
            b.AddMapField("name", typeof(System.Guid), typeof(T));
            return b.Finish();
        }
    }
}
