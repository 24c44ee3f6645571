using System.Windows;

namespace MilaTix.Common.UI
{
    /// <summary>A window's saved size and position (an empty size means nothing was saved).</summary>
    public class WindowStateSettings
    {
        public Size WindowSize { get; set; } = Size.Empty;
        public Point WindowLocation { get; set; }
    }
}
