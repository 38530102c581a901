using com.calnero.localization.ui;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// One food of the cookbook: its picture and name under a lock until a story task unlocks it. A
/// tap on an unlocked food opens its tips.
/// </summary>
public class CookbookItem : MonoBehaviour
{
    private const float UnlockDuration = 0.5f;

    [Inject] private FoodManager _foodManager;

    [SerializeField] private Image FoodImage;
    [SerializeField] private LocalizedLabelUI NameLabel;
    [SerializeField] private GameObject Lock;
    [SerializeField] private Button Button;

    public FoodInfo Data { get; private set; }

    private ScrollRectEnsureVisible _scrollRectEnsureVisible;
    private TasksPopup _tasksPopup;

    public void Init(FoodInfo data, bool isUnlocked, ScrollRectEnsureVisible scrollRectEnsureVisible, TasksPopup tasksPopup, CookbookTab cookbookTab)
    {
        Data = data;
        _scrollRectEnsureVisible = scrollRectEnsureVisible;
        _tasksPopup = tasksPopup;
        FoodImage.sprite = _foodManager.GetSpriteOfFood(data);
        NameLabel.SetLocalizationTextKey(data.Name);
        Lock.SetActive(!isUnlocked);
        Button.onClick.AddListener(() =>
        {
            if (!Lock.activeSelf)
                cookbookTab.OnFoodClick(Data);
        });
    }

    /// <summary>
    /// Scrolls the list to the food and opens its lock; the popup takes no taps until it is open.
    /// </summary>
    public void PlayUnlockAnimation()
    {
        _tasksPopup.SetInteraction(false);
        _scrollRectEnsureVisible.CenterOnItem((RectTransform)transform);
        Lock.transform.DOScale(0f, UnlockDuration).OnComplete(() =>
        {
            Lock.SetActive(false);
            _tasksPopup.SetInteraction(true);
        });
    }
}
