/*
 * Handles the caption buttons of a window template kept in a resource dictionary. Each handler
 * finds its window through the clicked button's TemplatedParent, so the buttons work only inside a
 * template applied to a Window. Close, minimize and maximize act on that window directly, and the
 * theme button flips the global theme between dark and light. The help and sync buttons publish
 * events on the global Prism event aggregator instead, for subscribers such as HelpWindowBase.
 */
using MilaTix.HelpWindow.Events;
using MilaTix.Wpf.Common;
using MilaTix.Wpf.Styles;
using MilaTix.HelpWindow.ToolTipModlessWindow;
using Prism.Events;
using System.Windows;
using System.Windows.Controls;

namespace MilaTix.HelpWindow
{
    public partial class HelpWindowTemplate : ResourceDictionary
    {
        private IEventAggregator _eventAggregator;

        public HelpWindowTemplate()
        {
            InitializeComponent();
            // This is the same global aggregator HelpWindowBase subscribes on, which is how the
            // help button reaches those windows.
            _eventAggregator = EventAggregatorProvider.GetGlobalEventAggregator();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            var window = ((Button)sender).TemplatedParent as Window;
            window.Close();
        }

        private void OnMaximizeRestoreClick(object sender, RoutedEventArgs e)
        {
            var window = ((Button)sender).TemplatedParent as Window;

            // Any state other than Normal, including Minimized, goes back to Normal.
            if (window.WindowState == WindowState.Normal)
            {
                window.WindowState = WindowState.Maximized;
            }
            else
            {
                window.WindowState = WindowState.Normal;
            }
        }

        private void OnMinimizeClick(object sender, RoutedEventArgs e)
        {
            var window = ((Button)sender).TemplatedParent as Window;
            window.WindowState = WindowState.Minimized;
        }

        private void OnThemeClick(object sender, RoutedEventArgs e)
        {
            var currentMode = Wpf.Styles.Theme.ThemeType;
            Wpf.Styles.Theme.LoadThemeType(currentMode == ThemeType.Dark ? ThemeType.Light : ThemeType.Dark);
        }

        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            // The as cast yields null for a templated window that is not a HelpWindowBase, and
            // then nothing is published; each HelpWindowBase ignores payloads whose ViewId is not
            // its own Guid.
            var window = ((Button)sender).TemplatedParent as HelpWindowBase;

            if (window != null)
            {
                _eventAggregator.GetEvent<PressWindowsChromeHelpButtonEvent>().Publish(new PressWindowsChromeHelpButtonPayload
                {
                    ViewId = window.Guid,
                    FormFunctionName = window.FormFunctionName
                });
            }
        }

        private void OnSyncClick(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("Are you sure you want to synchronize e-help content?", "E-Helps Synchronization", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                _eventAggregator.GetEvent<PressWindowsChromeSyncButtonEvent>().Publish();
            }
        }
    }
}
