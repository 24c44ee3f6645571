/*
 * Gives the extensible storage schema for kept dimensions under a fixed id: the schema already
 * registered in the session when Schema.Lookup finds it, otherwise one built by the factory under
 * that same id.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using MilaTix.Revit.FramingDimensioning.Common.Factories;

namespace MilaTix.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>The storage schema of the dimensions a view keeps.</summary>
    public class DimensionSchemaProvider
    {
        private static readonly Guid SchemaId = new Guid("9C3B7F7A-2E51-4D0B-A6E2-44D1C7E0B5A3");
        private readonly SchemaFactory _factory;

        public DimensionSchemaProvider(SchemaFactory factory)
        {
            _factory = factory;
        }

        public Schema Provide()
        {
            return Schema.Lookup(SchemaId) ?? _factory.Create(SchemaId);
        }
    }
}
