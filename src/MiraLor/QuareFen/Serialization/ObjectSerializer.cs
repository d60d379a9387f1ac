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

        /// <summary>
        /// The settings kept as binary blobs hold their values in public fields as well as in
        /// properties (DialogProofOptionsSettings), so fields are written and read too.
        /// </summary>
        private static readonly JsonSerializerOptions BinaryOptions = new JsonSerializerOptions { IncludeFields = true };

        public static byte[] SerializeToBinary<T>(T value)
        {
            return JsonSerializer.SerializeToUtf8Bytes(value, BinaryOptions);
        }

        public static T DeserializeFromBinary<T>(byte[] data)
        {
            return JsonSerializer.Deserialize<T>(data, BinaryOptions);
        }
    }
}
