/*
 * Draws a tournament as a race. There is one item per member in list order, ranked from 1, plus
 * empty slots up to the tournament capacity, and each item is scaled against the highest and
 * lowest member scores. Init must be called before Start. With isCurrent true it is a live view
 * with info and close buttons, and it hides when the tournament finishes. Otherwise it is a
 * results view: it plays a finish animation, accepts one click after a delay, moves the items,
 * then opens the reward popup for the player's rank. Closing a results view clears and refreshes
 * the tournament data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using com.calnero.localization;
using com.calnero.socialplatformachievements;
using Match3;
using Match3.Extension;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Fired at the end of Start, only when the popup shows results rather than a live tournament.
/// </summary>
public class TournamentResultsShownSignal { }

public class TournamentDetailPopup : BasePopup, IPointerClickHandler
{
    [Inject] private TournamentManager _tournamentManager;
    [Inject] private LocalizationManager _localizationManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private RewardPackManager _rewardPackManager;
    [Inject] private FluxCore.FluxManager _fluxManager;
    [Inject] private SocialPlatformAchievementsManager _socialPlatformAchievementsManager;

    public GameObject infoButton;
    public GameObject closeButton;
    
    public TournamentPlayerItem playerItemPrefab;
    public RectTransform playerItemRoot;
    public ScrollRect scrollRect;

    public SimpleTimeUI tournamentTime;

    public GameObject normalHeader;
    public GameObject resultsHeader;

    public TextMeshProUGUI finishedInfoText;
    
    public Animator finishLineAnimator;

    private TournamentMembers tournamentMembers;
    private bool isCurrent;
    private List<TournamentPlayerItem> playerItems = new List<TournamentPlayerItem>();
    private int selfRank;
    private TournamentPlayerItem selfItem;
    private bool isClicked;

    /// <summary>
    /// Pairs a member's id with their join time, so that colours follow join order and not score
    /// order.
    /// </summary>
    private class ColorTuple
    {
        public string userId;
        public int joinTime;

        public ColorTuple(string userId, int joinTime)
        {
            this.userId = userId;
            this.joinTime = joinTime;
        }
    }

    protected void Start()
    {
        _signalBus.Subscribe<TournamentFinishedSignal>(TournamentFinished);

        tournamentTime.Set(_tournamentManager.GetRemainingTime());

        foreach (Transform child in playerItemRoot)
        {
            Destroy(child.gameObject);
        }
        
        // Example: scores 120, 40 and 75 give a firstScore of 120 and a lastScore of 40. With no
        // members, lastScore stays at int.MaxValue.
        var firstScore = 0;
        var lastScore = int.MaxValue;
        
        foreach (var member in tournamentMembers.members)
        {
            if (member.score > firstScore)
                firstScore = member.score;

            if (member.score < lastScore)
                lastScore = member.score;
        }

        // The ten colour indices are shuffled using the event id, and a member's colour is picked
        // by their position in join order. The list holds ten entries, so the lookup below needs
        // at most ten members.
        var colors = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        colors.Shuffle(_tournamentManager.GetTournamentEventId());
        var colorTuples = new List<ColorTuple>();
        for (int i = 0; i < tournamentMembers.members.Count; i++)
        {
            colorTuples.Add(new ColorTuple(tournamentMembers.members[i].userId, tournamentMembers.members[i].joinTime));
        }

        // Members are sorted by join time ascending, with ties broken by userId. Example: A joined
        // at 5, B at 3 and C at 5 gives the order B, A, C, so they get colors[0], colors[1] and
        // colors[2].
        colorTuples.Sort((x, y) =>
        {
            var timeResult = x.joinTime.CompareTo(y.joinTime);

            if (timeResult == 0)
                return x.userId.CompareTo(y.userId);

            return timeResult;
        });
        
        playerItems.Clear();
        for (int i = 0; i < tournamentMembers.members.Count; i++)
        {
            var playerItem = Instantiate(playerItemPrefab, Vector3.zero, Quaternion.identity, playerItemRoot);

            var isSelf = false;
            // selfRank is the list position plus one. If the local player is not in the list,
            // selfRank stays 0 and selfItem stays null.
            if (tournamentMembers.members[i].userId.Equals(_fluxManager.client.appuid))
            {
                selfRank = i + 1;
                isSelf = true;
                selfItem = playerItem;
            }
            
            playerItems.Add(playerItem);

            var colorTuple = colorTuples.Find(c => c.userId == tournamentMembers.members[i].userId);

            var index = colorTuples.IndexOf(colorTuple);

            var colorIndex = colors[index];
            playerItem.Init(colorIndex, firstScore, lastScore, tournamentMembers.members[i], i + 1, isSelf, isCurrent);
        }
        
        // Empty slots use colour 0 and a null member, and their ranks continue after the members.
        // Example: 7 members and a capacity of 10 give ranks 8, 9 and 10.
        if (tournamentMembers.members.Count < _tournamentManager.GetTournamentMemberCapacity())
        {
            for (int i = 0; i < _tournamentManager.GetTournamentMemberCapacity() - tournamentMembers.members.Count; i++)
            {
                var playerItem = Instantiate(playerItemPrefab, Vector3.zero, Quaternion.identity, playerItemRoot);
                playerItem.Init(0, firstScore, lastScore, null, tournamentMembers.members.Count + i + 1, false, isCurrent);
            }
        }
        
        normalHeader.SetActive(isCurrent);
        resultsHeader.SetActive(!isCurrent);
        infoButton.SetActive(isCurrent);
        closeButton.SetActive(isCurrent);

        if (!isCurrent)
        {
            finishedInfoText.text = _localizationManager.GetLocalizedString(
                "ui.popup.tournament.detailpopup.finishedinfo", new []{ "Amount", selfRank.ToString() });
            scrollRect.horizontal = false;
            // isClicked blocks OnPointerClick until WaitAndEnableClick clears it four seconds
            // later.
            isClicked = true;
            StartCoroutine(WaitAndEnableClick());
            if (selfRank == 1)
            {
                _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.TOURNAMENT_FIRST, 100);
            }
        }

        // Ranks 1 to 5 keep the scroll at its start position of 0. Ranks 6, 7 and 8 scroll part
        // way, and ranks 9 and 10 scroll to the end. Any other rank, including 0, stays at 0.
        float horizontalTarget = 0;
        switch (selfRank)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                break;
            case 6:
                horizontalTarget = 0.33f;
                break;
            case 7:
                horizontalTarget = 0.56f;
                break;
            case 8:
                horizontalTarget = 0.79f;
                break;
            case 9:
            case 10:
                horizontalTarget = 1;
                break;
        }

        // After two seconds, horizontal scrolling is re-enabled (it was switched off for the
        // results view), then the view eases to the target over two more seconds.
        DOTween.Sequence()
            .AppendInterval(2)
            .InsertCallback(2, () => scrollRect.horizontal = true)
            .Append(scrollRect.DOHorizontalNormalizedPos(horizontalTarget, 2).SetEase(Ease.OutSine));
        
        if(!isCurrent)
            finishLineAnimator.Play("Finish", -1, 0);
        
        if(!isCurrent)
            _signalBus.Fire(new TournamentResultsShownSignal());
    }

    public void Init(TournamentMembers tournamentMembers, bool isCurrent)
    {
        this.tournamentMembers = tournamentMembers;
        this.isCurrent = isCurrent;
    }

    private void TournamentFinished(TournamentFinishedSignal signal)
    {
        if (isCurrent)
            PopupManager.Hide<TournamentDetailPopup>();
    }
    
    private IEnumerator WaitAndEnableClick()
    {
        yield return new WaitForSeconds(4);
        isClicked = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(!isCurrent && !isClicked)
        {
            // isClicked is never reset after this, so only the first click starts the closing
            // sequence.
            isClicked = true;
            finishLineAnimator.Play("Finish_End", -1, 0);
            
            foreach (var playerItem in playerItems)
            {
                playerItem.MoveAfterFinish();
            }
            
            StartCoroutine(WaitAndClosePopup());
        }
    }
    
    private IEnumerator WaitAndClosePopup()
    {
        // The wait lets the finish animation play. After it, the reward pack is chosen by rank,
        // and selfItem supplies the gift box position, so the player must be among the members.
        yield return new WaitForSeconds(2);

        RewardPack rewardPack;

        if (selfRank == 1)
        {
            rewardPack = _rewardPackManager.Get("Tournament.GoldReward");
        }
        else if (selfRank == 2)
        {
            rewardPack = _rewardPackManager.Get("Tournament.SilverReward");
        }
        else if (selfRank == 3)
        {
            rewardPack = _rewardPackManager.Get("Tournament.BronzeReward");
        }
        else
        {
            rewardPack = _rewardPackManager.Get("Tournament.NormalReward");
        }
        
        PopupManager.Hide<TournamentDetailPopup>();

        PopupManager.Show<TournamentRewardPopup>().Init(selfRank, selfItem.giftboxRT, rewardPack);
    }

    public override void OnClose()
    {
        base.OnClose();
        _signalBus.TryUnsubscribe<TournamentFinishedSignal>(TournamentFinished);

        if (!isCurrent)
        {
            _tournamentManager.ClearTournamentUserData();
            _tournamentManager.RefreshTournament();
        }
    }

    public void OnInfoButtonClick()
    {
        if(isCurrent)
            PopupManager.Show<TournamentInfoPopup>();
    }

    public void OnCloseButtonClick()
    {
        if(isCurrent)
            PopupManager.Hide<TournamentDetailPopup>();
    }

    /// <summary>
    /// In the results view Escape does nothing; that popup is left through the click sequence.
    /// </summary>
    public override void OnEscapePressed()
    {
        if (isCurrent)
            base.OnEscapePressed();
    }
}
