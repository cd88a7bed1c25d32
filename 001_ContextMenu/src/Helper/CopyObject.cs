/*
 * Deep-copies an object graph by serializing it with BinaryFormatter into memory and reading it
 * back; every object in the graph must be serializable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Common.Helper
{
    /// <summary>
    /// [Serializable] なオブジェクトの深いコピー
    /// </summary>
    public static class CopyObject
    {
        public static T DeepCopy<T>(T target)
        {
            if (target == null) return default(T);
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, target);
                // Rewinds the stream so Deserialize reads from the first byte written.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
