using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MilaTix.Revit.SmartViews.Starts
{
    /// <summary>
    /// Keeps on an element, in extensible storage, the ids of the views made for it and the name of the view
    /// configuration they were made with. Besides its own views, an element keeps the views it is attached to
    /// (views made for other elements that show it), with their configuration name. Stack views keep the stack
    /// view's name before the configuration name ("stack\config") and, after the view ids and the stacked
    /// elements, the id of the element that gave the stack's direction.
    /// </summary>
    public class SmartViewElementDataPerisistance
    {
        private static readonly Guid SchemaGuid = new Guid("5B0E2C0D-7C55-4C1A-9A3B-3E0F1D2A6C41");
        private const string ViewIdsField = "ViewIds";
        private const string ConfigNameField = "ConfigName";
        private const string AttachedViewIdsField = "AttachedViewIds";
        private const string AttachedConfigNameField = "AttachedConfigName";

        private readonly bool _useForStackElements;
        private readonly bool _isDimension;

        public SmartViewElementDataPerisistance(bool useForStackElements = false, bool isDimension = false)
        {
            _useForStackElements = useForStackElements;
            _isDimension = isDimension;
        }

        private static Schema GetSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null) return schema;
            var builder = new SchemaBuilder(SchemaGuid).SetSchemaName("SmartViewsElementData");
            builder.AddArrayField(ViewIdsField, typeof(ElementId));
            builder.AddSimpleField(ConfigNameField, typeof(string));
            builder.AddArrayField(AttachedViewIdsField, typeof(ElementId));
            builder.AddSimpleField(AttachedConfigNameField, typeof(string));
            return builder.Finish();
        }

        /// <summary>The stored ids: the element's own views (or, when attached, the views it is attached to).</summary>
        public IList<ElementId> RetrieveDataFromElement(Element element, bool attached = false)
        {
            var entity = element.GetEntity(GetSchema());
            if (!entity.IsValid()) return new List<ElementId>();
            return entity.Get<IList<ElementId>>(attached ? AttachedViewIdsField : ViewIdsField).ToList();
        }

        /// <summary>The configuration name stored with the element's own views; empty when it has none.</summary>
        public string GetSmartViewsConfigName(Element element)
        {
            var entity = element.GetEntity(GetSchema());
            return entity.IsValid() ? entity.Get<string>(ConfigNameField) ?? "" : "";
        }

        /// <summary>
        /// Rewrites the element's own (or attached) store: the ids and the configuration name; a stack view's name
        /// goes before the configuration name and the direction element's id after the ids. Null ids and name clear
        /// the store.
        /// </summary>
        public void StoreDataInElement(Element element, IList<ElementId> ids, string configName, string stackViewName, ElementId stackDirectionElementId, bool attached = false)
        {
            var schema = GetSchema();
            var entity = element.GetEntity(schema);
            if (!entity.IsValid()) entity = new Entity(schema);

            var list = ids?.ToList() ?? new List<ElementId>();
            if (stackDirectionElementId != null && stackDirectionElementId != ElementId.InvalidElementId) list.Add(stackDirectionElementId);
            var name = configName ?? "";
            if (!string.IsNullOrEmpty(stackViewName) && !string.IsNullOrEmpty(name)) name = stackViewName + "\\" + name;

            entity.Set<IList<ElementId>>(attached ? AttachedViewIdsField : ViewIdsField, list);
            entity.Set(attached ? AttachedConfigNameField : ConfigNameField, name);
            element.SetEntity(entity);
        }

        /// <summary>
        /// Stores the views made for the element with their configuration. The views also become attached views of
        /// each other element in the list (stacked elements), so deleting them can clean those elements up.
        /// </summary>
        public void AddViewIdsSchemaToElement(Element element, List<ElementId> viewIds, string configName, string stackViewName = null, ElementId stackDirectionElementId = null)
        {
            StoreDataInElement(element, viewIds, configName, _useForStackElements ? stackViewName : null, _useForStackElements ? stackDirectionElementId : null);

            var doc = element.Document;
            var views = viewIds.Where(id => doc.GetElement(id) is View).ToList();
            foreach (var other in viewIds.Where(id => id != element.Id).Select(doc.GetElement).Where(e => e != null && !(e is View)))
            {
                var attached = RetrieveDataFromElement(other, true).Union(views).ToList();
                StoreDataInElement(other, attached, configName, null, null, true);
            }
        }
    }
}
