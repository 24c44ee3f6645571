/*
 * Opens the grouping tree organizer window and ties it to a ViewModelBase DataContext. The
 * one-shot Loaded handler positions the window by the mouse and calls ViewLoaded, while
 * ViewClosing lets CanClose(null) veto the close.
 */
using MilaTix.Common.UI;
using MilaTix.Wpf.Extensions.Base;
using MilaTix.Wpf.Preload;

using System;
using System.ComponentModel;
using System.Windows;

namespace MilaTix.BimTreeCore.UI.TreeOrganizerViews
{
    public partial class TreeOrganizerMainViewWithGrouping : Window
    {
        public TreeOrganizerMainViewWithGrouping()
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
