using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings.Migrations
{
    /// <summary>
    /// One step of a settings migration.
    /// </summary>
    public interface ISettingsMigration
    {
        void Execute(ISettingsRepository settingsRepository);
    }
}
