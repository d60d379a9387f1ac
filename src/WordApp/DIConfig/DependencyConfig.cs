/*
 * Sets up the application's dependency injection container at startup. Setup creates the
 * application scope and registers services in a fixed order: a few app-specific bindings first,
 * then the settings storage and migrator, then the shared Documents dependencies, then either the
 * UWP or the WPF platform bindings, and last the recent-files repository.
 */
using MiraLor;
using MiraLor.Controls.Dialogs.WelcomeOnboarding;
using MiraLor.NewFeatures;
using MiraLor.Preferences;
using MiraLor.Settings;
using MiraLor.Utils;
using MiraLor.Utils.UWP;
using OfficeSuite;
using OfficeSuite.DependencyInjection;
using OfficeSuite.DependencyInjection.UnityAdapter;
using OfficeSuite.Settings;
using System.IO;
using WordApp.Settings;
using WordApp.Settings.Migrations;
using WordApp.Utils;

namespace WordApp.DIConfig
{
    public static class DependencyConfig
    {
        /// <summary>
        /// Relative file name only; RegisterApplicationSettings joins it to
        /// PathConstants.ApplicationDataDirectory to form the full settings path.
        /// </summary>
        private const string ApplicationSettingsPath = "documents-settings.dat";
        
        public static void Setup()
        {
            IServiceScope scope = ServiceScope.CreateApplicationScope();
            IServiceCollection services = scope.Services;

            services.AddTransient<WhatIsNewFeatures, DocumentsWhatIsNew>();
            // The dispatcher wrapper is a singleton, so every consumer shares one instance, while
            // the two neighbouring registrations build a new object on each resolve.
            services.AddSingleton<WordApp.Utils.IDispatcher, DispatcherWrapper>();
            services.AddTransient<IWelcomeDialogData, WordWelcomeDialogData>();

            RegisterApplicationSettings(services);

            RegisterCommonDependencies(services);

            RegisterPlatformSpecificDependencies(services);
            
            services.RegisterRecentFilesRepository();
        }

        private static void RegisterCommonDependencies(IServiceCollection services)
        {
            services.RegisterCommonDependencies(ProductType.Documents);
        }

        private static void RegisterPlatformSpecificDependencies(IServiceCollection services)
        {
            // Only one platform set is registered, and the choice depends on what a fresh
            // UwpIdentifier reports at startup. Both branches pass isPremium and isAdministrative
            // as true.
            if(((IUwpIdentifier)new UwpIdentifier()).IsRunningAsUwp())
            {
                services.RegisterCommonUwpDependencies(isPremium: true, isAdministrative: true);
            }
            else
            {
                services.RegisterCommonWpfDependencies(isPremium: true, isAdministrative: true);
            }
        }

        private static void RegisterApplicationSettings(IServiceCollection services)
        {
            // The factory runs on first resolve. The migrator receives the shared settings file
            // path and the Documents settings file path.
            services.AddSingleton<IApplicationSettingsMigrator>(_ 
                => new DocumentsSettingsMigrator(PathConstants.SharedSettingDataFile, PathConstants.DocumentsSettingDataFile));
            services.RegisterApplicationSettingsDependencies(Path.Combine(PathConstants.ApplicationDataDirectory, ApplicationSettingsPath));
        }
    }
}
