using System.Windows;

namespace MilaTix.Common.UI.ViewInitialization.ViewInitiliazers
{
    /// <summary>
    /// Places a window when it opens: over its owner when it has one, otherwise centred on screen.
    /// </summary>
    public class ViewPositionInitializer
    {
        public void Initialize(Window window)
        {
            window.WindowStartupLocation = window.Owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
        }
    }
}
