/*
 * Reports which save sections changed between the local copy and the server copy. Callers register
 * one extra-data function per section key. LogDifferences then walks the local sections, compares
 * each with its server counterpart by serialized JSON, and logs every mismatch with that section's
 * extras or null.
 */
using System;
using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Logs the save sections whose local and server copies differ, with what each section's
    /// extra function tells about the two copies.
    /// </summary>
    public class DataLogGenerator
    {
        private readonly Dictionary<string, Func<SerializableData, SerializableData, Dictionary<string, object>>> _generators =
            new Dictionary<string, Func<SerializableData, SerializableData, Dictionary<string, object>>>();

        public void AddLogExtraFunction(string key, Func<SerializableData, SerializableData, Dictionary<string, object>> generator)
        {
            // Registering a key again replaces its earlier function.
            _generators[key] = generator;
        }

        public void LogDifferences(Dictionary<string, SerializableData> local, Dictionary<string, SerializableData> server)
        {
            foreach (var section in local)
            {
                // Sections missing on the server are skipped. Sections that exist only on the
                // server are never visited, because the loop walks local keys.
                if (!server.TryGetValue(section.Key, out var serverSection)
                    || JsonSupport.Serialize(section.Value) == JsonSupport.Serialize(serverSection))
                    continue;
                // Sections without a registered function are logged with null extras.
                LogManager.LogDiff(section.Key, _generators.TryGetValue(section.Key, out var generator)
                    ? generator(section.Value, serverSection) : null);
            }
        }
    }
}
