/*
 * Runs a dialog window whose ViewModelBase DataContext controls loading and closing. Loaded places
 * the window near the mouse and calls ViewLoaded once. Closing asks CanClose before the window may
 * close. CloseView sets DialogResult and then closes the window.
 */
using MilaTix.Common.UI;
using MilaTix.Wpf.Extensions.Base;
using MilaTix.Wpf.Preload;

using System;
using System.ComponentModel;
using System.Windows;

namespace MilaTix.BimTreeCore.UI.TreeOrganizerViews
{
    public partial class ItemsSelectionWindow : Window
    {
        public ItemsSelectionWindow()
        {
            Preloader.Load();
            Closing += ViewClosing;
            Loaded += MainView_Loaded;
            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            WindowStateSettingsHelper.SetFormLocationByMouse(this);
            (DataContext as ViewModelBase).ViewLoaded();
            Loaded -= MainView_Loaded;
        }
        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var viewModel = DataContext as ViewModelBase;
            if (!viewModel.CanClose(null))
            {
                e.Cancel = true;
                return;
            }
            // The handler is detached before CloseView(true) runs, so a Close event raised by the
            // view model cannot re-enter this window while it is already closing.
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
        }
        public void CloseView(Boolean b)
        {
            DialogResult = b;
            (DataContext as ViewModelBase).Close -= CloseView;
            Close();
        }
    }
}
