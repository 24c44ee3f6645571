namespace MilaTix.Revit.Extentions.ElementsFilter
{
    /// <summary>One grouping level of the filter tree, linked to the next (Category, then Level...).</summary>
    public class GroupingNodeInfo
    {
        public string filterTypeString;
        public GroupingNodeInfo NextLevelInfo;

        public GroupingNodeInfo() { }
        public GroupingNodeInfo(string filterTypeString) { this.filterTypeString = filterTypeString; }
    }
}
