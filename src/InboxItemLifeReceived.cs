/*
 * Groups received life gifts into one inbox row and grants them with one tween per life. SetData
 * must hand in the gift list before Start, which builds one avatar per gift, keyed by message, and
 * labels the row with the count and the first sender. Accepting claims as many gifts as there is
 * room for lives and commits one life exchange for each. PlayAnimation submits each exchange when
 * its tween lands, then either trims the list or destroys the row. OnDestroy submits any exchanges
 * whose tweens never finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using FluxCore.DataGenerator;
using FluxCore.Social;
using com.calnero.managers.exchangeManager;
using TMPro;
using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class InboxItemLifeReceived : MonoBehaviour
{
    [Inject]
    private ExchangeManager _exchangeManager;

    [Inject]
    private LifeManager _lifeManager;

    [Inject]
    private UnlimitedTypeManager _unlimitedTypeManager;

    [Inject] private PopupManager _popupManager;

    [Inject]
    private SocialInteractionManager _socialInteractionManager;

    [Inject]
    private FriendManager _friendManager;

    [SerializeField]
    protected TextMeshProUGUI CountLabel;

    [SerializeField]
    protected SocialFriendNameLabel MessageLabel;

    [SerializeField]
    protected Button AcceptButton;

    [SerializeField]
    protected Transform AvatarContainer;

    [Header("Prefabs")] [SerializeField] protected SocialFriendAvatar AvatarPrefab;

    [SerializeField] protected GameObject LifeTweenPrefab;
    [SerializeField] public float TweenInterval = 0.2f;
    [SerializeField] public float TweenDuration = 1.0f;

    /// <summary>
    /// Held by reference, so the RemoveRange in PlayAnimation also shortens the caller's list.
    /// </summary>
    private List<FluxMessageInfo> _giftMessages;
    private Dictionary<FluxMessageInfo, SocialFriendAvatar>  _socialFriendAvatars = new Dictionary<FluxMessageInfo, SocialFriendAvatar>();
    private List<ExchangeData> _exchanges = new List<ExchangeData>();


    protected void Start()
    {
        AcceptButton.onClick.AddListener(OnAcceptButtonClicked);
        
        foreach (var gift in _giftMessages)
        {
            FriendInfo info = _friendManager.GetFriend(gift.senderId);
            SocialFriendAvatar avatar = Instantiate(AvatarPrefab, AvatarContainer);
            avatar.SetData(info);
            _socialFriendAvatars.Add(gift, avatar);
        }
        
        CountLabel.text = _giftMessages.Count.ToString();

        // Needs at least one gift. The first gift's sender names the row, and the count picks
        // singular or plural wording.
        MessageLabel.SetData(_socialFriendAvatars[_giftMessages[0]].GetData());
        MessageLabel.SetTranslationKey( _giftMessages.Count == 1 ? "ui.popup.tasks.tab.inbox.received.label.singular" : "ui.popup.tasks.tab.inbox.received.label.plural");
    }

    private void OnAcceptButtonClicked()
    {
        // When unlimited lives are on or there is no room for more, nothing is claimed and only
        // the full-lives popup shows.
        if (_unlimitedTypeManager.IsActive(UnlimitedType.Life) || _lifeManager.GetMaxGainAmount() <= 0)
        {
            _popupManager.Show<LifeFullPopup>();
        }
        else
        {
            // The button stays off until PlayAnimation ends, so one batch can't be claimed twice.
            AcceptButton.enabled = false;
            // Only the gifts the life bar can take are claimed. For example, 5 gifts with room for
            // 3 claim the first 3, and the other 2 wait for a later click.
            int giftCount = Mathf.Min(_giftMessages.Count, _lifeManager.GetMaxGainAmount());
            for (int i = 0; i < giftCount; i++)
            {
                _socialInteractionManager.AcceptGift(_giftMessages[i]);
        
                ExchangeData exchangeData = new ExchangeData(ExchangeType.Loot, (int)ScoreType.Life, 1);
                _exchanges.Add(exchangeData);
                _exchangeManager.CommitExchange(exchangeData);
            }
            StartCoroutine(PlayAnimation());
        }
    }

    public IEnumerator PlayAnimation()
    {
        int remainingGift = _exchanges.Count;
        // Runs from the last exchange down. The tweens share TweenDuration and start TweenInterval
        // apart, so they finish in that same order. Each RemoveAt therefore takes the list's
        // current last item, and the indices captured by later callbacks stay valid.
        for (int i = _exchanges.Count - 1; i >= 0; i--)
        {
            GameObject lifeTween =  Instantiate(LifeTweenPrefab, transform);

            int index = i;

            // Gifts left after this one goes. With 5 gifts and 3 exchanges, and none landed yet,
            // the label reads 4, then 3, then 2. After the loop this holds the unclaimed count,
            // which decides below whether the row stays.
            remainingGift = _giftMessages.Count - (_exchanges.Count - index);
            CountLabel.text = remainingGift.ToString();
            
            Destroy(_socialFriendAvatars[_giftMessages[index]].gameObject);
            
            lifeTween.transform
                .DOJumpVertical(DropFloatController.Terminals[DropFloatTerminalType.Life].transform.position, 1, 1,
                    TweenDuration).OnComplete(() =>
                {
                    _exchangeManager.SubmitExchange(_exchanges[index]);
                    _exchanges.RemoveAt(index);
                    Destroy(lifeTween.gameObject);
                });

            yield return new WaitForSeconds(TweenInterval);
        }

        yield return new WaitForSeconds(TweenDuration);

        if (remainingGift > 0)
        {
            // The claimed gifts leave the list, so a later click claims the ones still waiting.
            _giftMessages.RemoveRange(0, _giftMessages.Count - remainingGift);
            AcceptButton.enabled = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // Submits any exchange still in the list, such as those whose tweens had not landed when
        // the row was destroyed, so committed lives are not left unsubmitted.
        _exchanges.ForEach(e => { _exchangeManager.SubmitExchange(e); });
    }

    public void SetData(List<FluxMessageInfo> giftMessages)
    {
        _giftMessages = giftMessages;
    }

    /// <summary>
    /// Editor test from the context menu: it commits five one-life exchanges and plays their tweens
    /// without touching the gifts, avatars or labels, then hides the row instead of destroying it.
    /// </summary>
    [ContextMenu("TestTween")]
    void DebugTestTween()
    {
        for (int i = 0; i < 5; i++)
        {
            ExchangeData exchangeData = new ExchangeData(ExchangeType.Loot, (int)ScoreType.Life, 1);
            _exchangeManager.CommitExchange(exchangeData);
            _exchanges.Add(exchangeData);
        }
        StartCoroutine(DebugPlayAnimation());
    }
    
    public IEnumerator DebugPlayAnimation()
    {
        List<GameObject> tweens = new List<GameObject>();
        for (int i = _exchanges.Count - 1; i >= 0; i--)
        {
            GameObject lifeTween =  Instantiate(LifeTweenPrefab, transform);
            
            int index = i;

            lifeTween.transform
                .DOJumpVertical(DropFloatController.Terminals[DropFloatTerminalType.Life].transform.position, 1, 1,
                    TweenDuration).OnComplete(() =>
                {
                    _exchangeManager.SubmitExchange(_exchanges[index]);
                    _exchanges.RemoveAt(index);
                    Destroy(lifeTween.gameObject);
                });

            yield return new WaitForSeconds(TweenInterval);
        }

        yield return new WaitForSeconds(TweenDuration);
        
        gameObject.SetActive(false);
    }
}
