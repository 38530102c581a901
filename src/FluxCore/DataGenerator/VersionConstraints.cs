using System;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Version limits sent by the server; an app older than MinimumVersion must be updated.
    /// </summary>
    [Serializable]
    public class VersionConstraints
    {
        public string MinimumVersion;
    }
}
