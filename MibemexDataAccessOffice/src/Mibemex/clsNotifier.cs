/*
 * Base for bindable classes: a setter can be one SetNotifyField call that stores the value and
 * raises PropertyChanged with the given name.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Mibemex
{
    public class clsNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Stores the value and raises PropertyChanged only when it differs.</summary>
        protected void SetNotifyField<T>(ref T field, T value, string propertyName)
        {
            // Uses T's Equals, so for a reference type without an override, only a different
            // instance counts as a change.
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
