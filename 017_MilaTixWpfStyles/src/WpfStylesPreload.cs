namespace MilaTix.Wpf.Styles
{
    /// <summary>
    /// Created by Preloader.Load so that the styles library is loaded before any XAML that names it is parsed.
    /// </summary>
    public class WpfStylesPreload
    {
    }
}
