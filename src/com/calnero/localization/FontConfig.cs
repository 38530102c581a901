using System;

namespace com.calnero.localization
{
    /// <summary>Where a language's own font is: the asset bundle and the font asset in it.</summary>
    [Serializable]
    public class FontConfig
    {
        public string BundleName;
        public string FontName;
    }
}
