using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MilaTix.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of bindable models: SetProperty stores a new value and raises PropertyChanged; an equal value raises nothing.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
