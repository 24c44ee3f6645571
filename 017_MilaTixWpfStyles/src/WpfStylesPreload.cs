namespace MilaTix.Wpf.Styles
{
    /// <summary>
    /// Constructing it forces the styles' assembly to load before the first window opens; the styles live in this
    /// same assembly, so nothing more is needed.
    /// </summary>
    public class WpfStylesPreload
    {
        public WpfStylesPreload()
        {
        }
    }
}
