using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings
{
    /// <summary>
    /// Brings the application's settings up to date with the current version, moving values kept
    /// in older stores into the repository.
    /// </summary>
    public interface IApplicationSettingsMigrator
    {
        /// <summary>
        /// Runs every migration newer than the version stored in the repository, in order, and
        /// stores the version reached.
        /// </summary>
        void Migrate(ISettingsRepository settingsRepository);
    }
}
