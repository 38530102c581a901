/*
 * Image blocker that passes pointer presses to the PopupManager given in Init, and that can be
 * shown at a fixed alpha of 140/255 or hidden. Init must run before any press arrives, because
 * OnPointerDown uses the stored manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BackgroundBlocker : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private Image Blocker;

    private const float DefaultBlockerAlpha = 140f / 255f;

    private PopupManager _popupManager;

    public void Init(PopupManager popupManager)
    {
        _popupManager = popupManager;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _popupManager.OnPointerDownToBlocker(eventData);
    }

    public void SetVisible()
    {
        Blocker.color = new Color(Blocker.color.r,Blocker.color.g,Blocker.color.b, DefaultBlockerAlpha);
        Blocker.enabled = true;
    }

    public void SetInvisible()
    {
        Blocker.color = new Color(Blocker.color.r,Blocker.color.g,Blocker.color.b, 0);
        Blocker.enabled = false;
    }
}
