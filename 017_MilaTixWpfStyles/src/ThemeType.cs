/*
 * Two theme variants, Light and Dark, with fixed values 0 and 1.
 */
namespace MilaTix.Wpf.Styles
{
    public enum ThemeType : int
    {
        Light = 0,
        Dark = 1,
    }
}
