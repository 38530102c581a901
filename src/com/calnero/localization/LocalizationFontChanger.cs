using System;
using com.calnero.core.assetloader;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace com.calnero.localization
{
    /// <summary>
    /// Puts the active language's font on the texts of the scene: the language's own font from
    /// its bundle (see FontHelper), or the default font. It does so at start, when the language
    /// changes and when a scene is loaded.
    /// </summary>
    public class LocalizationFontChanger : MonoBehaviour, IInitializable, IDisposable
    {
        private const string DefaultFontPath = "Fonts/Default";

        [Inject] private SignalBus _signalBus;
        [Inject] private IAssetLoader _assetLoader;

        private TMP_FontAsset _font;

        public void Initialize()
        {
            _signalBus.Subscribe<LanguageChangedSignal>(LoadFont);
            SceneManager.sceneLoaded += OnSceneLoaded;
            LoadFont();
        }

        public void Dispose()
        {
            _signalBus.TryUnsubscribe<LanguageChangedSignal>(LoadFont);
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            ApplyFont(_font);
        }

        private void LoadFont()
        {
            var config = FontHelper.GetConfig(LocalizationManager.GetActiveLanguageCode());
            if (config == null)
                ApplyFont(Resources.Load<TMP_FontAsset>(DefaultFontPath));
            else
                _assetLoader.LoadAsset<TMP_FontAsset>(config.BundleName, config.FontName, ApplyFont);
        }

        private void ApplyFont(TMP_FontAsset font)
        {
            _font = font;
            foreach (var text in FindObjectsOfType<TMP_Text>())
                text.font = font;
        }
    }
}
