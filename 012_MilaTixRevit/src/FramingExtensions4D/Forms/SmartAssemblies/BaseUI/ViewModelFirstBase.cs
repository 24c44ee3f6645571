using System;
using System.ComponentModel;
using System.Windows;

namespace MilaTix.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI
{
    /// <summary>
    /// A view model that owns its window: it becomes the window's data context, and closing goes
    /// through it so the window's result is kept in ShowResult.
    /// </summary>
    public abstract class ViewModelFirstBase<TView> : INotifyPropertyChanged where TView : Window
    {
        protected ViewModelFirstBase(TView view)
        {
            View = view;
            View.DataContext = this;
        }

        public TView View { get; }

        public bool ShowResult { get; protected set; }

        /// <summary>
        /// Raised by CloseView with the result; with no handler the window closes at once.
        /// </summary>
        public event Action<bool> Close;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void CloseView(bool result)
        {
            if (Close != null)
            {
                Close(result);
                return;
            }
            ShowResult = result;
            View.Close();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
