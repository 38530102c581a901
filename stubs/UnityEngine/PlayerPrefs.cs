// Stand-in for UnityEngine.PlayerPrefs: keys kept in a JSON file under Application.persistentDataPath,
// written on every change so that they survive a restart.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                return _values;
            }
        }

        private static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            // After a reload from the file, a key set by SetFloat comes back as a double, so
            // GetInt rounds it (2.5 gives 2). Before a reload, the float fails the type check and
            // gives the default, which is what Unity returns.
            return Values.TryGetValue(key, out var v) && (v is long || v is int || v is double) ? System.Convert.ToInt32(v) : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && (v is long || v is int || v is double || v is float) ? System.Convert.ToSingle(v) : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }

        /// <summary>Forgets the keys held in memory so that the next read comes from the file again.</summary>
        internal static void Reload() { _values = null; }
    }
}
