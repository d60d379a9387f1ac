using System;
using System.ComponentModel;
using MiraLor.ResourceManagement;

namespace WordApp
{
    /// <summary>
    /// Holds whether the shared Redo/Repeat command redoes or repeats, so that its button can show
    /// the matching label and icon. XAML binds to State as a static property.
    /// </summary>
    public static class RedoRepeatManager
    {
        private static RedoRepeatState _state = RedoRepeatState.Repeat;

        /// <summary>
        /// Raised after a static property has changed; WPF listens to it for bindings to State.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

        public static RedoRepeatState State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(State)));
                }
            }
        }
    }
}
