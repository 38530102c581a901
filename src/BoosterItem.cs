/*
 * Drives one booster slot in the UI. UpdateView derives everything on screen from the inventory
 * amount, the unlock state and a local selection flag: which of three buttons shows, the count or
 * a plus sign, and an optional bouncing tutorial arrow. Click handlers either open the shop popup
 * or change the selection flag through ToggleSelection, then redraw. For the two hammer types,
 * ToggleSelection also checks the tutorial and the input lock, and syncs with BoosterManager.
 * RefreshAfterBuy counts the displayed number up from the cached amount to the new inventory
 * value.
 */
using System;
using System.Collections;
using DG.Tweening;
using com.calnero.managers.exchangeManager;
using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Color = UnityEngine.Color;

public class BoosterItem : MonoBehaviour
{
    [Inject] private com.calnero.managers.inventoryManager.InventoryManager inventoryManager;
    [Inject] private UnlockManager unlockManager;
    [Inject] private PopupManager popupManager;

    public Button enabledButton;

    public Button disabledButton;

    public Button selectedButton;

    public Text boosterCountText;

    public GameObject countObj;

    public GameObject plusObj;

    public Image tutorialArrow;

    public Match3SoundComponent amountIncreaseSound;

    /// <summary>
    /// Cached count, refreshed by UpdateView and AnimateIncrease; the click handlers read this
    /// cached value instead of querying the inventory.
    /// </summary>
    private int amount;

    private bool isSelected;

    /// <summary>
    /// Set by SetTutorialMode and cleared after the tutorial callback fires, so the arrow only
    /// shows until the first handled enabled-button click.
    /// </summary>
    private bool tutorialModeSet;

    private Action tutorialCompleteCallback;

    private BoosterType boosterType;

    public void SetType(BoosterType boosterType)
    {
        this.boosterType = boosterType;
        UpdateView();
    }

    public void SetTutorialMode(Action tutorialCompleteCallback)
    {
        tutorialModeSet         = true;
        this.tutorialCompleteCallback = tutorialCompleteCallback;
        UpdateView();
    }

    public void UpdateView()
    {
        // All three buttons are hidden first so that exactly one is active after the branches
        // below: enabled with zero stock, selected or enabled with stock, disabled when locked.
        enabledButton.gameObject.SetActive(false);
        disabledButton.gameObject.SetActive(false);
        selectedButton.gameObject.SetActive(false);

        if (tutorialArrow != null)
        {
            // Killing the tween before hiding stops the looping bounce from an earlier call, so
            // repeated redraws don't stack tweens on the arrow.
            tutorialArrow.GetComponent<RectTransform>().DOKill();
            tutorialArrow.gameObject.SetActive(false);
        }
        
        amount = inventoryManager.GetValue(ExchangeType.Booster, (int) boosterType);
        if (unlockManager.IsUnlocked(UnlockType.Booster, (int) boosterType))
        {
            // With none in stock the plus sign and enabled button show even if isSelected is true,
            // and a click then opens the shop.
            if (amount == 0)
            {
                countObj.SetActive(false);
                plusObj.SetActive(true);

                enabledButton.gameObject.SetActive(true);
            }
            else
            {
                countObj.SetActive(true);
                plusObj.SetActive(false);

                boosterCountText.text = amount.ToString();

                if (isSelected)
                {
                    selectedButton.gameObject.SetActive(true);
                }
                else
                {
                    enabledButton.gameObject.SetActive(true);
                    
                    if (tutorialModeSet)
                    {
                        tutorialArrow.gameObject.SetActive(true);
                        
                        tutorialArrow.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                        // The position is reset to zero, then moved 25 down relative to it over
                        // 0.5 s and back, looping forever.
                        tutorialArrow.GetComponent<RectTransform>().DOAnchorPosY(-25f, 0.5f).SetEase(Ease.Linear).SetRelative().SetLoops(-1, LoopType.Yoyo);
                    }
                }
            }
        }
        else
        {
            disabledButton.gameObject.SetActive(true);
        }
    }

