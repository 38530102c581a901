using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// One character of the contacts list: picture, name and the badge of a newly unlocked
/// character. A tap clears the badge and opens the character's bio.
/// </summary>
public class ContactItem : MonoBehaviour
{
    [Inject] private CharacterInfoManager _characterInfoManager;
    [Inject] private BadgeManager _badgeManager;

    [SerializeField] private Image CharacterImage;
    [SerializeField] private LocalizedLabelUI NameLabel;
    [SerializeField] private Button Button;
    [SerializeField] private GameObject Badge;

    public void Init(CharacterInfo character, ContactsTab contactsTab)
    {
        var badgeName = "taskpopup.contacts.character" + character.Id;
        CharacterImage.sprite = _characterInfoManager.GetSprite(character, !_characterInfoManager.IsUnlocked(character.Id));
        NameLabel.SetLocalizationTextKey(character.Name);
        Badge.SetActive(_badgeManager.HasBadge(badgeName));
        Button.onClick.AddListener(() =>
        {
            _badgeManager.ClearBadge(badgeName);
            Badge.SetActive(false);
            contactsTab.OnCharacterClick(character);
        });
    }
}
