using System.Collections.Generic;
using FluxCore;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace com.calnero.localization
{
    /// <summary>
    /// The game's texts in the player's language. The languages are listed in
    /// Resources/Localization/Languages and each one's texts (key to text) are in
    /// Resources/Localization/&lt;code&gt;. The chosen language is kept between sessions; until one is
    /// chosen the first listed language is used. A key with no text reads as the key itself, and
    /// {Name} in a text is replaced by the value given with Name.
    /// </summary>
    public class LocalizationManager : SingletonComponent<LocalizationManager>
    {
        private const string LanguageKey = "Language";
        private const string LocalizationPath = "Localization/";

        [Inject] private SignalBus _signalBus;

        private static List<Language> _languages;
        private Dictionary<string, string> _texts;
        private string _textsLanguage;

        public string ActiveLanguage
        {
            get { return GetActiveLanguageCode(); }
        }

        public static string GetActiveLanguageCode()
        {
            return PlayerPrefs.GetString(LanguageKey, ReadLanguages()[0].LanguageCode);
        }

        public List<Language> GetLanguages()
        {
            return ReadLanguages();
        }

        public void ChangeLanguage(string languageCode)
        {
            if (languageCode == ActiveLanguage)
                return;

            PlayerPrefs.SetString(LanguageKey, languageCode);
            PlayerPrefs.Save();
            _signalBus.Fire(new LanguageChangedSignal());
        }

        /// <summary>
        /// The text of the key in the active language. The replacements come in pairs: a name, then
        /// the value that replaces {name}.
        /// </summary>
        public string GetLocalizedString(string key, params string[] replacements)
        {
            if (_textsLanguage != ActiveLanguage)
            {
                _textsLanguage = ActiveLanguage;
                var file = Resources.Load<TextAsset>(LocalizationPath + _textsLanguage);
                _texts = file == null ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text);
            }

            if (string.IsNullOrEmpty(key) || !_texts.TryGetValue(key, out var text))
                text = key;
            for (var i = 0; replacements != null && i + 1 < replacements.Length; i += 2)
                text = text.Replace("{" + replacements[i] + "}", replacements[i + 1]);
            return text;
        }

        private static List<Language> ReadLanguages()
        {
            if (_languages == null)
                _languages = JsonConvert.DeserializeObject<List<Language>>(Resources.Load<TextAsset>(LocalizationPath + "Languages").text);
            return _languages;
        }
    }
}
