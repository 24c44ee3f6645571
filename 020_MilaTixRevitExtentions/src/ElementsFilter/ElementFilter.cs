using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Global;

namespace MilaTix.Revit.Extentions.ElementsFilter
{
    /// <summary>Builds the filter tree of the model's elements by grouping levels and matches elements to its filters.</summary>
    public static class ElementFilter
    {
        /// <summary>The levels as a chain, or null for none.</summary>
        public static GroupingNodeInfo FormFilterList(IEnumerable<string> levels)
        {
            GroupingNodeInfo first = null, last = null;
            foreach (var level in levels ?? Enumerable.Empty<string>())
            {
                var node = new GroupingNodeInfo(level);
                if (first == null) first = node; else last.NextLevelInfo = node;
                last = node;
            }
            return first;
        }

        /// <summary>An element's value at a level: its category, family, type, level or discipline, else the parameter of that name.</summary>
        public static string GetFieldValue(ElementInfoCS info, string field)
        {
            switch (field)
            {
                case GlobalConstants.Global_Category: return info.Category ?? "";
                case GlobalConstants.Global_Family: return info.Family ?? "";
                case GlobalConstants.Global_Type: return info.Type ?? "";
                case GlobalConstants.Global_Level: return info.Level ?? "";
                case GlobalConstants.Global_Functionality: return MyCategories.GetFunctionality(info.Element.Category);
                default:
                    var p = info.Element.LookupParameter(field);
                    return p == null ? "" : p.StorageType == StorageType.String ? p.AsString() ?? "" : p.AsValueString() ?? "";
            }
        }

        /// <summary>
        /// Adds an element's branch to the tree (one node per level value). Extra filters, when given, must match the
        /// element, and the nodes' filters carry the conditions of the one that matched.
        /// </summary>
        public static void FormFilterTree(ElementInfoCS info, GroupingNodeInfo levels, ref TreeNode rootNode, IEnumerable<ElementFilterInfo> elementFilters)
        {
            ElementFilterInfo extra = null;
            if (elementFilters != null && elementFilters.Any())
            {
                extra = elementFilters.FirstOrDefault(f => f != null && FilterElementMatch(info, new[] { f }));
                if (extra == null) return;
            }
            var node = rootNode;
            var conditions = new List<ElementFilterCondition>();
            for (var level = levels; level != null; level = level.NextLevelInfo)
            {
                var value = GetFieldValue(info, level.filterTypeString);
                conditions.Add(new ElementFilterCondition(level.filterTypeString, value));
                var child = node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Name == value);
                if (child == null)
                {
                    child = node.Nodes.Add(value, string.IsNullOrEmpty(value) ? "<>" : value);
                    child.Tag = extra == null ? new ElementFilterInfo(conditions) : ExtendFilters(new[] { new ElementFilterInfo(conditions) }, new[] { extra }).First();
                    child.Checked = node.Checked;
                }
                node = child;
            }
        }

        /// <summary>Whether the element meets all conditions of at least one filter.</summary>
        public static bool FilterElementMatch(ElementInfoCS info, IEnumerable<ElementFilterInfo> filters) =>
            filters.Where(f => f != null).Any(f => f.Conditions.All(c => GetFieldValue(info, c.Field) == c.Value));

        /// <summary>Each filter joined with each extra filter (both conditions must hold); without extra filters, the filters.</summary>
        public static IEnumerable<ElementFilterInfo> ExtendFilters(IEnumerable<ElementFilterInfo> filters, IEnumerable<ElementFilterInfo> extraFilters)
        {
            if (extraFilters == null || !extraFilters.Any()) return filters.ToList();
            return filters.SelectMany(f => extraFilters.Select(e => new ElementFilterInfo(f.Conditions.Concat(e.Conditions.Where(c => !f.Conditions.Any(x => x.Field == c.Field)))))).ToList();
        }
    }
}
