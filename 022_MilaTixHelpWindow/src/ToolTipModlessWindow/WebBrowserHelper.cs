/*
 * Attached property that lets a binding push an HTML string into a WebBrowser, which renders it
 * through NavigateToString each time the bound value changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace MilaTix.HelpWindow.ToolTipModlessWindow;

public class WebBrowserHelper
{
    public static readonly DependencyProperty BodyProperty =
    DependencyProperty.RegisterAttached("Body", typeof(string), typeof(WebBrowserHelper), new PropertyMetadata(OnBodyChanged));

    public static string GetBody(DependencyObject dependencyObject)
    {
        return (string)dependencyObject.GetValue(BodyProperty);
    }

    public static void SetBody(DependencyObject dependencyObject, string body)
    {
        dependencyObject.SetValue(BodyProperty, body);
    }

    /// <summary>
    /// Any failure, such as a target that is not a WebBrowser, is swallowed.
    /// </summary>
    private static void OnBodyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        try
        {
            WebBrowser webBrowser = d as WebBrowser;
            webBrowser.NavigateToString((string)e.NewValue);
        }
        catch (System.Exception)
        {
        }
    }
}
