// Stand-in for the host CAD program's API (Autodesk.Revit.DB): schedules (a view listing a category's elements by
// fields), their definition, fields, sort/group fields (read back by index) and filters. Not the real API.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only these two kinds exist here; Revit's ScheduleFieldType also has kinds such as Count and
    /// Formula.
    /// </summary>
    public enum ScheduleFieldType { Instance = 0, ElementType = 1 }
    /// <summary>
    /// Only an equality filter exists here; Revit's ScheduleFilterType also has comparisons such as
    /// NotEqual, GreaterThan and Contains.
    /// </summary>
    public enum ScheduleFilterType { Equal = 2 }

    public partial class SchedulableField
    {
        public SchedulableField(ScheduleFieldType fieldType, ElementId parameterId) { FieldType = fieldType; ParameterId = parameterId; }
        public ScheduleFieldType FieldType { get; }
        public ElementId ParameterId { get; }
    }

    public partial class ScheduleFieldId
    {
        internal ScheduleFieldId(int index) { IntegerValue = index; }
        public int IntegerValue { get; }
    }

    public partial class ScheduleField
    {
        internal ScheduleField(ScheduleFieldId id, SchedulableField field) { FieldId = id; ParameterId = field.ParameterId; }
        public ScheduleFieldId FieldId { get; }
        public ElementId ParameterId { get; }
    }

    public partial class ScheduleSortGroupField
    {
        public ScheduleSortGroupField(ScheduleFieldId fieldId) { FieldId = fieldId; }
        public ScheduleFieldId FieldId { get; }
    }

    public partial class ScheduleFilter
    {
        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, string value) { FieldId = fieldId; FilterType = filterType; Value = value; }
        public ScheduleFieldId FieldId { get; }
        public ScheduleFilterType FilterType { get; }
        public string Value { get; }
    }

    public partial class ScheduleDefinition
    {
        private readonly ViewSchedule _schedule;
        private readonly List<ScheduleField> _fields = new List<ScheduleField>();
        private readonly List<ScheduleSortGroupField> _sort = new List<ScheduleSortGroupField>();
        private readonly List<ScheduleFilter> _filters = new List<ScheduleFilter>();

        internal ScheduleDefinition(ViewSchedule schedule) { _schedule = schedule; }

        public ElementId CategoryId => _schedule.CategoryId;

        /// <summary>The fields a schedule of its category can show: the parameters its elements and their types have.</summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            var doc = _schedule.Document;
            var elements = doc.Elements.Where(e => e.Category != null && e.Category.Id == CategoryId && !(e is ElementType)).ToList();
            var fields = new List<SchedulableField>();
            foreach (var e in elements)
            {
                foreach (Parameter p in e.Parameters)
                    if (!fields.Any(f => f.ParameterId == p.Id)) fields.Add(new SchedulableField(ScheduleFieldType.Instance, p.Id));
                if (doc.GetElement(e.GetTypeId()) is ElementType t)
                    foreach (Parameter p in t.Parameters)
                        if (!fields.Any(f => f.ParameterId == p.Id)) fields.Add(new SchedulableField(ScheduleFieldType.ElementType, p.Id));
            }
            return fields;
        }

        public ScheduleField AddField(SchedulableField field)
        {
            _schedule.Document.EnsureModifiable();
            var f = new ScheduleField(new ScheduleFieldId(_fields.Count), field);
            _fields.Add(f);
            return f;
        }

        public int GetFieldCount() => _fields.Count;
        public ScheduleField GetField(int index) => _fields[index];
        public void AddSortGroupField(ScheduleSortGroupField field) { _schedule.Document.EnsureModifiable(); _sort.Add(field); }
        public int GetSortGroupFieldCount() => _sort.Count;
        public void AddFilter(ScheduleFilter filter) { _schedule.Document.EnsureModifiable(); _filters.Add(filter); }
        public int GetFilterCount() => _filters.Count;
        public ScheduleFilter GetFilter(int index) => _filters[index];
    }

    public partial class ViewSchedule : View
    {
        internal ViewSchedule() { }
        internal ElementId CategoryId { get; private set; } = ElementId.InvalidElementId;
        private ScheduleDefinition _definition;
        public ScheduleDefinition Definition => _definition ?? (_definition = new ScheduleDefinition(this));

        public static ViewSchedule CreateSchedule(Document doc, ElementId categoryId)
        {
            return doc.CreateElement(new ViewSchedule
            {
                Category = Category.GetCategory(doc, BuiltInCategory.OST_Views), ViewType = ViewType.Schedule, CategoryId = categoryId,
                Name = (Category.GetCategory(doc, (BuiltInCategory)(int)categoryId.Value)?.Name ?? "Schedule") + " Schedule " + doc.Elements.OfType<ViewSchedule>().Count()
            });
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class ScheduleDefinition
    {
        public ScheduleSortGroupField GetSortGroupField(int index) => _sort[index];
    }
}
