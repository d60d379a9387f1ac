/*
 * Registers the settings migrations for this app, pairing each migration class with its number (1
 * and 2), and passes them with the shared and module settings file paths to the
 * DynamicSettingsMigrator base.
 */
namespace WordApp.Settings.Migrations
{
    using OfficeSuite.Settings;
    using OfficeSuite.Settings.Migrations;

    using MiraLor.Settings.Migrations;

    internal class DocumentsSettingsMigrator : DynamicSettingsMigrator, IApplicationSettingsMigrator
    {
        /// <summary>
        /// Describes settings migrations.
        /// </summary>
        private static readonly IMigrationDefinition[] migrations = new IMigrationDefinition[]
        {
            new MigrationDefinition<DocumentsSettingsMigration_1>(1),
            new MigrationDefinition<DocumentsSettingsMigration_2>(2)
        };

        public DocumentsSettingsMigrator(string sharedSettingsFilePath, string moduleSettingsFilePath)
            : base(sharedSettingsFilePath, moduleSettingsFilePath, migrations)
        {
        }
    }
}
