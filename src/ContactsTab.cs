/*
 * Fills a scroll list with one item per unlockable character and swaps between that list and a bio
 * view for the chosen character. Items call OnCharacterClick with their character. The back action
 * and OnDisable restore the list, so reopening the tab starts at the list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ContactsTab : MonoBehaviour
{
    [Inject]
    private CharacterInfoManager _characterInfoManager;
    [Inject] private BadgeManager _badgeManager;

    [SerializeField]
    protected ScrollRect ListItemRect;

    [SerializeField]
    protected ContactBio ContactsBio;

    [Header("Prefabs")]
    [SerializeField]
    protected ContactItem ContactItemPrefab;

    protected void Start()
    {
        // Only unlockable characters are listed, in ascending Order; characters without a template
        // name are skipped below.
        var characters =
            _characterInfoManager.GetCharacters().
                Where(c => c.IsUnlockable).
                OrderBy(c => c.Order);

        foreach (var character in characters)
        {
            if (string.IsNullOrEmpty(character.TemplateName))
            {
                continue;
            }
            var contactItem = Instantiate(ContactItemPrefab, ListItemRect.content);
            contactItem.Init(character, this);
        }
        _badgeManager.ClearBadge("taskpopup.contacts");
    }

    public void OnContactsBioBackClick()
    {
        ListItemRect.gameObject.SetActive(true);
        ContactsBio.gameObject.SetActive(false);
    }

    public void OnCharacterClick(CharacterInfo characterInfo)
    {
        // The bio is filled before it is shown, so it never appears with the previous character's
        // data.
        ContactsBio.SetCharacterData(characterInfo);
        ListItemRect.gameObject.SetActive(false);
        ContactsBio.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        OnContactsBioBackClick();
    }
}
