using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>Decides whether the cloud save is ahead of the one in use, so the player must choose.</summary>
    public interface IDataConflictController
    {
        bool HasConflict(Dictionary<string, SerializableData> currentData, Dictionary<string, SerializableData> cloudData);
    }
}
