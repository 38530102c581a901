/*
 * Shows a slide-up panel with the id, name, template, price, area and skinnable flag of the last
 * item the player interacted with. The button toggles the panel between a low and a raised
 * anchored position, and the interaction handler is subscribed in Start and removed in OnDestroy.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

public class CutsceneTestSceneItemHint : MonoBehaviour
{
    [Inject]private ItemInteractionManager _itemInteractionManager;

    [SerializeField] private Text Id;
    [SerializeField] private Text Name;
    [SerializeField] private Text TemplateName;
    [SerializeField] private Text Price;
    [SerializeField] private Text AreaId;
    [SerializeField] private Text Skinable;
    [SerializeField] private Button Button;
    [SerializeField] private ItemData ItemData;
    /// <summary>
    /// Hides the inherited transform property; Start fills it from base.transform cast to
    /// RectTransform.
    /// </summary>
    private RectTransform transform;
    
    private bool _visible = false;

    private void Start()
    {
        transform = base.transform as RectTransform;
        transform.anchoredPosition = new Vector3(-130,30);
        Button.onClick.AddListener(() => Show());
        _itemInteractionManager.interactionSignal += OnClick;
    }

    private void Show()
    {
        // Each press flips the state: y 300 when shown, y 30 when hidden, with x fixed at -130.
        _visible = !_visible;
        
        if(_visible)
            transform.anchoredPosition = new Vector3(-130,300);
        else if(!_visible)
            transform.anchoredPosition = new Vector3(-130,30);
    }

    private void OnClick(ItemInteractionData interactionData)
    {
        // A null item data leaves the previous texts on screen.
        ItemData = interactionData.itemRegister.mainController.GetItemData();

        if (ItemData != null)
        {
            Id.text = "Id:" + ItemData.id;
            Name.text = "Name:" + ItemData.name;
            TemplateName.text = "TemplateName:" + ItemData.templateName;
            Price.text = "Price:" + ItemData.price;
            AreaId.text = "AreaId:" + ItemData.areaNo;
            Skinable.text = "Skinable:" + ItemData.skinnable;
        }
    }

    private void OnDestroy()
    {
        _itemInteractionManager.interactionSignal -= OnClick;
    }
}
