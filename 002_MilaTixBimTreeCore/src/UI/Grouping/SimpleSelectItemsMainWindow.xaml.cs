/*
 * Code-behind for a dialog window driven by the ViewModelBase in its DataContext. It tells the
 * view model once that the window has loaded, lets the view model veto closing, and closes with a
 * dialog result.
 */
using System.ComponentModel;
using System.Windows;

namespace MilaTix.BimTreeCore.UI.Grouping
{
    public partial class SimpleSelectItemsMainWindow : Window
    {
        public SimpleSelectItemsMainWindow()
        {
            Wpf.Preload.Preloader.Load();

            Closing += ViewClosing;
            Loaded += MainView_Loaded;

            InitializeComponent();
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            ((Wpf.Extensions.Base.ViewModelBase)DataContext).ViewLoaded();
            // Removing the handler keeps ViewLoaded to a single call, even if WPF raises Loaded
            // again.
            Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            var dataContext = (Wpf.Extensions.Base.ViewModelBase)DataContext;
            // Returning with Cancel set keeps the window open and skips the handler removal and
            // the CloseView call below.
            if (!dataContext.CanClose(null))
            {
                e.Cancel = true;
                return;
            }

            dataContext.Close -= CloseView;
            dataContext.CloseView(true);
        }

        public void CloseView(bool b)
        {
            // WPF accepts DialogResult only for a window opened with ShowDialog. Close then raises
            // Closing, so ViewClosing still asks CanClose.
            DialogResult = b;
            ((Wpf.Extensions.Base.ViewModelBase)DataContext).Close -= CloseView;
            Close();
        }
    }
}
