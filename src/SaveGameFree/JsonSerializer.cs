/*
 * Stores an object as a JSON text file, replacing any existing file, and reads one back as a
 * requested type.
 */
using System.IO;
using System.Text.Json;

namespace SaveGameFree
{
    /// <summary>
    /// The serializer for Formats.JSON: public fields as a JSON document.
    /// </summary>
    public class JsonSerializer : ISerializer
    {
        /// <summary>
        /// Without IncludeFields only public properties are written and read, so public fields
        /// would be dropped.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public void Serialize(object obj, string filePath)
        {
            // Serializing by the runtime type keeps the members of derived types.
            File.WriteAllText(filePath, System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options));
        }

        public T Deserialize<T>(string filePath)
        {
            return System.Text.Json.JsonSerializer.Deserialize<T>(File.ReadAllText(filePath), options);
        }
    }
}
