using System;
using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>A place the save data is kept: on the device or on the game's server.</summary>
    public interface IDataStorage
    {
        /// <summary>Whether the storage can be read now.</summary>
        bool IsReady();

        /// <summary>Whether saves are written here; ForceDisabled turns it off for this run.</summary>
        bool CanSync { get; }

        bool ForceDisabled { get; set; }

        /// <summary>Reads every stored section; empty when loading is off or nothing is stored.</summary>
        Dictionary<string, SerializableData> Load();

        /// <summary>Writes the given sections.</summary>
        void Save(Dictionary<string, SerializableData> sections);
    }
}
