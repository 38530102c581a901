/*
 * Shows a tabbed popup whose tabs are toggles in one toggle group. Start hides the characters and
 * most of the HUD, wires each tab's toggle to ShowTab, and switches on the tab whose object name
 * equals the data's StartFrom. OnClose restores the HUD and characters, then runs the data's
 * callback. SetInteraction locks the close button and all tabs together. IsReady, outside clicks
 * and Escape all read the close button's enabled state as that lock.
 */
using System;
using System.Collections.Generic;
using Match3.Extension;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class TasksPopup : BasePopup
{
    [Inject] private CharacterManager _characterManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private NewspaperAtlasListener _atlasListener;

    [SerializeField] public Button CloseButton;
    [SerializeField] private ToggleGroup TabButtonGroup;
    [SerializeField] private List<BaseTab> Tabs;
    public bool EnterAnimationFinished = false;

    private BaseTab _currentTab;
    private TasksPopupData _popupData;

    private bool _started;

    protected void Start()
    {
        LogManager.LogAction(200210);
        
        _atlasListener.GetPreviousAtlas();
        
        // Data must be a TasksPopupData, because the loop below reads StartFrom from the cast
        // result.
        _popupData = Data as TasksPopupData;

        CloseButton.onClick.AddListener(Close);

        _signalBus.Fire(new HudDisplaySignal(nameof(TasksPopup))
        {
            ShowAll = false,
            ShowTopLeft = true,
            NoInteraction = true,
            BringHudFront = true
        });

        _characterManager.HideCharacters(nameof(TasksPopup));

        // All toggles are cleared and every tab is deactivated first, so only the StartFrom tab
        // ends up visible.
        TabButtonGroup.SetAllTogglesOff();
        foreach (var tab in Tabs)
        {
            tab.gameObject.SetActive(false);

            tab.Toggle.onValueChanged.AddListener(toggleValue => ShowTab(tab, toggleValue));

            if (tab.name == _popupData.StartFrom)
            {
                // This raises onValueChanged through the listener added just above. _started is
                // still false here, so ShowTab activates the tab without calling
                // OnOpenedByTabClick; only later switches by the player call it.
                tab.Toggle.isOn = true;

                if (tab is AssetTab)
                {
                    (tab as AssetTab).ChangeActiveTab(AssetTab.SelectedArea.Cookbook);
                }
            }
        }

        _started = true;
    }

    public override void OnClose()
    {
        base.OnClose();

        LogManager.LogAction(200220);

        _signalBus.Fire(new HudDisplaySignal(nameof(TasksPopup))
        {
            ShowAll = true,
            NoInteraction = false,
            BringHudFront = false
        });

        _characterManager.ShowCharacters(nameof(TasksPopup));

        if (Data.Callback != null)
        {
            Data.Callback();
        }
    }

    public void SetInteraction(bool value)
    {
        CloseButton.enabled = value;
        Tabs.ForEach(t =>
        {
            t.Toggle.enabled = value;
            t.SetInteraction(value);
        });
    }

    /// <summary>
    /// Switching a tab off only hides it, and _currentTab keeps pointing at the last tab turned on.
    /// DoRandomTask depends on that field.
    /// </summary>
    public void ShowTab(BaseTab Tab, bool active)
    {
        Tab.gameObject.SetActive(active);

        if (active)
        {
            _currentTab = Tab;
            if (_started) Tab.OnOpenedByTabClick();
        }
    }

    public bool IsReady()
    {
        return CloseButton.enabled;
    }

    public bool DoRandomTask()
    {
        // This works only while the current tab is a TasksTab. Any other tab logs an error and
        // returns false.
        if (_currentTab is TasksTab)
            return (_currentTab as TasksTab).DoRandomTask();
        Debug.LogError("TasksTab required for DoRandomTask action");
        return false;
    }

    public void Close()
    {
        PopupManager.Hide<TasksPopup>();
    }

    public override void PlayShowAnimation(Action callback = null)
    {
        // EnterAnimationFinished is set when the animation ends, before the caller's callback runs.
        base.PlayShowAnimation(() => { EnterAnimationFinished = true; callback?.Invoke(); });
    }

    public override void OnOutsideClick()
    {
        if (CloseButton.enabled)
            Close();
    }

    public override void OnEscapePressed()
    {
        if (CloseButton.enabled)
            Close();
    }
}
