using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Reads and writes JSON files under the save folder. A value held as a base class is written
    /// with its class name, so it reads back as the same class. EnableWrite off (disk full) stops
    /// all writes.
    /// </summary>
    public static class JsonSupport
    {
        public static bool EnableWrite = true;

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        public static string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value, typeof(T), Settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        /// <summary>The value stored at path, or a new one when nothing is stored there.</summary>
        public static T LoadFromPersistent<T>(string path) where T : new()
        {
            var file = Path.Combine(Application.persistentDataPath, path);
            return File.Exists(file) ? Deserialize<T>(File.ReadAllText(file)) : new T();
        }

        /// <summary>
        /// Writes the value at path. When the disk is full a block of the disk buffer is given back
        /// and the write tried again. False when writing is off or failed.
        /// </summary>
        public static bool SaveToPersistent<T>(string path, T value)
        {
            if (!EnableWrite)
                return false;
            var file = Path.Combine(Application.persistentDataPath, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var json = Serialize(value);
            while (true)
            {
                try
                {
                    File.WriteAllText(file, json);
                    return true;
                }
                catch (IOException)
                {
                    if (!DiskUtils.ReleaseBlock())
                        return false;
                }
            }
        }
    }
}
