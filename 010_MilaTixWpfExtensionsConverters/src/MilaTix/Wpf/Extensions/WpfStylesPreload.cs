namespace MilaTix.Wpf.Extensions
{
    /// <summary>
    /// Created before a window is parsed so that the converters and markup extensions its XAML names are
    /// loaded; in the one assembly there is nothing more to do.
    /// </summary>
    public class WpfStylesPreload
    {
    }
}
