/*
 * Builds the bank popup from the payment manager's packages and decides which cards are visible at
 * first. Start either falls back to a no-connection popup or creates one special card per starter
 * or pack package and one coin card per coin package. It then hides all but a few cards, choosing
 * them from the player's total payment and how recent the last payment was. The More button sets
 * an animator flag, and OnMoreButtonClicked, which clears that flag, shows every card and widens
 * the scroll content. Cards call BlockButtons before buying, payment signals call UnblockButtons,
 * and OnClose removes the subscriptions and restores the HUD and characters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Model;
using FluxCore;
using FluxCore.Adaptors;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Match3;

public class BankPopup : BasePopup
{
    [Inject] private FluxPaymentManager _fluxPaymentManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private GameConfigurationManager _configurationManager;
    [Inject(Optional = true)] private CharacterManager _characterManager;

    [SerializeField] protected Button CloseButton;

    [SerializeField] protected LayoutGroup SpecialPackageLayout;
    [SerializeField] protected LayoutGroup BankPackageLayout;
    [SerializeField] protected RectTransform ContainerTransform;
    [SerializeField] protected ScrollRect ScrollController;
    [SerializeField] protected Button MoreButton;
    [SerializeField] protected GameObject MoreButtonContainer;

    [Header("Prefabs")]
    [SerializeField] protected BankPackage BankPackagePrefab;
    [SerializeField] protected BankSpecialPackage SpecialPackagePrefab;

    private readonly List<BankSpecialPackage> _bankSpecialPackages = new List<BankSpecialPackage>();
    /// <summary>
    /// Kept in step with _bankSpecialPackages, so index i in both lists refers to the same card.
    /// </summary>
    private readonly List<Animator> _bankSpecialPackagesAnimators = new List<Animator>();
    private readonly List<BankPackage> _bankPackages = new List<BankPackage>();
    private const string PopupName = "BankPopup";
    
    private Sequence _hudOpenSequence;
    /// <summary>
    /// Set when the starter pack is moved to the front at start, so OnMoreButtonClicked can move it
    /// back to the end.
    /// </summary>
    private bool isStarterPackHighlighted;

    protected void Start()
    {
        // Without package infos no card can be built. In that case the popup logs an error, hides
        // the More button, and hides itself through the no-connection popup's callback.
        if (!_fluxPaymentManager.IsReady() || !_fluxPaymentManager.HasInAppPackageInfos)
        {
            LogManager.sendLogEvent($"{nameof(BankPopup)} could not start. PackageInfos not available.",
                LogPriority.ERROR, nameof(BankPopup), nameof(Start),
                new Dictionary<string, object>
                {
                    {"InAppPaymentDisabled",_fluxPaymentManager.IsInAppPaymentDisabled},
                    {nameof(_fluxPaymentManager.HasInAppPackageInfos),_fluxPaymentManager.HasInAppPackageInfos}
                });

            MoreButtonContainer.gameObject.SetActive(false);
            PopupManager.Show<NoConnectionPopup>(() =>
            {
                PopupManager.Hide<BankPopup>();
            });
        }
        else
        {
            // Configuration values with defaults: the recent-payment window in days (7), and two
            // payment totals (5 and 10) that shift which cards are highlighted.
            var bankPackageDuration = _configurationManager.GetIntConfiguration("BankPackage.Days", 7);
            var firstPaymentTresholdPriceDay = _configurationManager.GetIntConfiguration("BankPackage.FirstPaymentPoint", 5);
            var secondPaymentTresholdPriceDay = _configurationManager.GetIntConfiguration("BankPackage.SecondPaymentPoint", 10);

            var totalPayment = _fluxPaymentManager.GetTotalPayment();
            var lastStarterPackPurchaseTime =
                TimeUtils.SecondsToDateTime(_fluxPaymentManager.GetLastPaymentTime() ?? 0);
            // True for any payment total above zero whose last payment time is less than the
            // configured number of days before server time. A missing time counts as 0 seconds.
            var isStarterPackPurchasedInLastWeek = totalPayment > 0 && (Timestamp.GetServerDateTime() - lastStarterPackPurchaseTime).TotalDays < bankPackageDuration;

            var packages = _fluxPaymentManager.GetPackages();
            // At most one starter pack is taken: the one with the lowest displayOrder.
            // isStarterPackActive records whether it exists.
            var allSpecialPackages = packages.Where(p => p.category == "starter_pack")
                .OrderBy(p => p.displayOrder).Take(1)
                .ToList();
            var isStarterPackActive = allSpecialPackages.Count == 1;
            
            // Pack packages follow the starter pack in displayOrder. While a starter pack is
            // active, packs flagged AfterStarterPack are left out.
            allSpecialPackages.AddRange(packages.Where(p =>
                    isStarterPackActive ? p.category == "pack" && !p.GetAppData().AfterStarterPack : p.category == "pack")
                .OrderBy(p => p.displayOrder).ToList());

            // After a recent payment the whole list is reversed. The starter pack, if there is
            // one, ends up last, and the packs run from highest displayOrder down.
            if (isStarterPackPurchasedInLastWeek)
                allSpecialPackages.Reverse();

            var allBankPackages = packages.Where(p => p.category == "coin")
                .OrderBy(p => p.displayOrder)
                .ToList();
            
            foreach (var package in allSpecialPackages)
            {
                // Cards are created in their layouts in list order, so sibling order matches list
                // order until the starter pack is moved below.
                var specialPackage = Instantiate(SpecialPackagePrefab,SpecialPackageLayout.transform);
                specialPackage.Init(package, _fluxPaymentManager, this);
                _bankSpecialPackages.Add(specialPackage);
                _bankSpecialPackagesAnimators.Add(specialPackage.GetComponent<Animator>());
            }

            foreach (var package in allBankPackages)
            {
                var bankPackage = Instantiate(BankPackagePrefab, BankPackageLayout.transform);
                bankPackage.Init(package,_fluxPaymentManager, this);
                _bankPackages.Add(bankPackage);
            }

            var currentViewItemCount = 0;
            var starterPackHighlightOffset = 0;

            // With the default thresholds, a total below 5 gives offset 0, a total from 5 up to
            // but not including 10 gives 1, and 10 or more gives 2.
            if (totalPayment >= firstPaymentTresholdPriceDay && totalPayment < secondPaymentTresholdPriceDay)
            {
                starterPackHighlightOffset = 1;
            }
            else if (totalPayment >= secondPaymentTresholdPriceDay)
            {
                starterPackHighlightOffset = 2;
            }


            // At most two special cards stay visible. Without a recent payment these are indices 0
            // and 1. With a recent payment, a card qualifies when i > Count - 3 - offset. For 5
            // cards, offset 0 gives 3 and 4; offset 1 gives 2, 3 and 4, of which only 2 and 3 fit
            // under the cap of two.
            for (int i = 0; i < _bankSpecialPackages.Count; i++)
            {
                var hasAlreadyBoughtStarterPack = !isStarterPackPurchasedInLastWeek && i < 2;
                var hasRecentlyBoughtStarterPack = isStarterPackPurchasedInLastWeek && i > _bankSpecialPackages.Count - 3 - starterPackHighlightOffset;
                var isWithinVisibilityBounds = currentViewItemCount < 2;
                var meetsOneOfStarterPackCriteria = hasAlreadyBoughtStarterPack || hasRecentlyBoughtStarterPack;
                
                if (meetsOneOfStarterPackCriteria && isWithinVisibilityBounds)
                {
                    currentViewItemCount += 1;
                    // Playing Highlight from time 0 and then updating with zero delta applies the
                    // first frame of the animation right away instead of on the next frame.
                    _bankSpecialPackagesAnimators[i].Play("Highlight", -1, 0f);
                    _bankSpecialPackagesAnimators[i].Update(0f);
                }
                else
                {
                    // The card is deactivated, not destroyed, so OnMoreButtonClicked can show it
                    // again.
                    _bankSpecialPackages[i].gameObject.SetActive(false);
                }
            }

            // The last card is moved to the first sibling only when there is a recent payment, an
            // active starter pack and offset 0. After the reversal that card is the starter pack,
            // so it shows before the other highlighted pack.
            if (isStarterPackPurchasedInLastWeek && isStarterPackActive && starterPackHighlightOffset == 0)
            {
                isStarterPackHighlighted = true;
                _bankSpecialPackages[_bankSpecialPackages.Count - 1].gameObject.transform.SetAsFirstSibling();
            }

            currentViewItemCount = 0;
            // Coin cards use the offset only after a recent payment: the first offset cards are
            // skipped and up to three after them stay visible. For example, offset 2 with six
            // cards shows indices 2, 3 and 4.
            starterPackHighlightOffset =  isStarterPackPurchasedInLastWeek ? starterPackHighlightOffset : 0;

            for (int i = 0; i < _bankPackages.Count; i++)
            {
                var isWithinVisibilityBounds = currentViewItemCount < 3;
                
                if (i >= starterPackHighlightOffset && isWithinVisibilityBounds)
                {
                    currentViewItemCount += 1;
                }
                else
                {
                    _bankPackages[i].gameObject.SetActive(false);
                }
            }
        }

        // Keeps the More button container after all other siblings in its parent.
        MoreButtonContainer.transform.SetAsLastSibling();
        // A click only sets the animator flag. The cards are revealed in OnMoreButtonClicked,
        // which clears the flag again.
        MoreButton.onClick.AddListener(() =>
        {
            OnMoreButtonAnimation();
        });
        CloseButton.onClick.AddListener(OnCloseClicked);

        
        // Both handlers unblock the buttons that a card's buy click blocked. OnClose removes these
        // subscriptions.
        _signalBus.Subscribe<PaymentSuccessSignal>(OnPaymentSuccess);
        _signalBus.Subscribe<PaymentFailSignal>(OnPaymentFailed);
        
        // Opening HUD sequence: first a non-interactive HUD brought to the front without showing
        // everything, then after 0.25 seconds only the top-left coin display.
        _hudOpenSequence = DOTween.Sequence();
        _hudOpenSequence
            .AppendCallback(() =>
            {
                _signalBus.Fire(new HudDisplaySignal(PopupName)
                {
                    ShowAll = false,
                    NoInteraction = true,
                    BringHudFront = true
                });
            })
            .AppendInterval(0.25f)
            .AppendCallback(() =>
            {
                _signalBus.Fire(new HudDisplaySignal(PopupName)
                {
                    ShowTopLeft = true,
                    CoinOnly = true,
                });
            });
        
        //Characters
        if (_characterManager != null)
        {
            // Characters are hidden under this popup's data name, and OnClose shows them again
            // using the same name.
            _characterManager.HideCharacters(Data.Name);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        
        _signalBus.TryUnsubscribe<PaymentFailSignal>(OnPaymentFailed);
        _signalBus.TryUnsubscribe<PaymentSuccessSignal>(OnPaymentSuccess);
        
        // The opening sequence is kept in a field so it can be brought to its end here before the
        // closing sequence starts.
        _hudOpenSequence.Complete();
        
        // Closing HUD sequence: hide everything, then after 0.25 seconds show the whole HUD again,
        // interactive and no longer in front.
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                _signalBus.Fire(HudDisplaySignal.CreateHideAll(PopupName));
            })
            .AppendInterval(0.25f)
            .AppendCallback(() =>
            {
                _signalBus.Fire(new HudDisplaySignal(PopupName)
                {
                    ShowAll = true,
                    CoinOnly = false,
                    BringHudFront = false,
                    NoInteraction = false,
                });
            });
        
        //Characters
        if (_characterManager != null)
        {
            _characterManager.ShowCharacters(Data.Name);
        }
    }

    /// <summary>
    /// Shows the loading panel and disables the close button and the buy button of every special
    /// and coin card. UnblockButtons reverses each of these steps.
    /// </summary>
    public void BlockButtons()
    {
        LoadingPanel.Show();
        CloseButton.enabled = false;

        foreach (var bankPackage in _bankPackages)
        {
            bankPackage.BlockButton();
        }
        foreach (var specialPackage in _bankSpecialPackages)
        {
            specialPackage.BlockButton();
        }
    }
    
    public void UnblockButtons()
    {
        LoadingPanel.Hide();
        CloseButton.enabled = true;
        
        foreach (var bankPackage in _bankPackages)
        {
            bankPackage.EnableButton();
        }
        foreach (var specialPackage in _bankSpecialPackages)
        {
            specialPackage.EnableButton();
        }
        
    }

    private void OnCloseClicked()
    {
        PopupManager.Hide<BankPopup>();
    }

    private void OnMoreButtonAnimation()
    {
        Animator.SetBool("MoreButtonClicked", true);
    }

    private void OnMoreButtonClicked()
    {
        MoreButtonContainer.SetActive(false);
        // Horizontal scrolling is turned on once every card is shown.
        ScrollController.horizontal = true;

        // Moves the starter pack back to the end, undoing the move made in Start.
        if (isStarterPackHighlighted)
        {
            _bankSpecialPackages[_bankSpecialPackages.Count - 1].gameObject.transform.SetAsLastSibling();
        }

        // Shows every card again, including those deactivated in Start.
        for (var i = 0; i < _bankSpecialPackages.Count; i++)
        {
            var package = _bankSpecialPackages[i].gameObject;
            package.SetActive(true);
        }

        for (var i = 0; i < _bankPackages.Count; i++)
        {
            var package = _bankPackages[i].gameObject;
            package.SetActive(true);
        }

        var bankSpecialLayout = (RectTransform)SpecialPackageLayout.transform;
        // Each special card takes 410 units of width, so 4 cards give 1640.
        bankSpecialLayout.sizeDelta = new Vector2(_bankSpecialPackages.Count * 410, bankSpecialLayout.sizeDelta.y);
        
        var bankLayout = (RectTransform)BankPackageLayout.transform;
        // Coin cards are laid out two per column of 324 units, so 5 cards need 3 columns, which is
        // 972 units.
        bankLayout.sizeDelta = new Vector2(Mathf.CeilToInt(_bankPackages.Count / 2f) * 324, bankLayout.sizeDelta.y);

        // The coin layout starts on the x axis where the special layout ends.
        bankLayout.anchoredPosition = new Vector2(bankSpecialLayout.sizeDelta.x, bankLayout.anchoredPosition.y);

        var scrollWidth = 0f;
        // The content width is the sum of the widths of all its direct children, so any other
        // child under the content also counts.
        foreach (RectTransform child in ScrollController.content.transform)
        {
            scrollWidth += child.sizeDelta.x;
        }

        ScrollController.content.sizeDelta = new Vector2(scrollWidth,ScrollController.content.sizeDelta.y);
        // Turning the content off and on again makes its components run their disable and enable
        // handling with the new sizes.
        ScrollController.content.gameObject.SetActive(false);
        ScrollController.content.gameObject.SetActive(true);
        
        Animator.SetBool("MoreButtonClicked", false);
        // The card entry animations start after the flag is cleared.
        StartCoroutine(SpecialPackageAnimations());
    }

    private IEnumerator SpecialPackageAnimations()
    {
        for (var i = 0; i < _bankSpecialPackagesAnimators.Count; i++)
        {
            // The first two cards play EnterFirst and yield WaitForFrame(0). Later cards play
            // Enter and yield WaitForFrame(3), so they come in one after another.
            _bankSpecialPackagesAnimators[i].Play(i < 2 ? "EnterFirst" : "Enter" ,-1,0f);
            _bankSpecialPackagesAnimators[i].Update(0f);
            yield return new WaitForFrame(i < 2 ? 0 : 3);
        }
    }

    public void OnPaymentSuccess(PaymentSuccessSignal data)
    {
        UnblockButtons();
        
        // Buying a starter pack closes the bank, while other purchases leave it open.
        if (data.Package.category == "starter_pack")
            OnCloseClicked();
    }

    public void OnPaymentFailed(PaymentFailSignal data)
    {
        // A failed payment only restores the buttons, and the popup stays open.
        UnblockButtons();
    }
}
