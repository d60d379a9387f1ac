using System;
using System.Collections.Generic;

namespace QuareFen.Configuration.LocalStorageSettings
{
    /// <summary>
    /// Tells which section of a settings file changed and which of its values.
    /// </summary>
    public class SettingsChangedEventArgs : EventArgs
    {
        public SettingsChangedEventArgs(Type settingsType, string sectionName, IReadOnlyList<string> changedProperties)
        {
            SettingsType = settingsType;
            SectionName = sectionName;
            ChangedProperties = changedProperties;
        }

        public Type SettingsType { get; }

        public string SectionName { get; }

        public IReadOnlyList<string> ChangedProperties { get; }
    }
}
