using QuareFen.Configuration.LocalStorageSettings;

namespace WordApp.Settings
{
    /// <summary>
    /// Typed access to the word processor's own settings (IApplicationSettings) of a repository.
    /// </summary>
    internal static class IApplicationSettingsExtensions
    {
        public static T Read<T>(ISettingsRepository repository) where T : class, IApplicationSettings
        {
            return repository.Read<T>();
        }

        public static void Write(ISettingsRepository repository, IApplicationSettings settings)
        {
            repository.Write(settings);
        }
    }
}
