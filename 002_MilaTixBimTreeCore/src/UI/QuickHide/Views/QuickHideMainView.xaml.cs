/*
 * Hosts the quick-hide page as a hidden, floating Revit dockable pane and passes its lifecycle
 * calls to a QuickHideRepresenterModel. ViewLoaded runs in SetModel when the model has no
 * ParentView; otherwise it runs from the one-shot Loaded handler.
 */
using MilaTix.BimTreeCore.ViewModels.BIM;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using MilaTix.Wpf.Extensions.Base;
using MilaTix.Wpf.Preload;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MilaTix.BimTreeCore.UI.QuickHide.Views
{
    public partial class QuickHideMainView : Page, IDockablePaneProvider
    {
        public QuickHideMainView()
        {
            // Runs before InitializeComponent, so it completes before the XAML is parsed.
            Preloader.Load();
            // The handler unsubscribes itself, so only the first Loaded reaches it.
            Loaded += MainView_Loaded;
            InitializeComponent();
        }

        public void SetModel(QuickHideRepresenterModel bimModel)
        {
            DataContext = bimModel;
            if (bimModel.ParentView == null)
                (DataContext as QuickHideRepresenterModel).ViewLoaded();
        }
        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext stays null until SetModel runs, so a page that loads before then skips
            // ViewLoaded.
            if (DataContext as QuickHideRepresenterModel != null)
                (DataContext as QuickHideRepresenterModel).ViewLoaded();
            Loaded -= MainView_Loaded;
        }
        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var viewModel = DataContext as ViewModelBaseWithUIValidation;
            // When CanClose(null) returns false, the close is cancelled and the view model stays
            // subscribed.
            if (!viewModel.CanClose(null))
            {
                e.Cancel = true;
                return;
            }
            viewModel.Close -= CloseView;
            viewModel.CloseView(true);
        }
        private void CloseView(Boolean b)
        {
            (DataContext as QuickHideRepresenterModel).Close -= CloseView;
        }
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.FrameworkElement.Height = 500;
            data.FrameworkElement.Width = 500;
            data.InitialState.DockPosition = DockPosition.Floating;
            // Revit's Rectangle takes left, top, right and bottom, so the floating pane starts at
            // (100,100) and measures 600 by 420.
            Rectangle rect = new Rectangle(100, 100, 700, 520);
            data.InitialState.SetFloatingRectangle(rect);
            data.VisibleByDefault = false;
        }
    }
}
