using System.Collections.Generic;
using System.Windows.Media;

namespace MilaTix.Wpf.Styles
{
    /// <summary>
    /// The program's current theme. LoadThemeType switches every window of the program at once: the values that
    /// SharedResources hands out come from the loaded theme.
    /// </summary>
    public static class Theme
    {
        private static readonly Dictionary<ThemeType, IThemeResources> _themes = new Dictionary<ThemeType, IThemeResources>
        {
            { ThemeType.Light, new ThemeResources(false) },
            { ThemeType.Dark, new ThemeResources(true) },
        };

        public static ThemeType ThemeType { get; private set; } = ThemeType.Light;

        public static void LoadThemeType(ThemeType themeType)
        {
            ThemeType = themeType;
        }

        internal static IThemeResources Current => _themes[ThemeType];
    }

    /// <summary>
    /// Values of one theme, by key. Brushes are frozen, so they can be shared by every grid cell.
    /// </summary>
    internal class ThemeResources : IThemeResources
    {
        public Dictionary<ThemeResourceKey, object> ThemeResourceValues { get; set; } = new Dictionary<ThemeResourceKey, object>();

        public ThemeResources(bool dark)
        {
            // Parameter cells: one tint per parameter source, grey for what can't be edited.
            Add(ThemeResourceKey.Grid_TransparentColor, Colors.Transparent);
            Add(ThemeResourceKey.Grid_GroupingParameter, dark ? Color.FromRgb(0x4A, 0x4A, 0x5A) : Color.FromRgb(0xD9, 0xD9, 0xE6));
            Add(ThemeResourceKey.Grid_ImutableParameter, dark ? Color.FromRgb(0x3C, 0x3C, 0x3C) : Color.FromRgb(0xE6, 0xE6, 0xE6));
            Add(ThemeResourceKey.Grid_ParameterSource_CalculatedWithTransaction, dark ? Color.FromRgb(0x5C, 0x4B, 0x2A) : Color.FromRgb(0xFF, 0xF2, 0xCC));
            Add(ThemeResourceKey.Grid_ParameterSource_CustomWithTransaction, dark ? Color.FromRgb(0x4B, 0x2E, 0x4B) : Color.FromRgb(0xF4, 0xDD, 0xF4));
            Add(ThemeResourceKey.Grid_ParameterSource_TypeWithTransaction, dark ? Color.FromRgb(0x2A, 0x45, 0x5C) : Color.FromRgb(0xDD, 0xEB, 0xF7));
            Add(ThemeResourceKey.Grid_ParameterSource_TypeSharedWithTransaction, dark ? Color.FromRgb(0x1F, 0x3A, 0x66) : Color.FromRgb(0xBD, 0xD7, 0xEE));
            Add(ThemeResourceKey.Grid_ParameterSource_GlobalWithTransaction, dark ? Color.FromRgb(0x5C, 0x33, 0x2A) : Color.FromRgb(0xFC, 0xE4, 0xD6));
            Add(ThemeResourceKey.Grid_ParameterSource_GlobalSharedWithTransaction, dark ? Color.FromRgb(0x66, 0x2A, 0x1F) : Color.FromRgb(0xF8, 0xCB, 0xAD));
            Add(ThemeResourceKey.Grid_ParameterSource_InstanceSharedWithTransaction, dark ? Color.FromRgb(0x2A, 0x5C, 0x36) : Color.FromRgb(0xC6, 0xEF, 0xCE));
            Add(ThemeResourceKey.Grid_ParameterSource_InstanceWithTransaction, dark ? Color.FromRgb(0x33, 0x4D, 0x33) : Color.FromRgb(0xE2, 0xF0, 0xD9));
        }

        private void Add(ThemeResourceKey key, Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            ThemeResourceValues[key] = brush;
        }
    }
}
