using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings
{
    /// <summary>
    /// The settings shared by all the suite's applications, kept in one file for all of them.
    /// </summary>
    public interface ISharedSettingsRepository : ISettingsRepository
    {
    }
}
