/*
 * One help entry as read from JSON: a lookup Key and the HTML Content shown for it.
 */
namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public class HelpItem
    {
        public string ProductName { get; set; }
        public string Key { get; set; }
        public string AreaName { get; set; }
        public string Content { get; set; }

        public HelpItem()
        {
        }
    }
}
