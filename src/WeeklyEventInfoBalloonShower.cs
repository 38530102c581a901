/*
 * On click, fetches the configured weekly event's info and picks its gold, silver or bronze reward
 * pack by RewardType. It then shows that pack's rewards in an info balloon at this object's
 * position. Disabling the object hides the balloon.
 */
using Zenject;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.EventSystems;

public class WeeklyEventInfoBalloonShower : MonoBehaviour,IPointerClickHandler
{
    [Inject]
    private WeeklyEventManager _weeklyEventManager;
    [Inject]
    private RewardPackManager _rewardPackManager;
    [Inject] 
    private InfoBalloonManager _infoBalloonManager;

    
    [SerializeField]
    [Range(0, 2)]
    [Tooltip("0 bronze, 1 silver, 2 gold")]
    private int RewardType;

    [SerializeField]
    private bool Horizontal;    
    [SerializeField]
    private bool InvertDirection;
    [SerializeField]
    private bool InvertPivotDirection;
    
    [SerializeField]
    private WeeklyEventType EventType;
    public void OnPointerClick(PointerEventData eventData)
    {
        var info= _weeklyEventManager.GetEventInfo(EventType);
        RewardPack pack;
        // RewardType 2 selects gold, 1 selects silver, and any other value, including 0, selects
        // bronze.
        if(RewardType==2)
            pack = _rewardPackManager.Get(info.goldRewardPackName);
        else if(RewardType==1)
            pack = _rewardPackManager.Get(info.silverRewardPackName);
        else 
            pack = _rewardPackManager.Get(info.bronzeRewardPackName);

        _infoBalloonManager.Show(pack.Rewards,this.transform.position,Horizontal,InvertDirection,InvertPivotDirection);
    }

    private void OnDisable()
    {
        // Hides the balloon whether or not this object opened it.
        _infoBalloonManager.Hide();
    }
}
