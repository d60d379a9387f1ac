using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings
{
    /// <summary>
    /// The settings of the running application, kept in the file the application names.
    /// </summary>
    public interface IApplicationSettingsRepository : ISettingsRepository
    {
    }
}
