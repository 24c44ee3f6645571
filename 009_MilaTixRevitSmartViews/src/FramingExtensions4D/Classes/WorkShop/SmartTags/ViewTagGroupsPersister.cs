using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>The tags smart tagging placed in a view, kept in the view's extensible storage.</summary>
    public class ViewTagGroupsPersister
    {
        private static readonly Guid SchemaGuid = new Guid("6A1C0F7E-93D2-4B5E-8F61-2C7B4D9E0A38");
        private const string TagIdsField = "TagIds";
        private readonly View _view;

        public ViewTagGroupsPersister(View view)
        {
            _view = view;
        }

        private static Schema GetSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null) return schema;
            var builder = new SchemaBuilder(SchemaGuid).SetSchemaName("SmartTagsViewTagGroups");
            builder.AddArrayField(TagIdsField, typeof(ElementId));
            return builder.Finish();
        }

        public List<ElementId> GetAll()
        {
            var entity = _view.GetEntity(GetSchema());
            return entity.IsValid() ? entity.Get<IList<ElementId>>(TagIdsField).ToList() : new List<ElementId>();
        }

        public void Add(IEnumerable<ElementId> tagIds)
        {
            var entity = new Entity(GetSchema());
            entity.Set<IList<ElementId>>(TagIdsField, GetAll().Union(tagIds).ToList());
            _view.SetEntity(entity);
        }

        /// <summary>Forgets the view's tags (the kept record only; the tags stay in the view).</summary>
        public void DeleteAll()
        {
            var entity = new Entity(GetSchema());
            entity.Set<IList<ElementId>>(TagIdsField, new List<ElementId>());
            _view.SetEntity(entity);
        }
    }
}
