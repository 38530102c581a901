using TMPro;
using UnityEngine;
using Zenject;

namespace com.calnero.localization.ui
{
    /// <summary>
    /// Shows the text of its localization key on the text beside it, and shows it again whenever
    /// the key, the replacements or the language change. Replacements come in pairs: a name, then
    /// the value for {name}; a value that is itself a key is shown translated.
    /// </summary>
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LocalizedLabelUI : MonoBehaviour
    {
        public string localizationKey;

        [Inject] private SignalBus _signalBus;

        private string[] _replacementList;

        private void Start()
        {
            _signalBus.Subscribe<LanguageChangedSignal>(Refresh);
            Refresh();
        }

        private void OnDestroy()
        {
            _signalBus.TryUnsubscribe<LanguageChangedSignal>(Refresh);
        }

        public void SetLocalizationTextKey(string key, string[] replacementList = null)
        {
            localizationKey = key;
            if (replacementList != null)
                _replacementList = replacementList;
            Refresh();
        }

        public void SetReplacementList(params string[] replacementList)
        {
            _replacementList = replacementList;
            Refresh();
        }

        private void Refresh()
        {
            var manager = LocalizationManager.Instance;
            var replacements = (string[])_replacementList?.Clone();
            for (var i = 1; replacements != null && i < replacements.Length; i += 2)
                replacements[i] = manager.GetLocalizedString(replacements[i]);
            GetComponent<TextMeshProUGUI>().text = manager.GetLocalizedString(localizationKey, replacements);
        }
    }
}
