/*
 * Keeps MeasuredDimension records in one element's extensible storage entity as a map from record
 * id to the record's text form. Every change reads the whole map, edits it and writes a new entity
 * back, so writes need an open transaction on the element's document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using MilaTix.Common.ValueProviders.Implementations;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Providers;

namespace MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>The dimensions kept on an element (a view), by their ids, in its extensible storage.</summary>
    public class DimensionGroupEntityRepository
    {
        private readonly QuickProvider<Element> _element;
        private readonly DimensionSchemaProvider _schema;
        private readonly Func<MeasuredDimension, Guid> _id;

        public DimensionGroupEntityRepository(QuickProvider<Element> element, DimensionSchemaProvider schema, Func<MeasuredDimension, Guid> id)
        {
            _element = element;
            _schema = schema;
            _id = id;
        }

        private IDictionary<Guid, string> Read()
        {
            var entity = _element.Provide().GetEntity(_schema.Provide());
            // An element that has no entity of this schema yet reads as an empty map; a stored map
            // is copied into a new Dictionary so that Save can change it.
            return entity.IsValid() ? new Dictionary<Guid, string>(entity.Get<IDictionary<Guid, string>>("name")) : new Dictionary<Guid, string>();
        }

        private void Write(IDictionary<Guid, string> map)
        {
            var entity = new Entity(_schema.Provide());
            entity.Set("name", map);
            _element.Provide().SetEntity(entity);
        }

        public List<MeasuredDimension> GetAll()
        {
            return Read().Select(kv => MeasuredDimension.Parse(kv.Key, kv.Value)).ToList();
        }

        public void Save(IEnumerable<MeasuredDimension> dimensions)
        {
            var map = Read();
            // The key comes from the id function given at construction: a record whose key is
            // already stored replaces the old text, and the other kept records stay.
            foreach (var d in dimensions) map[_id(d)] = d.ToString();
            Write(map);
        }

        /// <summary>Deletes the kept dimensions that are still in the document, and forgets them all.</summary>
        public void DeleteAll()
        {
            var doc = _element.Provide().Document;
            foreach (var d in GetAll())
            {
                var id = new ElementId(d.DimensionId);
                // Only ids that still resolve to a Dimension are deleted; ids already gone, or now
                // held by another kind of element, are left alone.
                if (doc.GetElement(id) is Dimension) doc.Delete(id);
            }
            Write(new Dictionary<Guid, string>());
        }
    }
}
