/*
 * Defines the attached bool IsHelperKey, false by default, which marks an element for hover help;
 * HelpWindowBase attaches mouse handlers only where it is true.
 */
using System.Windows;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public static class HelperProperties
    {
        public static readonly DependencyProperty IsHelperKeyProperty =
            DependencyProperty.RegisterAttached("IsHelperKey", typeof(bool), typeof(HelperProperties),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static bool GetIsHelperKey(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsHelperKeyProperty);
        }

        public static void SetIsHelperKey(DependencyObject obj, bool value)
        {
            obj.SetValue(IsHelperKeyProperty, value);
        }
    }
}
