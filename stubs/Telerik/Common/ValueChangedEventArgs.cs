// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using System;

namespace Telerik.XamarinForms.Common
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T previousValue, T newValue)
        {
            PreviousValue = previousValue;
            NewValue = newValue;
        }

        public T PreviousValue { get; }
        public T NewValue { get; }
    }
}
