using QuareFen.Configuration.LocalStorageSettings;

namespace OfficeSuite.Settings
{
    /// <summary>
    /// Typed access to the file association settings of a repository.
    /// </summary>
    public static class IFileAssociationSettingsExtensions
    {
        public static T Read<T>(ISettingsRepository repository) where T : class, IFileAssociationSettings
        {
            return repository.Read<T>();
        }

        public static void Write(ISettingsRepository repository, IFileAssociationSettings settings)
        {
            repository.Write(settings);
        }
    }
}
