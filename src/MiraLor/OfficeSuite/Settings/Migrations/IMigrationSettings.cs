using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings.Migrations
{
    /// <summary>
    /// The version of the last migration that ran on a repository; 0 before any.
    /// </summary>
    [GenerateSettingsRepositoryExtensionMethods("SettingsMigration")]
    public interface IMigrationSettings
    {
        int Version { get; set; }
    }
}
