using System.Drawing;
using MilaTix.Wpf.Styles;

namespace MilaTix.Wpf.Controls
{
    /// <summary>
    /// The current theme's colours for WinForms controls.
    /// </summary>
    public static class SharedResourcesExtensions
    {
        /// <summary>The colour of a key; a key with no colour in the theme gives Color.Empty.</summary>
        public static Color GetColor(ThemeResourceKey key) =>
            Theme.GetValue(key) is Color color ? color : Color.Empty;
    }
}
