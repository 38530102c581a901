using com.calnero.quests;
using UnityEngine;
using Zenject;

public class NewQuestIcon : MonoBehaviour, IQuestSubscriber
{
    [Inject] private BadgeManager _badgeManager;
    [Inject] private QuestManager _questManager;

    private void Start()
    {
        // Passing null is fine here because QuestRefreshed ignores its quest argument.
        QuestRefreshed(null);
        Subscribe();
    }

    private void OnDestroy()
    {
        CancelSubscription();
    }

    public void CancelSubscription()
    {
        _questManager.RemoveDelegate(this);
    }

    public void QuestRefreshed(ActiveQuest quest)
    {
        if (_questManager.GetNewQuestIds().Count > 0)
        {
            _badgeManager.AddBadge("taskpopup.todo");
        }
        else
        {
            _badgeManager.ClearBadge("taskpopup.todo");
        }
    }

    public void Subscribe()
    {       
        _questManager.AddDelegate(this);
    }
}
