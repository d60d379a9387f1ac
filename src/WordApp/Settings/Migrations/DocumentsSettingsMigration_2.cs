/*
 * Settings migration that moves four groups of values from the module's legacy settings into typed
 * settings in the repository: saved theme color sets, saved theme font sets, ink brushes and
 * info-popup states. Each group is read from ModuleSettings, converted, serialized onto its typed
 * settings object, and that object is written back. Theme sets are stored as binary, ink brushes
 * and popup states as JSON using source-generated type info. A null legacy value is stored as null
 * rather than skipped.
 */
namespace WordApp.Settings.Migrations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Json;
    using MiraLor;
    using MiraLor.Controls;
    using MiraLor.Settings;
    using MiraLor.Controls.SideBars.ThemesSideBar;
    using MiraLor.Settings.Migrations;

    using QuareFen.Configuration.LocalStorageSettings;
    using QuareFen.Wpf.Controls.Popups.Helpers;
    using MiraLor.Serialization;
    using QuareFen.Serialization;
    using DocumentLibrary;

    internal class DocumentsSettingsMigration_2 : DynamicSettingsMigration
    {
        public DocumentsSettingsMigration_2()
            : base()
        {
        }

        public override void Execute(ISettingsRepository settingsRepository)
        {
            // Each group is passed to RunSafelyAndLogOnFail on its own, with the lambda's text as
            // its label, so the four groups run as separate units in this order.
            this.RunSafelyAndLogOnFail(() => MigrateSavedThemeColorSetsSettings(settingsRepository), "() => MigrateSavedThemeColorSetsSettings(settingsRepository)");
            this.RunSafelyAndLogOnFail(() => MigrateSavedThemeFontsSetsSettings(settingsRepository), "() => MigrateSavedThemeFontsSetsSettings(settingsRepository)");
            this.RunSafelyAndLogOnFail(() => MigrateInkBrushesSettings(settingsRepository), "() => MigrateInkBrushesSettings(settingsRepository)");
            this.RunSafelyAndLogOnFail(() => MigrateInfoPopupSettings(settingsRepository), "() => MigrateInfoPopupSettings(settingsRepository)");
        }

        private void MigrateSavedThemeColorSetsSettings(ISettingsRepository settingsRepository)
        {
            IThemeSettings themeSettings = settingsRepository.Read<IThemeSettings>();

            // The explicit cast accepts only a List of ThemeColorSetSettings or null; a legacy
            // value of any other type throws InvalidCastException.
            var savedThemeColorSets = (List<ThemeColorSetSettings>)this.ModuleSettings.Themes.SavedThemeColorSets;
            themeSettings.SavedThemeColorSets = savedThemeColorSets != null ? ObjectSerializer.SerializeToBinary(
                value: savedThemeColorSets) : null;

            settingsRepository.Write(themeSettings);
        }

        private void MigrateSavedThemeFontsSetsSettings(ISettingsRepository settingsRepository)
        {
            // Reads the theme settings again instead of reusing the object from the color-set
            // step, then writes it back.
            IThemeSettings themeSettings = settingsRepository.Read<IThemeSettings>();

            var savedThemeFontsSets = (List<ThemeFontSetSettings>)this.ModuleSettings.Themes.SavedThemeFontsSets;
            themeSettings.SavedThemeFontsSets = savedThemeFontsSets != null ? ObjectSerializer.SerializeToBinary(
                value: savedThemeFontsSets) : null;

            settingsRepository.Write(themeSettings);
        }

        private void MigrateInkBrushesSettings(ISettingsRepository settingsRepository)
        {
            IInkSettings inkSettings = settingsRepository.Read<IInkSettings>();

            var ink = (Dictionary<InkBrushType, List<PersistedBrush>>)this.ModuleSettings.Ink.AllBrushes;
            Dictionary<InkBrushType, List<PersistedInkBrush>> dictionary = null;

            if (ink != null)
            {
                // Keeps every brush type key and copies each brush's Color, Saved and Width into a
                // new PersistedInkBrush, preserving list order; an empty source gives an empty
                // dictionary, which is still serialized.
                dictionary = ink.ToDictionary(
                    kv => kv.Key,
                    kv => kv.Value.Select(
                        brush => new PersistedInkBrush
                        {
                            Color = brush.Color,
                            Saved = brush.Saved,
                            Width = brush.Width
                        }).ToList());
            }

            inkSettings.Brushes = dictionary != null ? ObjectSerializer.SerializeToJson(
                value: dictionary,
                typeInfo: MiraLor.Controls.JsonSourceGenerationContext.Default.DictionaryInkBrushTypeListPersistedInkBrush) : null;

            settingsRepository.Write(inkSettings);
        }

        private void MigrateInfoPopupSettings(ISettingsRepository settingsRepository)
        {
            IInfoPopupSettings infoPopupSettings = settingsRepository.Read<IInfoPopupSettings>();

            var infoPopups = (Dictionary<string, string>)this.ModuleSettings.InfoPopups;
            Dictionary<string, InfoPopupState> dictionary = null;

            if (infoPopups != null)
            {
                // Entries are kept only if their string value parses as an int that is a defined
                // InfoPopupState member; others are dropped without error, so "abc" or a number no
                // member has is lost. Keys come from a dictionary, so Add never meets a duplicate.
                dictionary = new Dictionary<string, InfoPopupState>();
                foreach (var kv in infoPopups)
                {
                    if (int.TryParse(kv.Value, out int value) && Enum.IsDefined(typeof(InfoPopupState), value))
                    {
                        dictionary.Add(kv.Key, (InfoPopupState)value);
                    }
                }
            }

            // An empty or fully filtered source still yields an empty dictionary, so JSON is
            // written here rather than null.
            infoPopupSettings.InfoPopups = dictionary != null ? ObjectSerializer.SerializeToJson(
                value: dictionary,
                typeInfo: MiraLor.Serialization.JsonSourceGenerationContext.Default.DictionaryStringInfoPopupState) : null;

            settingsRepository.Write(infoPopupSettings);
        }
    }
}
