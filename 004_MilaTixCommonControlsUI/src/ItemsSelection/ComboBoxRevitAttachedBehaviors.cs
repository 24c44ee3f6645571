using System.Windows;
using System.Windows.Input;

namespace MilaTix.CommonControls.UI.ItemsSelection
{
    /// <summary> Behaviors, attached to combobox, created, due to problems of combobox in Revit windows</summary>
    public static class ComboBoxRevitAttachedBehaviors
    {
        /// <summary> Dependency property LoadedCommand</summary>
        public static DependencyProperty LoadedCommandProperty = DependencyProperty.RegisterAttached(
            "LoadedCommand",
            typeof(ICommand),
            typeof(ComboBoxRevitAttachedBehaviors),
            new PropertyMetadata(null, OnLoadedCommandChanged));

        /// <summary>
        /// Runs on every change of the attached value; each non-null command adds its own one-shot
        /// Loaded handler, and clearing the value to null removes none already added.
        /// </summary>
        private static void OnLoadedCommandChanged(DependencyObject depObj,
            DependencyPropertyChangedEventArgs e)
        {
            // A null value or a non-FrameworkElement target attaches nothing.
            if (depObj is FrameworkElement element && e.NewValue is ICommand)
            {
                var command = e.NewValue as ICommand;
                element.Loaded += OnElementLoaded(element, command);
            }
        }

        /// <summary> Событие срабатывает когда uielement загружен.
        /// Данное событие используется вместо события Loaded в комбобоксе, так как это событие возникает слишком рано и списка еще нет.
        /// Также типа интересное событие - DataContextChanged</summary>
        public static RoutedEventHandler OnElementLoaded(FrameworkElement frameworkElement, ICommand command)
        {
            RoutedEventHandler handler = null;
            // Assigned after declaration so the lambda can refer to itself and unsubscribe, making
            // the command run once on the first Loaded only.
            handler = (o, args) =>
            {
                // The element itself is the command parameter, not its DataContext.
                command.Execute(frameworkElement);
                frameworkElement.Loaded -= handler;
            };
            return handler;
        }

        /// <summary> Get dependency value</summary>
        public static ICommand GetLoadedCommand(DependencyObject depObj)
        {
            return (ICommand)depObj.GetValue(LoadedCommandProperty);
        }

        /// <summary> Set dependency value</summary>
        public static void SetLoadedCommand(DependencyObject depObj, ICommand value)
        {
            depObj.SetValue(LoadedCommandProperty, value);
        }
    }
}
