namespace MilaTix.Wpf.Extensions
{
    /// <summary>
    /// Constructing it forces the extensions' assembly to load before the first window opens; they live in this
    /// same assembly, so nothing more is needed.
    /// </summary>
    public class WpfStylesPreload
    {
        public WpfStylesPreload()
        {
        }
    }
}
