using OfficeSuite.Settings;

namespace OfficeSuite.DependencyInjection
{
    /// <summary>
    /// Registers the settings repositories.
    /// </summary>
    public static class SettingsServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the application's settings repository over the given file. On its first
        /// resolve the repository is brought up to date by the IApplicationSettingsMigrator
        /// registered by then, if there is one.
        /// </summary>
        public static void RegisterApplicationSettingsDependencies(this IServiceCollection services, string settingsFilePath)
        {
            services.AddSingleton<IApplicationSettingsRepository>(provider =>
            {
                var repository = new ApplicationSettingsRepository(settingsFilePath);
                if (services.IsRegistered<IApplicationSettingsMigrator>())
                {
                    ((IApplicationSettingsMigrator)provider.GetService(typeof(IApplicationSettingsMigrator))).Migrate(repository);
                }

                return repository;
            });
        }
    }
}
