/*
 * Theme.LoadThemeType calls For to swap in one of the two dictionaries built here, and
 * Theme.GetValue reads keys from it. SharedResources turns each Color into a frozen WPF brush, and
 * SharedResourcesExtensions hands the Color to WinForms unchanged. Each call of For builds a new
 * instance with its own dictionary, so nothing is shared between the themes or between loads.
 */
namespace MilaTix.Wpf.Styles
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// The colours of the light and the dark theme, by key. Only the keys the program reads have a value.
    /// </summary>
    internal class ThemeResources : IThemeResources
    {
        /// <summary>
        /// Values are typed object, but every entry here is a System.Drawing.Color. For any other
        /// value, GetColor gives Color.Empty and GetResource passes the value through unchanged, so
        /// a non-colour value would only reach the WPF callers.
        /// </summary>
        public Dictionary<ThemeResourceKey, object> ThemeResourceValues { get; set; }

        /// <summary>
        /// Any value other than Dark gets the light colours, including a theme type that has no
        /// case of its own here.
        /// </summary>
        public static ThemeResources For(ThemeType themeType) =>
            themeType == ThemeType.Dark ? Dark() : Light();

        /// <summary>
        /// Light and Dark define the same twenty keys. A key added to only one of them gives null
        /// from Theme.GetValue once the other theme is loaded. Keys that share a colour, such as
        /// Color_GroupingParameter, Grid_GroupingParameter and Theme7_ControlBrushKey (226, 239,
        /// 218), are separate entries, so each one must be changed on its own. Alpha 255 keeps
        /// every brush opaque except the Transparent one.
        /// </summary>
        private static ThemeResources Light() => new ThemeResources
        {
            ThemeResourceValues = new Dictionary<ThemeResourceKey, object>
            {
                [ThemeResourceKey.Color_GroupingParameter] = Color.FromArgb(255, 226, 239, 218),
                [ThemeResourceKey.Grid_TransparentColor] = Color.Transparent,
                [ThemeResourceKey.Grid_GroupingParameter] = Color.FromArgb(255, 226, 239, 218),
                [ThemeResourceKey.Grid_ImutableParameter] = Color.FromArgb(255, 230, 230, 230),
                [ThemeResourceKey.Grid_ParameterSource_CalculatedWithTransaction] = Color.FromArgb(255, 255, 242, 204),
                [ThemeResourceKey.Grid_ParameterSource_CustomWithTransaction] = Color.FromArgb(255, 252, 228, 214),
                [ThemeResourceKey.Grid_ParameterSource_TypeWithTransaction] = Color.FromArgb(255, 221, 235, 247),
                [ThemeResourceKey.Grid_ParameterSource_TypeSharedWithTransaction] = Color.FromArgb(255, 189, 215, 238),
                [ThemeResourceKey.Grid_ParameterSource_GlobalWithTransaction] = Color.FromArgb(255, 237, 226, 246),
                [ThemeResourceKey.Grid_ParameterSource_GlobalSharedWithTransaction] = Color.FromArgb(255, 218, 200, 235),
                [ThemeResourceKey.Grid_ParameterSource_InstanceSharedWithTransaction] = Color.FromArgb(255, 226, 246, 244),
                [ThemeResourceKey.Grid_ParameterSource_InstanceWithTransaction] = Color.White,
                [ThemeResourceKey.Theme7_ControlBrushKey] = Color.FromArgb(255, 226, 239, 218),
                [ThemeResourceKey.Theme8_ControlBrushKey] = Color.FromArgb(255, 230, 230, 230),
                [ThemeResourceKey.Theme9_ControlBrushKey] = Color.White,
                [ThemeResourceKey.Theme10_ControlBrushKey] = Color.FromArgb(255, 226, 246, 244),
                [ThemeResourceKey.Theme11_ControlBrushKey] = Color.FromArgb(255, 221, 235, 247),
                [ThemeResourceKey.Theme14_ControlBrushKey] = Color.FromArgb(255, 255, 242, 204),
                [ThemeResourceKey.Theme15_ControlBrushKey] = Color.FromArgb(255, 248, 203, 173),
                [ThemeResourceKey.Theme44_ControlBrushKey] = Color.FromArgb(255, 252, 228, 214),
            }
        };

        /// <summary>
        /// Each dark key pairs with the light key of the same name. For example,
        /// Grid_ParameterSource_InstanceWithTransaction goes from White to (45, 45, 48), and
        /// Theme9_ControlBrushKey matches it in both themes. Grid_TransparentColor stays
        /// Transparent in both.
        /// </summary>
        private static ThemeResources Dark() => new ThemeResources
        {
            ThemeResourceValues = new Dictionary<ThemeResourceKey, object>
            {
                [ThemeResourceKey.Color_GroupingParameter] = Color.FromArgb(255, 56, 87, 35),
                [ThemeResourceKey.Grid_TransparentColor] = Color.Transparent,
                [ThemeResourceKey.Grid_GroupingParameter] = Color.FromArgb(255, 56, 87, 35),
                [ThemeResourceKey.Grid_ImutableParameter] = Color.FromArgb(255, 64, 64, 64),
                [ThemeResourceKey.Grid_ParameterSource_CalculatedWithTransaction] = Color.FromArgb(255, 102, 85, 30),
                [ThemeResourceKey.Grid_ParameterSource_CustomWithTransaction] = Color.FromArgb(255, 110, 60, 35),
                [ThemeResourceKey.Grid_ParameterSource_TypeWithTransaction] = Color.FromArgb(255, 31, 56, 100),
                [ThemeResourceKey.Grid_ParameterSource_TypeSharedWithTransaction] = Color.FromArgb(255, 47, 84, 150),
                [ThemeResourceKey.Grid_ParameterSource_GlobalWithTransaction] = Color.FromArgb(255, 72, 45, 96),
                [ThemeResourceKey.Grid_ParameterSource_GlobalSharedWithTransaction] = Color.FromArgb(255, 96, 60, 128),
                [ThemeResourceKey.Grid_ParameterSource_InstanceSharedWithTransaction] = Color.FromArgb(255, 28, 84, 80),
                [ThemeResourceKey.Grid_ParameterSource_InstanceWithTransaction] = Color.FromArgb(255, 45, 45, 48),
                [ThemeResourceKey.Theme7_ControlBrushKey] = Color.FromArgb(255, 56, 87, 35),
                [ThemeResourceKey.Theme8_ControlBrushKey] = Color.FromArgb(255, 64, 64, 64),
                [ThemeResourceKey.Theme9_ControlBrushKey] = Color.FromArgb(255, 45, 45, 48),
                [ThemeResourceKey.Theme10_ControlBrushKey] = Color.FromArgb(255, 28, 84, 80),
                [ThemeResourceKey.Theme11_ControlBrushKey] = Color.FromArgb(255, 31, 56, 100),
                [ThemeResourceKey.Theme14_ControlBrushKey] = Color.FromArgb(255, 102, 85, 30),
                [ThemeResourceKey.Theme15_ControlBrushKey] = Color.FromArgb(255, 130, 60, 30),
                [ThemeResourceKey.Theme44_ControlBrushKey] = Color.FromArgb(255, 110, 60, 35),
            }
        };
    }
}
