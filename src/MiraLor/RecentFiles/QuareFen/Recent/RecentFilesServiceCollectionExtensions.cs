using MiraLor.RecentFiles;
using OfficeSuite.DependencyInjection;
using OfficeSuite.Settings;

namespace QuareFen.Recent
{
    /// <summary>
    /// Registers where the recent files are kept.
    /// </summary>
    public static class RecentFilesServiceCollectionExtensions
    {
        /// <summary>
        /// The recent files go into the application's settings, so the application settings must
        /// be registered before they are first read.
        /// </summary>
        public static void RegisterRecentFilesRepository(this IServiceCollection services)
        {
            services.AddSingleton<IRecentFilesRepository>(provider =>
                new RecentFilesRepository((IApplicationSettingsRepository)provider.GetService(typeof(IApplicationSettingsRepository))));
        }
    }
}
