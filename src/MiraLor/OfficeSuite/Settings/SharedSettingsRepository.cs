using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings
{
    /// <summary>
    /// The suite's shared settings over their JSON file.
    /// </summary>
    public class SharedSettingsRepository : JsonSettingsRepository, ISharedSettingsRepository
    {
        public SharedSettingsRepository(string filePath)
            : base(filePath)
        {
        }
    }
}
