/*
 * Shows the tree organizer window with a ViewModelBase DataContext driving its lifecycle. On first
 * load the window moves to the mouse position and ViewLoaded runs, and a close goes ahead only
 * when CanClose(null) allows it.
 */
using MilaTix.Common.UI;
using MilaTix.Wpf.Extensions.Base;
using MilaTix.Wpf.Preload;

using System;
using System.ComponentModel;
using System.Windows;

namespace MilaTix.BimTreeCore.UI.TreeOrganizerViews
{
    public partial class TreeOrganizerMainView : Window
    {
        public TreeOrganizerMainView()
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
                // Cancelling here keeps the window open and its Close subscription in place, so
                // the view model can still ask to close later.
                e.Cancel = true;
                return;
            }
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
        }
        public void CloseView(Boolean b)
        {
            // DialogResult carries b back to the ShowDialog caller. Closing still passes through
            // ViewClosing, where CanClose can cancel it.
            DialogResult = b;
            (DataContext as ViewModelBase).Close -= CloseView;
            Close();
        }
    }
}
