using System;
using OfficeSuite.Settings.Migrations;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Logging;

namespace MiraLor.Settings.Migrations
{
    /// <summary>
    /// A migration step that copies values from the settings stores of older versions, read as
    /// untyped trees: DynamicSettings is the shared store, ModuleSettings the application's own.
    /// A member missing from a tree reads as null; a cast converts a stored value to the type cast
    /// to, and throws when it cannot.
    /// </summary>
    public abstract class DynamicSettingsMigration : ISettingsMigration
    {
        protected DynamicSettingsMigration()
        {
        }

        /// <summary>
        /// The old shared settings; null when they could not be read.
        /// </summary>
        public dynamic DynamicSettings { get; internal set; }

        /// <summary>
        /// The old settings of the application; null when they could not be read.
        /// </summary>
        public dynamic ModuleSettings { get; internal set; }

        public abstract void Execute(ISettingsRepository settingsRepository);

        /// <summary>
        /// Runs one part of the migration; a failure is logged with the part's description and
        /// does not stop the other parts.
        /// </summary>
        protected void RunSafelyAndLogOnFail(Action action, string description)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Log.WriteRelease("SettingsMigration", "{0} failed in {1}: {2}", description, GetType().Name, ex.Message);
            }
        }
    }
}
