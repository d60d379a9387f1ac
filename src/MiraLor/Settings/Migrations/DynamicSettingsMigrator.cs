using System;
using System.Collections.Generic;
using System.Linq;
using OfficeSuite.Settings;
using OfficeSuite.Settings.Migrations;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Logging;

namespace MiraLor.Settings.Migrations
{
    /// <summary>
    /// Runs an application's settings migrations in the order of their versions, starting after
    /// the version stored in the repository. Dynamic migrations read the old shared and module
    /// settings files. A migration that throws stops the run; the version stays at the last one
    /// that finished, so the failed one runs again next time.
    /// </summary>
    public class DynamicSettingsMigrator : IApplicationSettingsMigrator
    {
        private readonly string sharedSettingsFilePath;
        private readonly string moduleSettingsFilePath;
        private readonly IReadOnlyList<IMigrationDefinition> migrations;

        public DynamicSettingsMigrator(string sharedSettingsFilePath, string moduleSettingsFilePath, IEnumerable<IMigrationDefinition> migrations)
        {
            this.sharedSettingsFilePath = sharedSettingsFilePath;
            this.moduleSettingsFilePath = moduleSettingsFilePath;
            this.migrations = migrations.OrderBy(m => m.Version).ToList();
        }

        public void Migrate(ISettingsRepository settingsRepository)
        {
            int version = settingsRepository.Read<IMigrationSettings>().Version;
            List<IMigrationDefinition> pending = migrations.Where(m => m.Version > version).ToList();
            if (pending.Count == 0)
            {
                return;
            }

            DynamicSettingsNode sharedSettings = DynamicSettingsNode.Load(sharedSettingsFilePath);
            DynamicSettingsNode moduleSettings = DynamicSettingsNode.Load(moduleSettingsFilePath);

            foreach (IMigrationDefinition definition in pending)
            {
                ISettingsMigration migration = definition.CreateMigration();
                if (migration is DynamicSettingsMigration dynamicMigration)
                {
                    dynamicMigration.DynamicSettings = sharedSettings;
                    dynamicMigration.ModuleSettings = moduleSettings;
                }

                try
                {
                    migration.Execute(settingsRepository);
                }
                catch (Exception ex)
                {
                    Log.WriteRelease("SettingsMigration", "Migration to version {0} failed: {1}", definition.Version, ex);
                    return;
                }

                settingsRepository.Write<IMigrationSettings>(settings => settings.Version = definition.Version);
                Log.WriteRelease("SettingsMigration", "Settings migrated to version {0}", definition.Version);
            }
        }
    }
}
