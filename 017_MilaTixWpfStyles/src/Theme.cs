namespace MilaTix.Wpf.Styles
{
    /// <summary>
    /// The theme in use (light until another is loaded) and its resource values.
    /// </summary>
    public static class Theme
    {
        private static IThemeResources _resources = ThemeResources.For(ThemeType.Light);

        public static ThemeType ThemeType { get; private set; } = ThemeType.Light;

        public static void LoadThemeType(ThemeType themeType)
        {
            _resources = ThemeResources.For(themeType);
            ThemeType = themeType;
        }

        /// <summary>The value of a key in the current theme, or null when the theme has none.</summary>
        internal static object GetValue(ThemeResourceKey key) =>
            _resources.ThemeResourceValues.TryGetValue(key, out var value) ? value : null;
    }
}
