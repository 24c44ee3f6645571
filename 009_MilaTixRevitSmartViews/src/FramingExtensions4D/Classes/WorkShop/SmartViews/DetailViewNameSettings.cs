namespace MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>How made views are named: the element's mark (or stack name), the separator, then the rule's name.</summary>
    public class DetailViewNameSettings
    {
        public string Separator { get; set; } = " - ";

        public string GetViewName(string elementName, string ruleName)
        {
            return elementName + Separator + ruleName;
        }
    }
}
