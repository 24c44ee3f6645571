/*
 * Checks the conversion of hex codes to Revit colours, and the theme colour lookup before and
 * after a theme switch.
 */
using MilaTix.ElementUtils.ColorUtilities;
using MilaTix.Wpf.Controls;
using MilaTix.Wpf.Styles;
using Xunit;

namespace MilaTix.Tests
{
    public class ColorTests
    {
        [Fact]
        public void GenerateRevitColor_ReadsRgbAndDropsAlpha_AndRefusesShortCodes()
        {
            // Eight hex digits read as alpha, red, green and blue: FF is dropped, and 1A, 2B and
            // 3C give 26, 43 and 60.
            var c = RevitColorUtils.GenerateRevitColor("FF1A2B3C");
            Assert.Equal((26, 43, 60), (c.Red, c.Green, c.Blue));
            Assert.Null(RevitColorUtils.GenerateRevitColor("1A2B"));
            Assert.Null(RevitColorUtils.GenerateRevitColor(""));
        }
    
        [Fact]
        public void ThemeColours_FollowTheLoadedTheme()
        {
            // Theme state is global, so the finally block restores the light theme even when an
            // assertion fails, and later tests run on it.
            try
            {
                Theme.LoadThemeType(ThemeType.Light);
                var light = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme9_ControlBrushKey);
                Theme.LoadThemeType(ThemeType.Dark);
                var dark = SharedResourcesExtensions.GetColor(ThemeResourceKey.Theme9_ControlBrushKey);

                Assert.Equal(System.Drawing.Color.White.ToArgb(), light.ToArgb());
                Assert.NotEqual(light, dark);
                Assert.Equal(ThemeType.Dark, Theme.ThemeType);
                // 020 reads key 246 by number: the keys added at the end left it in place.
                Assert.Equal(SharedResourcesExtensions.GetColor(ThemeResourceKey.Color_GroupingParameter), SharedResourcesExtensions.GetColor((ThemeResourceKey)246));
                // WindowBorder is expected to resolve to Color.Empty rather than to a theme
                // colour.
                Assert.Equal(System.Drawing.Color.Empty, SharedResourcesExtensions.GetColor(ThemeResourceKey.WindowBorder));
            }
            finally
            {
                Theme.LoadThemeType(ThemeType.Light);
            }
        }
    }
}
