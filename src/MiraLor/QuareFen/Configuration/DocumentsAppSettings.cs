using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using MiraLor.Settings;
using QuareFen.Configuration.LocalStorageSettings;

namespace QuareFen.Configuration
{
    /// <summary>
    /// The documents application's part of the module settings file.
    /// </summary>
    internal class DocumentsAppSettings : IDocumentsAppSettings
    {
        private readonly ItemCollection<string> customCaptionLabels;
        private readonly ItemCollection<ICaptionSettings> lastUsedCaptionNumberFormats;

        public DocumentsAppSettings(JsonObject json)
        {
            // A missing object or array gives an empty list. Null entries are dropped; every other
            // entry is read as a string.
            customCaptionLabels = new ItemCollection<string>(
                (json?["CustomCaptionLabels"] as JsonArray)?.Select(n => n?.GetValue<string>()).Where(l => l != null) ?? Enumerable.Empty<string>());
            // Only object entries are read; anything else in the array is skipped.
            lastUsedCaptionNumberFormats = new ItemCollection<ICaptionSettings>(
                (json?["LastUsedCaptionNumberFormats"] as JsonArray)?.OfType<JsonObject>()
                    .Select(o => (ICaptionSettings)SettingsObjectFactory.FromJson(typeof(ICaptionSettings), o))
                ?? Enumerable.Empty<ICaptionSettings>());
        }

        public IItemCollection<string> CustomCaptionLabels => customCaptionLabels;

        public IItemCollection<ICaptionSettings> LastUsedCaptionNumberFormats => lastUsedCaptionNumberFormats;

        public JsonObject ToJson()
        {
            // Both members are always written, even when empty, so a saved section holds empty
            // arrays rather than leaving the members out.
            return new JsonObject
            {
                ["CustomCaptionLabels"] = JsonSerializer.SerializeToNode(customCaptionLabels.ToList()),
                ["LastUsedCaptionNumberFormats"] = new JsonArray(lastUsedCaptionNumberFormats
                    .Select(s => (JsonNode)SettingsObjectFactory.ToJson(typeof(ICaptionSettings), s)).ToArray()),
            };
        }
    }
}
