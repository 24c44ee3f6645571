using System.Collections.Generic;
using System.Linq;

namespace MilaTix.Revit.Extentions.ElementsFilter
{
    /// <summary>One condition of a filter: a grouping level and the value an element must have there.</summary>
    public class ElementFilterCondition
    {
        public string Field;
        public string Value;

        public ElementFilterCondition() { }
        public ElementFilterCondition(string field, string value) { Field = field; Value = value; }
    }

    /// <summary>
    /// The filter of one node of the filter tree: the values of the levels from the top down to the node (for
    /// example Category = Walls, Level = Level 1). Two filters are equal when their conditions are.
    /// </summary>
    public class ElementFilterInfo
    {
        public List<ElementFilterCondition> Conditions = new List<ElementFilterCondition>();

        public ElementFilterInfo() { }
        public ElementFilterInfo(IEnumerable<ElementFilterCondition> conditions) { Conditions = conditions.Select(c => new ElementFilterCondition(c.Field, c.Value)).ToList(); }

        public override bool Equals(object obj) =>
            obj is ElementFilterInfo other && other.Conditions.Count == Conditions.Count &&
            Conditions.Zip(other.Conditions, (a, b) => a.Field == b.Field && a.Value == b.Value).All(x => x);

        public override int GetHashCode() => Conditions.Aggregate(17, (h, c) => h * 31 + (c.Field + "=" + c.Value).GetHashCode());

        public override string ToString() => string.Join(", ", Conditions.Select(c => c.Field + "=" + c.Value));
    }
}
