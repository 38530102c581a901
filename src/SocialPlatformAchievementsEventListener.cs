/*
 * Turns game events into platform achievement progress. On Start it hooks the inventory manager's
 * OnInventoryProcess event and six SignalBus signals, and each handler reports 100 for an
 * achievement on SocialPlatformAchievementsManager when its condition holds. Dispose detaches the
 * same handlers, using TryUnsubscribe so that a missing subscription does not throw. Progress is
 * reported again on every matching event, not only the first time.
 */
using System;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.socialplatformachievements;
using UnityEngine;
using Zenject;

public class SocialPlatformAchievementsEventListener : MonoBehaviour, IDisposable
{
    [Inject] readonly SignalBus _signalBus;
    [Inject] readonly AreaDataManager _areaDataManager;
    [Inject] readonly FoodManager _foodManager;
    [Inject] readonly InventoryManager _inventoryManager;
    [Inject] SocialPlatformAchievementsManager socialPlatformAchievementManager;

    void Start()
    {
        _inventoryManager.OnInventoryProcess += OnInventoryProcess;
        _signalBus.Subscribe<PetNameEnterSignal>(OnPetNameEnter);
        _signalBus.Subscribe<NameEnterSignal>(OnNameEnter);
        _signalBus.Subscribe<FoodUnlockSignal>(OnFoodUnlock);
        _signalBus.Subscribe<GiftSendAllSignal>(OnGiftSendAll);
        _signalBus.Subscribe<GiftAcceptedSignal>(OnGiftAccepted);
        _signalBus.Subscribe<TournamentJoinedSignal>(OnTournamentJoined);
    }

    public void Dispose()
    {
        if (_inventoryManager != null)
        {
            _inventoryManager.OnInventoryProcess -= OnInventoryProcess;
        }

        _signalBus.TryUnsubscribe<PetNameEnterSignal>(OnPetNameEnter);
        _signalBus.TryUnsubscribe<NameEnterSignal>(OnNameEnter);
        _signalBus.TryUnsubscribe<FoodUnlockSignal>(OnFoodUnlock);
        _signalBus.TryUnsubscribe<GiftSendAllSignal>(OnGiftSendAll);
        _signalBus.TryUnsubscribe<GiftAcceptedSignal>(OnGiftAccepted);
        _signalBus.TryUnsubscribe<TournamentJoinedSignal>(OnTournamentJoined);
    }


    void OnPetNameEnter(PetNameEnterSignal signal)
    {
        socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.RENAME_PET, 100);
    }

    void OnNameEnter(NameEnterSignal signal)
    {
        // Only renames after the first name entry count, so the initial naming does not earn
        // RENAME_PLAYER.
        if (!signal.IsFirstTime)
        {
            socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.RENAME_PLAYER, 100);
        }
    }

    void OnFoodUnlock(FoodUnlockSignal signal)
    {
        // The thresholds add up: with 7 unlocked foods, the 1 and 5 recipe achievements are
        // reported but not the 10 or 15, and every further unlock reports the reached tiers again.
        var unlocked = _foodManager.GetUnlockedFoods().Count;
	
        if (unlocked >= 1)
        {
            socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.LEARN_1_RECIPE, 100);	
        }
  
        if (unlocked >= 5)
        {
            socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.LEARN_5_RECIPES, 100);	
        }
  
        if (unlocked >= 10)
        {
            socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.LEARN_10_RECIPES, 100);	
        }
  
        if (unlocked >= 15)
        {
            socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.LEARN_15_RECIPES, 100);	
        }
    }

    /// <summary>
    /// Only coin score exchanges are considered, and the coin total is read from the inventory
    /// rather than the exchange; it must exceed 5000, so exactly 5000 does not count.
    /// </summary>
    void OnInventoryProcess(ExchangeData exchange)
    {
        // total coins exceed 5000
        if (exchange != null 
            && exchange.Type == ExchangeType.Score 
            && exchange.SubType == (int)ScoreType.COIN)
        {
            var coin = _inventoryManager.GetValue(ExchangeType.Score, ScoreType.COIN);
            if (coin > 5000)
            {
                socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.REACH_5000_COIN, 100);	
            }
        }
    }

    /// <summary>
    /// SEND_LIFE is tied to the send-to-all signal, so single SendGift calls do not report it.
    /// </summary>
    private void OnGiftSendAll(GiftSendAllSignal signal)
    {
        socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.SEND_LIFE, 100);	
    }

    private void OnGiftAccepted(GiftAcceptedSignal signal)
    {
        socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.ACCEPT_LIFE, 100);	
    }

    private void OnTournamentJoined(TournamentJoinedSignal signal)
    {
        socialPlatformAchievementManager.ReportProgress(SocialPlatformAchievementConstants.JOIN_TOURNAMENT, 100);
    }

}
