using System.Windows.Media;
using MilaTix.Wpf.Styles;

namespace MilaTix.Wpf.Controls
{
    /// <summary>
    /// The current theme's resources as WPF values: colours come as frozen brushes.
    /// </summary>
    public static class SharedResources
    {
        /// <summary>The resource of a key, or null when the theme has none.</summary>
        public static object GetResource(ThemeResourceKey key)
        {
            var value = Theme.GetValue(key);
            if (value is System.Drawing.Color c)
            {
                var brush = new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B));
                brush.Freeze();
                return brush;
            }
            return value;
        }
    }
}
