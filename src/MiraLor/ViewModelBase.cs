using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MiraLor
{
    /// <summary>
    /// Base class of the view models: raises PropertyChanged for the views bound to them.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after a property of the view model has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property, or for the calling property when no name
        /// is given. A null or empty name tells the bindings that every property has changed.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the stored one.
        /// Returns whether the value changed.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Stores the value; when it differs from the stored one, runs action and then raises
        /// PropertyChanged. Returns whether the value changed.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, Action action, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            action?.Invoke();
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
