/*
 * Shows a timed task with a per-second countdown and a button to finish it early for coins. Init
 * must run before Start. Start reads the task to fill the description and computes the remaining
 * seconds as the quest manager's finish time minus server time. A coroutine counts those seconds
 * down and closes the popup when they run out. Closing fires the HUD show-all signal that pairs
 * with the hide-all fired in Start.
 */
using System;
using System.Collections;
using com.calnero.core.objective;
using com.calnero.localization;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using DG.Tweening;
using FluxCore.Adaptors;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using InventoryManager = com.calnero.managers.inventoryManager.InventoryManager;

public class TimedTaskPopup : BasePopup
{
    [Inject] private InventoryManager inventoryManager;
    [Inject] private ExtendedQuestManager extendedQuestManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private LocalizationManager _localizationManager;

    [SerializeField] private Button CloseButton;
    [SerializeField] private Button FinishNowButton;
    [SerializeField] private TextMeshProUGUI PriceText;
    [SerializeField] private TimeSpanUI TimeLeft;
    [SerializeField] private TextMeshProUGUI TaskDescriptionText;
    [SerializeField] private DOTweenAnimation CharacterImageAnimation;
    
    private ActiveTask _activeTask;
    private int _price;

    private bool _openTaskPopupOnClose;
    
    private double _duration;

    public void Init(ActiveTask activeTask, bool openTaskPopupOnClose = false)
    {
        _activeTask = activeTask;
        _openTaskPopupOnClose = openTaskPopupOnClose;
        // The early-finish price is fixed at 2000 coins, whatever the task.
        _price = 2000;
    }

    void Start()
    {
        _signalBus.Fire(HudDisplaySignal.CreateHideAll("TimedTaskPopup"));
        TaskDescriptionText.text = _localizationManager.GetLocalizedString(_activeTask.TaskInfo.Description);
        // The result can be fractional. For example, 2.5 displays 2.5, then 1.5, then 0.5, and the
        // loop ends once the value reaches -0.5, after about three seconds.
        _duration = (extendedQuestManager.GetCountdownFinishTimeOfTask(_activeTask) -Timestamp.GetServerDateTime()).TotalSeconds;
        StartCoroutine(OnTimeTick());
        
        FinishNowButton.onClick.AddListener(OnFinishNowPressed);
        
        CloseButton.onClick.AddListener(OnClosePressed);
    }

    void OnFinishNowPressed()
    {
        var coins = inventoryManager.GetValue(ExchangeType.Score, ScoreType.Coin);

        // With enough coins the price is taken and the task completed. Too few coins opens the
        // bank and leaves this popup open.
        if (coins >= _price)
        {
            inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.Coin, -_price), 200201, _activeTask.TaskId);
            extendedQuestManager.CompleteTask(_activeTask);
            Close();
            return;
        }
        
        PopupManager.Show<BankPopup>();
    }

    void OnClosePressed()
    {
        Close();
        // Close runs first. The TasksPopup then opens on the tab whose object name is "TasksTab".
        if (_openTaskPopupOnClose) PopupManager.Show<TasksPopup>(new TasksPopupData("TasksTab"));
    }

    void OnTimeFinish()
    {
        Close();
    }

    IEnumerator OnTimeTick()
    {
        while (_duration > 0)
        {
            TimeLeft.SetTimeSpan(TimeSpan.FromSeconds(_duration));
            // The realtime wait keeps the countdown ticking even when Unity's time scale is
            // changed.
            yield return new WaitForSecondsRealtime(1);
            _duration--;
        }
        OnTimeFinish();
    }

    private void Close()
    {
        PopupManager.Hide<TimedTaskPopup>();
        CharacterImageAnimation.DOPlayBackwards();
        _signalBus.Fire(HudDisplaySignal.CreateShowAll("TimedTaskPopup"));
    }
}
