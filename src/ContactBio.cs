/*
 * Shows one character's profile: SetCharacterData hands each text field of a CharacterInfo to a
 * localized label as its key, and swaps in a sprite that the injected manager looks up by template
 * name. Each time the object is enabled, a coroutine waits one frame and then rebuilds the nested
 * content-size-fitter layouts. The back button is wired once in Start to the contacts tab's
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using UnityEngine.UI;

public class ContactBio : MonoBehaviour
{
    [Inject] CharacterInfoManager _characterInfoManager;

    [SerializeField] private Button BackButton;
    [SerializeField] private Image CharacterImage;
    [SerializeField] private ContactsTab ContactsTab;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterNameKey;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterJobKey;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterAgeKey;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterZodiacKey;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterLikesKey;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterDislikesKey;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterMottoKey;
    [SerializeField] private com.calnero.localization.ui.LocalizedLabelUI CharacterDescriptionKey;
    [SerializeField] private ScrollRect TipsScrollRect;

    [SerializeField,  Tooltip("ContentSizeFitters which has both parent and child transforms has ContentSizeFitter in hierarchy.")]
    private List<RectTransform> RectTransformOfLevel2NestedContentSizeFitters;

    [Tooltip("ContentSizeFitters which has level2 content size fitters.")]
    [SerializeField]
    private RectTransform RectTransformOfLevel1NestedContentSizeFitter;
    /// <summary>
    /// Holds the last CharacterInfo passed to SetCharacterData; here it is read only within that
    /// method.
    /// </summary>
    private CharacterInfo _characterInfo;

    void Start()
    {
        BackButton.onClick.AddListener(ContactsTab.OnContactsBioBackClick);
    }

    void OnEnable()
    {
        StartCoroutine(UpdateContentSizeFitters());
    }

    IEnumerator UpdateContentSizeFitters()
    {
        // Waiting one frame lets this frame's enable and content changes land before the layout is
        // rebuilt.
        yield return null;
        // Inner fitters are only marked for the next layout pass, while the outer fitter that
        // contains them is rebuilt at once below.
        foreach (var recTransform in RectTransformOfLevel2NestedContentSizeFitters)
        {
            LayoutRebuilder.MarkLayoutForRebuild(recTransform);
        }
        
        LayoutRebuilder.ForceRebuildLayoutImmediate(RectTransformOfLevel1NestedContentSizeFitter);
    }
    

    public void SetCharacterData(CharacterInfo characterInfo)
    {
        _characterInfo = characterInfo;
        CharacterNameKey.SetLocalizationTextKey(_characterInfo.Name);
        CharacterJobKey.SetLocalizationTextKey(_characterInfo.Job);
        // Age is passed in its string form as the key, so an age of 27 uses "27".
        CharacterAgeKey.SetLocalizationTextKey(_characterInfo.Age.ToString());
        CharacterZodiacKey.SetLocalizationTextKey(_characterInfo.Zodiac);
        CharacterLikesKey.SetLocalizationTextKey(_characterInfo.Likes);
        CharacterDislikesKey.SetLocalizationTextKey(_characterInfo.Dislikes);
        CharacterMottoKey.SetLocalizationTextKey(_characterInfo.Motto);
        CharacterDescriptionKey.SetLocalizationTextKey(_characterInfo.Description);
        // The sprite is found by TemplateName, not by the localized Name key.
        CharacterImage.sprite = _characterInfoManager.GetBioSprite(_characterInfo.TemplateName);
    }
}
