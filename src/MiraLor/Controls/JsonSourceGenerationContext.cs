using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using DocumentLibrary;

namespace MiraLor.Controls
{
    /// <summary>
    /// Serialization contracts of the controls' settings: one ready-made type info per stored shape.
    /// </summary>
    public sealed class JsonSourceGenerationContext
    {
        private JsonSourceGenerationContext()
        {
        }

        public static JsonSourceGenerationContext Default { get; } = new JsonSourceGenerationContext();

        /// <summary>
        /// The ink brushes per brush type.
        /// </summary>
        public JsonTypeInfo<Dictionary<InkBrushType, List<PersistedInkBrush>>> DictionaryInkBrushTypeListPersistedInkBrush { get; } =
            (JsonTypeInfo<Dictionary<InkBrushType, List<PersistedInkBrush>>>)JsonSerializerOptions.Default.GetTypeInfo(typeof(Dictionary<InkBrushType, List<PersistedInkBrush>>));
    }
}
