namespace MilaTix.Wpf.Controls
{
    /// <summary>
    /// Created by Preloader.Load so that the controls library is loaded before any XAML that names it is parsed.
    /// </summary>
    public class Preload
    {
    }
}
