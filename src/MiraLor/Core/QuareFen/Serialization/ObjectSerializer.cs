using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace QuareFen.Serialization
{
    /// <summary>
    /// Turns settings values into text or bytes for storage and back. Both forms are JSON; the
    /// binary form is its UTF-8 bytes.
    /// </summary>
    public static class ObjectSerializer
    {
        public static string SerializeToJson<T>(T value)
        {
            return JsonSerializer.Serialize(value);
        }

        /// <summary>
        /// Serializes with source-generated type information.
        /// </summary>
        public static string SerializeToJson<T>(T value, JsonTypeInfo<T> typeInfo)
        {
            return JsonSerializer.Serialize(value, typeInfo);
        }

        public static byte[] SerializeToBinary<T>(T value)
        {
            return JsonSerializer.SerializeToUtf8Bytes(value);
        }

        public static T DeserializeFromBinary<T>(byte[] data)
        {
            return JsonSerializer.Deserialize<T>(data);
        }
    }
}
