/*
 * Defines three attached Visibility properties that any DependencyObject, such as a window, can
 * carry and XAML can read. Two of them default to Visible and one defaults to Collapsed. Each
 * property has a static Get/Set pair that only reads or writes the element's own value store.
 */
namespace MilaTix.Wpf.Styles.AttachedProperties
{
	using System.Windows;
    using System.Windows.Controls;

    public static class WindowButtonProperties
	{
		/// <summary>
		/// Registered with plain FrameworkPropertyMetadata and no inherit flag, so the value does
		/// not flow down to child elements. An element that never sets it reads Visible.
		/// </summary>
		public static readonly DependencyProperty MinimizeVisibleProperty =
            DependencyProperty.RegisterAttached("MinimizeVisible", typeof(Visibility), typeof(WindowButtonProperties),
                new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// XAML resolves the attached syntax through Get/Set methods named after the registered
        /// name. The cast unboxes the stored object and holds because the property is typed
        /// Visibility.
        /// </summary>
        public static Visibility GetMinimizeVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(MinimizeVisibleProperty);
        }

        public static void SetMinimizeVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(MinimizeVisibleProperty, value);
        }

		public static readonly DependencyProperty MaximizeVisibleProperty =
            DependencyProperty.RegisterAttached("MaximizeVisible", typeof(Visibility), typeof(WindowButtonProperties),
                new FrameworkPropertyMetadata(Visibility.Visible));
        
        public static Visibility GetMaximizeVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(MaximizeVisibleProperty);
        }

        public static void SetMaximizeVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(MaximizeVisibleProperty, value);
        }

		/// <summary>
		/// Unlike the two button properties, this one defaults to Collapsed, so it stays hidden
		/// until an element sets it.
		/// </summary>
		public static readonly DependencyProperty WindowIconAsXamlImageVisibleProperty =
            DependencyProperty.RegisterAttached("WindowIconAsXamlImageVisible", typeof(Visibility), typeof(WindowButtonProperties),
                new FrameworkPropertyMetadata(Visibility.Collapsed));

        public static Visibility GetWindowIconAsXamlImageVisible(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(WindowIconAsXamlImageVisibleProperty);
        }

        public static void SetWindowIconAsXamlImageVisible(DependencyObject obj, Visibility value)
        {
            obj.SetValue(WindowIconAsXamlImageVisibleProperty, value);
        }
    }
}
