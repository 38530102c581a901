using System.Collections.Generic;
using GameServer;
using Zenject;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Keeps the save sections on the game's server under the signed-in player's id. It can be read
    /// once the Flux client has signed in; offline it holds nothing and writes nothing.
    /// </summary>
    public class CloudDataStorage : IDataStorage
    {
        [Inject(Id = "EnableLoad")] private bool _enableLoad;
        [Inject(Id = "EnableSync")] private bool _enableSync;
        [Inject] private FluxManager _fluxManager;

        public bool ForceDisabled { get; set; }

        public bool CanSync
        {
            get { return _enableSync && !ForceDisabled && _fluxManager.IsOnline; }
        }

        public bool IsReady()
        {
            return _fluxManager.IsReady();
        }

        public Dictionary<string, SerializableData> Load()
        {
            var sections = new Dictionary<string, SerializableData>();
            if (!_enableLoad || !_fluxManager.IsOnline)
                return sections;
            foreach (var section in MamutServer.GetData(_fluxManager.GetFluxAppUID()))
                sections[section.Key] = JsonSupport.Deserialize<SerializableData>(section.Value);
            return sections;
        }

        public void Save(Dictionary<string, SerializableData> sections)
        {
            foreach (var section in sections)
                MamutServer.SetData(_fluxManager.GetFluxAppUID(), section.Key, JsonSupport.Serialize(section.Value));
        }
    }
}
