namespace MilaTix.Wpf.Common
{
    /// <summary>
    /// Created by Preloader.Load so that this library is loaded before any XAML that names it is parsed.
    /// </summary>
    public class Preload
    {
    }
}
