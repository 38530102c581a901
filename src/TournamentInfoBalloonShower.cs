/*
 * When clicked, shows an info balloon for the reward pack that matches the player's rank. The
 * pack's tournament-star reward is split from the other rewards. The rank comes from Init, and 0
 * means no rank, so clicks are then ignored. Ranks 1 to 3 map to the gold, silver and bronze packs
 * and every other rank to the normal pack; all but gold force the balloon pivot to 0.5. The
 * balloon is hidden when this object is disabled.
 */
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using Match3.Extension;

public class TournamentInfoBalloonShower : MonoBehaviour, IPointerClickHandler
{
    [Inject] private RewardPackManager _rewardPackManager;
    [Inject] private InfoBalloonManager _infoBalloonManager;
    [Inject] private TournamentManager _tournamentManager;
    
    [SerializeField]
    private bool Horizontal;

    [SerializeField]
    private bool InvertDirection;

    [SerializeField]
    private bool InvertPivotDirection;

    [SerializeField]
    private Vector3 PositionOffset;

    private int _selfRank;

    public void Init(int selfRank)
    {
        _selfRank = selfRank;
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_selfRank == 0)
            return;

        if (_selfRank == 1)
            Show("Tournament.GoldReward");
        else if (_selfRank == 2)
            Show("Tournament.SilverReward", .5f);
        else if (_selfRank == 3)
            Show("Tournament.BronzeReward", .5f);
        else
            Show("Tournament.NormalReward", .5f);
    }

    public void Show(string rewardPackName, float? forcedPivotPoint = null)
    {
        var rewards = _rewardPackManager.Get(rewardPackName).Rewards;

        // The main reward is the first TournamentStar score entry. subRewards holds every other
        // entry, so the two sets never overlap.
        ExchangeData mainRewardData = rewards.Find(ed => ed.Type == ExchangeType.Score && ed.SubType == (int)ScoreType.TournamentStar);
        
        List<ExchangeData> subRewards = rewards.FindAll(ed => !(ed.Type == ExchangeType.Score && ed.SubType == (int)ScoreType.TournamentStar));

        // The serialized offset is added in world space to this object's position.
        _infoBalloonManager.Show(mainRewardData, subRewards, PositionOffset + transform.position, Horizontal,
            InvertDirection, InvertPivotDirection, forcedPivotPoint);
    }

    private void OnDisable()
    {
        _infoBalloonManager.Hide();
    }
}
