using MilaTix.Wpf.Styles;

namespace MilaTix.Wpf.Controls
{
    /// <summary>
    /// Theme values for code: the value of a key in the theme loaded now, or null when the theme has none.
    /// </summary>
    public static class SharedResources
    {
        public static object GetResource(ThemeResourceKey key)
        {
            return Theme.Current.ThemeResourceValues.TryGetValue(key, out var value) ? value : null;
        }
    }
}
