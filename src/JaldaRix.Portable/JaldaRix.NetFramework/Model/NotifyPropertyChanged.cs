/*
 * A base class for bindable models. OnPropertyChanged raises PropertyChanged for the named
 * property, and does nothing while no handler is attached.
 */
using System.ComponentModel;

namespace JaldaRix.NetFramework.Model
{
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
