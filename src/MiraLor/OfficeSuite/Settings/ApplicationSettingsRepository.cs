using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings
{
    /// <summary>
    /// The application's settings over the JSON file the application names.
    /// </summary>
    public class ApplicationSettingsRepository : JsonSettingsRepository, IApplicationSettingsRepository
    {
        public ApplicationSettingsRepository(string filePath)
            : base(filePath)
        {
        }
    }
}
