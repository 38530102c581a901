/*
 * Supplies the settings and callbacks a rate-app flow calls through IRateAppHandler. The trigger
 * and cooldown data both carry one LevelUp action and a threshold that changes after the first
 * cooldown. The Like and Rate popups are queued on PopupManager only while Flux and the network
 * are reachable; otherwise the no callback runs at once. The Like popup picks a random character,
 * and the Rate popup reuses it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using com.calnero.RateApp;
using Zenject;
using FluxCore;
using FluxCore.Adaptors;
using com.calnero.socialplatformachievements;
using com.calnero.utils;

public class RateAppHandler : IRateAppHandler
{
    [Inject] private PopupManager _popupManager;
    [Inject] private ConnectionManager _connectionManager;
    [Inject] private FluxManager _fluxManager;
    [Inject] private SocialPlatformAchievementsManager socialPlatformAchievementManager;

    public const string TriggerLevelUp = "LevelUp";

    /// <summary>
    /// Passed as the third argument of the cooldown data.
    /// </summary>
    private const int TriggerActionCooldown = 10800;
    private const int FirstAskPoint = 9;
    private const int OtherAskPoint = 40;
    private const int TaskAskPoint = 10;

    /// <summary>
    /// A single trigger action, keyed by TriggerLevelUp.
    /// </summary>
    private readonly List<RateTriggerAction> _actionList = new List<RateTriggerAction>() 
    {
        new RateTriggerAction(TriggerLevelUp, 1, 0)
    };

    private RateAppPopupData.Character _selectedCharacter;

    public int GetTaskTriggerParameters()
        => TaskAskPoint;

    /// <summary>
    /// Index 0 selects FirstAskPoint (9); any positive index selects OtherAskPoint (40), and a
    /// negative index also falls back to 9.
    /// </summary>
    public RateAppCooldownData GetCooldownParameters(int cooldownIndex)
        => new RateAppCooldownData(_actionList, cooldownIndex > 0 ? OtherAskPoint : FirstAskPoint, TriggerActionCooldown);

    public RateAppTriggerData GetTriggerParameters(int cooldownIndex)
        => new RateAppTriggerData(_actionList, cooldownIndex > 0 ? OtherAskPoint : FirstAskPoint);    

    public void RedirectToStorePage()
    {
        StoreHelper.OpenStoreLink(_fluxManager);
        // Reports 100 as progress on the rate-app platform achievement after opening the store
        // link.
        socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.RATE_APP, 100);
    }
    public void ShowLikeConfirmationPopup(UnityAction yesCallback, UnityAction noCallback)
    {
        // When offline, no popup is queued and the no path runs right away.
        if(!_connectionManager.HasFluxAndNetworkConnection())
        {
            noCallback.Invoke();
            return;
        }

        // Stored so the Rate popup shows the same character; if Rate runs before any Like popup,
        // the enum's default value is used.
        _selectedCharacter = Utils.GetRandomEnum<RateAppPopupData.Character>();
        _popupManager.Queue<RateAppPopup>(new RateAppPopupData()
        {
            Type = RateAppPopupData.ContentType.Like,
            DisplayCharacter = _selectedCharacter,
            YesAction = yesCallback,
            NoAction = noCallback,
            QueuePriority = PopupQueueOrders.RateApp
        });
    }

    public void ShowRateConfirmationPopup(UnityEngine.Events.UnityAction yesCallback, UnityEngine.Events.UnityAction noCallback)
    {
        if (!_connectionManager.HasFluxAndNetworkConnection())
        {
            noCallback.Invoke();
            return;
        }

        // QueuePriority is not set here, unlike the Like popup, so the data type's default
        // applies.
        _popupManager.Queue<RateAppPopup>(new RateAppPopupData()
        {
            Type = RateAppPopupData.ContentType.Rate,
            DisplayCharacter = _selectedCharacter,
            YesAction = yesCallback,
            NoAction = noCallback,
        });
    }

    /// <summary>
    /// The cast to int drops any fractional part of the server time.
    /// </summary>
    public int GetServerTimeInSec()
        => (int)Timestamp.GetServerTimeInSeconds();
}
