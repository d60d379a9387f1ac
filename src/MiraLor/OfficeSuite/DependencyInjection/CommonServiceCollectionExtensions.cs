using System.IO;
using AppInfo;
using MiraLor.DialogServices;
using MiraLor.MSConnect;
using MiraLor.RecentFiles;
using MiraLor.Utils.Analytics;
using OfficeSuite.Logging;
using OfficeSuite.Settings;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Logging;
using QuareFen.Office.AppMode;
using QuareFen.Office.AutoUpdate;
using QuareFen.Wpf.AccentMarks;

namespace OfficeSuite.DependencyInjection
{
    /// <summary>
    /// Registers the services that every application of the suite resolves.
    /// </summary>
    public static class CommonServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the suite's common services for one of its products: the message bus, the
        /// shared settings, the account and application mode, analytics, dialogs, the log, the
        /// application's identity and the file menu's services (web addresses, document recovery,
        /// templates, profile pictures).
        /// </summary>
        public static void RegisterCommonDependencies(this IServiceCollection services, ProductType product)
        {
            services.AddSingleton<IEventAggregator, EventAggregator>();
            services.AddSingleton<ISharedSettingsRepository>(_ => new SharedSettingsRepository(PathConstants.SharedSettingsFile));
            services.AddSingleton<IMSConnectService>(_ => MSConnect.Instance);
            services.AddSingleton<IApplicationMode>(_ => MSConnect.Instance.ApplicationMode);
            services.AddSingleton<IGA4Analytics, GA4Analytics>();
            services.AddSingleton<IDialogsService, DialogsService>();
            services.AddSingleton<AccentMarksInputService, AccentMarksInputService>();
            services.AddSingleton<LoggerWriterFileManager>(_ => Log.FileManager
                ?? (Log.FileManager = new LoggerWriterFileManager(Path.Combine(PathConstants.ApplicationDataDirectory, "Logs"), "OfficeSuite.log")));
            services.AddSingleton<ILogger, Logger>();
            services.AddSingleton<IAppInfo>(_ => new ApplicationInfo(product));
            services.RegisterFileMenuDependencies();
        }

        /// <summary>
        /// Registers the services of a desktop installation, which updates itself through its
        /// update channel.
        /// </summary>
        public static void RegisterCommonWpfDependencies(this IServiceCollection services, bool isPremium, bool isAdministrative)
        {
            RegisterUpdateServices(services);
        }

        /// <summary>
        /// Registers the services of a Store installation; the store updates it, and the update
        /// channel only reports the channel followed.
        /// </summary>
        public static void RegisterCommonUwpDependencies(this IServiceCollection services, bool isPremium, bool isAdministrative)
        {
            RegisterUpdateServices(services);
        }

        private static void RegisterUpdateServices(IServiceCollection services)
        {
            services.AddSingleton<IUpdateChannelStore, UpdateChannelStore>();
            services.AddTransient<IBetaChannelViewModel, BetaChannelViewModel>();
        }

        /// <summary>
        /// Registers the repository of recent files, kept in the application's settings.
        /// </summary>
        public static void RegisterRecentFilesRepository(this IServiceCollection services)
        {
            services.AddSingleton<IRecentFilesRepository>(provider =>
                new RecentFilesRepository((IApplicationSettingsRepository)provider.GetService(typeof(IApplicationSettingsRepository))));
        }
    }
}
