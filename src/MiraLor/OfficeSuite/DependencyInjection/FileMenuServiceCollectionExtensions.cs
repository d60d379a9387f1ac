/*
 * Registers four services of the file menu window as singletons; RegisterCommonDependencies calls
 * this last, so every product of the suite gets them.
 */
using QuareFen.Office.Controls.FileMenuWindow.Account.ViewModels;
using QuareFen.Office.Controls.FileMenuWindow.FileNew;
using QuareFen.Office.OfficeSuiteUrl;
using QuareFen.Office.Services;

namespace OfficeSuite.DependencyInjection
{
    /// <summary>
    /// Registers the services the file menu window is built with.
    /// </summary>
    public static class FileMenuServiceCollectionExtensions
    {
        public static void RegisterFileMenuDependencies(this IServiceCollection services)
        {
            services.AddSingleton<IOfficeSuiteUrlBuilder, OfficeSuiteUrlBuilder>();
            services.AddSingleton<IRecoveryFilesManager, RecoveryFilesManager>();
            services.AddSingleton<IPaidTemplates, PaidTemplates>();
            // ProfileImages is registered under its own class rather than an interface, so
            // consumers resolve it by that class.
            services.AddSingleton<ProfileImages, ProfileImages>();
        }
    }
}
