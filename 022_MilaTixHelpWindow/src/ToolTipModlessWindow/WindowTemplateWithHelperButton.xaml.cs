/*
 * Code-behind for a resource dictionary holding a window chrome template; each click handler
 * reaches the owning window through the clicked element's TemplatedParent. The help button
 * publishes PressWindowsChromeHelpButtonEvent on the global aggregator captured in the
 * constructor.
 */
using System.Windows;
using MilaTix.HelpWindow.Events;
using MilaTix.Wpf.Common;
using MilaTix.Wpf.Styles;
using Prism.Events;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public partial class WindowTemplateWithHelperButton : ResourceDictionary
    {
        #region Private Fields
        private IEventAggregator _eventAggregator;
        #endregion .

        #region Constructor
        public WindowTemplateWithHelperButton()
        {
            _eventAggregator = EventAggregatorProvider.GetGlobalEventAggregator();
        }
        #endregion .

        #region Private Methods
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            ((Window)((FrameworkElement)sender).TemplatedParent).Close();
        }

        private void OnMaximizeRestoreClick(object sender, RoutedEventArgs e)
        {
            var window = ((Window)((FrameworkElement)sender).TemplatedParent);
            // Only Normal goes to Maximized; Maximized or Minimized both go back to Normal.
            if (window.WindowState == WindowState.Normal)
            {
                window.WindowState = WindowState.Maximized;
                return;
            }

            window.WindowState = WindowState.Normal;
        }

        private void OnMinimizeClick(object sender, RoutedEventArgs e)
        {
            ((Window)((FrameworkElement)sender).TemplatedParent).WindowState = WindowState.Minimized;
        }

        private void OnThemeClick(object sender, RoutedEventArgs e)
        {
            // Light switches to Dark, and any other theme switches to Light.
            var newTheme = Theme.ThemeType == ThemeType.Light ? ThemeType.Dark : ThemeType.Light;
            Theme.LoadThemeType(newTheme);
        }

        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            // The direct cast throws if the templated parent is another window type; the null
            // check only covers a missing parent.
            var window = (HelpWindowBase)((FrameworkElement)sender).TemplatedParent;
            if (window != null)
            {
                // Without a FormFunctionName, the title with its spaces removed is sent instead,
                // so "Beam Settings" becomes "BeamSettings".
                _eventAggregator.GetEvent<PressWindowsChromeHelpButtonEvent>().Publish(new PressWindowsChromeHelpButtonPayload()
                {
                    ViewId = window.Guid,
                    FormFunctionName = window.FormFunctionName ?? window.Title.Replace(" ", "")
                });
            }
        }
        #endregion
    }
}
