/*
 * Builds one cookbook item per food, in ascending Order, each told whether its food is unlocked,
 * and switches between the list and a tip view for a clicked food. After building, it reads the
 * tasks popup's data and plays the unlock animation on the item whose food id matches
 * UnlockFoodId. OnBackClick runs first in Start and again on disable, so the list is the view
 * shown on open.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CookbookTab : MonoBehaviour
{
    [Inject]
    private PopupManager popupManager;

    [Inject]
    private FoodManager foodManager;

    [Inject]
    private BadgeManager badgeManager;

    [SerializeField]
    private CookbookItem CookbookItemPrefab;

    [SerializeField]
    private ScrollRect ScrollRect;

    [SerializeField]
    private ScrollRectEnsureVisible ScrollRectEnsureVisible;

	[SerializeField]
	private TasksPopup TasksPopup;

    [SerializeField]
    private CookbookTip CookbookTip;

    /// <summary>
    /// Kept in creation order so Start can find the item for a just-unlocked food by id.
    /// </summary>
    private List<CookbookItem> _items = new List<CookbookItem>();

    // Use this for initialization
    void Start()
	{
        OnBackClick();
        var foods = foodManager.GetFoods().OrderBy(f => f.Order);

        foreach (FoodInfo food in foods)
        {
            // Passing false keeps the item positioned relative to the content parent rather than
            // at the prefab's world position.
            CookbookItem cookbookItem = Instantiate(CookbookItemPrefab, ScrollRect.content, false);

            cookbookItem.Init(food, foodManager.IsUnlocked(food.Id), ScrollRectEnsureVisible, TasksPopup, this);
            _items.Add(cookbookItem);
        }

        // Data is assumed to be a TasksPopupData; any other type makes data null and the next
        // line throws.
        var data = TasksPopup.Data as TasksPopupData;
        // UnlockFoodId is nullable; with no value no item animates.
        if (data.UnlockFoodId != null)
        {
            _items
				.Find(item => item.Data.Id == data.UnlockFoodId.Value)
				.PlayUnlockAnimation();
        }
		badgeManager.ClearBadge("taskpopup.cookbook");
    }

    public void OnFoodClick(FoodInfo data)
    {
        CookbookTip.SetFoodData(data);
        CookbookTip.gameObject.SetActive(true);
        ScrollRect.gameObject.SetActive(false);
    }

    public void OnBackClick()
    {
        ScrollRect.gameObject.SetActive(true);
        CookbookTip.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        OnBackClick();
    }
}
