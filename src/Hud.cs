/*
 * Holds references to the main scene's HUD parts and offers small methods to toggle them. The
 * level text is filled once at start, so callers must call RefreshLevel after a level change. The
 * PromiseTimer is advanced from Update. Its waits therefore use scaled time and pause while the
 * HUD object is inactive or Time.timeScale is zero.
 */
using RSG;
using TMPro;
using UnityEngine;
using Zenject;

/// <summary>
/// The main scene's HUD: its five areas that HudController shows and hides, whether it takes
/// taps, the player's level, and a promise timer run by its frames for waits in its scene.
/// </summary>
public class Hud : MonoBehaviour
{
    [SerializeField] private RectTransform TopLeftArea;
    [SerializeField] private RectTransform TopRightArea;
    [SerializeField] private RectTransform BottomArea;
    [SerializeField] private RectTransform LeftArea;
    [SerializeField] private RectTransform RightArea;
    [SerializeField] private CanvasGroup CanvasGroup;
    [SerializeField] private Animator CoinAnimator;
    [SerializeField] private TextMeshProUGUI LevelText;

    [Inject] private MockScoreManager _mockScoreManager;

    public PromiseTimer PromiseTimer { get; } = new PromiseTimer();

    private void Start()
    {
        RefreshLevel();
    }

    private void Update()
    {
        PromiseTimer.Update(Time.deltaTime);
    }

    public void SetActiveTopLeftArea(bool isActive)
    {
        TopLeftArea.gameObject.SetActive(isActive);
    }

    public void SetActiveTopRightArea(bool isActive)
    {
        TopRightArea.gameObject.SetActive(isActive);
    }

    public void SetActiveBottomArea(bool isActive)
    {
        BottomArea.gameObject.SetActive(isActive);
    }

    public void SetActiveLeftArea(bool isActive)
    {
        LeftArea.gameObject.SetActive(isActive);
    }

    public void SetActiveRightArea(bool isActive)
    {
        RightArea.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Both flags change together. With them off the HUD neither responds to input nor blocks taps,
    /// so taps reach what lies behind it.
    /// </summary>
    public void SetInteractions(bool isInteractable)
    {
        CanvasGroup.interactable = isInteractable;
        CanvasGroup.blocksRaycasts = isInteractable;
    }

    public void RefreshLevel()
    {
        // The level comes from MockScoreManager.
        LevelText.text = _mockScoreManager.GetLevel().ToString();
    }

    public void PlayCoinAnimation()
    {
        // Plays the animator state named "Coin".
        CoinAnimator.Play("Coin");
    }
}
