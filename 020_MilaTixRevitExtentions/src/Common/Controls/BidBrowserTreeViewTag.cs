namespace MilaTix.Revit.Extentions.Common.Controls
{
    /// <summary>What a grouping node of a browser tree stands for: a field, its value and the object behind it.</summary>
    public class BidBrowserTreeViewTag
    {
        public string FieldName;
        public object FieldValue;
        public object Tag;

        public BidBrowserTreeViewTag(string fieldName, object fieldValue, object tag)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            Tag = tag;
        }
    }
}
