/*
 * Stores each save section as its own JSON file, using the section key as the file name, under a
 * "Data" folder in persistent storage. Load and Save use the same relative naming, so a saved
 * section loads back under its key. Two injected flags control behaviour: one gates loading, the
 * other together with ForceDisabled gives CanSync.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Zenject;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Keeps each save section as a JSON file under Application.persistentDataPath/Data, so the
    /// player's progress survives a restart.
    /// </summary>
    public class LocalDataStorage : IDataStorage
    {
        private const string Folder = "Data";

        [Inject(Id = "EnableLoad")] private bool _enableLoad;
        [Inject(Id = "EnableSync")] private bool _enableSync;

        public bool ForceDisabled { get; set; }

        public bool CanSync
        {
            // Sync needs the injected flag on and ForceDisabled off.
            get { return _enableSync && !ForceDisabled; }
        }

        public bool IsReady()
        {
            // Needs no startup work, so it is always ready.
            return true;
        }

        public Dictionary<string, SerializableData> Load()
        {
            var sections = new Dictionary<string, SerializableData>();
            var folder = Path.Combine(Application.persistentDataPath, Folder);
            // With loading disabled or no folder yet, the result is an empty dictionary, which a
            // first run also gets.
            if (!_enableLoad || !Directory.Exists(folder))
                return sections;
            // The key is the file name without ".json", so "Payment.json" loads as "Payment". A
            // later file with the same name would overwrite the entry.
            foreach (var file in Directory.GetFiles(folder, "*.json"))
                sections[Path.GetFileNameWithoutExtension(file)] = JsonSupport.Deserialize<SerializableData>(File.ReadAllText(file));
            return sections;
        }

        public void Save(Dictionary<string, SerializableData> sections)
        {
            foreach (var section in sections)
                JsonSupport.SaveToPersistent(Path.Combine(Folder, section.Key + ".json"), section.Value);
        }
    }
}
