/*
 * Fills a food detail page in the cookbook. SetFoodData sets the name, description and title keys,
 * takes the sprite from the food manager and adds one tip item per tip under the scroll content.
 * OnDisable destroys those items, so the next SetFoodData starts from an empty list. Start routes
 * the back button to the cookbook tab.
 */
using com.calnero.localization.ui;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class CookbookTip : MonoBehaviour
{
    [Inject]
    private FoodManager _foodManager;

    [SerializeField]
    private CookbookTipItem TipItemPrefab;
    [SerializeField]
    private Button BackButton;
    [SerializeField]
    private CookbookTab CookbookTab;
    [SerializeField]
    private Image FoodImage;
    [SerializeField]
    private LocalizedLabelUI FoodNameKey;
    [SerializeField]
    private LocalizedLabelUI FoodDescriptionKey;
    [SerializeField]
    private LocalizedLabelUI FoodTitleKey;

    [SerializeField]
    private ScrollRect TipsScrollRect;

    private FoodInfo _foodInfo;

    private int _reservedItemCountInScroller = 1;

    private void Start()
    {
        BackButton.onClick.AddListener(CookbookTab.OnBackClick);
    }

    public void SetFoodData(FoodInfo foodInfo)
    {
        _foodInfo = foodInfo;

        FoodNameKey.SetLocalizationTextKey(_foodInfo.Name);
        FoodDescriptionKey.SetLocalizationTextKey(_foodInfo.Description);
        FoodTitleKey.SetLocalizationTextKey(_foodInfo.Title);
        FoodImage.sprite = _foodManager.GetSpriteOfFood(_foodInfo);

        for (int i = 0; i < _foodInfo.Tips.Count; i++)
        {
            Instantiate(TipItemPrefab, TipsScrollRect.content).SetKey(_foodInfo.Tips[i]);
        }
    }

    void OnDisable()
    {
        // Children before _reservedItemCountInScroller (one by default) are kept. Destroy takes
        // effect at frame end, so childCount and the child indices don't shift while this loop
        // runs.
        for (int i = _reservedItemCountInScroller; i < TipsScrollRect.content.childCount; i++)
        {
            Destroy(TipsScrollRect.content.GetChild(i).gameObject);
        }
    }
}
