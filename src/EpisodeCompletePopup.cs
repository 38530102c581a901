/*
 * Shows an area or episode completion popup that grants rewards and closes on the first click
 * after its enter animation ends. Init supplies the rewards and text key and must run before
 * Start, which commits the rewards and displays them. The isOpening and isClosing flags gate
 * input. Clicks, outside clicks and Escape all go through OnPointerClick and are ignored until the
 * enter state exits, and again once closing has begun.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.calnero.managers.exchangeManager;
using com.calnero.sounds;
using com.calnero.localization.ui;
using DG.Tweening;
using System.Collections.Generic;
using Zenject;

public class EpisodeCompletePopup : BasePopup, IPointerClickHandler
{
    [Inject] private ExchangeManager _exchangeManager;
    [Inject] private CharacterManager _characterManager;
    [Inject] private PopupManager _popupManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private SoundManager _soundManager;

    public static string AreaKey = "ui.popup.areacomplete";
    public static string EpisodeKey = "ui.popup.episodecomplete";


    public RewardsArea rewardsArea;

    public LocalizedLabelUI completeTextLocalizedLabelUI;


    private List<ExchangeData> rewards;
    private string localizationKey;
    private bool isOpening;
    private bool isClosing;

    public void Init(string localizationKey,List<ExchangeData> rewards)
    {
        this.rewards = rewards;
        this.localizationKey = localizationKey;
    }

    void Start()
    {
        _characterManager.HideCharacters("EpisodeCompletePopup"); 
        _signalBus.Fire(HudDisplaySignal.CreateHideAll("EpisodeCompletePopup"));


        // Rewards are committed as soon as the popup starts, not when it is dismissed.
        _exchangeManager.CommitExchanges(rewards, 200221);
        rewardsArea.Init(rewards,200221);
        isOpening = true;
        completeTextLocalizedLabelUI.localizationKey = localizationKey;
        _soundManager.PlaySound("13");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Blocks clicks during the enter animation and every click after the first, so the hide
        // and the HUD show run only once.
        if (isOpening || isClosing)
            return;

        isClosing = true;

        // The HUD reappears half a second after the close starts.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            _signalBus.Fire(HudDisplaySignal.CreateShowAll("EpisodeCompletePopup"));
        });

        _popupManager.Hide<EpisodeCompletePopup>();
    }


    public void OnEnterAnimationFinish()
    {
        isOpening = false;
    }

    public override void PlayShowAnimation(System.Action callback = null)
    {
        // The end of the enter state lets clicks through.
        Animator.GetBehaviour<PopupEnterState>().StateExit = callback + OnEnterAnimationFinish;
        // Update(0) applies the state immediately rather than on the next animator tick.
        Animator.Play("Popup_Enter");
        Animator.Update(0);
    }

    public override void PlayHideAnimation(System.Action callback = null)
    {
        Animator.GetBehaviour<PopupExitState>().StateExit = callback;
        Animator.Play("Popup_Exit");
        Animator.Update(0);
    }

    public override void OnOutsideClick()
    {
        // OnPointerClick never reads eventData, so passing null is fine here.
        OnPointerClick(null);
    }

    public override void OnEscapePressed()
    {
        OnPointerClick(null);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        _characterManager.ShowCharacters("EpisodeCompletePopup"); 
        // This runs on destroy, after the hide, so the next quest is activated once the popup is
        // gone.
        _extendedQuestManager.ActivateNextQuest();
    }
}
