using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using QuareFen.Wpf.Controls.Popups.Helpers;

namespace MiraLor.Serialization
{
    /// <summary>
    /// Serialization contracts of the framework's settings: one ready-made type info per stored shape.
    /// </summary>
    public sealed class JsonSourceGenerationContext
    {
        private JsonSourceGenerationContext()
        {
        }

        public static JsonSourceGenerationContext Default { get; } = new JsonSourceGenerationContext();

        /// <summary>
        /// The state of each info popup, by popup name.
        /// </summary>
        public JsonTypeInfo<Dictionary<string, InfoPopupState>> DictionaryStringInfoPopupState { get; } =
            (JsonTypeInfo<Dictionary<string, InfoPopupState>>)JsonSerializerOptions.Default.GetTypeInfo(typeof(Dictionary<string, InfoPopupState>));
    }
}
