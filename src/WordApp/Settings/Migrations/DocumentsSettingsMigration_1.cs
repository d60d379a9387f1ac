/*
 * Moves settings for the documents app out of a dynamic settings tree and into typed settings
 * objects kept in an ISettingsRepository. Execute runs seven steps in a fixed order, each wrapped
 * with the text of its own lambda. Each step reads one typed settings object from the repository,
 * copies one or more values from DynamicSettings.Documents into it, and writes it back. The
 * application-settings steps each read their object anew, so a later step keeps an earlier step's
 * values only if Read returns what Write stored.
 */
using System.Collections.Generic;
using Microsoft.CSharp.RuntimeBinder;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Serialization;
using MiraLor.Settings.Migrations;

namespace WordApp.Settings.Migrations
{
    internal class DocumentsSettingsMigration_1 : DynamicSettingsMigration
    {
        public override void Execute(ISettingsRepository settingsRepository)
        {
            // Each step is passed separately, so the steps do not share a single try block.
            RunSafelyAndLogOnFail(() => MigrateThemesSettings(settingsRepository), "() => MigrateThemesSettings(settingsRepository)");
            RunSafelyAndLogOnFail(() => MigrateFileAssociationsSettingSettings(settingsRepository), "() => MigrateFileAssociationsSettingSettings(settingsRepository)");
            RunSafelyAndLogOnFail(() => MigrateShowRulerSettings(settingsRepository), "() => MigrateShowRulerSettings(settingsRepository)");
            RunSafelyAndLogOnFail(() => MigrateShowTableGridLinesSettings(settingsRepository), "() => MigrateShowTableGridLinesSettings(settingsRepository)");
            RunSafelyAndLogOnFail(() => MigrateLastCustomMarginSettings(settingsRepository), "() => MigrateLastCustomMarginSettings(settingsRepository)");
            RunSafelyAndLogOnFail(() => MigrateLastCustomPageSizeSettings(settingsRepository), "() => MigrateLastCustomPageSizeSettings(settingsRepository)");
            RunSafelyAndLogOnFail(() => MigrateDialogProofOptionsSettings(settingsRepository), "() => MigrateDialogProofOptionsSettings(settingsRepository)");
        }

        private void MigrateThemesSettings(ISettingsRepository settingsRepository)
        {
            // If there are no custom themes, the stored theme settings are neither read nor
            // written.
            if (DynamicSettings.Documents.Themes.CustomThemes != null)
            {
                // This cast throws if the stored value is not exactly a List<string>.
                var customThemes = (List<string>)DynamicSettings.Documents.Themes.CustomThemes;
                var themesSettings = MiraLor.Controls.SideBars.ThemesSideBar.IThemeSettingsExtensions.Read<MiraLor.Controls.SideBars.ThemesSideBar.IThemeSettings>(settingsRepository);
                // The list is stored as a JSON string rather than as a list.
                themesSettings.CustomThemes = ObjectSerializer.SerializeToJson(customThemes);

                MiraLor.Controls.SideBars.ThemesSideBar.IThemeSettingsExtensions.Write(settingsRepository, themesSettings);
            }
        }

        private void MigrateFileAssociationsSettingSettings(ISettingsRepository settingsRepository)
        {
            var associationSettings = OfficeSuite.Settings.IFileAssociationSettingsExtensions.Read<OfficeSuite.Settings.IFileAssociationSettings>(settingsRepository);
            bool? suppress = (bool?)DynamicSettings.Documents.SuppressFileAssociationsPrompt;
            // A missing (null) or false old value both become false, so the prompt is suppressed
            // only when the old value was explicitly true.
            associationSettings.SuppressFileAssociationsPrompt = suppress == true;
            OfficeSuite.Settings.IFileAssociationSettingsExtensions.Write(settingsRepository, associationSettings);
        }

        private void MigrateShowRulerSettings(ISettingsRepository settingsRepository)
        {
            var appSettings = IApplicationSettingsExtensions.Read<IApplicationSettings>(settingsRepository);
            bool? showRuler = (bool?)DynamicSettings.Documents.Ruler.ShowRuler;
            // A missing old value defaults to showing the ruler.
            appSettings.ShowRuler = showRuler ?? true;

            IApplicationSettingsExtensions.Write(settingsRepository, appSettings);
        }

        private void MigrateShowTableGridLinesSettings(ISettingsRepository settingsRepository)
        {
            var appSettings = IApplicationSettingsExtensions.Read<IApplicationSettings>(settingsRepository);

            // The null-conditional access makes a null Documents node yield null instead of
            // throwing, which then maps to false below.
            bool? showRuler = (bool?)DynamicSettings.Documents?.ShowTableGridLines;
            appSettings.ShowTableGridLines = showRuler ?? false;

            IApplicationSettingsExtensions.Write(settingsRepository, appSettings);
        }

        private void MigrateLastCustomMarginSettings(ISettingsRepository settingsRepository)
        {
            var appSettings = IApplicationSettingsExtensions.Read<IApplicationSettings>(settingsRepository);
            // A null old value is copied through as null and overwrites whatever the new settings
            // held. A non-string value throws a RuntimeBinderException.
            appSettings.LastCustomMarginInvariant = (string)DynamicSettings.Documents.AppSettings.LastCustomMarginInvariant;

            // The display form is copied separately from the invariant form above, so both need to
            // be present in the old tree.
            appSettings.LastCustomMargin = (string)DynamicSettings.Documents.AppSettings.LastCustomMargin;

            IApplicationSettingsExtensions.Write(settingsRepository, appSettings);
        }

        private void MigrateLastCustomPageSizeSettings(ISettingsRepository settingsRepository)
        {
            var appSettings = IApplicationSettingsExtensions.Read<IApplicationSettings>(settingsRepository);
            // As with the margins, null is copied as is.
            appSettings.LastCustomPageSize = (string)DynamicSettings.Documents.AppSettings.LastCustomPageSize;

            IApplicationSettingsExtensions.Write(settingsRepository, appSettings);
        }

        private void MigrateDialogProofOptionsSettings(ISettingsRepository settingsRepository)
        {
            var appSettings = IApplicationSettingsExtensions.Read<IApplicationSettings>(settingsRepository);
            var dialogSettings = (DialogProofOptionsSettings)DynamicSettings.Documents.ProofOptions.DialogOptions;
            // A missing dialog-options object clears the stored value. Otherwise the object is
            // stored in binary form, not as JSON like the themes.
            appSettings.DialogProofOptionsSettings = dialogSettings != null ? ObjectSerializer.SerializeToBinary(dialogSettings) : null;
            IApplicationSettingsExtensions.Write(settingsRepository, appSettings);
        }
    }
}