    public void OnEnabledButtonClick()
    {
        // Zero stock means a click opens the shop instead of selecting; for hammer types this is
        // skipped, with no redraw and no tutorial callback, while a tutorial runs or user actions
        // are locked.
        if (amount == 0)
        {
            if (boosterType == BoosterType.Hammer || boosterType == BoosterType.RainbowHammer)
            {
                if (Match3TutorialManager.Instance.HasTutorial() ||
                    StateManager.Instance.IsUserActionsLocked())
                {
                    return;
                }
            }
            
            isSelected = false;

            BoosterShopPopup popup = popupManager.Show<BoosterShopPopup>();
            
            popup.Init(boosterType);
            
            // User actions are locked only when the shop opens from Match3Scene; this class never
            // unlocks them.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Match3Scene")
            {
                StateManager.Instance.LockUserActions();
            }
        }
        else
        {
            // During a tutorial a hammer type toggles only when the tutorial allows booster
            // selection, and the selection is then reported to the tutorial manager.
            if (boosterType == BoosterType.Hammer)
            {
                if (!Match3TutorialManager.Instance.HasTutorial())
                {
                    ToggleSelection();
                    
                }
                else if (Match3TutorialManager.Instance.IsBoosterSelectionAllowed())
                {
                    ToggleSelection();
                    Match3TutorialManager.Instance.SendHammerSelectionAction();
                }
            }
            else if (boosterType == BoosterType.RainbowHammer)
            {
                if (!Match3TutorialManager.Instance.HasTutorial())
                {
                    ToggleSelection();
                    
                }
                else if (Match3TutorialManager.Instance.IsBoosterSelectionAllowed())
                {
                    ToggleSelection();
                    Match3TutorialManager.Instance.SendRainbowHammerSelectionAction();
                }
            }
            else
            {
                ToggleSelection();
            }
        }

        // The callback runs once, on the first click that passes the early return, whether it
        // opened the shop or toggled selection.
        if (tutorialCompleteCallback != null)
        {
            tutorialCompleteCallback();
            
            tutorialModeSet         = false;
            tutorialCompleteCallback = null;
        }

        UpdateView();
    }

    public void OnDisabledButtonClick()
    {
        isSelected = false;
        UpdateView();
    }

    public void OnSelectedButtonClick()
    {
        // Deselecting a hammer type is blocked for the whole tutorial, so a selection made during
        // it stays on.
        if (boosterType == BoosterType.Hammer)
        {
            if (!Match3TutorialManager.Instance.HasTutorial())
            {
                ToggleSelection();
            }
        }
        else if (boosterType == BoosterType.RainbowHammer)
        {
            if (!Match3TutorialManager.Instance.HasTutorial())
            {
                ToggleSelection();
            }
        }
        else
        {
            ToggleSelection();
        }
        
        UpdateView();
    }

    private void ToggleSelection()
    {
        if (boosterType == BoosterType.Hammer &&
            Match3TutorialManager.Instance.IsBoosterSelectionAllowed())
        {
            // The flag flips only when the other hammer isn't selected in BoosterManager and user
            // actions aren't locked, and the new state is passed to BoosterManager.
            if (!BoosterManager.Instance.IsRainbowHammerSelected() &&
                !StateManager.Instance.IsUserActionsLocked())
            {
                isSelected = !isSelected;

                BoosterManager.Instance.SetHammerSelection(isSelected);
            }
        }
        else if (boosterType == BoosterType.RainbowHammer &&
                 Match3TutorialManager.Instance.IsBoosterSelectionAllowed())
        {
            if (!BoosterManager.Instance.IsHammerSelected() &&
                !StateManager.Instance.IsUserActionsLocked())
            {
                isSelected = !isSelected;

                BoosterManager.Instance.SetRainbowHammerSelection(isSelected);
            }
        }
        else
        {
            isSelected = !isSelected;
        }
    }

    public bool IsSelected()
    {
        return isSelected;
    }

    public void ResetView()
    {
        isSelected = false;

        UpdateView();
    }

    /// <summary>
    /// Unlike ResetView this sets the flag without redrawing, so the selected button appears only
    /// on the next UpdateView.
    /// </summary>
    public void PreSelect()
    {
        isSelected = true;
    }

    // this function must be called after buying booster
    public void RefreshAfterBuy()
    {
        isSelected = false;
        
        // Stopping earlier runs avoids two count-ups writing the text at once; since amount is
        // updated immediately, a restart counts from the newest value.
        StopAllCoroutines();
        StartCoroutine(AnimateIncrease());
    }

    private IEnumerator AnimateIncrease()
    {
        // Example: cached 2, inventory now 5, so the text shows 2, then 3, 4 and 5 at 0.25 s steps
        // with a sound each, then a full redraw. Equal values change nothing on screen.
        int oldValue = amount;
        
        int newValue = inventoryManager.GetValue(ExchangeType.Booster, (int) boosterType);

        amount = newValue;
        
        if (oldValue != newValue)
        {
            countObj.SetActive(true);
            plusObj.SetActive(false);
            enabledButton.gameObject.SetActive(true);
            
            boosterCountText.text = oldValue.ToString();

            yield return new WaitForSeconds(0.25f);
            
            for (int i = oldValue+1; i <= newValue; i++)
            {
                boosterCountText.text = i.ToString();
                amountIncreaseSound.PlayAudio();
                yield return new WaitForSeconds(0.25f);
            }
            
            UpdateView();
        }
    }
}
