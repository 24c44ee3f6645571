namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>What a grouping node of a browser's tree stands for: the column it groups by and the value.</summary>
    public class BidBrowserTreeViewTag
    {
        public BidBrowserTreeViewTag(string fieldName, object fieldValue, object data = null)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            Data = data;
        }

        public string FieldName { get; }
        public object FieldValue { get; }
        public object Data { get; }
    }
}
