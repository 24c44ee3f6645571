namespace MilaTix.Wpf.Controls
{
    /// <summary>
    /// Constructing it forces the controls' assembly to load before the first window opens; the controls live in
    /// this same assembly, so nothing more is needed.
    /// </summary>
    public class Preload
    {
        public Preload()
        {
        }
    }
}
