/*
 * Inbox row for the lives handed out by NPC characters; the count is kept in InboxLifeManager.
 * Start hides the surplus avatars and names the NPC matching the count. Accepting claims as many
 * lives as there is room for, commits one exchange each and lowers the stored count. PlayAnimation
 * submits each exchange as its tween lands, then refreshes the row or destroys it. OnDestroy
 * submits exchanges still pending.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FluxCore.Social;
using com.calnero.managers.exchangeManager;
using TMPro;
using com.calnero.localization.ui;
using com.calnero.localization;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class InboxItemNPCLifeReceived : MonoBehaviour
{
    [Inject]
    private ExchangeManager _exchangeManager;

    [Inject]
    private LifeManager _lifeManager;

    [Inject]
    private UnlimitedTypeManager _unlimitedTypeManager;

    [Inject]
    private PopupManager _popupManager;

    [Inject]
    private InboxLifeManager _inboxLifeManager;

    [Inject]
    private LocalizationManager _localizationManager;

    [SerializeField]
    private TextMeshProUGUI CountLabel;

    [SerializeField]
    private LocalizedLabelUI MessageLabel;

    [SerializeField]
    private Button AcceptButton;

    [SerializeField]
    private GameObject[] Avatars;

    [SerializeField]
    private GameObject LifeTweenPrefab;

    [SerializeField]
    private float TweenInterval = 0.2f;

    [SerializeField]
    private float TweenDuration = 1.0f;

    private List<ExchangeData> _exchanges = new List<ExchangeData>();

    private readonly string[] NPCNames = { "character_5_name", "character_6_name" };

    private void Start()
    {
        AcceptButton.onClick.AddListener(OnAcceptButtonClicked);

        int remainingGiftCount = _inboxLifeManager.RemainingLifeCount;

        CountLabel.text = remainingGiftCount.ToString();

        // Hides the first Avatars.Length minus remaining avatars and names the NPC at that index.
        // With 2 avatars, 1 life left hides avatar 0 and names the second NPC, while 2 left hides
        // none and names the first. That index must fall inside NPCNames.
        for (int i = 0; i < Avatars.Length - remainingGiftCount; i++)
        {
            Avatars[i].SetActive(false);
        }

        MessageLabel.SetReplacementList("FriendName", _localizationManager.GetLocalizedString(NPCNames[Avatars.Length - remainingGiftCount]));
        MessageLabel.SetLocalizationTextKey(remainingGiftCount == 1 ? "ui.popup.tasks.tab.inbox.received.label.singular" : "ui.popup.tasks.tab.inbox.received.label.plural");
    }

    private void OnAcceptButtonClicked()
    {
        if (_unlimitedTypeManager.IsActive(UnlimitedType.Life) || _lifeManager.GetMaxGainAmount() <= 0)
        {
            _popupManager.Show<LifeFullPopup>();
        }
        else
        {
            AcceptButton.enabled = false;
            // For example, with 2 lives waiting and room for 1, one life is claimed and 1 stays in
            // the manager.
            int giftCount = Mathf.Min(_inboxLifeManager.RemainingLifeCount, _lifeManager.GetMaxGainAmount());


            for (int i = 0; i < giftCount; i++)
            {
                ExchangeData exchangeData = new ExchangeData(ExchangeType.Loot, (int)ScoreType.Life, 1);
                _exchanges.Add(exchangeData);
                _exchangeManager.CommitExchange(exchangeData);
            }
            // The count is lowered as the lives are granted, so closing the inbox during the
            // animation leaves none of them to claim again.
            _inboxLifeManager.RemainingLifeCount -= giftCount;
            StartCoroutine(PlayAnimation());
        }
    }

    public IEnumerator PlayAnimation()
    {
        int remainingGift = _exchanges.Count;
        // Same reverse order as in the friend gift row, so each tween callback removes the list's
        // last exchange.
        for (int i = _exchanges.Count - 1; i >= 0; i--)
        {
            GameObject lifeTween = Instantiate(LifeTweenPrefab, transform);

            int index = i;

            // The stored count was already lowered, so adding index gives the lives left after
            // this one. Claiming both of 2 shows 1, then 0; claiming 1 of 2 shows 1.
            remainingGift = _inboxLifeManager.RemainingLifeCount + index;
            CountLabel.text = remainingGift.ToString();

            lifeTween.transform
                .DOJumpVertical(DropFloatController.Terminals[DropFloatTerminalType.Life].transform.position, 1, 1, TweenDuration)
                .OnComplete(() => {
                    _exchangeManager.SubmitExchange(_exchanges[index]);
                    _exchanges.RemoveAt(index);
                    Destroy(lifeTween.gameObject);
                });

            yield return new WaitForSeconds(TweenInterval);
        }

        yield return new WaitForSeconds(TweenDuration);

        // remainingGift now equals the stored count. If lives are still waiting, the row hides
        // avatars again and renames the NPC, indexing from NPCNames.Length rather than
        // Avatars.Length.
        if (remainingGift > 0)
        {
            AcceptButton.enabled = true;

            for (int i = 0; i < Avatars.Length - remainingGift; i++)
            {
                Avatars[i].SetActive(false);
            }

            MessageLabel.SetReplacementList("FriendName", _localizationManager.GetLocalizedString(NPCNames[NPCNames.Length - remainingGift]));
            MessageLabel.SetLocalizationTextKey(_inboxLifeManager.RemainingLifeCount == 1 ? "ui.popup.tasks.tab.inbox.received.label.singular" : "ui.popup.tasks.tab.inbox.received.label.plural");
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Submits exchanges whose tweens had not landed, since their lives were already taken off
        // the stored count.
        _exchanges.ForEach(e => { _exchangeManager.SubmitExchange(e); });
    }
}
