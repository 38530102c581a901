using System;
using System.Collections;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// One change to saved data, made when the save comes from a version older than PatchVersion.
    /// UpdateRoutine calls success only when the change was made.
    /// </summary>
    public abstract class VersionPatchBase
    {
        public abstract Version PatchVersion { get; }

        public abstract IEnumerator UpdateRoutine(Action success);
    }
}
