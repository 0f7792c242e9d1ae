using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;
 
namespace SaveGameFree
{
    //public enum for File Format
    public enum Formats
    {
        Binary,
        JSON
    };
 
    //Our public interface
    public interface ISerializer
    {
        void Serialize(object obj, string filePath);
        /// <summary>
        /// The caller names the type to rebuild from the file at filePath.
        /// </summary>
        T Deserialize<T>(string filePath);
    }
 
}
