/*
 * Extension methods that load a language's small or big icon sprite from Resources. The path joins
 * a fixed folder prefix, the language code and a size suffix, so code "en" gives
 * LanguageIcons/UI_settings_icon_en_small for the small icon. Resources.Load returns null when no
 * sprite is at that path.
 */
using com.calnero.localization;
using com.calnero.localization.ui;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Debug = UnityEngine.Debug;

public static class LanguageExt
{
  private const string baseName = "LanguageIcons/UI_settings_icon_";
  private const string BIG = "_big";
  private const string SMALL = "_small";
  
  public static Sprite GetSmallIcon(this Language lang)
  {
    string resource = baseName + lang.LanguageCode + SMALL;
    return Resources.Load<Sprite>(resource);
  }

  public static Sprite GetBigIcon(this Language lang)
  {
    string resource = baseName + lang.LanguageCode + BIG;
    return Resources.Load<Sprite>(resource);
  }
}
