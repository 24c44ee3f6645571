namespace MilaTix.Wpf.Controls
{
    /// <summary>
    /// Created before a window is parsed so that the shared controls and resources are loaded; in the one
    /// assembly there is nothing more to do.
    /// </summary>
    public class Preload
    {
    }
}
