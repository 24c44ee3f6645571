namespace MilaTix.Wpf.Styles
{
    /// <summary>
    /// Created before a window is parsed so that the styles and the current theme are loaded.
    /// </summary>
    public class WpfStylesPreload
    {
        public WpfStylesPreload()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Theme).TypeHandle);
        }
    }
}
