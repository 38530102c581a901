using System;

namespace com.calnero.localization
{
    /// <summary>A language the game is translated to: its code (the name of its translation file) and its own name.</summary>
    [Serializable]
    public class Language
    {
        public string LanguageCode;
        public string Name;
    }
}
