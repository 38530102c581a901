using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace com.calnero.localization
{
    /// <summary>
    /// The fonts of the languages that the default font cannot show, listed by language code in
    /// Resources/Localization/Fonts.
    /// </summary>
    public static class FontHelper
    {
        private static Dictionary<string, FontConfig> _configs;

        /// <summary>The language's font, or null when the default font shows it.</summary>
        public static FontConfig GetConfig(string languageCode)
        {
            if (_configs == null)
                _configs = JsonConvert.DeserializeObject<Dictionary<string, FontConfig>>(Resources.Load<TextAsset>("Localization/Fonts").text);
            _configs.TryGetValue(languageCode, out var config);
            return config;
        }
    }
}
