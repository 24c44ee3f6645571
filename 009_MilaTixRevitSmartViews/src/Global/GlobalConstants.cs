namespace MilaTix.Global
{
    /// <summary>Values shared by the tools for the whole session.</summary>
    public static class GlobalConstants
    {
        /// <summary>The running tool's name; it names its settings folder.</summary>
        public static string ToolNameSmartViews { get; set; } = "SmartViews";
    }
}
