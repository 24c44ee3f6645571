using System.Windows;

namespace MilaTix.Common.UI
{
    /// <summary>
    /// A window's saved size and position (device-independent units).
    /// </summary>
    public class WindowStateSettings
    {
        public Size WindowSize { get; set; }
        public Point WindowLocation { get; set; }
    }
}
