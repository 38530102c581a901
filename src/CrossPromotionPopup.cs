using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the studio's other games; its button opens their store page.
/// </summary>
public class CrossPromotionPopup : BasePopup
{
    private const string MoreGamesUrl = "http://www.studio.example/games/";

    [SerializeField] private Button PlayButton;
    [SerializeField] private Button CloseButton;

    private void Start()
    {
        PlayButton.onClick.AddListener(() => Application.OpenURL(MoreGamesUrl));
        CloseButton.onClick.AddListener(() => PopupManager.Hide<CrossPromotionPopup>());
    }
}
