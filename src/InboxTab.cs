/*
 * Switches the inbox between its life area and news area with two buttons. Opening it also resets
 * the life manager's message-received flag and clears the inbox badge.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class InboxTab : BaseTab
{
    [Inject]
    private BadgeManager _badgeManager;
    [Inject]
    private InboxLifeManager _inboxLifeManager;
    [SerializeField]
    private InboxLifeArea LifeArea;

    [SerializeField]
    private InboxFacebookNewsArea FacebookNewsArea;

    [SerializeField]
    private Button LifeAreaButton;

    [SerializeField]
    private Button FacebookAreaButton;

    /// <summary>
    /// Runs in the editor so the scene is saved with the life area visible.
    /// </summary>
    private void OnValidate()
    {
        LifeArea.gameObject.SetActive(true);
        FacebookNewsArea.gameObject.SetActive(false);
    }

    private void Start()
    {
        LifeAreaButton.onClick.AddListener(() => ChangeActiveTab(true));
        FacebookAreaButton.onClick.AddListener(() => ChangeActiveTab(false));
        _inboxLifeManager.MessageRecieved = false;
        _badgeManager.ClearBadge("taskpopup.inbox");
    }

    /// <summary>
    /// True shows the life area and false the news area; the two are always set opposite.
    /// </summary>
    public void ChangeActiveTab(bool toLife)
    {
        LifeArea.gameObject.SetActive(toLife);
        FacebookNewsArea.gameObject.SetActive(!toLife);
    }
}
