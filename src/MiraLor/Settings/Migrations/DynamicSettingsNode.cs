using System;
using System.Dynamic;
using System.IO;
using System.Text.Json;
using QuareFen.Logging;

namespace MiraLor.Settings.Migrations
{
    /// <summary>
    /// An untyped view of a JSON settings tree for migrations: member access walks the objects
    /// (a missing or null member gives null), and a cast deserializes the node into the type cast to.
    /// </summary>
    public sealed class DynamicSettingsNode : DynamicObject
    {
        /// <summary>
        /// Old settings keep some values in public fields (DialogProofOptionsSettings), so fields
        /// are read too.
        /// </summary>
        private static readonly JsonSerializerOptions ConvertOptions = new JsonSerializerOptions { IncludeFields = true };

        private readonly JsonElement element;

        private DynamicSettingsNode(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Reads a settings file of an older version; null when it is missing or not JSON.
        /// </summary>
        public static DynamicSettingsNode Load(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                return null;
            }

            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(filePath)))
                {
                    return Wrap(document.RootElement.Clone());
                }
            }
            catch (Exception ex) when (ex is JsonException || ex is IOException)
            {
                Log.WriteRelease("SettingsMigration", "Old settings file {0} could not be read: {1}", filePath, ex.Message);
                return null;
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = null;
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    if (string.Equals(property.Name, binder.Name, binder.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                    {
                        result = Wrap(property.Value);
                        break;
                    }
                }
            }

            return true;
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            result = element.Deserialize(binder.Type, ConvertOptions);
            return true;
        }

        public override string ToString()
        {
            return element.ToString();
        }

        private static DynamicSettingsNode Wrap(JsonElement value)
        {
            return value.ValueKind == JsonValueKind.Null || value.ValueKind == JsonValueKind.Undefined
                ? null
                : new DynamicSettingsNode(value);
        }
    }
}
