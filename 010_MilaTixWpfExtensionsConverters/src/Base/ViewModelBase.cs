using System;

namespace MilaTix.Wpf.Extensions.Base
{
    /// <summary>
    /// View model of a window: the window calls ViewLoaded when loaded, asks CanClose before closing and then
    /// CloseView; the view model raises Close(result) to have its window closed with that dialog result.
    /// </summary>
    public abstract class ViewModelBase : BindableBase
    {
        public event Action<bool> Close;

        public virtual void ViewLoaded()
        {
        }

        public virtual bool CanClose(object parameter)
        {
            return true;
        }

        public virtual void CloseView(bool result)
        {
            Close?.Invoke(result);
        }
    }
}
