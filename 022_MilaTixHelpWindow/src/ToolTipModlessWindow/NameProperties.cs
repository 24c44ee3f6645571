/*
 * Defines the attached string NameProperty, empty by default; HelpWindowBase builds the help key
 * from it, with spaces removed, for elements that have no Name.
 */
using System.Windows;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public static class NameProperties
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("NameProperty", typeof(string), typeof(NameProperties),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static string GetNameProperty(DependencyObject obj)
        {
            return (string)obj.GetValue(NameProperty);
        }

        public static void SetNameProperty(DependencyObject obj, string value)
        {
            obj.SetValue(NameProperty, value);
        }
    }
}
