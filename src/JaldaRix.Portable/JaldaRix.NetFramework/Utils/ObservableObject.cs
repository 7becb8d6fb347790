/*
 * SetProperty is called from a property setter and stores a new value, then raises a change under
 * the setter's name. A value equal by default equality is left alone: nothing is raised and the
 * method returns false.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JaldaRix.NetFramework.Model;

namespace JaldaRix.NetFramework.Utils
{
    public abstract class ObservableObject : NotifyPropertyChanged
    {
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
