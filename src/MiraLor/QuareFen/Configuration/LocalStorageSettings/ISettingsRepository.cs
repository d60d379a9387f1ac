using System;

namespace QuareFen.Configuration.LocalStorageSettings
{
    /// <summary>
    /// Keeps typed settings in a local storage file. A settings type is an interface of read/write
    /// properties; each interface is stored as one section of the file.
    /// </summary>
    public interface ISettingsRepository
    {
        /// <summary>
        /// Raised after a write changed at least one stored value.
        /// </summary>
        event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        /// <summary>
        /// Returns a detached copy of the stored settings; a value never stored gives the
        /// property's DefaultValue, or the type's default.
        /// </summary>
        T Read<T>() where T : class;

        /// <summary>
        /// Stores every property of the settings and saves the file.
        /// </summary>
        void Write<T>(T settings) where T : class;

        /// <summary>
        /// Reads the settings, lets the action change them and stores them, all under one lock.
        /// </summary>
        void Write<T>(Action<T> update) where T : class;

        /// <summary>
        /// Like Write with an action, but the file is saved only when the action changed a value.
        /// </summary>
        void ReadWriteAtomic<T>(Action<T> action) where T : class;
    }
}
