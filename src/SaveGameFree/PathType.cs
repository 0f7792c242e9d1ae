using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
 
namespace SaveGameFree
{
    //public enum for Path type
    public enum PathType
    {
        /// <summary>
        /// Each value names one storage location a save file can be written to.
        /// </summary>
        PersistentDataPath,
        DataPath,
        StreamingAssetsPath
    }
}
